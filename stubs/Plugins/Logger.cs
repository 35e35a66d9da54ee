// Stand-in for the DisableLogging logger: messages gated by static switches, onto Debug.
namespace DisableLogging
{
	public static class Logger
	{
		public static bool enableLogInfo = true;
		public static bool enableLogWarning = true;
		public static bool enableLogError = true;

		public static void Log(string message)
		{
			if (enableLogInfo)
				UnityEngine.Debug.Log(message);
		}

		public static void LogError(string message)
		{
			if (enableLogError)
				UnityEngine.Debug.LogError(message);
		}
	}
}
