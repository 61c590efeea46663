/*
 * Draws one 20-box page of the long-term login calendar for the current login day. On awake it
 * works out the day, clamps it, and relabels the page. Boxes before today are stamped without
 * animation, today's box is stamped with its Animator running, and the header label is set. Every
 * box part is found by a two-digit path under "icon/bonus_box_NN", so the prefab hierarchy must
 * match those names.
 */
using UnityEngine;

public class LongLoginBonusList : UIControllBase 
{
	#region constant
	/// <summary>
	/// Boxes per calendar page. All page and box arithmetic below divides or takes remainders by
	/// this value.
	/// </summary>
	private static readonly int BONUS_BOX_1PAGE_NUM = 20;
	/// <summary>
	/// Upper clamp for the login day.
	/// </summary>
	private static readonly int LOGIN_BONUS_MAX = 10000;


	#endregion

	#region variable

	/// <summary>
	/// Login day being shown. It is 0 unless the test setting supplies one, and is clamped to
	/// 0..LOGIN_BONUS_MAX.
	/// </summary>
	int m_day;

	#endregion

	#region method


	protected override void awakeControll ()
	{
		base.awakeControll ();


		m_day = 0;

		if ( LoaderSetting.instance.loginBonusTest.enable )
			m_day = LoaderSetting.instance.loginBonusTest.day;


		if (m_day <= 0)
			m_day = 0;

		if (m_day >= LOGIN_BONUS_MAX)
			m_day = LOGIN_BONUS_MAX;
		
		// The order matters: initComponent resets every box to hidden and white first, so the
		// stamping calls that follow only switch on what applies to today.
		initComponent (m_day);

		bool tmpdisp = false;

		if (tmpdisp)
		{
		
			obtainedBonusBox	( m_day );
		
		}
		else
		{
			// tmpdisp is false, so this branch stamps only the days before today. Today's box is
			// then animated separately by activateNewBonusBox.
			obtainedBonusBox	( m_day - 1 );
		
		}
		// On day 0 no box is stamped and the page shows days 1..20.
		if ( m_day > 0 )
			activateNewBonusBox	( m_day );

		setLoginBonusLabel( m_day );

	}



	protected override void startControll ()
	{
		base.startControll ();
	}
	protected override void updateControll ()
	{
		base.updateControll ();
	}
	protected override void destroyControll ()
	{
		base.destroyControll ();
	}

	/// <summary>
	/// ボーナスボックス初期化処理
	/// </summary>
	private void initComponent( int day )
	{
		int index = 0;

		// Works out the first day on the page. Day 45 gives remainder 5 and quotient 2, so index
		// 40 and labels 41..60. Day 40 divides evenly, so index 20 and labels 21..40 keep the last
		// day on its own page. Days up to 20 keep index 0.
		if (day > BONUS_BOX_1PAGE_NUM)
		{
			// 割り切れる場合の開始日を調整
			int rebith		= day % BONUS_BOX_1PAGE_NUM;
			int quotient		 = day / BONUS_BOX_1PAGE_NUM;

			if (rebith == 0)
			{
				index = BONUS_BOX_1PAGE_NUM * (quotient - 1);

			} else
			{
				index = BONUS_BOX_1PAGE_NUM * quotient;

			}
		}

		if (index < 0)
			index = 0;

		// 全てのOBJを非表示にする
		for ( int no = 1; no <= BONUS_BOX_1PAGE_NUM; no++ )
		{

			// すでに登録されている画像を消去の下地確認
			GameObject checkmode = getCheckMode( no );
			if ( checkmode )
			{
				checkmode.SetActive( false );
			}
			
			// カレンダーの日付文字列の色を初期化
			setColorDayLabel( no, new Color32( 255, 255, 255, 255 ) );

			// カレンダーの日付文字列を調整
			setNumDayLabel( no, no + index );

		}
	}

