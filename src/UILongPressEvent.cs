/*
 * Tells a tap from a long press. While the object is pressed, Update adds frame time and fires the
 * long-press list once when the total crosses 0.35 seconds, and a click after that is swallowed.
 * Dragging stops the timer. Each handler is gated by UIEventTrigger per event type and records the
 * frame it ran in.
 */
using UnityEngine;
using System.Collections.Generic;

public class UILongPressEvent : MonoBehaviour {
	public static UILongPressEvent current = null;

	bool _pressed = false;
	bool _longpressed = false;
	float _longPressTime = 0.35f;
	float _nowPressTime = 0f;
	float _prePressTime = 0f;

	public List<EventDelegate> onClick = new List<EventDelegate>();
	public List<EventDelegate> onLongPress = new List<EventDelegate>();

	void Awake () {
	
	}

	void Start () {
	}

	void Update () {
		if(!_pressed){
			return;
		}
		_nowPressTime +=Time.deltaTime;
		// Fires only on the crossing frame. With frames at 0.2 and 0.4 seconds it fires at 0.4,
		// and the next frame sees _prePressTime 0.4 and skips.
		if(_prePressTime < _longPressTime
		&& _nowPressTime >= _longPressTime){
			OnLongPress();
		}
		_prePressTime = _nowPressTime;
	}

	#region ローカルメソッド
	void OnPress(bool pressed){
		UIEventTrigger.Ngui_Event_Type type = UIEventTrigger.Ngui_Event_Type.UILongPressEvent_OnPress;
		if(!UIEventTrigger.isOk(type))return;
		
		_pressed = pressed;
		if(_pressed){
			_longpressed = false;
			_nowPressTime = _prePressTime = 0f;
		}
		
		UIEventTrigger.lastExecute[type] = Time.frameCount;
	}
	void OnClick(){
		UIEventTrigger.Ngui_Event_Type type = UIEventTrigger.Ngui_Event_Type.UILongPressEvent_OnClick;
		if(!UIEventTrigger.isOk(type))return;
		
		if(!_longpressed){
			// Set only while the handlers run, so they can read which object sent the event.
			UILongPressEvent.current = this;
			EventDelegate.Execute(onClick);
			UILongPressEvent.current = null;
		}
		
		UIEventTrigger.lastExecute[type] = Time.frameCount;
	}
	void OnLongPress () {
		UIEventTrigger.Ngui_Event_Type type = UIEventTrigger.Ngui_Event_Type.UILongPressEvent_OnLongPress;
		if(!UIEventTrigger.isOk(type))return;
		
		// Need for UIToggle control
		if(gameObject.GetComponent<UIToggle>() != null) return;

		UILongPressEvent.current = this;
		_longpressed = true;
		EventDelegate.Execute(onLongPress);
		UILongPressEvent.current = null;
		
		UIEventTrigger.lastExecute[type] = Time.frameCount;
	}
	void OnDrag(Vector2 delta){
		UIEventTrigger.Ngui_Event_Type type = UIEventTrigger.Ngui_Event_Type.UILongPressEvent_OnDrag;
		if(!UIEventTrigger.isOk(type))return;

		_pressed = false;
		
		UIEventTrigger.lastExecute[type] = Time.frameCount;
	}
	#endregion
}
