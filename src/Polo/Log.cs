/*
 * Static Msg, Warning and Error calls go to the singleton's Write, which maps the level to
 * Debug.Log, LogWarning or LogError. Nothing here writes to a file or a server, so setting any one
 * of the three flags simply enables console output.
 */
using UnityEngine;

namespace Polo
{
	public class Log : Singleton<Log>
	{
		// Log Value
		public bool LOG_TARGET_CONSOLE;
		public bool LOG_TARGET_FILE;
		public bool LOG_TARGET_SERVER;
		
		// Log Level
		public enum LogLevel
		{
			NORMAL = 0,
			WARNING = 1,
			ERROR = 2,
		}
		
		
		public static void Msg(string msg)
		{
			Singleton<Log>.Instance.Write(LogLevel.NORMAL, msg);
		}
		
		
		public static void Warning(string msg)
		{
			Singleton<Log>.Instance.Write(LogLevel.WARNING, msg);
		}
		
		
		public static void Error(string msg)
		{
			Singleton<Log>.Instance.Write(LogLevel.ERROR, msg);
		}
		

		protected override void Awake ()
		{
			base.Awake ();
			
			// Only the instance held by Singleton<Log> clears the flags, overriding inspector
			// values, so logging stays off until a flag is set at runtime.
			if(Singleton<Log>.instance_ == this)
			{
				LOG_TARGET_CONSOLE = false;
				LOG_TARGET_FILE = false;
				LOG_TARGET_SERVER = false;
			}
		}
		
		public void Write(LogLevel logLv, string msg)
		{
			if (LOG_TARGET_CONSOLE || LOG_TARGET_FILE || LOG_TARGET_SERVER)
			{
				if (logLv == LogLevel.NORMAL)
				{
					Debug.Log(msg);
				}
		      	else if (logLv == LogLevel.WARNING)
				{
		      		Debug.LogWarning(msg);
		      	}
		      	else if (logLv == LogLevel.ERROR)
				{
		      		Debug.LogError(msg);
		      	}
			}
		}
	}
}
