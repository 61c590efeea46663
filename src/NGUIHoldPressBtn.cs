/*
 * Repeats a registered action while an NGUI button is held down: OnPress records the press state
 * and schedules the next call, and Update fires the action every _IntervalAction seconds until the
 * button is released.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(UIButton))]
public class NGUIHoldPressBtn : MonoBehaviour
{
    [SerializeField] private float _IntervalAction = 0.2f;
    [SerializeField] private bool _CallActionFirstPress = false;

    private float _NextTime = 0f;
    private Action _ActionHoldPress = null;

    private bool _Pressed = false;

    public bool Pressed { get { return _Pressed; } }

    void Update()
    {
        // Uses real time, so repeats keep their pace when Time.timeScale is changed or zero.
        if (_Pressed && _NextTime < Time.realtimeSinceStartup)
        {
            _NextTime = Time.realtimeSinceStartup + _IntervalAction;
            _ActionHoldPress?.Invoke();
        }
    }

    void OnPress(bool pressed)
    {
        _Pressed = pressed;
        // Resetting here delays the first repeat by one interval after the press.
        _NextTime = Time.realtimeSinceStartup + _IntervalAction;
        if(pressed && _CallActionFirstPress)
        {
            _ActionHoldPress?.Invoke();
        }
    }

    /// <summary>アクションの登録</summary>
    public void SetActionHoldPress(Action action)
    {
        _ActionHoldPress = action;
    }
}
