// Stand-in for Unity IAP (UnityEngine.Purchasing): the test hook that lets one purchase be paid; nothing else can pay.
namespace UnityEngine.Purchasing
{
	public static class StoreStandIn
	{
		private static bool payNext;

		// Only tests call this: the next purchase is paid and goes to the listener's ProcessPurchase.
		public static void PayNextPurchase()
		{
			payNext = true;
		}

		// A new start of the app: a payment allowed before it is not carried over.
		internal static void Forget()
		{
			payNext = false;
		}

		internal static bool TakePayment()
		{
			bool paid = payNext;
			payNext = false;
			return paid;
		}
	}
}
