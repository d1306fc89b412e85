/*
 * Lays out the credits text as one label per line under root, each placed lineSpacing below the
 * last. It then gives ScrollUp the scroll target and the total height.
 */
using UnityEngine;

public class UICreditsCreator : MonoBehaviour {
	public Camera guiCamera;
	public TextAsset credits;
	public UILabel normalText;
	public UILabel highlightedText;
	public Transform root;
	public float lineSpacing = 10f;
	
	void Start() {
		string[] lines = credits.text.Split('\n');
		
		float height = 0;
		
		for(int i = 0; i < lines.Length; i++) {
			// Blank lines get no label but still move the next line down, so they leave gaps.
			if(lines[i].Replace(" ", string.Empty).Replace("\r", string.Empty) != string.Empty) {
				bool highlighted = false;
				
				// The "#h " marker selects the highlighted label style and is removed from the
				// shown text.
				if(lines[i].Contains("#h ")) {
					highlighted = true;
					lines[i] = lines[i].Replace("#h ", string.Empty);
				}
				
				NewText(lines[i], height, highlighted);
			}
			
			height -= lineSpacing;
		}
		
		ScrollUp scrollUp = root.GetComponent<ScrollUp>();
		
		if(scrollUp) {
			// World-space y of the top edge of the GUI camera's view.
			scrollUp.finalY = guiCamera.ScreenToWorldPoint(new Vector3(0,guiCamera.pixelHeight,0)).y;
			// Counts blank lines too: five lines with spacing 10 give 50.
			scrollUp.size = lines.Length * lineSpacing;
		}
	}
	
	private void NewText(string text, float height, bool highlighted) {
		GameObject prefab = highlighted ? highlightedText.gameObject : normalText.gameObject;
		
		Vector3 position = new Vector3(root.position.x, root.position.y + height, root.position.z);
		GameObject go = (GameObject)Object.Instantiate(prefab, position, root.transform.rotation);
		go.transform.parent = root;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		
		go.GetComponent<UILabel>().text = text;
		
		// Labels are created inactive.
		go.gameObject.active = false;
	}
}