	private void obtainedBonusBox( int day )
	{
		// Day 0 or below means nothing earlier to stamp, which covers day 1, where awake passes 0.
		if ( day <= 0 ) { return; }

		if ( day > LOGIN_BONUS_MAX ) { return; }

		// 初期化
		int renge = 0;
		
		// 指定回数が１ページの数より多かったら
		if ( day > BONUS_BOX_1PAGE_NUM )
		{
			// 何ページ目か
			int page			= day / BONUS_BOX_1PAGE_NUM;
			
			// 開始位置を調整
			renge				= BONUS_BOX_1PAGE_NUM * page;
		}

		// 表示する下地を決める
		int checkmodeCount	= day % BONUS_BOX_1PAGE_NUM;
		
		// アニメーションさせず、取得済みのINスタンプを押す
		for (int i = 1; i <= checkmodeCount; i++ )
		{
			// 下地・Off状態
			GameObject checkmode = getCheckMode( i );
			
			if ( checkmode )
			{
				checkmode.SetActive( true );
			}
			
			// モザイクを表示する
			setActiveMosaic( i, true );

			// 今回受け取ったINスタンプを表示する
			setActiveCheckMark( i, true );

			// INスタンプを演出なしで表示する
			GameObject checkMark = getCheckMark	( i );

			if ( checkMark )
			{

				Animator anim = checkMark.GetComponent<Animator>();

				if ( anim )
				{
					// The Animator is turned off so the stamp appears at once instead of replaying
					// its effect for days already claimed.
					anim.enabled			= false;
					anim.applyRootMotion	= false;
				}
			}
			// カレンダーの日付文字列の色を灰色にする
			setColorDayLabel( i, new Color32( 130, 130, 130, 255 ) );
		}
	}

	/// <summary>
	/// ボーナスボックス更新処理
	/// </summary>
	private void activateNewBonusBox( int day )
	{
		GameObject target = null;

		// A remainder of 0 maps to the last box, so day 40 lands on box 20, not box 0.
		int checkmodeCount	= day % BONUS_BOX_1PAGE_NUM;

		if ( checkmodeCount == 0 )
		{
			checkmodeCount = BONUS_BOX_1PAGE_NUM;
		}
		
		// すでに登録されている画像を消去の下地確認
		target = getCheckMode( checkmodeCount );
		
		if ( target )
			{ target.SetActive( true ); }
		
		// モザイクを表示する
		setActiveMosaic( checkmodeCount, true );
		
		// 今回受け取ったINスタンプを表示する
		setActiveCheckMark( checkmodeCount, true );		
		
		// INスタンプを演出で表示する
		target = getCheckMark( checkmodeCount );
		
		if ( target )
		{
			Animator anim = target.GetComponent<Animator>();
			
			if ( anim )
			{
				// Turning the Animator on plays the stamp effect for today's box only.
				anim.enabled			= true;
				anim.applyRootMotion	= true;
			}
		}
		
		// カレンダーの日付文字列の色を灰色にする
		setColorDayLabel( checkmodeCount, new Color( 130.0f / 255.0f, 130.0f / 255.0f, 130.0f / 255.0f, 255.0f / 255.0f ) );
	}

	/// <summary>
	/// モザイクを表示、非表示させる
	/// </summary>
	private void setActiveMosaic( int no, bool b )
	{
		// The box number fills both two-digit slots; for example, 3 gives
		// "icon/bonus_box_03/check_mode_03/".
		string dir		= string.Format( "icon/bonus_box_{0:00}/check_mode_{1:00}/", no, no );
		string findStr	= dir + string.Format( "mosaic_{0:00}", no );
		GameObject target = gameObject.transform.Find( findStr ).gameObject;

		if ( target )
		{
			target.SetActive( b );
		}
	}

