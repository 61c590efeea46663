/*
 * Waits one frame, then asks the sibling UIGrid to reposition every intervaltime seconds. When the
 * grid is gone or the loop stops, the component removes itself.
 */
using UnityEngine;
using System.Collections;

public class NGUIUtil_UIGridRespositionNow : MonoBehaviour
{
    private UIGrid hundle;
    public float intervaltime = .1f;
    void Awake()
    {
        hundle = this.gameObject.GetComponent<UIGrid>();
        StartCoroutine(OnChange());
    }

    IEnumerator OnChange()
    {
        yield return true;
        TryLoop loop = new TryLoop(999).setMethod(() => { return true; });
        while (hundle != null && loop.Next())
        {
            hundle.repositionNow = true;
            yield return new WaitForSeconds(intervaltime);
        }

        OnDestroy();
        yield break;
    }

    private void OnDestroy()
    {
        Destroy(this);
    }
}
