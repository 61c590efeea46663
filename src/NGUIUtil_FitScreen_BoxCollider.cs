/*
 * Finds a BoxCollider among this object's children and keeps its size matched to the width and
 * height returned by getWitdh and getHeight. Initiaize polls for the collider, then starts
 * OnChange, which rewrites the size on every sync interval.
 */
using UnityEngine;
using System.Collections;

public class NGUIUtil_FitScreen_BoxCollider : NGUIUtil_FitScreen
{
    protected override IEnumerator Initiaize()
    {
        TryLoop loop = new TryLoop(20).setMethod(() => { return true; });
        while (loop.Next())
        {
            yield return false;

            // If no collider turns up, coll stays null; OnChange still starts and just skips the
            // resize.
            coll = this.gameObject.GetComponentInChildren<BoxCollider>();
            if (coll != null) break;
            yield return new WaitForSeconds(0.1f);
        }
        StartCoroutine(OnChange());
        yield break;
    }
    protected override IEnumerator OnChange()
    {
        while (true)
        {
            Vector3 screen = new Vector3(getWitdh (), getHeight(), 1f);
            if (coll != null)
            {
                coll.size = screen;
            }

            yield return new WaitForSeconds(LoaderSetting.sync_screen_size_interval);
        }
    }
}
