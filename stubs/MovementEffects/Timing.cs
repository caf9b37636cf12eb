// Stand-in for the More Effective Coroutines library (MovementEffects), written from its callers:
// coroutines of floats tied to no object, run at once to their first yield, then once a frame.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace MovementEffects
{
	public class CoroutineHandle
	{
		internal IEnumerator<float> body;
		internal bool done;
		internal CoroutineHandle waitFor;
		internal float resumeAt;
		internal int steppedFrame;
	}

	public static class Timing
	{
		static readonly List<CoroutineHandle> myRunning = new List<CoroutineHandle>();
		static CoroutineHandle myPendingWait;

		public static CoroutineHandle RunCoroutine(IEnumerator<float> coroutine)
		{
			var handle = new CoroutineHandle { body = coroutine };
			myRunning.Add(handle);
			Step(handle);
			return handle;
		}

		/// <summary>Yielded, it resumes the coroutine once this many seconds of game time have passed.</summary>
		public static float WaitForSeconds(float waitTime) => Time.time + waitTime;

		/// <summary>Yielded, it resumes the coroutine once the other one has ended.</summary>
		public static float WaitUntilDone(CoroutineHandle otherCoroutine)
		{
			myPendingWait = otherCoroutine;
			return float.NaN;
		}

		public static void KillCoroutines(CoroutineHandle handle)
		{
			if (handle != null)
			{
				handle.done = true;
				myRunning.Remove(handle);
			}
		}

		static void Step(CoroutineHandle handle)
		{
			handle.steppedFrame = Time.frameCount;
			bool more;
			try
			{
				more = handle.body.MoveNext();
			}
			catch (System.Exception e)
			{
				Debug.LogException(e);
				more = false;
			}
			if (!more)
			{
				KillCoroutines(handle);
				return;
			}
			float value = handle.body.Current;
			handle.waitFor = float.IsNaN(value) ? myPendingWait : null;
			handle.resumeAt = float.IsNaN(value) ? 0 : value;
			myPendingWait = null;
		}

		/// <summary>Run by the host once a frame; a coroutine steps at most once a frame.</summary>
		internal static void Update()
		{
			foreach (CoroutineHandle handle in myRunning.ToList())
			{
				bool ready = handle.waitFor != null ? handle.waitFor.done : Time.time >= handle.resumeAt;
				if (ready && !handle.done && handle.steppedFrame != Time.frameCount)
				{
					Step(handle);
				}
			}
		}

		internal static void Reset()
		{
			myRunning.Clear();
			myPendingWait = null;
		}
	}
}
