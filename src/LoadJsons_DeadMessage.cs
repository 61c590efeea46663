/// <summary>Loads the DeadMessage table of the quest.</summary>
public class LoadJsons_DeadMessage : ILoadJsonUserDefault<DeadMessage>
{
}
