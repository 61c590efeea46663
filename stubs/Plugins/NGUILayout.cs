// Stand-in for NGUI (Tasharen Entertainment): grids, tables, scroll views and the static helpers
// NGUITools and NGUIMath. They work on the engine stand-in's scene graph; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>Lays its children out in cells, in order (by name when sorted), on Start and when asked.</summary>
public class UIGrid : UIWidgetContainer
{
	public delegate void OnReposition ();

	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool animateSmoothly = false;
	public bool hideInactive = true;
	public bool keepWithinPanel = false;

	/// <summary>Sorts the children by name before laying them out.</summary>
	public bool sorted = false;

	public OnReposition onReposition;

	protected bool mReposition = false;
	protected bool mStarted = false;

	/// <summary>Lays the children out on the next frame.</summary>
	public bool repositionNow
	{
		set
		{
			if (value)
			{
				mReposition = true;
				enabled = true;
			}
		}
	}

	/// <summary>The children of parent to lay out (active ones only when hideInactive), in layout order (by name when sorted); UITable's too.</summary>
	static internal List<Transform> ChildList (Transform parent, bool hideInactive, bool sorted)
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < parent.childCount; ++i)
		{
			Transform t = parent.GetChild(i);
			if (!hideInactive || (t != null && NGUITools.GetActive(t.gameObject))) list.Add(t);
		}
		if (sorted) list.Sort(SortByName);
		return list;
	}

	static public int SortByName (Transform a, Transform b) { return string.CompareOrdinal(a.name, b.name); }

	protected virtual void Start ()
	{
		mStarted = true;
		Reposition();
		enabled = false;
	}

	protected virtual void Update ()
	{
		if (mReposition) Reposition();
		enabled = false;
	}

	/// <summary>Puts each child in its cell (rows of maxPerLine), then runs onReposition.</summary>
	public virtual void Reposition ()
	{
		if (!mStarted)
		{
			mReposition = true;
			return;
		}
		mReposition = false;
		int x = 0, y = 0;
		foreach (Transform t in ChildList(transform, hideInactive, sorted))
		{
			float depth = t.localPosition.z;
			t.localPosition = (arrangement == Arrangement.Horizontal) ?
				new Vector3(cellWidth * x, -cellHeight * y, depth) :
				new Vector3(cellWidth * y, -cellHeight * x, depth);
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
		UIScrollView sv = NGUITools.FindInParents<UIScrollView>(gameObject);
		if (sv != null) sv.UpdateScrollbars(true);
		if (onReposition != null) onReposition();
	}
}

/// <summary>Lays its children out in rows and columns by the size of their widgets.</summary>
public class UITable : UIWidgetContainer
{
	public delegate void OnReposition ();

	public enum Direction { Down, Up }

	public int columns = 0;
	public Direction direction = Direction.Down;
	public bool hideInactive = true;
	public bool keepWithinPanel = false;
	public Vector2 padding = Vector2.zero;

	/// <summary>Sorts the children by name before laying them out.</summary>
	public bool sorted = false;

	public OnReposition onReposition;

	protected bool mReposition = false;
	protected bool mStarted = false;

	public bool repositionNow
	{
		set
		{
			if (value)
			{
				mReposition = true;
				enabled = true;
			}
		}
	}

	protected virtual void Start ()
	{
		mStarted = true;
		Reposition();
		enabled = false;
	}

	protected virtual void LateUpdate ()
	{
		if (mReposition) Reposition();
		enabled = false;
	}

	/// <summary>
	/// Places the children one after another (columns per row, then the next row below or above),
	/// each cell as wide as its column's widest child and as high as its row's highest; then runs onReposition.
	/// </summary>
	public virtual void Reposition ()
	{
		if (!mStarted)
		{
			mReposition = true;
			return;
		}
		mReposition = false;
		List<Transform> children = UIGrid.ChildList(transform, hideInactive, sorted);
		int n = children.Count;
		int cols = columns > 0 ? Math.Min(columns, Math.Max(n, 1)) : Math.Max(n, 1);
		int rows = (n + cols - 1) / cols;
		Vector2[] size = new Vector2[n];
		Vector2[] min = new Vector2[n];
		float[] colWidth = new float[cols];
		float[] rowHeight = new float[Math.Max(rows, 1)];
		for (int i = 0; i < n; ++i)
		{
			Bounds b = NGUIMath.CalculateRelativeWidgetBounds(children[i], children[i], !hideInactive);
			Vector3 s = children[i].localScale;
			size[i] = new Vector2(b.size.x * s.x, b.size.y * s.y);
			min[i] = new Vector2(b.min.x * s.x, b.max.y * s.y);
			int c = columns > 0 ? i % cols : i;
			int r = columns > 0 ? i / cols : 0;
			colWidth[c] = Mathf.Max(colWidth[c], size[i].x);
			rowHeight[r] = Mathf.Max(rowHeight[r], size[i].y);
		}
		float xOffset = 0f, yOffset = 0f;
		for (int i = 0; i < n; ++i)
		{
			int c = columns > 0 ? i % cols : i;
			int r = columns > 0 ? i / cols : 0;
			Transform t = children[i];
			Vector3 pos = t.localPosition;
			pos.x = xOffset + padding.x - min[i].x;
			pos.y = (direction == Direction.Down) ? -(yOffset + padding.y) - min[i].y : yOffset + padding.y + size[i].y - min[i].y;
			t.localPosition = pos;
			xOffset += colWidth[c] + padding.x * 2f;
			if (columns > 0 && c == cols - 1)
			{
				xOffset = 0f;
				yOffset += rowHeight[r] + padding.y * 2f;
			}
		}
		UIScrollView sv = NGUITools.FindInParents<UIScrollView>(gameObject);
		if (sv != null) sv.UpdateScrollbars(true);
		if (onReposition != null) onReposition();
	}
}

