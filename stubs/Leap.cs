// Stand-in for the Leap Motion device with its Unity HandController, and for the Oculus OVRScreenFade (its drawing is the renderer's and is not done).
using UnityEngine;

namespace Leap {
	public class Vector {
		public float x, y, z;
		public Vector(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector operator /(Vector v, float f) { return new Vector(v.x / f, v.y / f, v.z / f); }
		public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
	}
	public class Pointable { public Vector TipVelocity; }
	public class PointableList { public Pointable Frontmost; }
	public class Frame { public PointableList Pointables; }
	public class Controller {
		// The frame the device last handed in; null before.
		public Frame latest;
		public Frame Frame() { return latest; }
	}
}

public class HandController : MonoBehaviour {
	Leap.Controller controller = new Leap.Controller();
	public Leap.Frame GetFrame() { return controller.Frame(); }
	public Leap.Controller GetLeapController() { return controller; }
}

public class OVRScreenFade : MonoBehaviour {
	public float fadeTime = 2.0f;
}
