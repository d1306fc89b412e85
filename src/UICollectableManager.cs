/*
 * Builds the collectables browser. On Start it spawns one item per collectable through the factory
 * for that collectable's category. Each item is bound to its collectable and to this manager, and
 * is left inactive. The grids are then asked to reposition. When this screen becomes active it
 * opens on the facts tab. The other Show…Screen methods set the tab title and scroll that tab's
 * panel back to its start.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class UICollectableManager : MonoBehaviour {
	[System.Serializable]
	public class ItemFactory {
		public Transform parent;
		public UIDraggablePanel panel;
		public UIGrid grid;
		public GameObject acquiredPrefab;
		public GameObject availablePrefab;
		
		public GameObject Create (bool completed) {
			GameObject go = Spawner.Spawn(completed ? acquiredPrefab : availablePrefab, Vector2.zero, Quaternion.identity, parent);
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = Vector3.zero;
			go.name = "Item";
			
			return go;
		}
	}
	
	public ItemFactory factFactory;
	public ItemFactory pictureFactory;
	public ItemFactory soundtrackFactory;
	public ItemFactory wallpaperFactory;
	
	public UICheckbox checkbox;
	public UILabel tabLabel;
	public CollectablePopUpInfo popUp;
	
	/// <summary>
	/// Maps each collectable category to its factory; CreateItem throws for a category missing from
	/// it.
	/// </summary>
	private Dictionary<Collectable.Category, ItemFactory> factories;
	private List<GameObject> items;
	
	private Item.Category selectedTab;
	
	#region Internal
	private void Awake() {
		items = new List<GameObject>();
		factories = new Dictionary<Collectable.Category, ItemFactory> {{ Collectable.Category.Fact, factFactory }, { Collectable.Category.Picture, pictureFactory }, { Collectable.Category.Soundtrack, soundtrackFactory }, { Collectable.Category.Wallpaper, wallpaperFactory }};
	}
	
	private void Start() {
		Populate();
	}
	
	private void OnCameraChanged(GameObject go) {
		// Every screen gets this message, so only the one now shown reacts.
		if(gameObject != go)
			return;
		
		ShowSecondScreen();
	}
	
	private void ShowSecondScreen() {
		tabLabel.text = "SNACK FACTS";
		
		factFactory.panel.ResetPosition();
	}
	
	private void ShowThirdScreen() {
		tabLabel.text = "PICS DE JOUR";
		
		pictureFactory.panel.ResetPosition();
	}
	
	private void ShowFourthScreen() {
		tabLabel.text = "JUKEBOX";
		
		soundtrackFactory.panel.ResetPosition();
	}
	
	private void ShowFifthScreen() {
		tabLabel.text = "DECOR";
		
		wallpaperFactory.panel.ResetPosition();
	}

	public void ShowFact(FactCollectable collectable) {
		// A null or destroyed collectable is ignored, leaving the popup unchanged.
		if(!collectable)
			return;
		
		popUp.FactCollectable = collectable;
		SendMessage("ShowFirstScreenAccumulative", SendMessageOptions.DontRequireReceiver);
	}
	
	public void ResetCheckbox() {
		checkbox.isChecked = true;
	}
	
	/// <summary>
	/// Despawns every item from a previous Populate so the lists are not duplicated.
	/// </summary>
	private void Clear() {
		foreach(GameObject go in items) {
			Spawner.Destroy(go);
		}
		
		items.Clear();
	}
	
	private void Populate() {
		Clear();

		List<Collectable> collectables = CollectableManager.AllCollectables;
		
		// The second sort is stable, so items end ordered by id length and then by id: "b10",
		// "a2", "a1" becomes "a1", "a2", "b10".
		collectables = collectables.OrderBy(collectable => collectable.id).ToList();
		collectables = collectables.OrderBy(collectable => collectable.id.Length).ToList();
		
		foreach(Collectable collectable in collectables) {
			CreateItem(collectable);
		}
		
		// The grids lay out their children again once items have been added.
		factories.Values.ToList().ForEach((ItemFactory f) => { f.grid.repositionNow = true; });
	}
	
	private void CreateItem(Collectable collectable) {
		GameObject item = factories[collectable.Type].Create ( collectable.Completed );

		CollectableInfo info = item.GetComponent<CollectableInfo>();
		
		info.Manager = this;
		info.Collectable = collectable;
		// Items start inactive.
		item.SetActiveRecursively(false);
		
		items.Add(item);
	}
	#endregion
}
