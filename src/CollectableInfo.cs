/*
 * Fills a list entry's title, description and icon from a collectable, and holds the manager that
 * subclasses call when the entry is opened.
 */
using UnityEngine;

public class CollectableInfo : MonoBehaviour
{
    public UILabel titleLabel;
    public UILabel descriptionLabel;
    public UISprite iconSprite;

    protected Collectable collectable;
    protected UICollectableManager manager;

    public Collectable Collectable
    {
        get { return collectable; }

        set
        {
            collectable = value;

            titleLabel.text = collectable.Title;
            descriptionLabel.text = collectable.Description;
            // The icon is replaced only for completed collectables; otherwise the sprite keeps its
            // scene value.
            if (iconSprite && collectable.Completed)
                iconSprite.spriteName = collectable.Icon;
        }
    }

    public UICollectableManager Manager
    {
        get { return manager; }
        set { manager = value; }
    }
}
