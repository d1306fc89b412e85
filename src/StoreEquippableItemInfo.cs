/*
 * Fills an equippable store entry and replaces its buy controls with an equip button once the item
 * is purchased. The Item setter and MakeUnbuyable set the layout and OnEnable refreshes it. Select
 * equips this item after store.UnselectAll, and Unselect is the per-entry reset. Equip changes
 * only the button's sprite and label text.
 */
using UnityEngine;

public class StoreEquippableItemInfo : MonoBehaviour
{
    public UILabel titleLabel;
    public UILabel descriptionLabel;
    public UISprite icon;
    public UILabel priceLabel;

    public GameObject buyButton;
    public GameObject equipButton;
    public UISprite equipButtonSprite;
    public UILabel[] equipButtonLabel;

    public GameObject price;
    public GameObject currency;

    private UIStoreManager store;
    private EquippableItem item;

    public Item Item
    {
        get { return item; }

        set
        {
            item = (EquippableItem) value;

            titleLabel.text = item.Title;
            descriptionLabel.text = item.Description;

            if (icon)
                icon.spriteName = item.SpriteName;

            // Returns before priceLabel is written, because the price controls have been passed to
            // Spawner.Destroy.
            if (item.Purchased)
            {
                MakeUnbuyable();
                return;
            }
            
            priceLabel.text = item.Price;

            equipButton.SetActiveRecursively(false);
        }
    }

    public UIStoreManager Store {
        get { return store; }
        set { store = value; }
    }

    void OnEnable()
    {
        // Skips until an item has been assigned.
        if (!item)
            return;

        if (item.Purchased)
            equipButton.SetActiveRecursively(true);

        // Also runs for unpurchased items, where it updates the hidden button.
        Equip(item.Equipped);
    }

    void Buy()
    {
        store.ShowPopup(Item);
    }

    void Select()
    {
        store.UnselectAll();
        
        item.Equip();

        Equip(true);
    }

    public void Unselect()
    {
        // Sets Equipped false on the item itself, then refreshes the button.
        item.Equipped = false;

        Equip(false);
    }

    public void MakeUnbuyable()
    {
        Spawner.Destroy(buyButton);
        Spawner.Destroy(price);
        Spawner.Destroy(currency);

        equipButton.SetActiveRecursively(true);
        Equip(item.Equipped);
    }

    void Equip(bool isEquipped)
    {
        equipButtonSprite.spriteName = isEquipped ? "but_mediumYellowSelected" : "but_mediumYellow";

        foreach (UILabel label in equipButtonLabel)
            label.text = isEquipped ? "in use" : "equip";        
    }
}
