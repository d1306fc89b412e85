/*
 * Opening the entry opens the collectable's Picture string as a URL.
 */
using UnityEngine;

public class PictureCollectableInfo : CollectableInfo
{
    void Open()
    {
        PictureCollectable picture = (PictureCollectable) Collectable;

        Application.OpenURL(picture.Picture);
    }
}
