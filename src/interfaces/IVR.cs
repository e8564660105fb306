/*
 * VR rig contract: the two eye transforms and a blink coroutine.
 */
using System.Collections;
using UnityEngine;

namespace interfaces {
	public interface IVR {
		Transform LeftEyeCamera();
		Transform RightEyeCamera();
		IEnumerator DoBlink();
	}
}
