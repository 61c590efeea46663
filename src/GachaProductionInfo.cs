using UnityEngine;

/// <summary>
/// The gacha being drawn, kept on the production object (APEvent_Lobby_Gasha.ProductionName) from
/// the tap on the gacha until its result: id, group, price (type and cost), draws per pull and the
/// campaign's limit and remaining count.
/// </summary>
public class GachaProductionInfo : MonoBehaviour
{
	public string m_GachaID;
	public int m_GroupID;
	public string m_PriceType;
	public int m_Cost;
	public int m_DischargeNumber;
	public int m_CampaignLimitCount;
	public int m_CampaignRestCount;
}
