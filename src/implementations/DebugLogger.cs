/*
 * Writes ILogger messages through Debug.Log after string.Format, and the Implements attribute maps
 * ILogger requests to this class.
 */
using interfaces;
using strange.extensions.injector.api;
using UnityEngine;

namespace implementations {
	[Implements(typeof(ILogger), InjectionBindingScope.SINGLE_CONTEXT)]
	public class DebugLogger : ILogger {
		public void LogFormat(string format, params object[] args) {
			Debug.Log(string.Format(format, args));
		}
	}
}
