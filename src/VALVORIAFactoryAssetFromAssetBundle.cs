/*
 * On Awake, readies a VALVORIADefault decorator with a marker UriElement and runs it on this
 * GameObject.
 */
using UnityEngine;

public class VALVORIAFactoryAssetFromAssetBundle : MonoBehaviour
{
	private string ThisComponentAs = "VALVORIADefault Execute On Don't Instantiate GameObject";
	void Awake () {
		VALVORIADefault initial = new VALVORIADefault ();
		
		UriElement t = new UriElement();
		t.find = "this 'find' is noInstantiate message";
		
		ILoadPrefabsDecorator decorator = initial.Ready(null, t);
		decorator.Execute (gameObject);
	}
	
}
