/*
 * Animates a character model's colour through coroutines: a repeating blink between black and a
 * given colour, and timed fades of body, edge and weapon colour. Each Start method first stops
 * every coroutine on this component, so only one animation runs at a time, and it starts the new
 * one only while the GameObject is active. Colours go through the sibling AppCharacter's
 * SetModelColor and its weapon's setModelColor, and time advances by the character's DeltaTime
 * when one is found. StopAnm ends the animation and restores the default material.
 */
using UnityEngine;
using System.Collections;

public class CharacterColorAnm : MonoBehaviour
{
	#region Flag
	/// <summary>
	/// The blink loop reads this on every pass, so the value set by StartAnmBlink chooses between
	/// blinking and holding the colour steady.
	/// </summary>
	private	bool	mIsFlashing = true;										// 点滅するか？
	#endregion
	
	#region Variable
	/// <summary>
	/// One transition lasts 0.3 s of character time and is followed by a 0.2 s WaitForSeconds
	/// pause, so a full black-colour-black cycle takes about 1.0 s.
	/// </summary>
	private static readonly float BlinkTime	= 0.3f;							// 色変化時間
	private static readonly float BlinkWait	= 0.2f;							// 変化後待機時間
	private MaterialPropertyBlock	propBlock = new MaterialPropertyBlock();	// 今は使ってないでも入れとこう
	#endregion
 
	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
	}

	/// <summary>
	/// 点滅アニメーション開始
	/// </summary>
	/// <param name="color">Color.</param>
	public void StartAnmBlink( Color color, bool isFlashing = true )
	{
		// Stopping first keeps a blink and a fade from writing colours in the same frame. Note
		// that it also halts any other coroutine on this component.
		this.StopAllCoroutines();
		if( this.gameObject.activeSelf == true )
		{
			mIsFlashing = isFlashing;
			// Starting by name passes color as AnmBlink's single argument.
			this.StartCoroutine("AnmBlink", color);
		}
	}

	public void StartAnmFadeIn( float time )
	{
			this.StopAllCoroutines();
		if( this.gameObject.activeSelf == true )
			this.StartCoroutine("AnmFadeIn", time);
	}

	public void StartAnmFadeOut( float time )
	{
			this.StopAllCoroutines();
		if( this.gameObject.activeSelf == true )
			this.StartCoroutine("AnmFadeOut", time);
	}

	/// <summary>
	/// アニメーション終了
	/// </summary>
	public void StopAnm()
	{
		this.StopAllCoroutines();
		
		// Without an AppCharacter, only the coroutines stop and the material is left as it was.
		AppCharacter appChr = this.gameObject.GetComponent<AppCharacter>();
		if( appChr != null )
			appChr.SetDefaultMaterial();
	}

	/// <summary>
	/// 点滅処理
	/// </summary>
	private IEnumerator AnmBlink( Color color )
	{
		// Each animation needs a child named model; without it the coroutine ends at once and no
		// colour changes.
		Transform trans = this.gameObject.transform.FindChild("model");
		if( trans == null )
		{
			yield break;
		}

		GameObject model      = trans.gameObject;
		Renderer[] renderers  = trans.GetComponentsInChildren<Renderer>();
		if( renderers == null )
		{
			yield break;
		}

		AppCharacter chr = this.gameObject.GetComponent<AppCharacter>();
		Debug.Log("AnmBlink : Chr {0}", chr);
		
		bool isTgt = false;
		
		// The loop runs until something stops it from outside. isTgt flips after each transition,
		// so the direction alternates between black-to-colour and colour-to-black.
		while( true )
		{
			if( mIsFlashing == true )
			{
				Color srcColor;
				Color destColor;
				
				if( isTgt == false )
				{
					srcColor = Color.black; destColor = color;
				}
				else
				{
					srcColor = color; destColor = Color.black;
				}
				
				float blinkCount = 0;
				
				// 色が変わるまでループ
				while( blinkCount < BlinkTime)
				{
					
					// 時間を進める
					blinkCount = Mathf.Min(blinkCount + (chr ? chr.DeltaTime : Time.deltaTime), BlinkTime);
					// blinkCount is clamped to BlinkTime so the last step lands exactly on
					// destColor; for example, a DeltaTime of 0.1 gives lerp factors of 0.33, 0.67
					// and 1.0.
					Color lerpColor = Color.Lerp(srcColor, destColor, blinkCount / BlinkTime);
					chr.SetModelColor( lerpColor );
					
					yield return new WaitForEndOfFrame();
				}
				
				isTgt = (isTgt == false)? true : false;
				
				yield return new WaitForSeconds(BlinkWait);
			}
			else
			{
				// With flashing off, the colour is rewritten every frame to hold it steady.
				chr.SetModelColor( color );
				yield return new WaitForEndOfFrame();
			}
		}
	}

	private IEnumerator AnmFadeIn( float time )
	{
		// モデルが子供にいるのかどうか
		Transform trans = this.gameObject.transform.FindChild("model");
		if( trans == null )
		{
			yield break;
		}

		GameObject model      = trans.gameObject;
		Renderer[] renderers  = trans.GetComponentsInChildren<Renderer>();
		if( renderers == null )
		{
			yield break;
		}

		AppCharacter chr = this.gameObject.GetComponent<AppCharacter>();

		Color base_edge_color;

		// The edge colour depends on the side: player-tagged characters get COLOR_PLAYER and all
		// others COLOR_ENEMY.
		if( chr.tag == "Players" )
			base_edge_color = ChrDefine.COLOR_PLAYER;
		else
			base_edge_color = ChrDefine.COLOR_ENEMY;

		Color srcColor		= Color.black;
		Color destColor		= Color.black;
		Color srcEdgeColor  = base_edge_color;
		Color destEdgeColor = base_edge_color;
		Color srcWeaponColor  = Color.white;
		Color destWeaponColor = Color.white;

		// Only alpha differs between source and destination, so the fade raises body, edge and
		// weapon alpha from 0 to full while RGB stays fixed.
		srcColor.a  	 = 0;
		srcEdgeColor.a 	 = 0;
		srcWeaponColor.a = 0;

		// アニメーション再生
		float count = 0;
		while( count < time )
		{
			// The clamp caps rate at 1; for example, time 0.5 with DeltaTime 0.2 gives rates 0.4,
			// 0.8 and 1.0. A time of 0 or less skips the loop.
			count = Mathf.Min( count + ( chr ? chr.DeltaTime : Time.deltaTime ), time );

			float rate = count / time;
			Color lerpColor 	  = Color.Lerp( srcColor,  destColor,  rate );
			Color lerpEdgeColor  = Color.Lerp( srcEdgeColor,  destEdgeColor, rate );
			Color lerpWeaponColor = Color.Lerp( srcWeaponColor, destWeaponColor, rate );

			// エッジカラーの設定
			chr.SetModelColor( lerpColor, lerpEdgeColor );
			if( chr.Weapon )
			{
				chr.Weapon.setModelColor( lerpWeaponColor );
			}

			yield return new WaitForEndOfFrame();
		}
		// The end colours are written again after the loop, which also covers a time of 0 or less.
		chr.SetModelColor( destColor, destEdgeColor );
		
		if( chr.Weapon )
		{
			chr.Weapon.setModelColor( destWeaponColor );
		}
	}
	
	private IEnumerator AnmFadeOut( float time )
	{
		// モデルが子供にいるのかどうか
		Transform trans = this.gameObject.transform.FindChild("model");
		if( trans == null )
		{
			yield break;
		}

		GameObject model      = trans.gameObject;
		Renderer[] renderers  = trans.GetComponentsInChildren<Renderer>();
		if( renderers == null )
		{
			yield break;
		}

		AppCharacter chr = this.gameObject.GetComponent<AppCharacter>();

		Color base_edge_color;

		if( chr.tag == "Players" )
			base_edge_color = ChrDefine.COLOR_PLAYER;
		else
			base_edge_color = ChrDefine.COLOR_ENEMY;

		Color srcColor		= Color.black;
		Color destColor		= Color.black;
		Color srcEdgeColor  = base_edge_color;
		Color destEdgeColor = base_edge_color;
		Color srcWeaponColor  = Color.white;
		Color destWeaponColor = Color.white;

		// Destination alphas are 0, so everything fades from opaque to transparent. With no write
		// after the loop, the final rate-1 lerp is the end state, and a time of 0 or less changes
		// nothing.
		destColor.a = 0;
		destEdgeColor.a = 0;
		destWeaponColor.a = 0;

		// アニメーション再生
		float count = 0;
		while( count < time )
		{
			count = Mathf.Min( count + ( chr ? chr.DeltaTime : Time.deltaTime ), time );

			float rate = count / time;
			Color lerpColor 	  = Color.Lerp( srcColor,  destColor,  rate );
			Color lerpEdgeColor  = Color.Lerp( srcEdgeColor,  destEdgeColor, rate );
			Color lerpWeaponColor = Color.Lerp( srcWeaponColor, destWeaponColor, rate );
			// エッジカラーの設定
			chr.SetModelColor( lerpColor, lerpEdgeColor );
			if( chr.Weapon )
			{
				chr.Weapon.setModelColor( lerpWeaponColor );
			}

			yield return new WaitForEndOfFrame();
		}
	}
}
