using UnityEngine;

/// <summary>
/// Base of a character's icon in the battle UI. It knows its character, keeps the icon animator
/// and its trigger names, and eases the shown HP over HP_MOVE_TIME after damage. A subclass builds
/// the trigger names (startControll), resets them on reload (reloadSetup) and picks the animation
/// from the character's state (ChangeIconAnime) whenever misChangeAnim is set.
/// </summary>
public class ChrIconControlBase : MonoBehaviour
{
	/// <summary>Which animation layer ClearAnimState clears.</summary>
	public enum eAnimType
	{
		ICON,
	}

	/// <summary>Seconds the shown HP takes to reach the real HP.</summary>
	protected const float HP_MOVE_TIME = 0.5f;

	public AppCharacter Chr;
	public Animator mIconAnim;
	public string[] anmNameIcon;
	public bool misChangeAnim;
	public bool misDamage;
	public bool misReviveMode;
	public float mHPMoveCount = HP_MOVE_TIME;
	private bool mStarted;

	/// <summary>The icon of the character (as the battle registered it under the character's name), or null if it has none.</summary>
	public static ChrIconControlBase getInstance(AppCharacter chr)
	{
		BattleSystem battle = SystemBase<BattleSystem>.Instance;
		ChrIconControlBase icon;
		if (chr != null && battle != null && battle.IconControlBaseList.TryGetValue(chr.name, out icon) && icon != null)
		{
			return icon;
		}
		return null;
	}

	/// <summary>Binds the icon to the character.</summary>
	public virtual void SetChr(AppCharacter chr)
	{
		Chr = chr;
		misChangeAnim = true;
	}

	protected virtual void Start()
	{
		if (mIconAnim == null)
		{
			mIconAnim = GetComponent<Animator>();
		}
		startControll();
		mStarted = true;
	}

	protected virtual void Update()
	{
		if (mHPMoveCount < HP_MOVE_TIME)
		{
			mHPMoveCount = Mathf.Min(mHPMoveCount + Time.deltaTime, HP_MOVE_TIME);
			misChangeAnim = true;
		}
		else if (misDamage)
		{
			misDamage = false;
			misChangeAnim = true;
		}
		if (misChangeAnim && Chr != null && mStarted)
		{
			ChangeIconAnime();
		}
	}

	/// <summary>The character's element changed: the icon is set up again.</summary>
	public void ReloadElement()
	{
		reloadSetup();
		misChangeAnim = true;
	}

	/// <summary>The character's sub element (mask) changed: the icon is set up again.</summary>
	public void ReloadSubElement()
	{
		reloadSetup();
		misChangeAnim = true;
	}

	/// <summary>The character was hit: the shown HP starts easing to the new value.</summary>
	public void ReceiveDamage()
	{
		misDamage = true;
		mHPMoveCount = 0f;
		misChangeAnim = true;
	}

	/// <summary>The turn's skill state ends: the icon shows the character's state again.</summary>
	public void skillTurnReset()
	{
		misReviveMode = false;
		misChangeAnim = true;
	}

	/// <summary>Turns off every animation flag of the layer.</summary>
	public void ClearAnimState(eAnimType type)
	{
		if (mIconAnim == null || anmNameIcon == null)
		{
			return;
		}
		foreach (string name in anmNameIcon)
		{
			if (!string.IsNullOrEmpty(name))
			{
				mIconAnim.SetBool(name, false);
			}
		}
	}

	protected virtual void startControll()
	{
	}

	protected virtual void reloadSetup()
	{
	}

	protected virtual void ChangeIconAnime()
	{
		misChangeAnim = false;
	}
}
