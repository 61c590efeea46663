// Stand-in for NGUI (Tasharen Entertainment): the widgets, panels and roots. They keep their state
// (text, sprite, atlas, color, alpha, depth, size, clipping) and draw nothing.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>Base of widgets and panels: alpha, the parent rect and anchors (anchors are not laid out).</summary>
public abstract class UIRect : MonoBehaviour
{
	public Camera anchorCamera;

	public GameObject cachedGameObject { get { return gameObject; } }
	public Transform cachedTransform { get { return transform; } }

	public abstract float alpha { get; set; }

	/// <summary>The nearest UIRect above this one.</summary>
	public UIRect parent
	{
		get
		{
			return transform.parent != null ? NGUITools.FindInParents<UIRect>(transform.parent) : null;
		}
	}

	public UIRoot root { get { return NGUITools.FindInParents<UIRoot>(gameObject); } }

	/// <summary>Alpha multiplied with the parents' alpha.</summary>
	public virtual float CalculateFinalAlpha (int frameID)
	{
		UIRect p = parent;
		return p != null ? alpha * p.CalculateFinalAlpha(frameID) : alpha;
	}

	public void UpdateAnchors () { }
}

/// <summary>Something drawn: size, depth, color and pivot.</summary>
public class UIWidget : UIRect
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	public delegate void OnDimensionsChanged ();

	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected Pivot mPivot = Pivot.Center;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	[SerializeField] protected int mDepth = 0;

	public OnDimensionsChanged onChange;
	public bool autoResizeBoxCollider = false;

	public Color color { get { return mColor; } set { mColor = value; } }
	public override float alpha { get { return mColor.a; } set { mColor.a = value; } }
	public Pivot pivot { get { return mPivot; } set { mPivot = value; } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
	public virtual int minWidth { get { return 2; } }
	public virtual int minHeight { get { return 2; } }

	public int width
	{
		get { return mWidth; }
		set { SetDimensions(value, mHeight); }
	}

	public int height
	{
		get { return mHeight; }
		set { SetDimensions(mWidth, value); }
	}

	public Vector2 localSize { get { return new Vector2(mWidth, mHeight); } }
	public bool isVisible { get { return enabled && gameObject.activeInHierarchy && CalculateFinalAlpha(Time.frameCount) > 0.001f; } }
	public UIPanel panel { get { return NGUITools.FindInParents<UIPanel>(gameObject); } }
	public virtual Material material { get; set; }
	public virtual Texture mainTexture { get; set; }

	/// <summary>Corners in local space, from the pivot and size.</summary>
	public Vector3[] localCorners
	{
		get
		{
			Vector2 po = NGUIMath.GetPivotOffset(mPivot);
			float x0 = -po.x * mWidth, y0 = -po.y * mHeight, x1 = x0 + mWidth, y1 = y0 + mHeight;
			return new Vector3[] { new Vector3(x0, y0, 0f), new Vector3(x0, y1, 0f), new Vector3(x1, y1, 0f), new Vector3(x1, y0, 0f) };
		}
	}

	public void SetDimensions (int w, int h)
	{
		w = Mathf.Max(w, minWidth);
		h = Mathf.Max(h, minHeight);
		if (w == mWidth && h == mHeight) return;
		mWidth = w;
		mHeight = h;
		if (onChange != null) onChange();
	}

	public virtual void MakePixelPerfect () { }
}

/// <summary>The sprite kinds shared by UISprite and UITexture.</summary>
public abstract class UIBasicSprite : UIWidget
{
	public enum Type { Simple, Sliced, Tiled, Filled, Advanced }
	public enum FillDirection { Horizontal, Vertical, Radial90, Radial180, Radial360 }
	public enum Flip { Nothing, Horizontally, Vertically, Both }

	[SerializeField] protected Type mType = Type.Simple;
	[SerializeField] protected FillDirection mFillDirection = FillDirection.Radial360;
	[SerializeField] protected float mFillAmount = 1f;
	[SerializeField] protected bool mInvert = false;
	[SerializeField] protected Flip mFlip = Flip.Nothing;

	public virtual Type type { get { return mType; } set { mType = value; } }
	public FillDirection fillDirection { get { return mFillDirection; } set { mFillDirection = value; } }
	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
	public bool invert { get { return mInvert; } set { mInvert = value; } }
	public Flip flip { get { return mFlip; } set { mFlip = value; } }
}

/// <summary>A sprite out of an atlas, named by spriteName.</summary>
public class UISprite : UIBasicSprite
{
	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName;

	public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
	public bool isValid { get { return GetAtlasSprite() != null; } }

	public override Material material { get { return mAtlas != null ? mAtlas.spriteMaterial : null; } set { } }

	public UISpriteData GetAtlasSprite () { return mAtlas != null ? mAtlas.GetSprite(mSpriteName) : null; }

