/*
 * Shows the old record value; Animate switches to the new value and replays the tweens on
 * tweenTarget, while Skip writes the new value and restores unit scale without playing.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class NewRecordAnimation : IAnimation
{
    public UILabel label;
    public Transform tweenTarget;
    private int newValue;

    public IAnimation Update(int oldValue, int newValue)
    {
        this.newValue = newValue;
        label.text = oldValue.ToString();
        done = false;

        return this;
    }

    public override IEnumerator Animate()
    {
        label.text = newValue.ToString();

        tweenTarget.SendMessage("Reset", SendMessageOptions.DontRequireReceiver);
        tweenTarget.SendMessage("Play", true, SendMessageOptions.DontRequireReceiver);

        // Waits a single frame before setting done; the tween itself isn't awaited.
        yield return null;

        done = true;
    }
    public override void Skip()
    {
        tweenTarget.transform.localScale = Vector3.one;
        label.text = newValue.ToString();

        done = true;
    }
}
