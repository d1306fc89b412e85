/*
 * Fills a coin-pack store entry from a CoinsItem and, on Buy, asks the store to show its pop-up;
 * Store must be assigned before Buy.
 */
using UnityEngine;

public class StoreCoinsItemInfo : MonoBehaviour
{
    public UILabel titleLabel;
    public UILabel descriptionLabel;
    public UISprite sprite;
    public UILabel priceLabel;

    private UIStoreManager store;
    private CoinsItem item;

    public Item Item
    {
        get { return item; }

        set
        {
            // Any other Item type throws InvalidCastException here.
            item = (CoinsItem) value;

            titleLabel.text = item.Title;
            descriptionLabel.text = item.Description;
            priceLabel.text = item.Price;

            if (sprite)
                sprite.spriteName = item.SpriteName;
        }
    }

    public UIStoreManager Store
    {
        get { return store; }
        set { store = value; }
    }

    void Buy()
    {
        store.ShowPopup(Item);
    }
}