	/// <summary>
	/// 下地を取得
	/// </summary>
	private GameObject getCheckMode( int no )
	{
		string dir		= string.Format( "icon/bonus_box_{0:00}/check_mode_{1:00}/", no, no );
		GameObject target	= gameObject.transform.Find( dir ).gameObject;
	
		return target;
	}

	/// <summary>
	/// INを取得
	/// </summary>
	private GameObject getCheckMark( int no )
	{
		string dir		= string.Format( "icon/bonus_box_{0:00}/check_mode_{1:00}/", no, no );
		string findStr	= dir + string.Format( "check_{0:00}", no );
		GameObject target	= gameObject.transform.Find( findStr ).gameObject;
		
		return target;
	}

	/// <summary>
	/// INスタンプを表示、非表示させる
	/// </summary>
	private void setActiveCheckMark( int no, bool b )
	{
		string dir		= string.Format( "icon/bonus_box_{0:00}/check_mode_{1:00}/", no, no );
		string findStr	= dir + string.Format( "check_{0:00}", no );
		GameObject target = gameObject.transform.Find( findStr ).gameObject;

		if ( target )
		{
			target.SetActive( b );
		}
	}

	/// <summary>
	/// 日付ラベルを取得
	/// </summary>
	private UILabel getDayLabel( int no )
	{
		string dir		= string.Format( "icon/bonus_box_{0:00}/", no );
		string findStr	= dir + string.Format( "day_{0:00}", no );
		GameObject target = gameObject.transform.Find( findStr ).gameObject;

		if ( target == null ) { return null; }

		UILabel label = target.GetComponent<UILabel>();

		return label;
	}

	/// <summary>
	/// 日付ラベルの色を変更する
	/// </summary>
	private void setColorDayLabel( int no, Color32 col)
	{
		string dir		= string.Format( "icon/bonus_box_{0:00}/", no );
		string findStr	= dir + string.Format( "day_{0:00}", no );
		GameObject target = gameObject.transform.Find( findStr ).gameObject;

		if ( target == null ) { return; }

		UILabel label	= gameObject.transform.Find( findStr ).gameObject.GetComponent<UILabel>();

		if ( label )
		{
			label.color = col;
		}
	}

	/// <summary>
	/// 日付ラベルを更新する
	/// </summary>
	private void setNumDayLabel( int no, int day )
	{
		string dir		= string.Format( "icon/bonus_box_{0:00}/", no );
		string findStr	= dir + string.Format( "day_{0:00}", no );
		GameObject target = gameObject.transform.Find( findStr ).gameObject;

		if ( target == null ) { return; }

		UILabel label	= gameObject.transform.Find( findStr ).gameObject.GetComponent<UILabel>();

		if ( label )
		{
			// The label shows the day number passed in, which initComponent offsets by the page
			// start.
			label.text = string.Format( "{0}日目", day );
		}
	}


	/// <summary>
	/// アイテムのアイコンを設定する
	/// </summary>
	private void setItemIcon( int no, string name )
	{
		string dir		= string.Format( "icon/bonus_box_{0:00}/", no );
		string findStr	= dir + string.Format( "item_{0:00}", no );
		GameObject target = gameObject.transform.Find( findStr ).gameObject;

		if ( target == null ) { return; }

		UISprite sprite	= gameObject.transform.Find( findStr ).gameObject.GetComponent<UISprite>();

		if ( sprite )
		{
			sprite.spriteName = name;
		}
	}

	/// <summary>
	/// ラベル
	/// </summary>
	private void setLoginBonusLabel( int day )
	{
		string findStr	= "login_bonus_bese/login_bonus_Label";
		GameObject target = gameObject.transform.Find( findStr ).gameObject;

		if ( target == null ) { return; }
		
		UILabel label	= gameObject.transform.Find( findStr ).gameObject.GetComponent<UILabel>();

		if ( label )
		{
			// The header shows the clamped login day, so day 0 is displayed as is.
			label.text	= string.Format( "{0}日目のログインボーナス！", day );
		}

	}
	#endregion
}
