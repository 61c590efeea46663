/// <summary>Hit data of the attack menu with the sides swapped.</summary>
public class AttackMenusetting_HitData_YokoIrekae
{
	public class Irekae
	{
	}
}
