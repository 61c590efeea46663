using UnityEngine;

public class BackGroundManager : SystemBase<BackGroundManager>
{
	private GameObject mBackGround;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	public void ControlSetup()
	{
		// Must be called before setActive, which otherwise uses a null reference.
		mBackGround = this.gameObject;
	}
	
	public void setActive(bool flag)
	{
		mBackGround.SetActive (flag);
	}
}
