/*
 * Shows one mission's description, icon and completion mark; assigning null hides the slot.
 */
using UnityEngine;

public class UIMission : MonoBehaviour {
	public UILabel description;
	public UISprite icon;
	public UISprite completed;
	
	private Mission mission;
	
	public Mission Mission
	{
		get
		{
			return mission;
		}
		
		set
		{
			mission = value;
			
			if(mission == null)
			{
				HideMission();
				return;
			}
				
			description.text = mission.Description;
			
			if(icon)
				icon.spriteName = mission.Icon;
			
			if(completed)
				completed.alpha = mission.Completed ? 1 : 0;		
		}
	}
	
	public void HideMission()
	{
		gameObject.SetActiveRecursively(false);
	}
}
