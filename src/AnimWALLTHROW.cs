/*
 * Plays a wall throw in two clips and then hands over to DASH. Step 0 starts the throw clip. Once
 * that clip ends, step 1 turns the character to face the other way and starts the end clip. After
 * the end clip, step 2 requests DASH, clears flag 8, and sends the character along intoDir
 * reflected on the wall normal.
 */
using UnityEngine;
public class AnimWALLTHROW : AnimBase
{
	public enum STEP
	{
		START = 0,
		LOOP,
		END
	}

	public override AnimBase.eANIMNO getAnimNo()
	{
		return AnimBase.eANIMNO.WALLTHROW;
	}

	public override void Init()
	{
		base.Init();
		Utility.setFLAG(ref this.Owner.mAnmF, 536870920u);
	}

	public override void Exec()
	{
		base.Exec();
		switch (this.AnimStep)
		{
		case 0:
		{
			string str = string.Empty;
			CreateMotionName("wall_throw", out str, AnimBase.eMotionNameFlag.ADD_KAGUNE);
			// An equippable owner whose weapon has flag 128 gets the fixed "44" tail clip in place
			// of the built name.
			if (this.Owner.isEquipable && Utility.tstFLAG(this.Owner.Weapon.mWeaponFlag, 128u))
			{
				str = "wall_throw_44_s_tale";
			}
			if (str == string.Empty)
			{
				Debug.LogError("Motion Failed.");
			}
			else if (base.animation[str])
			{
				MotionPlay(str, 0f, 1f);
				base.AnimEndTime = base.animation[str].length;
				if (this.Owner.Weapon.isMotionOn())
				{
					CommonWeaponMotionCall(str);
				}
			}
			else
			{
				Debug.LogError("Motion Failed. Name = [ {0} ]", new object[]
				{
					str
				});
				this.Owner.animReq(AnimBase.eANIMNO.KAMAE, 0f, false);
				return;
			}
			this.NextStep(this.AnimStep + 1);
			break;
		}
		case 1:
			if (base.AnimEndTime >= 0f && base.AnimTime >= base.AnimEndTime && 0 < this.AnimReqName.Length)
			{
				string str = string.Empty;
				CreateMotionName("wall_throw_end", out str, AnimBase.eMotionNameFlag.ADD_KAGUNE);
				if (str == string.Empty)
				{
					Debug.LogError("Motion Failed.");
				}
				else if (base.animation[str])
				{
					// The facing flips before the end clip plays: front becomes the reverse of the
					// current direction, and direction is reset to the transform's forward vector.
					this.Owner.SetFront(-this.Owner.GetDir());
					this.Owner.SetDir(this.Owner.gameObject.transform.rotation * Vector3.forward);
					MotionPlay(str, 0f, 1f);
					base.AnimEndTime = base.animation[str].length;
					if (this.Owner.Weapon.isMotionOn())
					{
						CommonWeaponMotionCall(str);
					}
				}
				else
				{
					Debug.LogError("Motion Failed. Name = [ {0} ]", new object[]
					{
						str
					});
					this.Owner.animReq(AnimBase.eANIMNO.KAMAE, 0f, false);
					return;
				}
				this.NextStep(this.AnimStep + 1);
			}
			break;
		case 2:
			if (base.AnimEndTime >= 0f && base.AnimTime >= base.AnimEndTime && 0 < this.AnimReqName.Length)
			{
				// DASH is requested first and flag 8 is cleared, then speed, direction and target
				// updating are set for the dash.
				this.Owner.animReq(AnimBase.eANIMNO.DASH, 0f, false);
				Utility.clrFLAG(ref this.Owner.mAnmF, 8u);
				this.Owner.SetSpeed(this.Owner.mWallDash.endPoint.x, false, true);
				Vector3 intoDir = this.Owner.mWallDash.intoDir;
				// DirReflect writes into a local copy of the struct, so mWallDash.intoDir itself
				// is left unchanged.
				AppCharacter.DirReflect(ref intoDir, this.Owner.mWallDash.wallNormal);
				this.Owner.SetDir(intoDir);
				this.Owner.IsTargetUpdate = true;
			}
			break;
		}
	}
}
