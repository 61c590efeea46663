/// <summary>
/// シーン再生中のUI中に、自由にデータを取得できるようにするためのクラス。
/// AwakeをVSequenceにしているため、他のLocationからのメッセージ取得ができないために、
/// それ用に作ったクラスです。
/// </summary>
public class VSequence_UI : LocationDefault<VSequence_UI>
{
}
