/// <summary>Parameters of the battle stage, as the battle menu holds them.</summary>
public interface IBattleStageParams
{
}
