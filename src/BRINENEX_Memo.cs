/*
 * Removes this component in Awake, so at run time only its GameObject remains.
 */
using UnityEngine;

public class BRINENEX_Memo : MonoBehaviour
{
	void Awake()
	{
		Destroy(this);
	}
}
