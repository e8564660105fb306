/*
 * Parameterless signal that GameRoot dispatches once, from its Start coroutine.
 */
using strange.extensions.signal.impl;

namespace implementations {
	public class StartGameSignal : Signal {}
}
