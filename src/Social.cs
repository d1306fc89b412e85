/*
 * Static relay that asks Social listeners to open for a named call point and tells them when the
 * view has closed.
 */
using System;
using UnityEngine;

public class Social : MonoBehaviour
{
	public static Action<string> OnOpen;
	public static Action OnClose;
	
	private static Social _instance;
	private static Social Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = (Social)GameObject.FindObjectOfType(typeof(Social));
			}
			
			return _instance;
		}
	}
	
	public static void Show(string callPoint)
	{
		if(Instance == null)
			return;
		
		if(OnOpen != null)
			OnOpen(callPoint);
	}
	
	/// <summary>
	/// Unlike Show, this fires OnClose even when no Social component is found.
	/// </summary>
	public static void IsClosed()	
	{
		if(OnClose != null)
			OnClose();
	}	
}
