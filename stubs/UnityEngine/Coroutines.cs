// Stand-in for the Unity engine: coroutines and what they yield (null, WaitForSeconds in scaled
// time, WaitForEndOfFrame, WaitForFixedUpdate, another Coroutine, a nested IEnumerator, a
// CustomYieldInstruction such as WWW).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }
	/// <summary>
	/// Step has no case for this, so a routine that yields it waits like one that yields null,
	/// until the next frame; Unity resumes it after the next physics step instead.
	/// </summary>
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}

	public sealed class Coroutine : YieldInstruction
	{
		readonly MonoBehaviour owner;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal readonly IEnumerator routine;
		internal readonly string name;
		internal bool finished;
		internal bool atEndOfFrame;
		float resumeAt = float.MinValue;
		int resumeFrame;
		Coroutine waitingFor;
		CustomYieldInstruction waitingOn;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			this.owner = owner;
			this.routine = routine;
			this.name = name;
			stack.Push(routine);
		}

		internal void Stop()
		{
			finished = true;
			owner.coroutines.Remove(this);
		}

		internal bool Ready
		{
			get
			{
				if(waitingFor != null && !waitingFor.finished)
					return false;
				if(waitingOn != null && waitingOn.keepWaiting)
					return false;
				return Time.frameCount >= resumeFrame && Time.time >= resumeAt;
			}
		}

		// Runs the routine up to its next yield and notes what it waits for.
		internal void Step()
		{
			waitingFor = null;
			waitingOn = null;
			atEndOfFrame = false;
			resumeAt = float.MinValue;
			resumeFrame = Time.frameCount + 1;
			while(!finished)
			{
				IEnumerator top = stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch(Exception e)
				{
					Host.Report(e);
					more = false;
					stack.Clear();
				}
				if(finished)
					return;
				if(!more)
				{
					if(stack.Count > 0)
						stack.Pop();
					if(stack.Count == 0)
					{
						Stop();
						return;
					}
					continue;
				}
				object current = top.Current;
				if(current is WaitForSeconds)
					resumeAt = Time.time + ((WaitForSeconds)current).seconds;
				else if(current is WaitForEndOfFrame)
					atEndOfFrame = true;
				else if(current is Coroutine)
					waitingFor = (Coroutine)current;
				else if(current is CustomYieldInstruction)
					waitingOn = (CustomYieldInstruction)current;
				else if(current is IEnumerator)
				{
					stack.Push((IEnumerator)current);
					continue;
				}
				return;
			}
		}
	}
}
