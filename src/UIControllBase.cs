/*
 * Base behaviour for UI screens. On Awake it indexes every child widget and widget container by
 * name, including inactive ones, and then passes each Unity lifecycle callback to an overridable
 * hook. Subclasses find parts through the name dictionaries or by searching the hierarchy, and use
 * the helpers to reparent objects and adjust buttons. The indexes are built before awakeControll
 * runs, so lookups work from that hook onward.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UIControllBase : MonoBehaviour
{
	protected UIWidget[] _widgetArr;
	protected Dictionary<string, UIWidget> _widget;

	/// <summary>
	/// SetButtonSetting walks this array, so it must be filled before that call.
	/// </summary>
	protected UIWidgetContainer[] _widgetContainerArr;
	protected Dictionary<string, UIWidgetContainer> _widgetContainer;

	/// <summary>The game's sound player (button sounds).</summary>
	protected AudioManager2 systemAudio { get { return SystemBase<AudioManager2>.Instance; } }

	virtual protected void awakeControll()
	{
	}
	virtual protected void startControll()
	{
	}
	virtual protected void updateControll()
	{
	}
	virtual protected void destroyControll()
	{
	}

	/// <summary>
	/// Returns null when the name is unknown or the stored widget is not a T. Throws if called
	/// before InitializeObject has created the dictionary.
	/// </summary>
	protected T getWidget<T>( string name ) where T : UIWidget
	{
		T obj = null;
		if( _widget.ContainsKey( name ) )
		{
			obj = _widget[name] as T;
		}
		return obj;
	}

	protected Transform getWidgetTransform<T>( string name ) where T : UIWidget
	{
		T obj = getWidget<T>( name );
		if( obj != null ) return obj.gameObject.transform;
		return null;
	}

	protected T getWidgetContainer<T>( string name ) where T : UIWidgetContainer
	{
		T obj = null;
		if( _widgetContainer.ContainsKey( name ) )
		{
			obj = _widgetContainer[name] as T;
		}
		return obj;
	}

	protected Transform getWidgetContainerTransform<T>(string name) where T : UIWidgetContainer
	{
		T obj = getWidgetContainer<T>( name );
		if( obj != null ) return obj.gameObject.transform;
		return null;
	}

	/// <summary>
	/// The path is resolved relative to this transform. Returns null if either the child or its T
	/// component is missing.
	/// </summary>
	protected T findObject<T>( string path ) where T : Component
	{
		Transform trans = transform.Find( path );
		T obj = null;
		if( trans != null ) obj = trans.gameObject.GetComponent<T>();
		return obj;
	}
	protected T findObject<T>( GameObject gobj, string path ) where T : Component
	{
		Transform trans = gobj.transform.Find( path );
		T obj = null;
		if( trans != null ) obj = trans.gameObject.GetComponent<T>();
		return obj;
	}

	/// <summary>
	/// Searches this object and its children, including inactive ones only when asked, and returns
	/// the first whose name matches exactly, or null.
	/// </summary>
	protected T findMonoBehaviour<T>( string name, bool includeInactive=false ) where T : MonoBehaviour
	{
		T[] objs = GetComponentsInChildren<T>( includeInactive );
		return Array.Find( objs, (obj) => { return obj.name == name; } );
	}
	
	/// <summary>With nullCheck a missing child is logged as an error.</summary>
	protected T findMonoBehaviour<T>( GameObject gobj, string name, bool includeInactive=false, bool nullCheck=false ) where T : MonoBehaviour
	{
		T[] objs = gobj.GetComponentsInChildren<T>( includeInactive );
		T found = Array.Find( objs, (obj) => { return obj.name == name; } );
		if( found == null && nullCheck ) Debug.LogError("findMonoBehaviour: {0} not found under {1}", name, gobj.name);
		return found;
	}

	/// <summary>
	/// Inactive children are always included here, unlike the default in findMonoBehaviour.
	/// </summary>
	protected Transform findTransform( string name )
	{
		Transform[] objs = GetComponentsInChildren<Transform>( true );
		return Array.Find( objs, (obj) => { return obj.name == name; } );
	}
	
	protected Transform findTransform( GameObject gobj, string name )
	{
		Transform[] objs = gobj.GetComponentsInChildren<Transform>( true );
		return Array.Find( objs, (obj) => { return obj.name == name; } );
	}

	/// <summary>
	/// Calling this before InitializeObject throws, because _widget is still null. When two widgets
	/// share a name, the first one found keeps the key and the later ones appear only in
	/// _widgetArr.
	/// </summary>
	protected void initializeWidget()
	{
		_widgetArr = gameObject.GetComponentsInChildren<UIWidget>(true);
		_widget.Clear();
		foreach( UIWidget w in _widgetArr ) {
			if( !_widget.ContainsKey(w.name) ) {
				_widget.Add( w.name, w );
			}
		}
	}
	protected void initializeWidgetContainer()
	{
		_widgetContainerArr = gameObject.GetComponentsInChildren<UIWidgetContainer>(true);
		_widgetContainer.Clear();
		foreach( UIWidgetContainer wc in _widgetContainerArr ) {
			if( !_widgetContainer.ContainsKey(wc.name) ) {
				_widgetContainer.Add( wc.name, wc );
			}
		}
	}
	
	/// <summary>
	/// An override that skips this base call leaves both dictionaries null, and every name lookup
	/// then throws.
	/// </summary>
	virtual protected void InitializeObject()
	{
		_widget = new Dictionary<string, UIWidget>();
		_widgetContainer = new Dictionary<string, UIWidgetContainer>();
		initializeWidget();
		initializeWidgetContainer();
	}

	/// <summary>
	/// Assigning transform.parent keeps the world pose, so the local values are saved and restored;
	/// the object ends up at the same offset relative to its new parent. Does nothing if either
	/// argument is null or destroyed.
	/// </summary>
	public static void SetParent(GameObject gobj,GameObject parent)
	{
		if(parent && gobj ){
			Vector3 pos = gobj.transform.localPosition;
			Vector3 scale = gobj.transform.localScale;
			Quaternion angle = gobj.transform.localRotation;
			gobj.transform.parent = parent.transform;
			gobj.transform.localPosition = pos;
			gobj.transform.localScale = scale;
			gobj.transform.localRotation = angle;
		}
	}
	public static void SetParent(GameObject gobj,Transform parent)
	{
		if(parent && gobj ){
			Vector3 pos = gobj.transform.localPosition;
			Vector3 scale = gobj.transform.localScale;
			Quaternion angle = gobj.transform.localRotation;
			gobj.transform.parent = parent;
			gobj.transform.localPosition = pos;
			gobj.transform.localScale = scale;
			gobj.transform.localRotation = angle;
		}
	}

	protected UIEventTrigger AddEventTrigger(GameObject btn_gobj, MonoBehaviour target, string methodName, string trigger = "onClick")
	{
		return LPDNGUI.AddEventTrigger(btn_gobj, target, methodName, trigger);
	}
	
	/// <summary>
	/// Each button is first given the opposite value and then flag, so the final write always
	/// differs from the one before it.
	/// </summary>
	protected void SetButtonEnagle( GameObject btn_gobj, bool flag )
	{
		UIButton[] btns = btn_gobj.GetComponents<UIButton>();
		Array.ForEach( btns, (obj) => {
			obj.isEnabled = !flag;
			obj.isEnabled = flag;
		});
	}

	/// <summary>
	/// Every button whose tweenTarget is this sprite's object gets the sprite's current name for
	/// all four states, so hovering, pressing or disabling no longer swaps the image.
	/// </summary>
	protected void SetButtonSetting(UISprite sprite)
	{
		if( sprite == null ) return;
		foreach( UIWidgetContainer wc in _widgetContainerArr ) {
			if( wc as UIButton != null ) {
				UIButton btn = wc as UIButton;
				if( btn.tweenTarget == sprite.gameObject ){
					btn.normalSprite = sprite.spriteName;
					btn.hoverSprite = sprite.spriteName;
					btn.pressedSprite = sprite.spriteName;
					btn.disabledSprite = sprite.spriteName;
				}
			}
		}
	}

	/// <summary>
	/// Order matters: the indexes exist before the subclass hook runs.
	/// </summary>
	private void Awake(){
		InitializeObject();
		awakeControll();
	}
	private void Start(){
		startControll();
	}
	private void Update(){
		updateControll();
	}
	private void OnDestroy(){
		destroyControll();
	}
}
