/*
 * Opening the entry asks the manager to show the collectable's fact.
 */
using UnityEngine;

public class FactCollectableInfo : CollectableInfo
{
    void Open()
    {
        manager.ShowFact((FactCollectable) Collectable);
    }
}
