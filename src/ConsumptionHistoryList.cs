using System.Collections.Generic;

/// <summary>
/// The stone use history of the history screen (its usage tab): its rows laid out as the purchase
/// tab's (PaymentHistoryList), the num label the stones used.
/// </summary>
public class ConsumptionHistoryList : PaymentHistoryList
{
	public void SetPointUsedHistoryList(List<PointUsedHistoryList> data)
	{
		SetRows(data, d => d.date, d => d.itemName, d => d.paidPoint + d.freePoint);
	}
}
