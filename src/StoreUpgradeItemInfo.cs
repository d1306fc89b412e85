/*
 * Fills an upgrade store entry from an UpgradableItem, showing its level as a bar fill, and
 * removes the buy controls once the item reaches its maximum level; Buy opens the store pop-up.
 */
using UnityEngine;

public class StoreUpgradeItemInfo : MonoBehaviour
{
    public UILabel titleLabel;
    public UILabel descriptionLabel;
    public UISprite sprite;
    public UILabel priceLabel;
    public UIFilledSprite levelSprite;

    public GameObject buyButton;
    public GameObject price;
    public GameObject currency;

    private UIStoreManager store;
    private UpgradableItem item;

    public Item Item
    {
        get { return item; }

        set
        {
            item = (UpgradableItem) value;

            titleLabel.text = item.Title;
            descriptionLabel.text = item.Description;

            if (levelSprite)
                levelSprite.fillAmount = (float) item.Level / item.MaxLevel;

            if (sprite)
                sprite.spriteName = item.SpriteName;

            // Only exact equality with MaxLevel counts as maxed out.
            if (item.Level == item.MaxLevel)
                MakeUnbuyable();
            else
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
