using System.Collections;

using UnityEngine;

/// <summary>
/// Loads an existing loader again after a delay (in seconds), once its current request is over;
/// used to refresh shared data such as the owner profile after a change on the server.
/// </summary>
public class LoadStreamPolling : MonoBehaviour
{
	ILoadStreamUser target;
	float delay;

	public static void Create<T>(T instance, float delay = 0f) where T : ILoadStreamUser
	{
		if(instance == null){
			Debug.LogWarning("LoadStreamPolling.Create: no instance of {0}", typeof(T));
			return;
		}
		var polling = instance.gameObject.AddComponent<LoadStreamPolling>();
		polling.target = instance;
		polling.delay = delay;
	}

	IEnumerator Start()
	{
		if(delay > 0f){
			yield return new WaitForSeconds(delay);
		}
		while(target != null && target.isRequest()){
			yield return null;
		}
		if(target != null){
			target.Reload();
		}
		Destroy(this);
	}
}
