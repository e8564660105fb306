/*
 * Drives the player's hands from the head-mounted camera and turns fast head turns into hit
 * signals. It does this once the game-start signal has fired. StartTrackingHead places the camera
 * through the view and then runs two endless per-frame coroutines. One pushes the camera's forward
 * direction into a hand: directly on the server, or by RPC from a client to the server. The other
 * compares camera rotation between frames and dispatches HitSentSignal when the change is large
 * enough.
 */
using UnityEngine;
using System.Collections;
using System.IO.Ports;
using strange.extensions.mediation.impl;
using interfaces;

namespace implementations {
	[Mediates(typeof(HeadTrackerScriptView))]
	[RequireComponent(typeof(NetworkView))]
	public class HeadTrackerScriptMediator : Mediator {
		[Inject]
		public HeadTrackerScriptView view { get; set; }

		[Inject]
		public VRCameraFactory vrcamera { get; set; }

		[Inject]
		public ILogger logger { get; set; }

		[SerializeField]
		private Vector3 _debugHeadMovement;

		[Inject]
		public HitSentSignal hitSent { get; set; }

		[Inject]
		public StartGameSignal startTrackingHeadSignal { get; set; }

		[PostConstruct]
		public void PostConstruct() {
			startTrackingHeadSignal.AddListener (StartTrackingHead);
		}


		[ContextMenu("Start tracking head")]
		public void StartTrackingHead() {
			// Network.isClient decides the role: the server drives the right hand and the client
			// the left, matching the hand choice in MoveHand.
			view.SetupCamera (vrcamera, !Network.isClient);
			StartCoroutine (doHeadMovement ());
			StartCoroutine (startHeadTrackingTrigger ());
		}
	 
		IEnumerator doHeadMovement() {
			GameObject testCamera = vrcamera.GetCurrentCamera ();
			float velocity = 3;
			while(true) {
				// forward is a unit vector, so this vector has length 3 before the view divides
				// it. With the default divisor of 25 that is 0.12 units per frame.
				Vector3 proposedPosition = testCamera.transform.forward * velocity;
				if(Network.isClient) {
					// Clients do not move anything locally; the server receives the vector in
					// HeadMovedClient and moves the left hand there.
					networkView.RPC ("HeadMovedClient", RPCMode.Server, proposedPosition);

				} else {
					//only server should run these lines
					view.MoveHand (proposedPosition, true);
				}
				yield return null;
			}
		}

		[ContextMenu("Move based on input")]
		void headMovedDebug() {
			view.MoveHand (_debugHeadMovement, true);
		}



		[RPC]
		void HeadMovedClient(Vector3 movementVector) {
			view.MoveHand (movementVector, false);
		}

		IEnumerator startHeadTrackingTrigger() {
			GameObject camera = vrcamera.GetCurrentCamera();
			Vector3 lastFrameEulerAngles = camera.gameObject.transform.localEulerAngles;
			Vector3 degreesMovedLastFrame = Vector3.zero;
			// The threshold is copied once, so later changes to the view's field are not seen by
			// this loop.
			float minimumSqrMagnitudeForHit = view.minimumSqrMagnitudeForHit; 
			while(true) {
				// This is the raw difference of local Euler angles between frames. For example,
				// (3,3,3) gives sqrMagnitude 27, which exceeds the default 20 and dispatches a hit
				// on every such frame.
				degreesMovedLastFrame =  lastFrameEulerAngles - camera.gameObject.transform.localEulerAngles;
				lastFrameEulerAngles = camera.gameObject.transform.localEulerAngles;
				if(degreesMovedLastFrame.sqrMagnitude > minimumSqrMagnitudeForHit) {
					logger.LogFormat("swinging head: degrees moved {0} sqrmagnitude {1}",degreesMovedLastFrame, degreesMovedLastFrame.sqrMagnitude);
					hitSent.Dispatch();
				}
				yield return null;

			}

		}

	}
}
