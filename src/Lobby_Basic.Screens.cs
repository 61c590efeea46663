/*
 * Declares the lobby's screen types. Each is an empty subclass of Lobby_Basic that passes itself
 * as the type argument, so every screen gets its own closed base type, and any static members of
 * Lobby_Basic<T> are kept apart per screen. None of these classes adds fields or behaviour, and
 * their parameterless constructors only run the implicit base call.
 */
using UnityEngine;
/// <summary>
/// The type argument must be the declaring class itself, since reusing another screen's name would
/// make both share one closed base type.
/// </summary>
public class Lobby_MonsterKyouka : Lobby_Basic<Lobby_MonsterKyouka>
{
	public Lobby_MonsterKyouka ()
	{
	}
}
public class Lobby_MonsterSale : Lobby_Basic<Lobby_MonsterSale>
{
	public Lobby_MonsterSale ()
	{
	}
}
public class Lobby_MonsterShinka : Lobby_Basic<Lobby_MonsterShinka>
{
	public Lobby_MonsterShinka()
	{
	}
}
public class Lobby_MonsterZukan : Lobby_Basic<Lobby_MonsterZukan> {
	public Lobby_MonsterZukan ()
	{
	}
}
public class Lobby_OtherAdvList : Lobby_Basic<Lobby_OtherAdvList>
{
	public Lobby_OtherAdvList ()
	{
	}
}
public class Lobby_OtherAdvSubList : Lobby_Basic<Lobby_OtherAdvSubList>
{
	public Lobby_OtherAdvSubList ()
	{
	}
}
public class Lobby_OtherFaq : Lobby_Basic<Lobby_OtherFaq>
{
	public Lobby_OtherFaq ()
	{
	}
}
public class Lobby_OtherHelp : Lobby_Basic<Lobby_OtherHelp>
{
	public Lobby_OtherHelp ()
	{
	}
}
public class Lobby_OtherIdIssued : Lobby_Basic<Lobby_OtherIdIssued>
{
	public Lobby_OtherIdIssued ()
	{
	}
}
public class Lobby_OtherIdResult : Lobby_Basic<Lobby_OtherIdResult>
{
	public Lobby_OtherIdResult ()
	{
	}
}
public class Lobby_OtherIdUnissued : Lobby_Basic<Lobby_OtherIdUnissued>
{
	public Lobby_OtherIdUnissued ()
	{
	}
}
public class Lobby_OtherInquiry : Lobby_Basic<Lobby_OtherInquiry>
{
	public Lobby_OtherInquiry ()
	{
	}
}
public class Lobby_OtherNameModify : Lobby_Basic<Lobby_OtherNameModify>
{
	public Lobby_OtherNameModify ()
	{
	}
}
public class Lobby_OtherSerialInput : Lobby_Basic<Lobby_OtherSerialInput>
{
	public Lobby_OtherSerialInput ()
	{
	}
}
public class Lobby_OtherSettings : Lobby_Basic<Lobby_OtherSettings>
{
	public Lobby_OtherSettings ()
	{
	}
}
public class Lobby_OtherSocial : Lobby_Basic<Lobby_OtherSocial>
{
	public Lobby_OtherSocial ()
	{
	}
}
public class Lobby_OtherTwitter : Lobby_Basic<Lobby_OtherTwitter>
{
	public Lobby_OtherTwitter ()
	{
	}
}
/// <summary>
/// A new screen needs only one more empty class like these, with its own name as the type argument.
/// </summary>
public class Lobby_ShopExchange : Lobby_Basic<Lobby_ShopExchange>
{
	public Lobby_ShopExchange ()
	{
	}
}
public class Lobby_ShopItem : Lobby_Basic<Lobby_ShopItem>
{
	public Lobby_ShopItem ()
	{
	}
}
