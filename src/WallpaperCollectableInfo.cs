/*
 * Opening the entry opens the collectable's Wallpaper string as a URL.
 */
using UnityEngine;

public class WallpaperCollectableInfo : CollectableInfo
{
    void Open()
    {
        WallpaperCollectable wallpaper = (WallpaperCollectable) Collectable;

        Application.OpenURL(wallpaper.Wallpaper);
    }
}
