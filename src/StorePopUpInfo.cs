/*
 * Copies any Item's title, description, price and sprite name into the store pop-up; the sprite is
 * left alone when none is assigned.
 */
using UnityEngine;

public class StorePopUpInfo : MonoBehaviour
{
    public UIStoreManager manager;
    public UILabel titleLabel;
    public UILabel descriptionLabel;
    public UILabel price;
    public UISprite sprite;

    private Item item;

    public Item Item
    {
        get { return item; }

        set
        {
            item = value;

            titleLabel.text = item.Title;
            descriptionLabel.text = item.Description;
            price.text = item.Price;
            
            if (sprite)
                sprite.spriteName = item.SpriteName;
        }
    }
}
