/*
 * Each frame, reads the Leap frame from a HandController on the same GameObject, divides the
 * frontmost pointable's tip velocity by 100, logs it, and passes it as a Vector3 to
 * broadcastMovementDelta's subscribers.
 */
using UnityEngine;
using Leap;
using System;

public class testDriver : MonoBehaviour {
    private HandController controller;
    public Action<Vector3> broadcastMovementDelta; 
	// Use this for initialization
	void Start () {	
        controller = GetComponent<HandController>();
	}
	
	// Update is called once per frame
	void Update () {
        // Stays null if Start found no HandController.
        if (controller == null) return;
        Frame frame = controller.GetFrame();
        if (frame == null) {
            Debug.Log("null frame");
            return;
        }
        if(frame.Pointables != null && frame.Pointables.Frontmost != null){
            Leap.Vector v = frame.Pointables.Frontmost.TipVelocity;
            // For example, a velocity of (200, -50, 0) becomes (2, -0.5, 0).
            v /= 100;
            Debug.Log("Frontmost:" + v);
            if (broadcastMovementDelta != null)
            {
                broadcastMovementDelta(new Vector3(v.x, v.y, v.z));
            }
        }
        else{
            Debug.Log("pointables null:" + (frame.Pointables == null));
            
        }
	}

    
}
