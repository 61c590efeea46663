/// <summary>Settings of the battle labels (damage numbers and names): one row per label style
/// (BouceType name, or a "common" key for the number formats); vectors are "x,y,z" strings, read by LabelingGetter.</summary>
[System.Serializable]
public class Labelingsetting : ISetting
{
	public float rand_positionX;
	public float rand_positionY;
	public string offset_position_base;
	public string movetime;
	public string bounces;
	public string to_position;
	public string from_position;
	public string to_scale;
	public string from_scale;
	public string label_scale;
	public string label_string;
}
