/*
 * Shows each splash object in turn, fades out the one before, and then loads nextScene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SplashManager : MonoBehaviour {
	public float individualSplashTime;
	public GameObject[] splashScreens;
	public string nextScene;

	#region Internal
	IEnumerator Start() {
		// The extra pass at i == Length only fades out the last splash and waits once more before
		// loading.
		for(int i = 0; i <= splashScreens.Length; ++i) {
			if(i - 1 >= 0)
				splashScreens[i - 1].SendMessage("FadeOut", SendMessageOptions.DontRequireReceiver);

			if(i < splashScreens.Length) {
				// Every splash after the first waits 2 seconds after the previous one's fade-out
				// before it appears.
				if(i > 0)
					yield return new WaitForSeconds(2f);

				splashScreens[i].active = true;			
			}
			
			yield return new WaitForSeconds(individualSplashTime);

		}	

    	Application.LoadLevel(nextScene);
	}
	#endregion
}
