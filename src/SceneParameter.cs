/// <summary>Position and rotation of an appear demo camera point (row by position id).</summary>
[System.Serializable]
public class SceneParameter : ISetting
{
	public float positionX { get; set; }

	public float positionY { get; set; }

	public float positionZ { get; set; }

	public float rotationX { get; set; }

	public float rotationY { get; set; }

	public float rotationZ { get; set; }
}
