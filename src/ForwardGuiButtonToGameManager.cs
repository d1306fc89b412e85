/*
 * Relays the OnClick message received by this object to GameManager.GUIButtonOK.
 */
using UnityEngine;

public class ForwardGuiButtonToGameManager : MonoBehaviour 
{
	void OnClick()
	{
		GameManager.GUIButtonOK();
	}
}
