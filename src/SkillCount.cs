/// <summary>
/// Writes viewValue() as text to viewlabel when a label is attached.
/// </summary>
public class SkillCount : IParam
{
    public override void ViewLabel()
    {
        if (viewlabel != null)
        {
            viewlabel.text = string.Format("{0}", viewValue());
        }
    }
}//class
