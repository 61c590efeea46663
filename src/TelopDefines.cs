/// <summary>Names of the battle telops; a telop's object and style are named after its value.</summary>
public class TelopDefines
{
	public enum Telop
	{
		NONE,
		GameStart,
		Player,
		Enemy,
		GameOver,
		GameClear,
		Retire,
		VSInfo,
		Wave,
		Onemore,
		Cutin_Player01,
		Cutin_Player02,
		Cutin_Player03,
		Cutin_Player04,
		Cutin_Enemy01,
		Cutin_Enemy02,
		Cutin_Enemy03,
		Cutin_Enemy04,
		Cutin_DeadFinal,
		Cutin_DeadBoss,
	}
}
