/*
 * Alternates between two objects by enabling the UIWidgets of objectA during the first half of
 * each 2*Interval period of real time since startup, and those of objectB during the second half.
 * The phase comes from the global clock, not from when this component started, so instances with
 * the same Interval switch together. Widgets are searched again at each switch, either in children
 * or only on the object itself, according to the Child flags.
 */
using UnityEngine;

public class BRINENEX_DisplayAlternately : MonoBehaviour
{
	public GameObject objectA;
	public GameObject objectB;

	public bool objectAChild = true;
	public bool objectBChild = true;

	public float Interval = 0.5f;
	private bool turn;

	void Start ()
	{
		// With Interval 0.5, a clock of 3.7 leaves 0.7, which is in the second half, so turn stays
		// false and side B is shown.
		var elapsedInterval = Time.realtimeSinceStartup % (Interval * 2);
		if (elapsedInterval < Interval)
		{
			turn = true;
		}
		else if (Interval <= elapsedInterval && turn)
		{
			turn = false;
		}

		UpdateVisible(turn);
	}

	void OnEnable()
	{
		var elapsedInterval = Time.realtimeSinceStartup % (Interval * 2);
		if (elapsedInterval < Interval)
		{
			turn = true;
		}
		else if (Interval <= elapsedInterval && turn)
		{
			turn = false;
		}

		UpdateVisible(turn);
	}

	//Unity event　Updateーーーーーーーーーーーーーーー
	void Update ()
	{
		var elapsedInterval = Time.realtimeSinceStartup % (Interval * 2);
		// Widgets are touched only when the half changes from the one recorded in turn.
		if (elapsedInterval < Interval && !turn)
		{
			turn = true;
			UpdateVisible(turn);
		}
		else if (Interval <= elapsedInterval && turn)
		{
			turn = false;
			UpdateVisible(turn);
		}
	}

	private void UpdateVisible(bool sideA)
	{
		UIWidget[] sideA_GUI;
		if (objectAChild)
			sideA_GUI = objectA.GetComponentsInChildren<UIWidget>();
		else
			sideA_GUI = objectA.GetComponents<UIWidget>();

		UIWidget[] sideB_GUI;
		if (objectBChild)
			sideB_GUI = objectB.GetComponentsInChildren<UIWidget>();
		else
			sideB_GUI = objectB.GetComponents<UIWidget>();

		System.Array.ForEach(sideA_GUI, obj => obj.enabled = sideA);
		System.Array.ForEach(sideB_GUI, obj => obj.enabled = !sideA);
	}
}