/// <summary>
/// Moves its content inside the clipped region of its panel. The stand-in keeps the position and the
/// panel's clip offset in step, as NGUI does; drags come from UIDragScrollView.
/// </summary>
public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical, Unrestricted, Custom }
	public enum DragEffect { None, Momentum, MomentumAndSpring }
	public enum ShowCondition { Always, OnlyIfNeeded, WhenDragging }

	public delegate void OnDragNotification ();

	public Movement movement = Movement.Horizontal;
	public DragEffect dragEffect = DragEffect.MomentumAndSpring;
	public bool restrictWithinPanel = true;
	public bool disableDragIfFits = false;
	public Vector2 customMovement = new Vector2(1f, 0f);
	public UIWidget.Pivot contentPivot = UIWidget.Pivot.TopLeft;
	public UIProgressBar horizontalScrollBar;
	public UIProgressBar verticalScrollBar;
	public ShowCondition showScrollBars = ShowCondition.OnlyIfNeeded;
	public OnDragNotification onDragStarted;
	public OnDragNotification onDragFinished;

	UIPanel mPanel;

	public UIPanel panel
	{
		get
		{
			if (mPanel == null) mPanel = GetComponent<UIPanel>();
			return mPanel;
		}
	}

	public bool canMoveHorizontally { get { return movement == Movement.Horizontal || movement == Movement.Unrestricted || (movement == Movement.Custom && customMovement.x != 0f); } }
	public bool canMoveVertically { get { return movement == Movement.Vertical || movement == Movement.Unrestricted || (movement == Movement.Custom && customMovement.y != 0f); } }

	/// <summary>The content's bounds in this object's space.</summary>
	public virtual Bounds bounds { get { return NGUIMath.CalculateRelativeWidgetBounds(transform, transform, false); } }

	/// <summary>Scrolls back to the start (the content pivot's corner).</summary>
	public void ResetPosition ()
	{
		if (!NGUITools.GetActive(this)) return;
		Vector2 pv = NGUIMath.GetPivotOffset(contentPivot);
		SetDragAmount(pv.x, 1f - pv.y, false);
		SetDragAmount(pv.x, 1f - pv.y, true);
	}

	public void UpdatePosition ()
	{
		if (!NGUITools.GetActive(this)) return;
		UpdateScrollbars(true);
	}

	/// <summary>Scrolls to a point between start (0) and end (1) on each axis.</summary>
	public virtual void SetDragAmount (float x, float y, bool updateScrollbars)
	{
		UIPanel p = panel;
		if (p == null) return;
		Bounds b = bounds;
		if (b.min.x == b.max.x || b.min.y == b.max.y) return;
		Vector4 clip = p.finalClipRegion;
		float hx = clip.z * 0.5f, hy = clip.w * 0.5f;
		float left = b.min.x + hx, right = b.max.x - hx, bottom = b.min.y + hy, top = b.max.y - hy;
		if (p.clipping == UIDrawCall.Clipping.SoftClip)
		{
			left -= p.clipSoftness.x;
			right += p.clipSoftness.x;
			bottom -= p.clipSoftness.y;
			top += p.clipSoftness.y;
		}
		float ox = Mathf.Lerp(left, right, x);
		float oy = Mathf.Lerp(top, bottom, y);
		if (!updateScrollbars)
		{
			Vector3 pos = transform.localPosition;
			if (canMoveHorizontally) pos.x += clip.x - ox;
			if (canMoveVertically) pos.y += clip.y - oy;
			transform.localPosition = pos;
		}
		if (canMoveHorizontally) clip.x = ox;
		if (canMoveVertically) clip.y = oy;
		Vector4 cr = p.baseClipRegion;
		p.clipOffset = new Vector2(clip.x - cr.x, clip.y - cr.y);
		if (updateScrollbars) UpdateScrollbars(false);
	}

	public void UpdateScrollbars () { UpdateScrollbars(true); }

	/// <summary>Sets the scroll bars' value and size from the content's place in the clipped region.</summary>
	public virtual void UpdateScrollbars (bool recalculateBounds)
	{
		UIPanel p = panel;
		if (p == null) return;
		Bounds b = bounds;
		Vector4 clip = p.finalClipRegion;
		if (horizontalScrollBar != null) UpdateScrollbar(horizontalScrollBar, b.min.x, b.max.x, clip.x - clip.z * 0.5f, clip.x + clip.z * 0.5f, false);
		if (verticalScrollBar != null) UpdateScrollbar(verticalScrollBar, b.min.y, b.max.y, clip.y - clip.w * 0.5f, clip.y + clip.w * 0.5f, true);
	}

	static void UpdateScrollbar (UIProgressBar bar, float contentMin, float contentMax, float viewMin, float viewMax, bool inverted)
	{
		float contentSize = contentMax - contentMin;
		float viewSize = viewMax - viewMin;
		float hidden = contentSize - viewSize;
		float val = hidden > 0.001f ? Mathf.Clamp01((viewMin - contentMin) / hidden) : 0f;
		UIScrollBar sb = bar as UIScrollBar;
		if (sb != null) sb.barSize = contentSize > 0.001f ? Mathf.Clamp01(viewSize / contentSize) : 1f;
		bar.value = inverted ? 1f - val : val;
	}

	/// <summary>Moves the content by relative, keeping the clipped region over the same part of the world.</summary>
	public virtual void MoveRelative (Vector3 relative)
	{
		transform.localPosition += relative;
		UIPanel p = panel;
		if (p != null)
		{
			Vector2 co = p.clipOffset;
			co.x -= relative.x;
			co.y -= relative.y;
			p.clipOffset = co;
		}
		UpdateScrollbars(false);
	}

	/// <summary>A drag by delta (screen units) along the directions the view may move.</summary>
	public void Drag (Vector2 delta)
	{
		Vector3 offset = new Vector3(canMoveHorizontally ? delta.x : 0f, canMoveVertically ? delta.y : 0f, 0f);
		if (movement == Movement.Custom) offset = new Vector3(delta.x * customMovement.x, delta.y * customMovement.y, 0f);
		MoveRelative(offset);
	}
}

