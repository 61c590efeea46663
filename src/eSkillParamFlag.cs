/// <summary>
/// スキルが作るバフの mParamFlag ビット(Buff.ParamFlag と同じ値)
/// </summary>
public enum eSkillParamFlag : uint
{
	/// <summary>
	/// Every member takes its number from Buff.ParamFlag, so a flag converts between the two
	/// without change.
	/// </summary>
	AREA	= Buff.ParamFlag.AREA_APPLY,	//!< 範囲に適用
	COND	= Buff.ParamFlag.COND_APPLY,	//!< 条件付き
	TARGET	= Buff.ParamFlag.SKILL_BUFF,	//!< スキルの対象に付くバフ
	CONDA	= Buff.ParamFlag.CONDA_APPLY,	//!< 条件A
	CONDB	= Buff.ParamFlag.CONDB_APPLY,	//!< 条件B
	NOT		= Buff.ParamFlag.COND_REVERSE,	//!< 条件の反転
	CONDC	= Buff.ParamFlag.CONDC_APPLY,	//!< 条件C
}
