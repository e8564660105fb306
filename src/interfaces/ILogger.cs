/*
 * Logging contract that takes a composite format string and its arguments.
 */
namespace interfaces {
	public interface ILogger {
		void LogFormat(string format, params object[] args);
	}
}