/// <summary>NGUI's helpers on the scene graph.</summary>
static public class NGUITools
{
	/// <summary>
	/// Activates or deactivates the object. Activating an object whose children are all inactive also
	/// activates them (NGUI's compatibility mode).
	/// </summary>
	static public void SetActive (GameObject go, bool state) { SetActive(go, state, true); }

	static public void SetActive (GameObject go, bool state, bool compatibilityMode)
	{
		if (go == null) return;
		if (state) Activate(go.transform, compatibilityMode);
		else go.SetActive(false);
	}

	static void Activate (Transform t, bool compatibilityMode)
	{
		t.gameObject.SetActive(true);
		if (!compatibilityMode) return;
		for (int i = 0; i < t.childCount; ++i) if (t.GetChild(i).gameObject.activeSelf) return;
		for (int i = 0; i < t.childCount; ++i) Activate(t.GetChild(i), true);
	}

	static public bool GetActive (GameObject go) { return go != null && go.activeInHierarchy; }
	static public bool GetActive (Behaviour mb) { return mb != null && mb.enabled && mb.gameObject.activeInHierarchy; }

	/// <summary>Sets the layer of the object and all below it.</summary>
	static public void SetLayer (GameObject go, int layer)
	{
		go.layer = layer;
		Transform t = go.transform;
		for (int i = 0; i < t.childCount; ++i) SetLayer(t.GetChild(i).gameObject, layer);
	}

	/// <summary>Sets the layer of everything below t (not t itself).</summary>
	static public void SetChildLayer (Transform t, int layer)
	{
		for (int i = 0; i < t.childCount; ++i)
		{
			Transform child = t.GetChild(i);
			child.gameObject.layer = layer;
			SetChildLayer(child, layer);
		}
	}

	/// <summary>The first camera that draws the layer, or the main camera.</summary>
	static public Camera FindCameraForLayer (int layer)
	{
		int layerMask = 1 << layer;
		foreach (Camera cam in Camera.allCameras) if (cam != null && (cam.cullingMask & layerMask) != 0) return cam;
		return Camera.main;
	}

