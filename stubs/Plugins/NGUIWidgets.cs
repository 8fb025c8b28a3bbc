// Stand-in for NGUI 2.x widgets (UIWidget, UILabel, UIFont, UISprite, UISlicedSprite, UITexture, UIAtlas, UIPanel): they keep state, nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	[SerializeField] protected Color mColor = Color.white;

	public Color color { get { return mColor; } set { mColor = value; } }
	public float alpha { get { return mColor.a; } set { mColor.a = value; } }
	public Transform cachedTransform { get { return transform; } }
	public virtual Material material { get; set; }
	public virtual Vector2 relativeSize { get { return Vector2.one; } }
	public virtual void MakePixelPerfect() { }
}

public class UIFont : MonoBehaviour
{
	public enum SymbolStyle { None, Uncolored, Colored }

	[SerializeField] int mSize = 20;
	public int size { get { return mSize; } set { mSize = value; } }

	// Plain estimate: every character is size wide, every line size high.
	public Vector2 CalculatePrintedSize(string text, bool encoding, SymbolStyle symbolStyle)
	{
		if (string.IsNullOrEmpty(text)) return Vector2.zero;
		string[] lines = text.Split('\n');
		int width = 0;
		foreach (string line in lines) width = Mathf.Max(width, line.Length);
		return new Vector2(width * mSize, lines.Length * mSize);
	}
}

public class UILabel : UIWidget
{
	static UIFont sDefaultFont;
	[SerializeField] string mText = "";
	[SerializeField] UIFont mFont;
	public bool supportEncoding = true;
	public UIFont.SymbolStyle symbolStyle = UIFont.SymbolStyle.Uncolored;

	public string text { get { return mText; } set { mText = value ?? ""; } }

	// A label always has a font: without one it gets a shared default.
	public UIFont font
	{
		get
		{
			if (mFont == null)
			{
				if (sDefaultFont == null)
				{
					GameObject go = new GameObject("UIFont (default)");
					Object.DontDestroyOnLoad(go);
					sDefaultFont = go.AddComponent<UIFont>();
				}
				mFont = sDefaultFont;
			}
			return mFont;
		}
		set { mFont = value; }
	}

	// Size in font-size units: (longest line length, line count).
	public override Vector2 relativeSize
	{
		get
		{
			Vector2 s = font.CalculatePrintedSize(mText, supportEncoding, symbolStyle);
			return s * (1f / font.size);
		}
	}
}

public class UIAtlas : MonoBehaviour
{
	[System.Serializable]
	public class Sprite
	{
		public string name = "";
		public Rect inner = new Rect(0f, 0f, 1f, 1f);
	}

	public List<Sprite> spriteList = new List<Sprite>();

	public Sprite GetSprite(string name)
	{
		foreach (Sprite s in spriteList) if (s.name == name) return s;
		return null;
	}
}

public class UISprite : UIWidget
{
	public enum Type { Simple, Sliced, Tiled, Filled }

	public UIAtlas atlas;
	[SerializeField] string mSpriteName = "";

	public virtual Type type { get { return Type.Simple; } }
	public string spriteName { get { return mSpriteName; } set { mSpriteName = value ?? ""; } }

	// The atlas entry of spriteName; an unknown name gives a blank 1x1 entry.
	public UIAtlas.Sprite GetAtlasSprite()
	{
		UIAtlas.Sprite s = (atlas != null) ? atlas.GetSprite(mSpriteName) : null;
		if (s == null)
		{
			s = new UIAtlas.Sprite();
			s.name = mSpriteName;
		}
		return s;
	}
}

public class UISlicedSprite : UISprite
{
	public override Type type { get { return Type.Sliced; } }
}

public class UITexture : UIWidget
{
	[SerializeField] Material mMaterial;
	public override Material material { get { return mMaterial; } set { mMaterial = value; } }
}

public class UIPanel : MonoBehaviour
{
	public float alpha = 1f;

	// Nothing is laid out, so content never lies outside the panel.
	public Vector3 CalculateConstrainOffset(Vector2 min, Vector2 max)
	{
		return Vector3.zero;
	}
}
