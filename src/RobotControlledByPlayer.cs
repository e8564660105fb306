/*
 * Holds the robot's scene references: for each hand a force target, an IK box and a camera anchor,
 * plus the body collider and the enemy.
 */
using UnityEngine;

public class RobotControlledByPlayer : MonoBehaviour {
	[System.Serializable]
	public class Hand {
		public GameObject objectToAddForceTo;
		public BoxCollider ikTargetBoundingBox;
		public GameObject cameraLocation;
	}

	public Hand right, left;
	public Collider RobotBodyCollider;
	public Transform enemy;

	public Collider leftHandBoundingBox {
		get { return left.ikTargetBoundingBox; }
	}
}
