/*
 * Looks up the scene's first active HandController on every call.
 */
using UnityEngine;

namespace implementations {
	public class LeapController {
		public HandController GetHandController() {
			return Object.FindObjectOfType<HandController>();
		}
	}
}
