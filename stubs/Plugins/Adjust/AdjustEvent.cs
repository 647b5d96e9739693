// Stand-in for the Adjust SDK's com.adjust.sdk.AdjustEvent: an event token with optional revenue
// and transaction id.
namespace com.adjust.sdk
{
	public class AdjustEvent
	{
		public string eventToken;
		public double revenue;
		public string currency;
		public string transactionId;

		public AdjustEvent(string eventToken)
		{
			this.eventToken = eventToken;
		}

		public void setRevenue(double amount, string currency)
		{
			revenue = amount;
			this.currency = currency;
		}

		public void setTransactionId(string transactionId)
		{
			this.transactionId = transactionId;
		}
	}
}
