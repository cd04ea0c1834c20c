// Stand-in for OpenIAB (OnePF): a billing stand-in with only the members this project calls. It has no way to
// take payment: init reports billing as supported, and every purchase fails through purchaseFailedEvent.
using System;
using System.Collections.Generic;

namespace OnePF
{
	public enum OptionsVerifyMode { VERIFY_ONLY_KNOWN }

	public enum SearchStrategy { INSTALLER_THEN_BEST_FIT }

	public class Options
	{
		public int checkInventoryTimeoutMs;
		public int discoveryTimeoutMs;
		public bool checkInventory;
		public OptionsVerifyMode verifyMode;
		public Dictionary<string, string> storeKeys;
		public SearchStrategy storeSearchStrategy;
	}

	public class Inventory
	{
	}

	public class Purchase
	{
		public string Sku { get; set; }
	}

	public static class OpenIAB_Android
	{
		public const string STORE_GOOGLE = "google_play";
	}

	public static class OpenIAB_iOS
	{
		public const string STORE = "apple_app_store";
	}

	public static class OpenIAB_WP8
	{
		public const string STORE = "windows_phone_store";
	}

	public static class OpenIAB
	{
		// The stand-in keeps no store mapping.
		public static void mapSku(string sku, string storeName, string storeSku)
		{
		}

		// Raises billingSupportedEvent before returning.
		public static void init(Options options)
		{
			OpenIABEventManager.RaiseBillingSupported();
		}

		public static void purchaseProduct(string sku, string developerPayload = "")
		{
			Fail(sku);
		}

		public static void purchaseSubscription(string sku, string developerPayload = "")
		{
			Fail(sku);
		}

		static void Fail(string sku)
		{
			OpenIABEventManager.RaisePurchaseFailed(1, "The billing stand-in cannot take payment; '" + sku + "' was not bought.");
		}
	}

	// The stand-in raises only billingSupportedEvent and purchaseFailedEvent; the others exist for subscribers.
#pragma warning disable CS0067
	public static class OpenIABEventManager
	{
		public static event Action billingSupportedEvent;
		public static event Action<string> billingNotSupportedEvent;
		public static event Action<Inventory> queryInventorySucceededEvent;
		public static event Action<string> queryInventoryFailedEvent;
		public static event Action<Purchase> purchaseSucceededEvent;
		public static event Action<int, string> purchaseFailedEvent;
		public static event Action<Purchase> consumePurchaseSucceededEvent;
		public static event Action<string> consumePurchaseFailedEvent;

		internal static void RaiseBillingSupported()
		{
			Action h = billingSupportedEvent;
			if (h != null)
				h();
		}

		internal static void RaisePurchaseFailed(int code, string message)
		{
			Action<int, string> h = purchaseFailedEvent;
			if (h != null)
				h(code, message);
		}
	}
#pragma warning restore CS0067
}
