/// <summary>
/// Builds a rival of a ghost battle (PvP rival, the mock battle's friend) as an enemy of the battle: its row of the
/// RivalSetting table (the battle's rivals by name) stands as its enemy setting, then it is made as an enemy is.
/// </summary>
public class VALVORIAAppRival : VALVORIAAppEnemy
{
	public override void preAction()
	{
		var rivals = ILoadJsonUserDefault<RivalSetting>.GetInstance().GetAll();
		if (element.name != null && rivals.ContainsKey(element.name))
		{
			ILoadJsonUserDefault<EnemySetting>.GetInstance().GetAll()[element.name] = rivals[element.name];
		}
		base.preAction();
	}
}
