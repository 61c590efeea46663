/// <summary>
/// Loader collection whose List names one loader type, LoadJsons_GetLoginBonus.
/// </summary>
public class LSUser_LoginBonus<T> : ILoadStreamUserCollection<T> {
	public LSUser_LoginBonus () {
	}
	public override System.Type[] List () {
		return new System.Type[] {
			typeof( LoadJsons_GetLoginBonus ),
		};
	}
}
