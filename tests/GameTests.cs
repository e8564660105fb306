/*
 * Runs the whole game on the static Engine: each test resets it, builds the scene with
 * Program.BuildScene and captures Console output, then advances frames of .05 s and checks hand
 * positions, camera parenting, hits, log text and scene contents.
 */
using implementations;
using interfaces;
using Leap;
using System;
using System.IO;
using UnityEngine;
using Xunit;

// One class: the stand-in engine is static, so the tests run one at a time.
public class GameTests {
	RobotControlledByPlayer robot;
	StringWriter log = new StringWriter();

	public GameTests() {
		// Clears the static scene and the queues left by the previous test before building anew.
		Engine.Reset();
		robot = Program.BuildScene();
		// Captures Debug.Log, which the stub engine prints to Console.
		Console.SetOut(log);
	}

	/// <summary>
	/// Null until the first frame, because GameRoot's Awake creates the context.
	/// </summary>
	strange.extensions.context.impl.Context context { get { return UnityEngine.Object.FindObjectOfType<GameRoot>().context; } }

	static void Frames(int count) {
		for(int i = 0; i < count; i++) Engine.Frame(.05f);
	}

	static Vector3 At(RobotControlledByPlayer.Hand hand) { return hand.objectToAddForceTo.transform.localPosition; }

	[Fact]
	public void HeadMovesRightHandUntilTheBoxEdge() {
		Frames(2);
		Assert.Same(robot.right.cameraLocation.transform, context.Get<VRCameraFactory>().transform.parent);
		float x = At(robot.right).x;
		Frames(1);
		Assert.Equal(x + .12f, At(robot.right).x, 4);
		Frames(10);
		// The right IK box, side 1 at x .5, spans 0 to 1, and x stops at .98 instead of rising .12
		// per frame.
		Assert.Equal(.98f, At(robot.right).x, 4);
	}

	[Fact]
	public void ClientHeadMovesLeftHandThroughServer() {
		// Set before the first frame, so the camera goes to the left hand, and the right target
		// stays at its built .5.
		Network.isClient = true;
		Frames(2);
		Assert.Same(robot.left.cameraLocation.transform, context.Get<VRCameraFactory>().transform.parent);
		float x = At(robot.left).x;
		Frames(1);
		Assert.Equal(x + .12f, At(robot.left).x, 4);
		Assert.Equal(.5f, At(robot.right).x, 4);
	}

	[Fact]
	public void OnlyAFastHeadTurnSendsAHit() {
		Frames(2);
		int hits = 0;
		context.Get<HitSentSignal>().AddListener(() => hits++);
		Transform eye = context.Get<IVR>().LeftEyeCamera();
		eye.localEulerAngles = new Vector3(0, 4, 0);
		Frames(1);
		Assert.Equal(0, hits);
		// A turn of 4 degrees in one frame sends no hit, and 5 more degrees in the next frame send
		// one.
		eye.localEulerAngles = new Vector3(0, 9, 0);
		Frames(1);
		Assert.Equal(1, hits);
		Assert.Contains("swinging head", log.ToString());
	}

	[Fact]
	public void LeapFingerMovesLeftHand() {
		Frames(3);
		// No Leap frame has been handed in yet, so the controller's latest frame is still null.
		Assert.Contains("null frame", log.ToString());
		Assert.Equal(3f, robot.left.ikTargetBoundingBox.size.z);
		Controller leap = UnityEngine.Object.FindObjectOfType<HandController>().GetLeapController();
		leap.latest = new Frame { Pointables = new PointableList { Frontmost = new Pointable { TipVelocity = new Vector(0, 0, -250) } } };
		Frames(1);
		// A tip velocity z of -250 moves the left target to z -.4, and a frame with no frontmost
		// pointable leaves it there.
		Assert.Equal(-.4f, At(robot.left).z, 4);
		leap.latest = new Frame { Pointables = new PointableList() };
		Frames(1);
		Assert.Equal(-.4f, At(robot.left).z, 4);
		Assert.Contains("pointables null:False", log.ToString());
	}

	[Fact]
	public void RobotStopsAtGodzillaWinsAfterFourHitsAndWalksOn() {
		Program.Play(robot);
		string text = log.ToString();
		Assert.InRange(text.IndexOf("stoppped for fight"), 0, text.IndexOf("hit godzilla"));
		// Splitting on the phrase gives five parts, so it appears four times.
		Assert.Equal(5, text.Split("doing hit flip logic").Length);
		Assert.Contains("YOU WIN", text);
		Assert.DoesNotContain(robot.enemy.gameObject, Engine.scene);
		float z = robot.transform.position.z;
		Assert.InRange(z, 3.5f, 4.2f);
		Frames(1);
		Assert.True(robot.transform.position.z > z);
	}

	[Fact]
	public void EyesComeFromOneRigAndBlinkFades() {
		Frames(1);
		IVR vr = context.Get<IVR>();
		Transform left = vr.LeftEyeCamera();
		Assert.Same(left.parent, vr.RightEyeCamera().parent);
		Assert.Same(left, vr.LeftEyeCamera());
		Assert.NotSame(Resources.Load("OculusDesktopVR"), left.parent.gameObject);
		robot.StartCoroutine(vr.DoBlink());
		GameObject fade = UnityEngine.Object.FindObjectOfType<OVRScreenFade>().gameObject;
		// The fade object is still there after 40 frames (2 s) and gone within two more.
		Frames(40);
		Assert.Contains(fade, Engine.scene);
		Frames(2);
		Assert.DoesNotContain(fade, Engine.scene);
	}
}
