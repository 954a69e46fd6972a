// Stand-in for NGUI (the UI library): its widgets (UIWidget, UILabel, UISprite, UISlicedSprite, UITexture) and the
// UIFont, UIAtlas and UIInput types, written from the game's calls. Nothing is drawn: each widget only holds its values
// (text, sprite name, colour, texture) for the game to set and read back.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;

	public float alpha {
		get { return color.a; }
		set { Color c = color; c.a = value; color = c; }
	}

	// With no art to measure, the widget keeps the size it has.
	public virtual void MakePixelPerfect ()
	{
	}
}

public class UILabel : UIWidget
{
	public enum Effect
	{
		None
	}

	public string text = string.Empty;
	public Effect effectStyle = Effect.None;
	public UIFont font;
}

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName = string.Empty;
}

public class UISlicedSprite : UISprite
{
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
	public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
}

public class UIFont : MonoBehaviour
{
}

public class UIAtlas : MonoBehaviour
{
}

public class UIInput : MonoBehaviour
{
	public string text = string.Empty;
}
