/// <summary>
/// AppCharacter.mStateF の状態ビット(拡張・出血・混乱・反撃など)
/// </summary>
public class PlayerStat
{
	/// <summary>
	/// Each constant is one bit of the uint mStateF, so flags combine with | and are tested with
	/// (mStateF &amp; mask) != 0.
	/// </summary>
	public const uint isConfuse				= 1U << 3;	//!< 混乱
	public const uint isWall				= 1U << 4;	//!< 壁ドンされた
	public const uint isBleed				= 1U << 13;	//!< 出血
	public const uint isLegCounter			= 1U << 14;	//!< 反撃
	/// <summary>
	/// Bits 21 to 26 form the group of extension (拡張) states.
	/// </summary>
	public const uint isExtendBreak			= 1U << 21;	//!< 拡張ブレイク
	public const uint isExtendDown			= 1U << 22;	//!< 拡張ダウン中
	public const uint isExtendDownInvalid	= 1U << 23;	//!< 拡張ダウン無効
	public const uint isExtendEated			= 1U << 24;	//!< 拡張中に捕食された
	public const uint isExtendKnockBack		= 1U << 25;	//!< 拡張中のノックバック
	public const uint isExtendLevel3		= 1U << 26;	//!< 拡張レベル3
}
