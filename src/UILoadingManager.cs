/*
 * When its own camera becomes active, it waits for the end of the frame and then loads the InGame
 * scene.
 */
using UnityEngine;
using System.Collections;

public class UILoadingManager : MonoBehaviour {
	
	private void OnCameraChanged(GameObject go){
		if (gameObject != go)
			return;
		
		StartCoroutine(WaitToStart());
	}
	
	private IEnumerator WaitToStart(){
		yield return new WaitForEndOfFrame();
		Application.LoadLevel("InGame");
	}
}
