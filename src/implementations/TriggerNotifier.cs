/*
 * Passes each trigger-enter contact to OnTriggerEnterEvent subscribers, and with none subscribed
 * the contact is dropped.
 */
using UnityEngine;

namespace implementations {
	public class TriggerNotifier : MonoBehaviour {
		public event System.Action<Collider> OnTriggerEnterEvent;

		void OnTriggerEnter(Collider other) {
			if(OnTriggerEnterEvent != null) {
				OnTriggerEnterEvent(other);
			}
		}
	}
}
