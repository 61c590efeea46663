/// <summary>
/// AppCharacter.mEt2F のビット
/// </summary>
public class PlayerEt2
{
	public const uint isSkillUp = 1U << 6;	//!< スキルレベルアップ中
}
