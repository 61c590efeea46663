/// <summary>Parameters of a battle stage: the number of the stage's first block.</summary>
public class BattleStageParamsDefault : IBattleStageParams
{
	public int block;

	public BattleStageParamsDefault(int block)
	{
		this.block = block;
	}
}
