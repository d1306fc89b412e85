/*
 * Three Collectable kinds that set their category on Awake and expose their content. Picture and
 * wallpaper names become a fixed base address, plus the name, plus .jpg, while the soundtrack name
 * is returned as stored.
 */
using UnityEngine;

public class PictureCollectable : Collectable
{
	public string picture;

	private string link = "http://cdn.example/games/unlockables/asw/";

	public string Picture
	{
		get
		{
			return link + picture + ".jpg";
		}
	}

	protected void Awake ()
	{
		type = Collectable.Category.Picture;
	}
}

public class SoundtrackCollectable : Collectable
{
	public string soundtrack;

	public string Soundtrack
	{
		get
		{
			return soundtrack;
		}
	}
	
	protected void Awake ()
	{
		type = Collectable.Category.Soundtrack;
	}
}

public class WallpaperCollectable : Collectable
{
	public string wallpaper;

	private string link = "http://cdn.example/games/unlockables/asw/";

	public string Wallpaper
	{
		get
		{
			return link + wallpaper + ".jpg";
		}
	}
	
	private void Awake ()
	{
		type = Collectable.Category.Wallpaper;
	}
}
