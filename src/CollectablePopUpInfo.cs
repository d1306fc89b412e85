/*
 * Fills the unlock pop-up: the title gets a fixed unlock prefix, the icon comes from the
 * collectable, and the description is shown only for fact collectables, with their fact text.
 */
using UnityEngine;

public class CollectablePopUpInfo : MonoBehaviour
{
    public UILabel titleLabel;
    public UILabel descriptionLabel;
    public UISprite iconSprite;

    private Collectable collectable;
    private UICollectableManager manager;

    public Collectable FactCollectable
    {
        get { return collectable; }

        set
        {
            // Runs the general setter first and then casts, so a value that isn't a
            // FactCollectable throws here.
            Collectable = value;

            FactCollectable fact = (FactCollectable) collectable;

            descriptionLabel.gameObject.active = true;
            descriptionLabel.text = fact.Fact;
        }
    }

    public Collectable Collectable
    {
        get { return collectable; }

        set
        {
            collectable = value;

            titleLabel.text = "You've unlocked the " + collectable.Title;
            
            if (iconSprite)
                iconSprite.spriteName = collectable.Icon;
            
            if (descriptionLabel != null)
            {
                // Hidden for every other collectable type, so an earlier fact doesn't linger.
                descriptionLabel.gameObject.active = collectable is FactCollectable;
                if (collectable is FactCollectable)
                    descriptionLabel.text = ((FactCollectable) collectable).Fact;
            }
        }
    }
}
