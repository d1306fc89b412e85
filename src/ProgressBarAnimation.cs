/*
 * Fills the collection progress bar from the old state to the new. Init sets the bar and icon from
 * the collectable at oldIndex, Update finds the first uncompleted collectable, and Animate steps
 * through each index between the two, raising a pop-up for each completed one. Before each pop-up,
 * resultsManager receives ShowFirstScreenAccumulative by message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ProgressBarAnimation : IAnimation
{
    public UIFilledSprite progressBar;
    public UISprite icon;
    public CollectablePopUpInfo popUp;
    public GameObject resultsManager;

    private List<Collectable> newCollectables;

    private float oldValue;
    private int oldIndex;
    private int newIndex;

    public IAnimation Init(int oldIndex, List<Collectable> oldCollectables)
    {
        this.oldIndex = oldIndex;

        // An empty list leaves the bar at zero and the icon unchanged.
        oldValue = (oldCollectables.Count > 0) ? oldCollectables[oldIndex].Progress : 0;
        progressBar.fillAmount = oldValue;

        if (oldCollectables.Count > 0)
            icon.spriteName = oldCollectables[oldIndex].Icon;

        done = false;

        return this;
    }

    public IAnimation Update(List<Collectable> newCollectables)
    {
        this.newCollectables = newCollectables;
        // Becomes -1 when every collectable is completed, and then Animate's loop doesn't run for
        // any oldIndex of zero or more.
        this.newIndex = newCollectables.FindIndex(c => { return !c.Completed; });

        done = false;

        return this;
    }

    public override IEnumerator Animate()
    {
        float currentValue = oldValue;

        for (int i = oldIndex; i <= newIndex; ++i)
        {
            float newValue = newCollectables[i].Progress;

            while (currentValue < newValue)
            {
                // Each step adds delta and waits delta seconds, so the bar rises about one full
                // unit per second: 0.4 to 1 takes about 0.6 s.
                currentValue = Mathf.Min(newValue, currentValue + delta);

                progressBar.fillAmount = currentValue;

                yield return new WaitForSeconds(delta);
            }

            if (!newCollectables[i].Completed)
            {
                done = true;

                yield break;
            }

            resultsManager.SendMessage("ShowFirstScreenAccumulative", SendMessageOptions.DontRequireReceiver);

            popUp.Collectable = newCollectables[i];

            // The next collectable's fill starts from zero.
            currentValue = 0;

            icon.spriteName = newCollectables[i].Icon;
        }

        done = true;
    }

    public override void Skip()
    {
        if (newIndex < 0)
        {
            done = true;

            return;
        }

        progressBar.fillAmount = (newIndex < newCollectables.Count) ? newCollectables[newIndex].Progress : 0;
        icon.spriteName = newCollectables[newIndex].Icon;

        // Only the collectable at oldIndex gets a pop-up here, even when later ones were completed
        // too.
        if (newCollectables[oldIndex].Completed)
        {
            resultsManager.SendMessage("ShowFirstScreenAccumulative", SendMessageOptions.DontRequireReceiver);

            popUp.Collectable = newCollectables[oldIndex];
        }

        done = true;
    }
}
