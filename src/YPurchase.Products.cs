public partial class YPurchase
{
	// Only the no-ads purchase (NonConsumable.disableads) is sold.
	public enum Consumable
	{
	}

	public enum Subscription
	{
	}
}
