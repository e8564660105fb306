/*
 * Moves the player's hand targets and prepares the camera, physics and Leap input for head
 * tracking. MoveHand shifts one hand's target by a scaled vector, but only inside that hand's
 * bounding box. SetupCamera attaches the camera rig to a hand, activates both boxes and adds a
 * Rigidbody and NetworkView if they are missing. It then starts the Leap loop, which routes
 * testDriver deltas into the left hand. The player reference is looked up lazily and cached.
 */
using UnityEngine;
using System.Collections;
using strange.extensions.mediation.impl;

namespace implementations {
	public class HeadTrackerScriptView : View {
		public RobotControlledByPlayer _playerControllerInterface;
		public float minimumSqrMagnitudeForHit = 20f;
		public float toDivideMovementVectorBy = 25f;

		[SerializeField]
		private float multiplyLeapBy = 4f;

		public bool MoveHand(Vector3 movementVector, bool isServer) {


			// isServer chooses the hand: true moves the right hand, false the left.
			RobotControlledByPlayer.Hand hand = (isServer) ? getPlayer ().right : getPlayer ().left;
			Vector3 proposedPositionInWorldSpace = hand.objectToAddForceTo.transform.position + movementVector / toDivideMovementVectorBy;
			// The move is applied only when the hand's box collider is enabled and its world
			// bounds contain the target. Otherwise the hand stays put and false is returned.
			if(hand.ikTargetBoundingBox.enabled) {
				if(hand.ikTargetBoundingBox.bounds.Contains(proposedPositionInWorldSpace)) {
						if(!isServer && movementVector.sqrMagnitude > .01) {
								Debug.Log ("moving hand raw vector:" + movementVector);
						}
						hand.objectToAddForceTo.transform.position = proposedPositionInWorldSpace;
						return true;
					
				}
			}
			if(!isServer) {
				Debug.Log ("Trying to move outside of box" + movementVector);
			}
			return false;
		}

		private RobotControlledByPlayer getPlayer() {
			// The first call searches the scene and stores the result, so later calls reuse it.
			return _playerControllerInterface ?? (_playerControllerInterface = FindObjectOfType<RobotControlledByPlayer> ());
		}

		public void SetupCamera(VRCameraFactory cameraFactory, bool isServer) {
			RobotControlledByPlayer player = getPlayer ();
			Transform cameraTransform = cameraFactory.transform;
			// The camera rig follows the chosen hand's camera location, then is centred on it and
			// turned 90 degrees about the vertical axis.
			cameraTransform.parent = isServer ? player.right.cameraLocation.transform : player.left.cameraLocation.transform;

			cameraTransform.localPosition = Vector3.zero;
			cameraTransform.localEulerAngles = new Vector3 (0, 90, 0);

			player.right.ikTargetBoundingBox.gameObject.SetActive (true);
			player.left.ikTargetBoundingBox.gameObject.SetActive (true);


			// These checks keep repeated setup from adding duplicate components.
			if(player.gameObject.GetComponent<Rigidbody>() == null) {
				Rigidbody r = player.gameObject.AddComponent<Rigidbody>();
				r.useGravity = false;
			}
			if(player.gameObject.GetComponent<NetworkView>() == null) {
				NetworkView nv = player.gameObject.AddComponent<NetworkView>();
				nv.stateSynchronization = NetworkStateSynchronization.ReliableDeltaCompressed;
			}


			player.right.cameraLocation.transform.localPosition = new Vector3(-.095f,-.149f,-.014f);
			player.left.cameraLocation.transform.localPosition = new Vector3(.324f,.256f,-.037f);


			SetupLeap ();
			
		}

		public void SetupLeap() {
			StartCoroutine (leapPollingLoop ());
		}

		IEnumerator leapPollingLoop() {
			var controller = new LeapController();
			HandController c = controller.GetHandController();

			// After one frame the loop uses the field directly, which getPlayer has already filled
			// during SetupCamera.
			yield return null;


			BoxCollider box = _playerControllerInterface.leftHandBoundingBox as BoxCollider;
			// Each dimension triples, so the box volume grows 27-fold.
			box.size *= 3;


			testDriver testDriver = FindObjectOfType<testDriver>();

			// Leap deltas are scaled by multiplyLeapBy before MoveHand divides them and always
			// move the left hand. For example, (0.5,0,0) becomes (2,0,0), then a 0.08-unit step
			// with the defaults.
			testDriver.broadcastMovementDelta = (Vector3 vector3) => {
				MoveHand(vector3 *multiplyLeapBy, false);
			};
		}
	}
}
