/// <summary>
/// Loader collection whose List returns a single loader type, LoadJsons_GetEventLoginBonus.
/// </summary>
public class LSUser_LoginEventBonus<T> : ILoadStreamUserCollection<T> {
	public LSUser_LoginEventBonus () {
	}
	public override System.Type[] List () {
		return new System.Type[] {
			typeof( LoadJsons_GetEventLoginBonus ),
		};
	}
}
