using interfaces;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace implementations {
	public class VRCameraFactory : View {
		[Inject]
		public IVR vr { get; set; }

		public GameObject GetCurrentCamera() {
			Transform eye = vr.LeftEyeCamera();
			// The rig rides under this object, which SetupCamera moves to a hand.
			eye.parent.parent = transform;
			return eye.gameObject;
		}
	}
}
