// Stand-in for the iTween plug-in: ColorTo and Hash, written from their callers. ColorTo fades the
// colour channels named in the table ("r", "g", "b", "a") of the target's renderer.material.color
// over "time" seconds (scaled time), then sends "oncomplete" to "oncompletetarget" (default: the
// target). The fade runs in an iTween component on the target; a new ColorTo on the same target
// replaces the running one.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	static readonly string[] Channels = { "r", "g", "b", "a" };

	float mTime;
	float mElapsed;
	Color mFrom;
	float?[] mTo = new float?[4];
	string mOnComplete;
	GameObject mOnCompleteTarget;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			table[args[i]] = args[i + 1];
		return table;
	}

	public static void ColorTo(GameObject target, Hashtable args)
	{
		iTween tween = target.GetComponent<iTween>();
		if (tween == null)
			tween = target.AddComponent<iTween>();
		tween.mTime = args.ContainsKey("time") ? System.Convert.ToSingle(args["time"]) : 1f;
		tween.mElapsed = 0f;
		tween.mFrom = target.renderer.material.color;
		for (int i = 0; i < Channels.Length; i++)
			tween.mTo[i] = args.ContainsKey(Channels[i]) ? System.Convert.ToSingle(args[Channels[i]]) : (float?)null;
		tween.mOnComplete = args["oncomplete"] as string;
		tween.mOnCompleteTarget = args.ContainsKey("oncompletetarget") ? (GameObject)args["oncompletetarget"] : target;
		tween.enabled = true;
	}

	void Update()
	{
		mElapsed += Time.deltaTime;
		float f = mTime > 0f ? Mathf.Clamp(mElapsed / mTime, 0f, 1f) : 1f;
		float[] from = { mFrom.r, mFrom.g, mFrom.b, mFrom.a };
		Color c = renderer.material.color;
		float[] now = { c.r, c.g, c.b, c.a };
		for (int i = 0; i < 4; i++)
			if (mTo[i].HasValue)
				now[i] = from[i] + (mTo[i].Value - from[i]) * f;
		renderer.material.color = new Color(now[0], now[1], now[2], now[3]);
		if (f < 1f)
			return;
		enabled = false;
		if (!string.IsNullOrEmpty(mOnComplete) && mOnCompleteTarget != null)
			mOnCompleteTarget.SendMessage(mOnComplete, SendMessageOptions.DontRequireReceiver);
	}
}
