using UnityEngine;
using System.Collections;

/// <summary>
/// Auto-Destruct shuriken (Used for the demo effects prefabs)
/// </summary>

[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoDestructShuriken : MonoBehaviour {

	// If true, the prefab is not destroyed, only deactivated
	public bool OnlyDeactivate;

    // OnEnable
	void OnEnable() {
		StartCoroutine("CheckIfAlive");
	}
	
	// CheckIfAlive
	IEnumerator CheckIfAlive () {
        while (true)
        {		
		    yield return new WaitForSeconds(0.5f);
		    if(!GetComponent<ParticleSystem>().IsAlive(true)) {
				if(OnlyDeactivate) {
					#if UNITY_3_5
						this.gameObject.SetActiveRecursively(false);
					#else
						this.gameObject.SetActive(false);
					#endif
				} else {
					GameObject.Destroy(this.gameObject);
				}

                break;
            }
        }
	}
}
