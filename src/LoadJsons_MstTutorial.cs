/// <summary>
/// チュートリアルマスター (Json/LoadJsons_MstTutorial.txt)
/// </summary>
public class LoadJsons_MstTutorial : ILoadJsonUserDefault<MstTutorial>
{
}
