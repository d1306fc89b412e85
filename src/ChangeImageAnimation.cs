/*
 * Replays the attached UITweener forward from the start on each enable and backward on FadeOut;
 * Played turns true after FadeOut or disable.
 */
using UnityEngine;

public class ChangeImageAnimation : MonoBehaviour 
{
	bool played;
	UITweener tween;

	public bool Played
	{
		get { return played; }
		set { played = value; }
	}

	private void OnEnable()
	{
		tween = GetComponent<UITweener>();
		
		if (!tween)
			return;

		played = false;
		tween.enabled = true;

		tween.Reset();
		tween.Play(true);
	}
	
	void OnDisable()
	{
		played = true;
	}
	
	public void FadeOut()
	{
		if (!tween)
			return;

		played = true;
		tween.Play(false);
	}
}
