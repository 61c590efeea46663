using System;
using System.Collections.Generic;

using LitJson;

/// <summary>
/// The prizes of a gacha (GetGachaPrizeList answer): the chance of each rarity, and the cards
/// each rarity can give.
/// </summary>
[Serializable]
public class GetGachaPrizeList
{
	[Serializable]
	public class RarityInfo
	{
		public int rarity { get; set; }
		/// <summary>Chance of the rarity in percent.</summary>
		public int ratio { get; set; }
	}

	[Serializable]
	public class PrizeInfo
	{
		[Serializable]
		public class RatioInfo
		{
			/// <summary>Master id of the card.</summary>
			public int inventoryId { get; set; }
		}

		public int rarity { get; set; }
		public List<RatioInfo> ratioInfo { get; set; }
	}

	public List<RarityInfo> rarityInfo;
	public List<PrizeInfo> prizeInfo;

	/// <summary>Reads the answer's row; a list stays empty when the row lacks it.</summary>
	public GetGachaPrizeList(JsonData v)
	{
		rarityInfo = (v != null && v.IsObject && v.Keys.Contains("rarityInfo")) ? JsonMapper.ToObject<List<RarityInfo>>(v["rarityInfo"].ToJson()) : new List<RarityInfo>();
		prizeInfo = (v != null && v.IsObject && v.Keys.Contains("prizeInfo")) ? JsonMapper.ToObject<List<PrizeInfo>>(v["prizeInfo"].ToJson()) : new List<PrizeInfo>();
	}
}
