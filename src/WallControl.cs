using UnityEngine;

public class WallControl : MonoBehaviour {

	public bool mbVisible = true;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Every child renderer is switched on, then all are hidden again if mbVisible was cleared;
		// the flag is then set back to true, so hiding has to be asked for every frame.
		Renderer[] r = transform.GetComponentsInChildren<Renderer>();
		foreach (Renderer render in r) {
			render.enabled = true;
		}
		if (!mbVisible) {
			foreach (Renderer render in r) {
				render.enabled = false;
			}
		}
		mbVisible = true;
	}
}
