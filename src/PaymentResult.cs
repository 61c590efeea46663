using System;

/// <summary>
/// The totals after a payment: the paid points held and the amount paid in the current period.
/// </summary>
[Serializable]
public class PaymentResult
{
	public int paidPoint { get; set; }
	public int periodPaymentPrice { get; set; }
}
