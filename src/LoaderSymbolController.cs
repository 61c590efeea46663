using UnityEngine;

/// <summary>
/// The loading symbol (normal or long style) and the tips shown while loading.
/// </summary>
public class LoaderSymbolController : SystemBase<LoaderSymbolController>
{
	public enum eType
	{
		NORMAL,
		LONG,
	}

	public class TipsData : ISetting
	{
		public string tips_name { get; set; }
		public string tips_message_text { get; set; }
	}

	public eType UIType { get; set; }

	/// <summary>True while the symbol is shown (something is loading).</summary>
	public bool isLoadObjectEnable { get { return LoadBase.isLoading(); } }
}
