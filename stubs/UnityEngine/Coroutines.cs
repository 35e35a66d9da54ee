// Stand-in for the Unity engine's API (UnityEngine): coroutines and what they wait on. Not the engine.
using System;
using System.Collections;

namespace UnityEngine
{
	public sealed class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class AsyncOperation
	{
		public bool isDone { get; internal set; }
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal bool done;
		IEnumerator routine;
		object wait;
		int frame;
		float until;

		internal Coroutine(IEnumerator routine, MonoBehaviour owner)
		{
			this.routine = routine;
			this.owner = owner;
		}

		internal bool Ready()
		{
			return Time.frameCount > frame && Time.time >= until && !(wait is Coroutine c && !c.done) && !(wait is AsyncOperation a && !a.isDone);
		}

		internal void Run()
		{
			bool more = false;
			try
			{
				more = routine.MoveNext();
			}
			catch (Exception e)
			{
				Console.Error.WriteLine(e);
			}
			if (!more)
			{
				done = true;
				return;
			}
			wait = routine.Current;
			frame = Time.frameCount;
			until = wait is WaitForSeconds w ? Time.time + w.seconds : 0;
		}
	}
}