	/// <summary>Takes the size of the sprite's atlas entry when the atlas lists it.</summary>
	public override void MakePixelPerfect ()
	{
		UISpriteData sd = GetAtlasSprite();
		if (sd != null) SetDimensions(sd.width, sd.height);
	}
}

/// <summary>A widget showing one texture.</summary>
public class UITexture : UIBasicSprite
{
	[SerializeField] Texture mTexture;
	[SerializeField] Material mMat;
	[SerializeField] Rect mRect = new Rect(0f, 0f, 1f, 1f);

	public override Texture mainTexture { get { return mTexture; } set { mTexture = value; } }
	public override Material material { get { return mMat; } set { mMat = value; } }
	public Rect uvRect { get { return mRect; } set { mRect = value; } }
}

/// <summary>Text; a stand-in keeps the string and its looks.</summary>
public class UILabel : UIWidget
{
	public enum Effect { None, Shadow, Outline, Outline8 }
	public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }
	public enum Crispness { Never, OnDesktop, Always }

	[SerializeField] UIFont mFont;
	[SerializeField] Font mTrueTypeFont;
	[SerializeField] string mText = "";
	[SerializeField] int mFontSize = 16;
	[SerializeField] NGUIText.Alignment mAlignment = NGUIText.Alignment.Automatic;
	[SerializeField] bool mEncoding = true;
	[SerializeField] int mMaxLineCount = 0;
	[SerializeField] Effect mEffectStyle = Effect.None;
	[SerializeField] Color mEffectColor = Color.black;
	[SerializeField] Vector2 mEffectDistance = Vector2.one;
	[SerializeField] Overflow mOverflow = Overflow.ShrinkContent;
	[SerializeField] bool mApplyGradient = false;
	[SerializeField] Color mGradientTop = Color.white;
	[SerializeField] Color mGradientBottom = new Color(0.7f, 0.7f, 0.7f);
	[SerializeField] int mSpacingX = 0;
	[SerializeField] int mSpacingY = 0;

	public string text { get { return mText; } set { mText = value ?? ""; } }
	public UIFont bitmapFont { get { return mFont; } set { mFont = value; } }
	public Font trueTypeFont { get { return mTrueTypeFont; } set { mTrueTypeFont = value; } }

	/// <summary>The bitmap font if there is one, otherwise the dynamic font.</summary>
	public UnityEngine.Object ambigiousFont
	{
		get { return mFont != null ? (UnityEngine.Object)mFont : mTrueTypeFont; }
		set
		{
			UIFont bf = value as UIFont;
			if (bf != null) { mFont = bf; mTrueTypeFont = null; }
			else { mTrueTypeFont = value as Font; mFont = null; }
		}
	}

	public int fontSize { get { return mFontSize; } set { mFontSize = Mathf.Clamp(value, 0, 256); } }
	public NGUIText.Alignment alignment { get { return mAlignment; } set { mAlignment = value; } }
	public bool supportEncoding { get { return mEncoding; } set { mEncoding = value; } }
	public int maxLineCount { get { return mMaxLineCount; } set { mMaxLineCount = value; } }
	public Effect effectStyle { get { return mEffectStyle; } set { mEffectStyle = value; } }
	public Color effectColor { get { return mEffectColor; } set { mEffectColor = value; } }
	public Vector2 effectDistance { get { return mEffectDistance; } set { mEffectDistance = value; } }
	public Overflow overflowMethod { get { return mOverflow; } set { mOverflow = value; } }
	public bool applyGradient { get { return mApplyGradient; } set { mApplyGradient = value; } }
	public Color gradientTop { get { return mGradientTop; } set { mGradientTop = value; } }
	public Color gradientBottom { get { return mGradientBottom; } set { mGradientBottom = value; } }
	public int spacingX { get { return mSpacingX; } set { mSpacingX = value; } }
	public int spacingY { get { return mSpacingY; } set { mSpacingY = value; } }
}

/// <summary>Text layout settings shared by labels.</summary>
static public class NGUIText
{
	public enum Alignment { Automatic, Left, Center, Right, Justified }
}

/// <summary>An entry of an atlas: the sprite's name and its place in the texture.</summary>
[Serializable]
public class UISpriteData
{
	public string name = "Sprite";
	public int x = 0;
	public int y = 0;
	public int width = 0;
	public int height = 0;
	public int borderLeft = 0;
	public int borderRight = 0;
	public int borderTop = 0;
	public int borderBottom = 0;
	public int paddingLeft = 0;
	public int paddingRight = 0;
	public int paddingTop = 0;
	public int paddingBottom = 0;
}

/// <summary>A set of sprites on one material; the art itself is an engine asset and not here.</summary>
public class UIAtlas : MonoBehaviour
{
	[SerializeField] Material material;
	[SerializeField] List<UISpriteData> mSprites = new List<UISpriteData>();
	[SerializeField] float mPixelSize = 1f;
	[SerializeField] UIAtlas mReplacement;

