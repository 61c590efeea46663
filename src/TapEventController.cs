/*
 * A one-shot tap watcher: setTapEvent stores a callback and arms it, and while armed and no load
 * is running, Update turns the first left mouse press into isTapOn and disarms.
 */
using System;
using UnityEngine;

public class TapEventController : SystemBase<TapEventController>
{
    public bool isAlive;

    public bool isTapOn;

    public Action action
    {
        get;
        set;
    }

    public void setTapEvent(Action e)
    {
        this.action = e;
        this.isAlive = true;
        this.isTapOn = false;
    }

    public void clearTapEvent()
    {
        this.isAlive = false;
        this.isTapOn = false;
    }

    public void Update()
    {
        if (!this.isAlive)
        {
            return;
        }
        if (LoadBase.isLoading())
        {
            return;
        }
        // Update never invokes action; setTapEvent and clearTapEvent both reset isTapOn to false.
        if (Input.GetMouseButtonDown(0))
        {
            this.isAlive = false;
            this.isTapOn = true;
        }
    }
}
