using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The shot guide line from the player: its start and direction, the length it is drawn with,
/// and the targets the guide ray met on its way (filled by BattleSystem.CalcNaviTarget).
/// </summary>
public class NaviLine : MonoBehaviour
{
	public enum VNLType
	{
		NORMAL,
		SKILL,
	}

	public Vector3 Pos;
	public Vector3 Dir;
	public float Length;
	public VNLType Type;
	public AppCharacter Chr;
	/// <summary>Extra objects of the guide (target markers), on while a target is aimed at.</summary>
	public GameObject[] mObjects = new GameObject[0];
	private List<BattleSystem.TargetInfo> mTargetInfo = new List<BattleSystem.TargetInfo>();

	/// <summary>Takes the marker objects from the line's children.</summary>
	public void SetUpResource()
	{
		List<GameObject> list = new List<GameObject>();
		foreach (Transform child in transform)
		{
			list.Add(child.gameObject);
		}
		mObjects = list.ToArray();
	}

	public void ClearTargetInfo()
	{
		mTargetInfo.Clear();
	}

	public void ReqTargetInfo(BattleSystem.TargetInfo info)
	{
		mTargetInfo.Add(info);
	}

	/// <summary>Draws the guide of a shot of chr along dir with the given drag length.</summary>
	public void UpdateNaviLine(AppCharacter chr, Vector3 dir, float length, int type)
	{
		Chr = chr;
		Dir = dir;
		Length = length;
		Type = (VNLType)type;
		transform.position = chr.transform.position;
		if (dir != Vector3.zero)
		{
			transform.rotation = Quaternion.LookRotation(dir);
		}
		setObjectsActive(mTargetInfo.Count > 0);
	}

	/// <summary>Draws the area guide of chr's skill, turned as the character is (euler angles).</summary>
	public void UpdateNaviSkill(AppCharacter chr, Vector3 rotation, int type)
	{
		Chr = chr;
		Type = (VNLType)type;
		transform.position = chr.transform.position;
		transform.rotation = Quaternion.Euler(rotation);
	}

	public void setObjectsActive(bool active)
	{
		foreach (GameObject obj in mObjects)
		{
			if (obj != null)
			{
				obj.SetActive(active);
			}
		}
	}
}
