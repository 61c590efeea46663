/*
 * Card detail variant that adds a commentary label, filled from the card explanation table keyed
 * by the master record's index.
 */
using UnityEngine;

public class StrengtheningCardDetail : CardDetailBase
{
	private UILabel description;
	private UILabel commentary_text;
	
	protected override void awakeControll ()
	{
		base.awakeControll ();
		description = this.getWidget<UILabel> ("description");
		commentary_text = this.getWidget<UILabel>("commentary_text");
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
	
	protected override void UpdateParamView ()
	{
		// Skipped without monster data or the commentary widget; the base update still runs after.
		if( monsterJoin != null && monsterJoin.mst != null && commentary_text != null )
		{
			commentary_text.text = ISettingGetter<LitJson.JsonData, CardExplaine>.table( monsterJoin.mst.index ).massage;
		}
		base.UpdateParamView ();
	}
}
