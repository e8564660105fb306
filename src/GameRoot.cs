using implementations;
using strange.extensions.context.impl;
using System.Collections;

public class GameRoot : ContextView {
	void Awake() {
		context = new Context(this);
		context.Bind(typeof(VRCameraFactory), FindObjectOfType<VRCameraFactory>());
	}

	// Waits a frame, so that the views have registered in their Start.
	IEnumerator Start() {
		yield return null;
		context.Get<StartGameSignal>().Dispatch();
	}
}
