/*
 * Static front for modal messages, loading indicators and review prompts, which are shown by
 * whichever listeners subscribe to its events. ShowMessage keeps the buttons keyed by title and
 * sends listeners only the titles. The listener reports a press through ButtonClicked with that
 * title, which runs the matching callback. Every call does nothing while no Popup exists in the
 * scene.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class Popup : MonoBehaviour
{	
	/// <summary>
	/// Pairs a label with the action run when a button with that label is pressed; the label also
	/// serves as its lookup key.
	/// </summary>
	public class Button
	{
		private string title;
		private Action callback;
		
		public Button(string title, Action callback)
		{
			this.title = title;
			this.callback = callback;
		}
		
		public string Title
		{
			get{ return title; }
		}
		
		public Action Callback
		{
			get{ return callback; }
		}
	}
	
	public static event Action<string, string, string[]> OnShowMessage;
	public static event Action<string, string> OnShowLoading;
	public static event Action OnHideLoading;
	public static event Action<string, string> OnAskForReview;
	
	private Dictionary<string, Button> buttons;
	
	private static Popup _instance;
	
	private static Popup Instance
	{
		get
		{
			if(_instance == null)
			{
               _instance = (Popup)GameObject.FindObjectOfType(typeof(Popup));
			}
			
			return _instance;
		}
	}
	
	void Awake()
	{
		_instance = this;
	}
	
	public static void ShowMessage(string title, string message, string buttonTitle)
	{
		if(Instance == null)
			return;
		
		// In this single-title form the button has no callback, so pressing it runs nothing here.
		ShowMessage (title, message, new List<Button>(){new Button(buttonTitle, null)});
	}
	
	public static void ShowMessage(string title, string message, Button button)
	{
		if(Instance == null)
			return;
	
		ShowMessage (title, message, new List<Button>(){button});
	}
	
	public static void ShowMessage(string title, string message, List<Button> buttons)
	{
		if(Instance == null)
			return;
		
		// Replaces the previous set of buttons; ToDictionary throws ArgumentException if two
		// buttons share a title.
		Instance.buttons = buttons.ToDictionary(b => b.Title);
		
		if(OnShowMessage != null)
			OnShowMessage(title, message, Instance.buttons.Keys.ToArray());
	}
	
	public static void ShowLoading(string title, string message)
	{
		if(Instance == null)
			return;
		
		if(OnShowLoading != null)
			OnShowLoading(title, message);
	}
	
	public static void HideLoading()
	{
		if(Instance == null)
			return;
		
		if(OnHideLoading != null)
			OnHideLoading();
	}
	
	public static void AskForReview(string title, string message)
	{
		if(Instance == null)
			return;
		
		if(OnAskForReview != null)
			OnAskForReview(title, message);
	}
	
	public static void ButtonClicked(string title)
	{
		Button button;
		// A title that is not among the current buttons is ignored.
		if(Instance == null || !Instance.buttons.TryGetValue(title, out button))
			return;
		
		if(button.Callback != null)
			button.Callback();
	}
	
}
