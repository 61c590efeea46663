using UnityEngine;

/// <summary>
/// The HP circle at a character's feet. SetUp gives a character its circle (a child object, kept
/// in AppCharacter.HPCircle); setActive says whether it is in use, setDraw whether it is drawn now
/// (hidden while the character's death plays).
/// </summary>
public class HPCircleControl : MonoBehaviour
{
	public AppCharacter Owner;
	public bool setActive = true;
	public bool setDraw = true;

	public static void SetUp(GameObject chrObj)
	{
		AppCharacter chr = chrObj.GetComponent<AppCharacter>();
		if (chr == null || chr.HPCircle != null)
		{
			return;
		}
		GameObject circle = new GameObject("HPCircle");
		circle.transform.parent = chrObj.transform;
		circle.transform.localPosition = Vector3.zero;
		HPCircleControl control = circle.AddComponent<HPCircleControl>();
		control.Owner = chr;
		chr.HPCircle = control;
	}

	/// <summary>Share of the owner's HP left, 0 to 1.</summary>
	public float Rate
	{
		get
		{
			if (Owner == null || Owner.Status == null || Owner.Status.HitPointMax <= 0)
			{
				return 0f;
			}
			return Mathf.Clamp01((float)Owner.Status.HitPoint / Owner.Status.HitPointMax);
		}
	}
}
