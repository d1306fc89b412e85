/*
 * Shows one consumable's HUD button. Its icon switches between ON and OFF as GameManager reports
 * the item's effect starting and ending. When that effect ends, the button hides and reports to
 * the HUD manager. A game reset clears all effect flags and the bound item.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIHUDConsumableItemButton : MonoBehaviour {
	public UIButton button;
	public UISprite icon;
	public UIHUDManager manager;
	
	private ConsumableItem item;
	/// <summary>
	/// Keyed by item ID; UpdateIcon throws for an item whose ID is not one of these three keys.
	/// </summary>
	private Dictionary<string, bool> underEffects = new Dictionary<string, bool> {{ "coldWater", false }, { "timeFreeze", false }, { "specialMenu", false }};

	#region Properties
	public ConsumableItem Item {
		get { return item; }
	}
	#endregion
	
	#region U3D
	void Awake() {
		GameManager.OnColdWaterBegan += OnColdWaterBegan;
		GameManager.OnColdWaterEnded += OnColdWaterEnded;
		GameManager.OnTimeFreezeBegan += OnTimeFreezeBegan;
		GameManager.OnTimeFreezeEnded += OnTimeFreezeEnded;
		GameManager.OnSpecialMenuBegan += OnSpecialMenuBegan;
		GameManager.OnSpecialMenuEnded += OnSpecialMenuEnded;
		
		GameCycle.OnGameReset += OnGameReset;
	}
	
	void OnDestroy() {
		GameManager.OnColdWaterBegan -= OnColdWaterBegan;
		GameManager.OnColdWaterEnded -= OnColdWaterEnded;
		GameManager.OnTimeFreezeBegan -= OnTimeFreezeBegan;
		GameManager.OnTimeFreezeEnded -= OnTimeFreezeEnded;
		GameManager.OnSpecialMenuBegan -= OnSpecialMenuBegan;
		GameManager.OnSpecialMenuEnded -= OnSpecialMenuEnded;
	
		GameCycle.OnGameReset -= OnGameReset;
	}
	#endregion

	#region Internal
	public void Activate(ConsumableItem item) {
		this.item = item;
		Show();
	}
	
	public void Show() {
		UpdateIcon();
		
		button.gameObject.SetActiveRecursively(true);
		button.isEnabled = true;
	}
	
	public void Hide() {
		button.gameObject.SetActiveRecursively(false);
		button.isEnabled = false;
	}
	
	private void OnClick() {
		button.isEnabled = false;
		
		// The button stays disabled after use until it is shown again.
		item.Use();
	}
	#endregion
	
	#region Handlers
	private void OnGameReset() {
		// The icon is refreshed before item is cleared, so the last item shows its OFF sprite.
		underEffects = new Dictionary<string, bool> { { "coldWater", false }, { "timeFreeze", false }, { "specialMenu", false } };
		UpdateIcon();
		
		item = null;
	}
	
	private void OnColdWaterBegan() {
		underEffects["coldWater"] = true;
		// Flags are tracked for every effect, but the icon changes only when the effect matches
		// this button's item.
		if(item && item.ID == "coldWater")
			UpdateIcon();
	}
	
	private void OnColdWaterEnded() {
		underEffects["coldWater"] = false;
		if(item && item.ID == "coldWater")
			OnConsumableEnded();
	}
	
	private void OnTimeFreezeBegan() {
		underEffects["timeFreeze"] = true;
		if(item && item.ID == "timeFreeze")
			UpdateIcon();
	}
	
	private void OnTimeFreezeEnded() {
		underEffects["timeFreeze"] = false;
		if(item && item.ID == "timeFreeze")
			OnConsumableEnded();
	}
	
	private void OnSpecialMenuBegan() {
		underEffects["specialMenu"] = true;
		if(item && item.ID == "specialMenu")
			UpdateIcon();
	}
	
	private void OnSpecialMenuEnded() {
		underEffects["specialMenu"] = false;
		if(item && item.ID == "specialMenu")
			OnConsumableEnded();
	}
	
	private void UpdateIcon() {
		if(item == null || icon == null)
			return;
		
		// A sprite name of "ice" while its effect is active gives "hud_iceON".
		icon.spriteName = "hud_" + item.SpriteName + (underEffects[item.ID] ? "ON" : "OFF");
	}
	
	private void OnConsumableEnded() {
		Hide();
		manager.UpdateConsumables(this);
	}
	#endregion
}
