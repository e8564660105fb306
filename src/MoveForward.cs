/*
 * Moves its object along its forward direction by speed units per second, scaled by frame time.
 */
using UnityEngine;

public class MoveForward : MonoBehaviour {
	public float speed = 1f;

	void Update() {
		transform.position += transform.forward * speed * Time.deltaTime;
	}
}
