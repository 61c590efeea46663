using UnityEngine;

/// <summary>
/// Makes (or takes) the object of one prefab element and dresses it as the element says.
/// </summary>
public abstract class ILoadPrefabsDecorator
{
	public UriElement element;
	public GameObject newpref;

	/// <summary>Dresses the given object, or the one made from the element when null.</summary>
	public abstract void Execute(GameObject gobj);
}