	static public T AddMissingComponent<T> (GameObject go) where T : Component
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		return comp;
	}

	/// <summary>Destroys the object; a GameObject leaves its parent at once.</summary>
	static public void Destroy (UnityEngine.Object obj)
	{
		if (obj == null) return;
		GameObject go = obj as GameObject;
		if (go != null) go.transform.parent = null;
		UnityEngine.Object.Destroy(obj);
	}

	static public T FindInParents<T> (GameObject go) where T : Component
	{
		return go != null ? FindInParents<T>(go.transform) : null;
	}

	/// <summary>The first T on trans or above it. Only components that exist count (none is made up on a placeholder).</summary>
	static public T FindInParents<T> (Transform trans) where T : Component
	{
		for (Transform t = trans; t != null; t = t.parent)
		{
			T[] comps = t.GetComponents<T>();
			if (comps.Length > 0) return comps[0];
		}
		return null;
	}

	/// <summary>Plays the clip once through an AudioSource on the scene's AudioListener (nothing is heard headless).</summary>
	static public AudioSource PlaySound (AudioClip clip) { return PlaySound(clip, 1f, 1f); }
	static public AudioSource PlaySound (AudioClip clip, float volume) { return PlaySound(clip, volume, 1f); }

	static public AudioSource PlaySound (AudioClip clip, float volume, float pitch)
	{
		if (clip == null || volume <= 0.01f) return null;
		AudioListener listener = UnityEngine.Object.FindObjectOfType(typeof(AudioListener)) as AudioListener;
		if (listener == null) return null;
		AudioSource source = AddMissingComponent<AudioSource>(listener.gameObject);
		source.pitch = pitch;
		source.PlayOneShot(clip, volume);
		return source;
	}
}

/// <summary>NGUI's maths on widget bounds.</summary>
static public class NGUIMath
{
	/// <summary>Where the pivot lies in a widget, from (0,0) bottom left to (1,1) top right.</summary>
	static public Vector2 GetPivotOffset (UIWidget.Pivot pv)
	{
		Vector2 v = Vector2.zero;
		if (pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Bottom) v.x = 0.5f;
		else if (pv == UIWidget.Pivot.TopRight || pv == UIWidget.Pivot.Right || pv == UIWidget.Pivot.BottomRight) v.x = 1f;
		if (pv == UIWidget.Pivot.Left || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Right) v.y = 0.5f;
		else if (pv == UIWidget.Pivot.TopLeft || pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.TopRight) v.y = 1f;
		return v;
	}

	/// <summary>The world-space bounds of the active widgets under trans.</summary>
	static public Bounds CalculateAbsoluteWidgetBounds (Transform trans)
	{
		if (trans == null) return new Bounds(Vector3.zero, Vector3.zero);
		bool any = false;
		Vector3 min = Vector3.zero, max = Vector3.zero;
		foreach (UIWidget w in trans.GetComponentsInChildren<UIWidget>())
		{
			if (!w.enabled) continue;
			foreach (Vector3 lc in w.localCorners)
			{
				Vector3 c = w.transform.TransformPoint(lc);
				min = any ? Vector3.Min(min, c) : c;
				max = any ? Vector3.Max(max, c) : c;
				any = true;
			}
		}
		if (!any) return new Bounds(trans.position, Vector3.zero);
		return new Bounds((min + max) * 0.5f, max - min);
	}

	static public Bounds CalculateRelativeWidgetBounds (Transform trans) { return CalculateRelativeWidgetBounds(trans, trans, false); }
	static public Bounds CalculateRelativeWidgetBounds (Transform relativeTo, Transform content) { return CalculateRelativeWidgetBounds(relativeTo, content, false); }

	/// <summary>The bounds of the widgets under content, in relativeTo's local space.</summary>
	static public Bounds CalculateRelativeWidgetBounds (Transform relativeTo, Transform content, bool considerInactive)
	{
		if (relativeTo == null || content == null) return new Bounds(Vector3.zero, Vector3.zero);
		bool any = false;
		Vector3 min = Vector3.zero, max = Vector3.zero;
		foreach (UIWidget w in content.GetComponentsInChildren<UIWidget>(considerInactive))
		{
			if (!considerInactive && !w.enabled) continue;
			foreach (Vector3 lc in w.localCorners)
			{
				Vector3 c = relativeTo.InverseTransformPoint(w.transform.TransformPoint(lc));
				min = any ? Vector3.Min(min, c) : c;
				max = any ? Vector3.Max(max, c) : c;
				any = true;
			}
		}
		if (!any) return new Bounds(Vector3.zero, Vector3.zero);
		return new Bounds((min + max) * 0.5f, max - min);
	}
}
