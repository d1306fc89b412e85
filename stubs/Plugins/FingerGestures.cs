// Stand-in for the FingerGestures plug-in: the drag recogniser and its gesture. There is no touch
// screen, so the host performs a drag: DragRecognizer.Drag(from, to, steps) raises OnGesture with
// Started at `from` at once, then one Updated per frame for `steps` frames moving evenly to `to`,
// then Ended on the frame after (positions in screen pixels, finger index 0). Running frames
// between the phases lets listeners raycast the moving scene on each update.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public enum ContinuousGesturePhase
{
	Started,
	Updated,
	Ended
}

public static class FingerGestures
{
	public class Finger
	{
		public int Index;
		public Vector2 StartPosition;
		public Vector2 Position;
	}
}

public class DragGesture
{
	public ContinuousGesturePhase Phase;
	public List<FingerGestures.Finger> Fingers = new List<FingerGestures.Finger>();
}

public class DragRecognizer : MonoBehaviour
{
	public event System.Action<DragGesture> OnGesture;

	/// <summary>Starts a one-finger drag (see the file's top); it runs as a coroutine of this recogniser.</summary>
	public Coroutine Drag(Vector2 from, Vector2 to, int steps)
	{
		return StartCoroutine(Perform(from, to, steps));
	}

	IEnumerator Perform(Vector2 from, Vector2 to, int steps)
	{
		DragGesture gesture = new DragGesture();
		FingerGestures.Finger finger = new FingerGestures.Finger();
		finger.StartPosition = from;
		finger.Position = from;
		gesture.Fingers.Add(finger);
		Raise(gesture, ContinuousGesturePhase.Started);
		for (int i = 1; i <= steps; i++)
		{
			yield return null;
			float f = (float)i / steps;
			finger.Position = new Vector2(from.x + (to.x - from.x) * f, from.y + (to.y - from.y) * f);
			Raise(gesture, ContinuousGesturePhase.Updated);
		}
		yield return null;
		Raise(gesture, ContinuousGesturePhase.Ended);
	}

	void Raise(DragGesture gesture, ContinuousGesturePhase phase)
	{
		gesture.Phase = phase;
		if (OnGesture != null)
			OnGesture(gesture);
	}
}
