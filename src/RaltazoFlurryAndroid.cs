/*
 * Forwards the game's Analitycs events to Flurry on Android. Handlers are attached in Awake, and
 * the session starts in Start with the inspector key. OnDestroy ends the session and detaches the
 * handlers. Timed events begin through the isTimed flag and end through endTimedEvent.
 */
using System.Collections.Generic;
using UnityEngine;
public class RaltazoFlurryAndroid : MonoBehaviour
{	
	public string key;
	
	void Awake()
	{
		Analitycs.OnEvent += OnEvent;
		Analitycs.OnEventWithParams += OnEventWithParams;
		Analitycs.OnEndEvent += OnEndEvent;
		Analitycs.OnEndEventWithParams += OnEndEventWithParams;
	}

	void Start()
	{
		FlurryAndroid.onStartSession(key, false, false);
	}
	
	void OnDestroy()
	{
		FlurryAndroid.onEndSession();
		
		Analitycs.OnEvent -= OnEvent;
		Analitycs.OnEventWithParams -= OnEventWithParams;
		Analitycs.OnEndEvent -= OnEndEvent;
		Analitycs.OnEndEventWithParams -= OnEndEventWithParams;
	}

	void OnEvent (string name, bool isTimed)
	{
		FlurryAndroid.logEvent(name, isTimed);
	}
	
	void OnEventWithParams (string name, Dictionary<string, string> param, bool isTimed)
	{
		FlurryAndroid.logEvent(name, param, isTimed);
	}
	
	void OnEndEvent (string name)
	{
		FlurryAndroid.endTimedEvent(name);
	}
	
	void OnEndEventWithParams (string name, Dictionary<string, string> param)
	{
		FlurryAndroid.endTimedEvent(name);
	}
}
