/*
 * Writes the parameter's view value as text to its label, when one exists.
 */
using UnityEngine;

public class AtkCount : IParam
{

    public override void ViewLabel()
    {
        if (viewlabel != null)
        {
            viewlabel.text = string.Format("{0}", viewValue());
        }
    }
}
