/*
 * Fills a consumable store entry from a ConsumableItem, including a quantity label, and passes Buy
 * to the store's pop-up.
 */
using UnityEngine;

public class StoreConsumableItemInfo : MonoBehaviour
{
    public UILabel titleLabel;
    public UILabel descriptionLabel;
    public UISprite sprite;
    public UILabel priceLabel;
    public UILabel quantityLabel;

    private UIStoreManager store;
    private ConsumableItem item;

    public Item Item
    {
        get { return item; }

        set
        {
            // Any other Item type fails this cast.
            item = (ConsumableItem) value;

            titleLabel.text = item.Title;
            descriptionLabel.text = item.Description;
            priceLabel.text = item.Price;
            // The count is capped at MaxQuantity, so 7 held with a cap of 5 shows x5.
            quantityLabel.text = "x" + Mathf.Min(item.Quantity, item.MaxQuantity);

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
