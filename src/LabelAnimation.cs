/*
 * Counts an NGUI label up from an old to a new integer; call Update to set the range before
 * running Animate as a coroutine.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class LabelAnimation : IAnimation
{
	public UILabel label;
	int oldValue;
	int newValue;
	
	public IAnimation Update(int oldValue, int newValue)
	{
		this.oldValue = oldValue;
		this.newValue = newValue;
		label.text = oldValue.ToString();

		done = false;
		return this;
	}

	public override IEnumerator Animate()
	{
		int currentValue = oldValue;
		// With old 0, new 100 and updateSeconds 2, the step is 100 / 2 * 0.02 = 1 every 0.02 s;
		// the floor of 1 keeps small ranges moving.
		int increment = Mathf.Max((int)((newValue - oldValue) / Mathf.Max(updateSeconds, delta) * delta), 1);

		while (currentValue < newValue)
		{
			currentValue = currentValue + increment;
			label.text = currentValue.ToString();
			
			yield return new WaitForSeconds(delta);
		}
		// Steps can overshoot, so the exact target is written at the end.
		if (currentValue >= newValue)
			label.text = newValue.ToString();

		done = true;
	}

	public override void Skip()
	{
		label.text = newValue.ToString();

		done = true;
	}
}
