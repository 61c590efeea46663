/// <summary>
/// Both screens pass their own type to LocationDefault and add no setup of their own.
/// </summary>
public class LoginNotice : LocationDefault<LoginNotice> {
	public LoginNotice () {
	}
}
public class Takeover : LocationDefault<Takeover> {
	public Takeover () {
	}
}
