/*
 * Fills a store entry from a PermanentItem and passes Buy to the store's pop-up. When the item is
 * already purchased, the buy button, price and currency objects are handed to Spawner.Destroy and
 * the price label is never filled.
 */
using UnityEngine;

public class StorePermanentItemInfo : MonoBehaviour
{
    public UILabel titleLabel;
    public UILabel descriptionLabel;
    public UISprite sprite;
    public UILabel priceLabel;

    public GameObject buyButton;
    public GameObject price;
    public GameObject currency;

    private UIStoreManager store;
    private PermanentItem item;

    public Item Item
    {
        get { return item; }

        set
        {
            // Any other Item type throws here.
            item = (PermanentItem) value;

            titleLabel.text = item.Title;
            descriptionLabel.text = item.Description;

            if (sprite)
                sprite.spriteName = item.SpriteName;

            if (item.Purchased)
            {
                // Returning skips the price label, whose objects are being removed.
                MakeUnbuyable();
                return;
            }

            priceLabel.text = item.Price;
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

    public void MakeUnbuyable()
    {
        Spawner.Destroy(buyButton);
        Spawner.Destroy(price);
        Spawner.Destroy(currency);
    }
}
