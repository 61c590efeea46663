using UnityEngine;

/// <summary>
/// A player's icon button of the battle UI (PlButton01…): loaded with its character, it registers
/// with the battle by the character's name, and reports while it is held down.
/// </summary>
public class ChrIconControl : ChrIconControlBase
{
	private bool mIsPressed;
	/// <summary>Quinque mode the mode sprite shows.</summary>
	public ChrDefine.eQsBase mQsMode;

	public bool IsPressed
	{
		get { return mIsPressed; }
	}

	public void StartLoad(AppCharacter chr)
	{
		SetChr(chr);
		BattleSystem battle = SystemBase<BattleSystem>.Instance;
		if (battle != null && chr != null)
		{
			battle.setIconControlBase(chr.name, this);
			battle.setIconControl(chr.name, this);
		}
		UpdateQsModeSprite();
	}

	/// <summary>Shows the character's current quinque mode.</summary>
	public void UpdateQsModeSprite()
	{
		if (Chr == null)
		{
			return;
		}
		mQsMode = Chr.mQsBase;
		misChangeAnim = true;
	}

	void OnPress(bool pressed)
	{
		mIsPressed = pressed;
	}
}
