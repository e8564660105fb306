// The engine's part: registers the camera rig, builds the scene and plays its frames with a player's head and finger.
using implementations;
using interfaces;
using Leap;
using UnityEngine;

public static class Program {
	/// <summary>
	/// Creates an object under parent, or at the root when parent is null, at the given local
	/// position, and adds a cube BoxCollider of side box only when box is above zero.
	/// </summary>
	static GameObject Make(string name, GameObject parent, float x, float y, float z, float box) {
		GameObject g = new GameObject(name);
		g.transform.parent = parent == null ? null : parent.transform;
		g.transform.localPosition = new Vector3(x, y, z);
		if(box > 0) g.AddComponent<BoxCollider>().size = new Vector3(box, box, box);
		return g;
	}

	/// <summary>
	/// Both children sit at (x, 1.5, 0) under the robot, the box is deactivated so searches and
	/// contact checks skip it, and the camera anchor rides under the target.
	/// </summary>
	static RobotControlledByPlayer.Hand Hand(GameObject robot, float x) {
		GameObject target = Make("IK target", robot, x, 1.5f, 0, 0);
		GameObject box = Make("IK box", robot, x, 1.5f, 0, 1);
		box.SetActive(false);
		return new RobotControlledByPlayer.Hand {
			objectToAddForceTo = target,
			ikTargetBoundingBox = box.GetComponent<BoxCollider>(),
			cameraLocation = Make("Camera anchor", target, 0, 0, 0, .2f)
		};
	}

	public static RobotControlledByPlayer BuildScene() {
		GameObject rig = Make("OculusDesktopVR", null, 0, 0, 0, 0);
		Make("LeftEyeAnchor", rig, 0, 0, 0, 0);
		Make("RightEyeAnchor", rig, 0, 0, 0, 0);
		// Registered as a loadable asset, and the tests expect the eyes in play to come from a
		// copy of it.
		Resources.assets["OculusDesktopVR"] = rig;
		// Built before any frame, so GameRoot's Awake on the first frame already finds the
		// VRCameraFactory.
		Make("GameRoot", null, 0, 0, 0, 0).AddComponent<GameRoot>();
		Make("VR camera", null, 0, 0, 0, 0).AddComponent<VRCameraFactory>();
		GameObject leap = Make("Leap", null, 0, 0, 0, 0);
		leap.AddComponent<HandController>();
		leap.AddComponent<testDriver>();
		// Godzilla's 4-unit box spans z 4 to 8, and the torso box, reaching z+.5, first overlaps
		// it with the robot at z 3.5, after 140 frames at .025 each.
		GameObject godzilla = Make("Godzilla", null, 0, 1, 6, 4);
		GameObject body = Make("Robot", null, 0, 0, 0, 0);
		RobotControlledByPlayer robot = body.AddComponent<RobotControlledByPlayer>();
		robot.enemy = godzilla.transform;
		body.AddComponent<MoveForward>().speed = .5f;
		body.AddComponent<SampleStopWhenColliding>();
		body.AddComponent<HeadTrackerScriptView>();
		GameObject torso = Make("Body", body, 0, 1, 0, 1);
		torso.AddComponent<TriggerNotifier>();
		robot.RobotBodyCollider = torso.GetComponent<BoxCollider>();
		robot.right = Hand(body, .5f);
		robot.left = Hand(body, -.5f);
		return robot;
	}

	// Plays one frame, then turns the head and the finger toward Godzilla or back, each second.
	public static void Step(int frame) {
		Engine.Frame(.05f);
		// True for frames 0 to 19 and false for 20 to 39, and so on, so at .05 s per frame the
		// side flips every second.
		bool toward = frame / 20 % 2 == 0;
		Object.FindObjectOfType<GameRoot>().context.Get<IVR>().LeftEyeCamera().localEulerAngles = new Vector3(0, toward ? -90 : 90, 0);
		Object.FindObjectOfType<HandController>().GetLeapController().latest = new Frame {
			Pointables = new PointableList { Frontmost = new Pointable { TipVelocity = new Vector(0, 0, toward ? 250 : -250) } }
		};
	}

	// Plays until Godzilla is gone and the robot walks again.
	public static void Play(RobotControlledByPlayer robot) {
		MoveForward mover = robot.GetComponent<MoveForward>();
		// Keeps going while Godzilla is in the scene or the mover is disabled, and stops after
		// 2000 frames (100 s) at most.
		for(int i = 0; i < 2000 && (Engine.scene.Contains(robot.enemy.gameObject) || !mover.enabled); i++) {
			Step(i);
		}
	}

	static void Main() {
		Play(BuildScene());
	}
}
