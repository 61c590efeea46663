using System;
using System.Linq;

using UnityEngine;

/// <summary>
/// The loaders a location needs: List() names the loader types, Load adds each one missing to
/// gameObject (each then loads itself), isLoaded tells when all of them have their data.
/// </summary>
public abstract class ILoadStreamUserCollection<T>
{
	public GameObject gameObject { get; set; }

	public abstract Type[] List();

	public virtual void Load()
	{
		foreach(var t in List()){
			if(gameObject.GetComponent(t) == null){
				gameObject.AddComponent(t);
			}
		}
	}

	public virtual bool isLoaded()
	{
		return List().All(t => {
			var cmp = gameObject.GetComponent(t) as ILoadStreamUser;
			return cmp != null && cmp.isLoaded();
		});
	}
}
