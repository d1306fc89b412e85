// The start: the host's part for the in-game scene, as the Unity player would do it. It registers
// the "InGame" scene builder, loads the scene, presses start on the current missions screen, plays
// one round as a player would (drags some food towards the character, lets the rest go, uses a
// consumable) until the game is over, and prints what the player sees.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

static class Program
{
	static InGameScene scene;
	static readonly Dictionary<string, string> shown = new Dictionary<string, string>();

	static void Main()
	{
		Host.Reset();
		Debug.Quiet = true;
		Host.RegisterScene("InGame", () => scene = new InGameScene().Activate());
		Popup.OnShowMessage += (title, message, buttons) => Console.WriteLine("Popup: " + title + " - " + message + " [" + string.Join(", ", buttons) + "]");
		Application.LoadLevel("InGame");
		Host.Run(0.1f);
		Console.WriteLine("Missions " + scene.CurrentMissions.totalMissions.text + ": " + string.Join(", ", scene.CurrentMissions.missions.Select(m => m.description.text)));

		scene.Screens["CurrentMissions"].SendMessage("OnStartClicked");
		if(scene.Panels["Story"].gameObject.activeSelf)
		{
			Console.WriteLine("Story page shown");
			Host.Run(2);
			scene.Screens["Story"].SendMessage("OnAnimationEnd");
		}
		UIConsumableItemButtom timeFreeze = scene.Equips.consumableItemButtons[0];
		Console.WriteLine("Equips: time freeze " + timeFreeze.description.text + ", coins " + scene.Equips.coinsLabel.text);
		timeFreeze.SendMessage("OnClick");

		int frame = 0;
		bool used = false;
		HashSet<Food> dragged = new HashSet<Food>();
		while(!scene.Panels["Results"].gameObject.activeSelf && frame++ < 60 * 120)
		{
			Host.Frame(1 / 60f);
			Show("Score", scene.Hud.score[0].text);
			Show("Time", scene.Hud.time[0].text);
			Show("Coins", scene.Hud.coins[0].text);
			Show("Lives", scene.Hud.health.Count(h => h.spriteName == "hud_lifeOn").ToString());
			if(!used && Time.time > 12 && scene.Hud.consumableItemButtons[0].gameObject.activeInHierarchy)
			{
				Console.WriteLine("Uses " + scene.Hud.consumableItemButtons[0].Item.ID);
				scene.Hud.consumableItemButtons[0].SendMessage("OnClick");
				used = true;
			}
			Food food = UnityEngine.Object.FindObjectsOfType<Food>().FirstOrDefault(f => !dragged.Contains(f) && f.rigidbody.velocity.y < 0);
			if(food != null)
			{
				// Every other falling food is pushed towards the character's mouth; the rest is let go.
				dragged.Add(food);
				if(dragged.Count % 2 == 0)
					continue;
				Vector2 from = Camera.main.WorldToScreenPoint(food.transform.position);
				Vector2 to = Camera.main.WorldToScreenPoint(scene.Character.FoodTrigger.transform.position);
				scene.Drag.Drag(from, from + (to - from).normalized * 60, 3);
			}
		}

		Console.WriteLine("Game over. Results:");
		Host.Run(5);
		Console.WriteLine("  score " + scene.Results.score.label.text + ", best " + scene.Results.bestScore.label.text
			+ ", coins " + scene.Results.coins.label.text + ", total coins " + scene.Results.totalCoins.label.text);
		Console.WriteLine("Wallet: " + Wallet.CurrentCoins + " coins; best score " + Profile.BestScore);
		foreach(string file in Directory.GetFiles(Application.persistentDataPath, "*.xml"))
			Console.WriteLine("Saved " + file);
	}

	static void Show(string label, string text)
	{
		string old;
		if(shown.TryGetValue(label, out old) && old == text)
			return;
		shown[label] = text;
		Console.WriteLine("HUD " + label + ": " + text);
	}
}
