/// <summary>
/// The effect switch of the settings screen: turning effects off removes the effects shown now
/// (EffectControlSystem, if a battle is running); the setting itself is saved by the caller (on_effect).
/// </summary>
public class ParticleController
{
	/// <summary>Effects are made again from now on (nothing to restore).</summary>
	public static void EffectOn()
	{
	}

	public static void EffectOff()
	{
		if (EffectControlSystem.Instance == null) return;
		EffectControlSystem.Instance.AllRemoveEft();
	}
}
