using UnityEngine;

/// <summary>
/// Base of the small parameter displays (attack count, skill count, hit point gauge): holds one
/// value and writes it to its label when it changes.
/// </summary>
public class IParam : MonoBehaviour
{
	/// <summary>The label the value is shown on (may be left empty).</summary>
	public UILabel viewlabel;
	private int mValue;

	/// <summary>The value shown; setting it refreshes the label.</summary>
	public int Value
	{
		get { return mValue; }
		set { mValue = value; ViewLabel(); }
	}

	/// <summary>The value to show.</summary>
	public int viewValue()
	{
		return mValue;
	}

	/// <summary>Writes the value to the label.</summary>
	public virtual void ViewLabel()
	{
		if (viewlabel != null)
		{
			viewlabel.text = viewValue().ToString();
		}
	}
}
