/*
 * Base for IVR implementations: CreateCamera instantiates the resource named by cameraPrefabName
 * only while _cameraRef is null and keeps the copy there, while subclasses supply the eyes and the
 * blink.
 */
using interfaces;
using System.Collections;
using UnityEngine;

namespace implementations {
	public abstract class BaseVR : IVR {
		protected GameObject _cameraRef;

		protected abstract string cameraPrefabName { get; }

		protected void CreateCamera() {
			if(_cameraRef == null) {
				_cameraRef = (GameObject)Object.Instantiate(Resources.Load(cameraPrefabName));
			}
		}

		public abstract Transform LeftEyeCamera();
		public abstract Transform RightEyeCamera();
		public abstract IEnumerator DoBlink();
	}
}
