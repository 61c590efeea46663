/*
 * Handles the boss menu's OK button and its three tabs. Tab n shows entry n of the district's boss
 * list, and OK sends the entry now shown, so entry 0 is never reached here.
 */
using UnityEngine;

public partial class PvpBossMenu : UIControllBase
{
	private void OnOK()
	{
		if (this._pvpDistrictData != null)
		{
			AudioManager2.Instance.ReqSE("se_Accept", null);
			this.pvpQuestRoot.ReqBossBattle(this._pvpDistrictData, this.boss_index);
		}
	}

	private void OnTub01()
	{
		// onChange also fires when a toggle is cleared, so only the newly selected tab goes on.
		if (!this.Toggle_tub[0].value)
		{
			return;
		}
		// This boss is already showing, so there is no sound or reload.
		if (this.boss_index == 1)
		{
			return;
		}
		// Tab 1 needs at least two entries, since it shows index 1.
		if (this._pvpDistrictData != null && this._pvpDistrictData.bossEnemyList != null && 1 < this._pvpDistrictData.bossEnemyList.Length)
		{
			AudioManager2.Instance.ReqSE("se_TabSwitch", null);
			this.boss_index = 1;
			PvpBossData next = this._pvpDistrictData.bossEnemyList[this.boss_index];
			this.SetBossData(next);
		}
	}

	private void OnTub02()
	{
		if (!this.Toggle_tub[1].value)
		{
			return;
		}
		if (this.boss_index == 2)
		{
			return;
		}
		if (this._pvpDistrictData != null && this._pvpDistrictData.bossEnemyList != null && 2 < this._pvpDistrictData.bossEnemyList.Length)
		{
			AudioManager2.Instance.ReqSE("se_TabSwitch", null);
			this.boss_index = 2;
			PvpBossData next = this._pvpDistrictData.bossEnemyList[this.boss_index];
			this.SetBossData(next);
		}
	}

	private void OnTub03()
	{
		if (!this.Toggle_tub[2].value)
		{
			return;
		}
		if (this.boss_index == 3)
		{
			return;
		}
		if (this._pvpDistrictData != null && this._pvpDistrictData.bossEnemyList != null && 3 < this._pvpDistrictData.bossEnemyList.Length)
		{
			AudioManager2.Instance.ReqSE("se_TabSwitch", null);
			this.boss_index = 3;
			PvpBossData next = this._pvpDistrictData.bossEnemyList[this.boss_index];
			this.SetBossData(next);
		}
	}
}