	public Material spriteMaterial
	{
		get { return mReplacement != null ? mReplacement.spriteMaterial : material; }
		set { if (mReplacement != null) mReplacement.spriteMaterial = value; else material = value; }
	}

	public Texture texture { get { return spriteMaterial != null ? spriteMaterial.mainTexture : null; } }
	public float pixelSize { get { return mPixelSize; } set { mPixelSize = value; } }
	public UIAtlas replacement { get { return mReplacement; } set { mReplacement = value != this ? value : null; } }

	public List<UISpriteData> spriteList
	{
		get { return mReplacement != null ? mReplacement.spriteList : mSprites; }
		set { if (mReplacement != null) mReplacement.spriteList = value; else mSprites = value; }
	}

	public UISpriteData GetSprite (string name)
	{
		if (string.IsNullOrEmpty(name)) return null;
		return spriteList.Find(s => s != null && s.name == name);
	}
}

/// <summary>A bitmap font (an atlas with glyphs); kept as a reference only.</summary>
public class UIFont : MonoBehaviour
{
	[SerializeField] UIAtlas mAtlas;
	[SerializeField] Font mDynamicFont;
	[SerializeField] int mDefaultSize = 16;

	public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
	public Font dynamicFont { get { return mDynamicFont; } set { mDynamicFont = value; } }
	public int defaultSize { get { return mDefaultSize; } set { mDefaultSize = value; } }
}

/// <summary>NGUI's batch of geometry; only its clipping kinds are used.</summary>
public class UIDrawCall : MonoBehaviour
{
	public enum Clipping { None = 0, TextureMask = 1, SoftClip = 3, ConstrainButDontClip = 4 }
}

/// <summary>Groups widgets: alpha for all of them, depth, and the clipped region of a scroll view.</summary>
public class UIPanel : UIRect
{
	[SerializeField] float mAlpha = 1f;
	[SerializeField] int mDepth = 0;
	[SerializeField] UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
	[SerializeField] Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
	[SerializeField] Vector2 mClipSoftness = new Vector2(4f, 4f);
	[SerializeField] Vector2 mClipOffset = Vector2.zero;
	[SerializeField] int mSortingOrder = 0;

	public bool widgetsAreStatic = false;
	public bool cullWhileDragging = true;
	public bool alwaysOnScreen = false;
	public bool anchorOffset = false;

	public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
	public int sortingOrder { get { return mSortingOrder; } set { mSortingOrder = value; } }
	public UIDrawCall.Clipping clipping { get { return mClipping; } set { mClipping = value; } }
	public bool hasClipping { get { return mClipping == UIDrawCall.Clipping.SoftClip || mClipping == UIDrawCall.Clipping.TextureMask; } }
	public Vector4 baseClipRegion { get { return mClipRange; } set { mClipRange = value; } }
	public Vector2 clipSoftness { get { return mClipSoftness; } set { mClipSoftness = value; } }
	public Vector2 clipOffset { get { return mClipOffset; } set { mClipOffset = value; } }

	/// <summary>The clip region moved by the clip offset: center x, y and size z, w.</summary>
	public Vector4 finalClipRegion
	{
		get
		{
			if (mClipping == UIDrawCall.Clipping.None)
			{
				Vector2 size = GetViewSize();
				return new Vector4(mClipOffset.x, mClipOffset.y, size.x, size.y);
			}
			return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, mClipRange.z, mClipRange.w);
		}
	}

	/// <summary>The clipped size, or the screen size when the panel does not clip.</summary>
	public Vector2 GetViewSize ()
	{
		if (mClipping != UIDrawCall.Clipping.None) return new Vector2(mClipRange.z, mClipRange.w);
		return new Vector2(Screen.width, Screen.height);
	}
}

/// <summary>The top of an NGUI hierarchy: how the virtual screen height is chosen.</summary>
public class UIRoot : MonoBehaviour
{
	public enum Scaling { PixelPerfect, FixedSize, FixedSizeOnMobiles }

	public Scaling scalingStyle = Scaling.PixelPerfect;
	public int manualHeight = 720;
	public int minimumHeight = 320;
	public int maximumHeight = 1536;

	/// <summary>The height the UI is laid out for.</summary>
	public int activeHeight
	{
		get
		{
			if (scalingStyle == Scaling.FixedSize) return manualHeight;
			int height = Mathf.Max(2, Screen.height);
			if (height < minimumHeight) return minimumHeight;
			if (height > maximumHeight) return maximumHeight;
			return height;
		}
	}
}

/// <summary>Keeps an object at a side or corner of the camera's view (no layout in the stand-in).</summary>
public class UIAnchor : MonoBehaviour
{
	public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center }

	public Camera uiCamera = null;
	public GameObject container = null;
	public Side side = Side.Center;
	public bool runOnlyOnce = true;
	public Vector2 relativeOffset = Vector2.zero;
	public Vector2 pixelOffset = Vector2.zero;
}

/// <summary>Fits a camera's viewport between two corners.</summary>
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;
}
