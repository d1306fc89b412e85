/*
 * Shows story pages one after another while its camera is active, then starts the game in the
 * selected mode. currentPage counts the pages already started, so page currentPage-1 is the one on
 * screen. Update fades that page after individualScreenTime of real time, and OnAnimationEnd
 * advances once the page reports Played. A game reset rewinds to the first page.
 */
using UnityEngine;

public class UIStoryManager : MonoBehaviour {
	public ChangeImageAnimation[] storyPage;
	public float individualScreenTime = 3f;
	public UICurrentMissionsManager currentMissionsManager;
	int currentPage;
	private float lastTime;

	void Awake(){
        GameCycle.OnGameReset += OnGameReset;
    }

	void OnDestroy(){
		GameCycle.OnGameReset -= OnGameReset;
	}

	void Start () {
		currentPage = 0;
	}
	
	void Update () {
		if(currentPage > 0 && lastTime < Time.realtimeSinceStartup){

			lastTime = Time.realtimeSinceStartup + individualScreenTime;
			CloseAnimation();
		}
	}

	public void ActivateScreen(int index){
		if(index >= storyPage.Length){
			GameCycle.InitGame(currentMissionsManager.ModeSelected);
			enabled = false;
			return;
		}
		
		// The first wait adds 0.6 seconds; for example, 3s of screen time gives a fade about 3.6s
		// after activation.
		lastTime = Time.realtimeSinceStartup + 0.6f + individualScreenTime;
		if(storyPage[index]!=null)
			storyPage[index].enabled = true;
	}

	void Close(){
		storyPage[currentPage-1].enabled = false;
		ActivateScreen(currentPage++);
	}

	private void OnCameraChanged(GameObject go){
		if (gameObject != go)
		{
			enabled = false;
			return;
		}
		ActivateScreen(currentPage++);
		enabled = true;
	}

	private void CloseAnimation(){
		storyPage[currentPage-1].FadeOut();
	}

	void OnAnimationEnd(){
		if ( storyPage[currentPage-1].Played )
			Close();
	}
	
	void OnGameReset(){
		currentPage = 0;
		foreach (ChangeImageAnimation anim in storyPage)
		{
			anim.Played = false;
		}
	}
}
