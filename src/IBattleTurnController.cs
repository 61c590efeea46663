/// <summary>Controller of the battle's turns, as the battle menu holds it.</summary>
public interface IBattleTurnController
{
}
