/*
 * Switches a character between movement phases by toggling three behaviours. Enabling the object
 * starts entering and zig-zag together, Exit swaps zig-zag for the exit behaviour, and disabling
 * turns all three off. BeginExit and EndExit only relay to OnExitBegin and OnExitEnd.
 */
using UnityEngine;

public class AI : MonoBehaviour {

    public event System.Action OnExitBegin;
    public event System.Action OnExitEnd;

    public MonoBehaviour behaviourOnEntering;
    public MonoBehaviour behaviourOnZigZag;
    public MonoBehaviour behaviourOnExit;

    void OnEnable()
    {
        behaviourOnEntering.enabled = true;
        behaviourOnZigZag.enabled = true;
        behaviourOnExit.enabled = false;
    }

    void OnDisable()
    {
        // The null checks let disabling finish when a referenced behaviour is missing or already
        // destroyed.
        if (behaviourOnEntering)
            behaviourOnEntering.enabled = false;

        if (behaviourOnZigZag)
            behaviourOnZigZag.enabled = false;

        if (behaviourOnExit)
            behaviourOnExit.enabled = false;
    }

    public void Exit()
    {
        // Zig-zag is turned off first so it cannot flip the direction that the exit behaviour
        // sets.
        behaviourOnZigZag.enabled = false;
        behaviourOnExit.enabled = true;
    }

    public void BeginExit()
    {
        if (OnExitBegin != null)
            OnExitBegin();
    }

    public void EndExit()
    {
        if (OnExitEnd != null)
            OnExitEnd();
    }
} 
