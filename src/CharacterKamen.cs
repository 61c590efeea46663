/*
 * Holds a character's mask data: a skill ID that defaults to the none marker, a sub-element, and
 * bonus stats. Each bonus is read and written through the Param of a Utility.CryptInt rather than
 * a plain int field. Setting SubElement refreshes the parent's gauge and, for player-tagged
 * parents, its icon, while initSubElement writes the field without any UI refresh.
 */
using UnityEngine;
using GameDataEnum = ChrDefine;

// 仮面アイテム
[System.Serializable]
public class CharacterKamen : MonoBehaviour
{
    public AppCharacter   mParent ;
    /// <summary>
    /// This default matches the none marker that setPassiveSkillSetting checks, so a mask without
    /// its own skill builds no PassiveSkill.
    /// </summary>
    public string mKamenSkillID = "Pas_skl_None";				// デフォルトアイテムのID
    public string KamenSkillName = string.Empty;

	private GameDataEnum.eElement mSubElement;				//! 副属性

	//! 不動性がアタックしたときに加算しておく攻撃力
	Utility.CryptInt cryptAttack = new Utility.CryptInt(0);
	public int AddAttack { set{ cryptAttack.Param = value; }get{ return cryptAttack.Param; } }//加算される値は編集可能な変数にはもたせない

	Utility.CryptInt cryptSpeed = new Utility.CryptInt(0);
	public int AddSpeed { set{ cryptSpeed.Param = value; }get{ return cryptSpeed.Param; } }

	Utility.CryptInt cryptLife = new Utility.CryptInt(0);
	public int AddLife { set{ cryptLife.Param = value; }get{ return cryptLife.Param; } }

	Utility.CryptInt cryptAttackRange = new Utility.CryptInt( 0 );
	public int AddAttackRange { set{ cryptAttackRange.Param = value; } get{ return cryptAttackRange.Param; } }

	Utility.CryptInt cryptAssistRange = new Utility.CryptInt( 0 );
	public int AddAssistRange { set{ cryptAssistRange.Param = value; } get{ return cryptAssistRange.Param; } }
	
	Utility.CryptInt cryptPushPower = new Utility.CryptInt(0);
	public int AddPushPower { set{ cryptPushPower.Param = value; }get{ return cryptPushPower.Param; } }

	/// <summary>
	/// サブ属性名
	/// </summary>
	/// <returns></returns>
	public GameDataEnum.eElement SubElement
	{
		get{ return mSubElement; }
		set
		{
			mSubElement = value;
			// ゲージUIの更新
			if(mParent != null)
			{
				// Each UI step is skipped when its object is missing, so the field is updated even
				// with no parent, gauge or icon.
				if(mParent.GetGauge() != null)
				{
					MiniStatusControll gauge = mParent.GetGauge().GetComponent< MiniStatusControll >();
					if( gauge != null )
					{
						gauge.SubElementUpdate();
					}
				}
				
				if(mParent.tag == "Players" && ChrIconControlBase.getInstance(mParent) != null)
				{
					ChrIconControlBase.getInstance(mParent).ReloadSubElement();
				}
			}
		}
	}
	public void initSubElement(string elementNum)
	{
		int result = 0;
		if(int.TryParse(elementNum, out result))
		{
			// Non-numeric text leaves mSubElement unchanged. A number with no matching enum member
			// is still cast without error; for example, 99 gives an eElement with value 99.
			mSubElement = (GameDataEnum.eElement)System.Enum.ToObject(typeof(GameDataEnum.eElement), result);
		}
	}

    void Start()
    {
    }


    void Update()
    {
	}

	void Setup()
	{
	}
}
