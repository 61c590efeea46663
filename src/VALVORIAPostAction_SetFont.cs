/*
 * On Start, gives the default font to every UILabel under this object that has none, including
 * inactive ones, then removes this component.
 */
using UnityEngine;

public class VALVORIAPostAction_SetFont : MonoBehaviour
{
	public VALVORIAPostAction_SetFont()
	{
	}

	private void Start()
	{
		UILabel[] componentsInChildren = base.gameObject.GetComponentsInChildren<UILabel>(true);
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			UILabel uilabel = componentsInChildren[i];
			if (uilabel.ambigiousFont == null)
			{
				uilabel.ambigiousFont = LoaderSetting.instance.getDefaultFont;
			}
		}
		Object.Destroy(this);
	}
}
