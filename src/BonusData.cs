using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The prizes of one stamp cell of a login bonus sheet (VALVORIALoginBonus), kept on the cell.
/// </summary>
public class BonusData : MonoBehaviour
{
	public List<StampData> list = new List<StampData>();

	public void Add(StampData data)
	{
		list.Add(data);
	}
}
