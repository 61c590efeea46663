/// <summary>
/// A sound player location with nothing beyond its LocationDefault base.
/// </summary>
public class SoundPlayer : LocationDefault<SoundPlayer> {
}
