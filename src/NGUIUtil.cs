/*
 * Resizes the first child BoxCollider, and the UIWidget on the first child UISprite, to a target
 * size that is the full screen by default. Awake starts a coroutine that looks for the widget up
 * to 20 times, about 0.1 s apart, then runs OnChange once. The subclasses override one getter so
 * that only height or only width follows the screen.
 */
using UnityEngine;
using System.Collections;

public class NGUIUtil_FitScreen : MonoBehaviour
{
    protected BoxCollider coll;
    protected UISprite sprite;
    protected UIWidget widget;

	void Awake() {
		StartCoroutine(Initiaize());
	}

	protected virtual IEnumerator Initiaize()
	{
		var loop = new TryLoop(20).setMethod(delegate
		{
			return true;
		});

		while( loop.Next())
		{
			yield return false;
            coll = this.gameObject.GetComponentInChildren<BoxCollider>();

            sprite = this.gameObject.GetComponentInChildren<UISprite>();

            if(null != sprite)
            {
                widget = sprite.GetComponent<UIWidget>();
            }

            // Once the twentieth try fails, OnChange still starts, and its null checks skip
            // whatever was not found.
            if(null != widget)
            {
                break;
            }
			yield return new WaitForSeconds(0.1f);
        }

		StartCoroutine(OnChange());
	}

	protected virtual IEnumerator OnChange()
	{
		// The body runs a single time, because yield break ends the coroutine after the first
		// pass.
		while (true)
		{
			var screen = new Vector3(getWitdh(), getHeight(), 1);
			{
                if( null != coll)
                {
					coll.size = screen;
                }
				if (null != widget)
				{
					widget.width = (int)screen.x;
					widget.height = (int)screen.y;
				}
			}
			yield break;
		}
	}

	protected virtual float getWitdh()
	{
		return Screen.width;
	}
	protected virtual float getHeight()
	{
		return Screen.height;
	}
}

/// <summary>
/// 高さのみ画面サイズに合わせる.
/// </summary>
public class NGUIUtil_FitScreenHeight : NGUIUtil_FitScreen
{
	/// <summary>
	/// Keeps the widget's current width, so only the height tracks the screen; this reads the
	/// widget found by Initiaize.
	/// </summary>
	protected override float getWitdh()
	{
		return widget.width;
	}
	protected override float getHeight()
	{
		return Screen.height;
	}
}

public class NGUIUtil_FitScreenWidth : NGUIUtil_FitScreen
{
	protected override float getWitdh()
	{
		return Screen.width;
	}
	protected override float getHeight()
	{
		return widget.height;
	}
}
