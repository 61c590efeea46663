/// <summary>
/// シーンは使用しない.
/// マッチング中の状態を表す.
/// </summary>
public class MatchingLobby : LocationDefault<MatchingLobby>{
}
