/*
 * Static Instance points at the latest constructed component, and OnDestroy of any instance clears
 * it.
 */
using UnityEngine;

public class SystemBase<T> : MonoBehaviour
    where T : MonoBehaviour
{

    private static T instance = null;


	public static T Instance
	{
		get { return instance; }
	}

	public SystemBase()
	{
		instance = this as T;
		Debug.Log("SystemBase Awake : instance {0} / this {1}", instance, this);
	}

	public virtual void OnDestroy()
	{
		instance = null;
	}
}
