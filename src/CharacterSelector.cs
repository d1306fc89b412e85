/*
 * Rotates which character is on stage. Start deactivates every character, then picks and activates
 * one. When the active character begins exiting, it is queued in oldCharacters and a different
 * character is activated. When an exit finishes, the oldest queued character is deactivated. When
 * a life loss leaves no lives, the active character is sent out.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterSelector : MonoBehaviour
{
	public List<Character> characters;
	public Health health;

	public Character activeCharacter = null;

    bool skipNextDeactivateOld = false;
    
	Character nextCharacter = null;
	List<Character> oldCharacters;

	void Awake()
	{
		GameCycle.OnGameReset += OnGameReset;

		oldCharacters = new List<Character>();

		foreach(Character character in characters)
		{
			character.AI.OnExitBegin += OnActivateNew;
			character.AI.OnExitEnd += OnDeactivateOld;
		}

		health.OnLifeDecreased += OnLifeDecreased;
	}

	void Start()
	{
        skipNextDeactivateOld = false;
        oldCharacters.Clear();

		foreach(Character character in characters)
			character.gameObject.SetActiveRecursively(false);			
			
		nextCharacter = SelectNext();

		OnActivateNew();
	}

	void OnDestroy()
	{
		GameCycle.OnGameReset -= OnGameReset;

		foreach(Character character in characters)
		{
			character.AI.OnExitBegin -= OnActivateNew;
			character.AI.OnExitEnd -= OnDeactivateOld;
		}

		health.OnLifeDecreased -= OnLifeDecreased;
	}

	void OnLifeDecreased(int lives)
	{
		// Exit leads to OnActivateNew, which activates no replacement while GameManager.Lives is 0
		// or less.
		if (lives <= 0)
			activeCharacter.AI.Exit();
	}

	void OnActivateNew()
	{
        Debug.Log("OnActivateNew");
		if (activeCharacter)
		{
			oldCharacters.Add(activeCharacter);
			activeCharacter = null;
		}

		if(GameManager.Lives <= 0)
          	return;
		
		activeCharacter = nextCharacter;
		
		// The component's enabled flag stays true even when its object is inactive. Deactivating
		// first makes activation rerun OnEnable on the character's behaviours, so entering starts
		// over even when the object was still active.
		if (activeCharacter.enabled)
			activeCharacter.gameObject.SetActiveRecursively(false);
		
		activeCharacter.gameObject.SetActiveRecursively(true);

		nextCharacter = SelectNext();
        
        if(nextCharacter == null)
            Debug.Log("nextCharacter is null\t");

		GameManager.CharacterChange();
	}

	void OnDeactivateOld()
	{
        print("DeactivadeOld");

        // Once SelectNext has deactivated the oldest queued character early, this flag makes the
        // next OnDeactivateOld return without deactivating another one.
        if (skipNextDeactivateOld)
        {
            skipNextDeactivateOld = false;
            return;
        }

		if (oldCharacters.Count > 0)
		{
			oldCharacters[0].gameObject.SetActiveRecursively(false);
			oldCharacters.RemoveAt(0);
		}
	}

	Character SelectNext()
	{
        List<Character> selection = new List<Character>(characters);

		if (activeCharacter)
            selection.Remove(activeCharacter);

        // With more than one character queued, the oldest is deactivated here so that at most one
        // remains in the queue.
        if (oldCharacters.Count > 1)
        {
            oldCharacters[0].gameObject.SetActiveRecursively(false);
            oldCharacters.RemoveAt(0);

            skipNextDeactivateOld = true;
        }

        // Queued characters are removed so a character still walking out is not chosen.
        oldCharacters.ForEach((Character character) => selection.Remove(character));

        // When every character is active or queued, the oldest queued one is reused. For example,
        // with two characters, A active and B queued, B is returned.
        if(selection.Count == 0)
            return oldCharacters[0];

        return selection[UnityEngine.Random.Range(0, selection.Count)];
	}

    void OnGameReset()
    {
        Start();
    }
}
