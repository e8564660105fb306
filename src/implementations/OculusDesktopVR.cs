/*
 * Supplies the Oculus desktop eye transforms and a blink effect for the injected IVR binding. Each
 * eye getter first makes sure the camera rig exists through CreateCamera, then looks up and caches
 * its named anchor child. DoBlink creates a temporary object carrying a screen fade and destroys
 * it after the fade time plus one frame.
 */
using interfaces;
using strange.extensions.injector.api;
using System.Collections;
using UnityEngine;

namespace implementations {

    [ Implements( typeof(IVR), InjectionBindingScope.SINGLE_CONTEXT ) ]
    public class OculusDesktopVR : BaseVR {

        private Transform _leftEye;
        private Transform _rightEye;

        protected override string cameraPrefabName {
            get {
                return "OculusDesktopVR";
            }
        }

        public override Transform LeftEyeCamera() {
            CreateCamera();
            // The lookup result is cached, so FindChild is repeated only while it has returned
            // nothing.
            return _leftEye ?? ( _leftEye = _cameraRef.transform.FindChild( "LeftEyeAnchor" ) );
        }

        public override Transform RightEyeCamera() {
            CreateCamera();
            return _rightEye ?? ( _rightEye = _cameraRef.transform.FindChild( "RightEyeAnchor" ) );
        }

        public override IEnumerator DoBlink() {
            GameObject fadeGO = new GameObject( "Fade GO" );
            OVRScreenFade fadeComponent = fadeGO.AddComponent<OVRScreenFade>();
            yield return new WaitForSeconds( fadeComponent.fadeTime );
            yield return null;
            Object.Destroy( fadeGO );
        }

    }

}
