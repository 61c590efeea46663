/*
 * Turns this object to face a camera found under its root transform. Start queues the camera
 * lookup; once that runs, Reposition calls LookAt every 0.01 seconds.
 */
using UnityEngine;
using System.Collections;

public class UIUtil_Billbord : MonoBehaviour
{
    public Camera targetCamera = null;
    void Start()
    {
        System.Action wait = new System.Action(() =>
        {
            targetCamera = LoadUri.getRootTransform(this.transform).GetComponentInChildren<Camera>();
            StartCoroutine(Reposition());
        });

        QueboxCollection.Que.Add(new QueEntity_Default(wait), 0f, true);
    }
    private IEnumerator Reposition()
    {
        while (true)
        {
            // Relies on targetCamera, which the queued action assigns just before it starts this
            // coroutine.
            transform.LookAt(targetCamera.transform.position);
            yield return new WaitForSeconds(.01f);
        }
    }
}
