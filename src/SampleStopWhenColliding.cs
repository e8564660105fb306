/*
 * Makes the player's robot stop and fight an object whose name contains "godzilla", then send
 * everything moving again once the fight is won. Start hooks a trigger handler on the robot body
 * collider. The first godzilla contact unhooks it and starts the waitForHits coroutine. That
 * coroutine freezes every MoveForward and listens for godzilla contacts at both hands' camera
 * locations. It counts hits, with a cooldown between them, until targetHitCount is reached. Then
 * it destroys the enemy and re-enables the movers.
 */
using UnityEngine;
using System.Collections;

public class SampleStopWhenColliding : MonoBehaviour {

	private RobotControlledByPlayer _player;
	
	implementations.TriggerNotifier _notifier;


	[SerializeField]
	private float minWaitBetweenHits = 1f;

	[SerializeField]
	private int targetHitCount = 4;



	// Use this for initialization
	void Start () {
		_player = GetComponent<RobotControlledByPlayer>();
		_notifier = _player.RobotBodyCollider.GetComponent<implementations.TriggerNotifier> ();
		_notifier.OnTriggerEnterEvent += playerHitThingStopMoving;
	
	}

	bool isGodzilla(GameObject go) {
		// The match is a case-insensitive substring of the object's name, so "GodzillaBoss" and
		// "big_godzilla" both qualify.
		return go.name.ToLower ().Contains ("godzilla");
	}

	void playerHitThingStopMoving(Collider hitThing) {
		if(isGodzilla(hitThing.gameObject)) {
			// Unsubscribing first means a second body contact during the fight cannot start
			// another coroutine.
			_notifier.OnTriggerEnterEvent -= playerHitThingStopMoving;
			Debug.Log ("stoppped for fight");
			StartCoroutine (waitForHits ());
		}
	}

	IEnumerator waitForHits() {

		yield return new WaitForSeconds (.6f);


		MoveForward[] movers = FindObjectsOfType<MoveForward>();
		foreach(MoveForward mover in movers) {
			mover.enabled = false;
		}

		
		implementations.TriggerNotifier notifier = _player.right.cameraLocation.AddComponent<implementations.TriggerNotifier>();
		implementations.TriggerNotifier notifier2 = _player.left.cameraLocation.AddComponent<implementations.TriggerNotifier>();
		bool gotHit = false;
		int hitcount = 0;
		// The callback only sets a flag, and the loop below reads it once per frame, so several
		// contacts in the same frame count as one hit.
		System.Action<Collider> waitForHit = (Collider otherThing) => {
			if(isGodzilla(otherThing.gameObject)) {
				Debug.Log ("hit godzilla");
				gotHit = true;
			}
		};
		notifier.OnTriggerEnterEvent += waitForHit;
		notifier2.OnTriggerEnterEvent += waitForHit;
		while(hitcount < targetHitCount) {
			if(gotHit) {
				Debug.Log("doing hit flip logic hitcount:" + hitcount + " target hitcount:" + targetHitCount);
				gotHit = false;
				hitcount++;
				// Handlers are detached during the cooldown, so contacts in that window are
				// dropped. With targetHitCount 4 and minWaitBetweenHits 1, the fourth hit counts
				// at least 3 seconds after the first.
				notifier.OnTriggerEnterEvent -= waitForHit;
				notifier2.OnTriggerEnterEvent -= waitForHit;
				yield return new WaitForSeconds(minWaitBetweenHits);
				notifier.OnTriggerEnterEvent += waitForHit;
				notifier2.OnTriggerEnterEvent += waitForHit;
			}
			yield return null;
		}

		notifier.OnTriggerEnterEvent -= waitForHit;
		notifier2.OnTriggerEnterEvent -= waitForHit;

		Debug.Log ("YOU WIN");
		Destroy (_player.enemy.gameObject);



		// Destroy takes effect at the end of the frame, so waiting one frame keeps movers on the
		// destroyed enemy out of the second search.
		yield return null;
		movers = FindObjectsOfType<MoveForward>();
		foreach(MoveForward mover in movers) {
			mover.enabled = true;
		}
		Debug.Log ("moving off to the sunset");

	}

}
