/*
 * A component whose Start method is empty, so attaching it changes nothing.
 */
using UnityEngine;

public class PurchaseReview : MonoBehaviour {
    void Start()
    {
    }
}
