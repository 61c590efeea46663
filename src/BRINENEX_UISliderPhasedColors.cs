/*
 * Each frame, tints sprite with an entry from colors chosen by the value of the UIProgressBar on
 * this object, keeping the sprite's own alpha.
 */
using UnityEngine;

public class BRINENEX_UISliderPhasedColors : MonoBehaviour
{
	public Color[] colors = new Color[3]{Color.red, Color.yellow, Color.green};
	public UISprite sprite;
	private UIProgressBar mBar;
	
	void Start()
	{
		mBar = GetComponent<UIProgressBar>();
		Update();
	}

	void Update()
	{	
		if (sprite == null || colors.Length == 0)
			return;
		
		float val = mBar.value;
		// With three colors, values below 0.5 pick red, values from 0.5 to just under 1 pick
		// yellow, and only exactly 1 picks green.
		val *= colors.Length - 1;
		int index = Mathf.FloorToInt(val);

		Color c = colors[0];
		if (index >= 0)
		{
			c = colors[index];
		}

		c.a = sprite.color.a;

		sprite.color = c;
	}
}
