/*
 * Calls ResetPosition on the UIScrollView of this object each time the object is enabled.
 */
using UnityEngine;

public class BRINENEX_ScrollReset : MonoBehaviour
{
	private UIScrollView view;

    void Start()
    {
        view = gameObject.GetComponent<UIScrollView>();
    }

	/// <summary>
	/// The first OnEnable runs before Start has filled view, so that first call is skipped.
	/// </summary>
	void OnEnable ()
	{
		if (view == null)
			return;
		
		view.ResetPosition();
	}

}
