/// <summary>
/// 戦闘ラベル(ダメージの数字・名前)の表示設定の行。キーは表示の種類、ベクトルは "x,y,z"
/// </summary>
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
