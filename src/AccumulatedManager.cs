/*
 * Tracks the position of the first uncompleted collectable in an ordered list. The static
 * accessors refresh that position before returning it or the list, and they return 0 or an empty
 * list when no instance exists in the scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class AccumulatedManager : MonoBehaviour {

	public List<Collectable> collectables;

    int index;
    
    static AccumulatedManager _instance;

    public static int Index
    {
        get
        {
            if (Instance == null)
                return 0;

            Instance.UpdateProgress();
            
            return Instance.index;
        }
    }

    public static List<Collectable> Collectables
    {
        get
        {
            if (Instance == null)
                return new List<Collectable>();

            Instance.UpdateProgress();
            
            return Instance.collectables;
        }
    }

    static AccumulatedManager Instance
    {
        get
        {
            if(_instance == null)
                _instance = (AccumulatedManager)FindObjectOfType(typeof(AccumulatedManager));
            
            return _instance;
        }
    }

    void Awake()
    {
        index = 0;
    }

    void Start()
    {
        UpdateProgress();
    }

    void UpdateProgress()
    {
        // The scan resumes at the stored index, so it only moves forward. If every remaining entry
        // is completed, index keeps its old value. With completed flags true, true, false and
        // index 0, index becomes 2.
        for(int i = index; i < collectables.Count; i++)
        {
            if(!collectables[i].Completed)
            {
                index = i;

                break;
            }
        }
    }
}
