/*
 * Wraps the OpenIAB billing plugin as a scene singleton. MapSKU registers the one product id for
 * the Google, iOS and Windows Phone stores, Init starts the plugin, and OnEnable/OnDisable hook
 * eight plugin events onto private handlers. Purchase and PurchaseSubscription only reach the
 * store once billingSupportedEvent has set _isInitialized; before that they start initialization
 * instead. A successful purchase of the admob SKU turns ads off through ManagerGoogle, while the
 * other events are only logged.
 */
using System.Collections.Generic;
using UnityEngine;
using OnePF;

public class BillingManager : MonoBehaviour
{
	#region CONST

	//admob
	public const string SKU_ADMOB = "admob";

	private const string PUBLIC_KEY = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";

	#endregion

	/// <summary>
	/// Set by the first BillingManager to wake; later instances leave it pointing at the first one.
	/// </summary>
	public static BillingManager Instance;

	public bool IsInitialized { get { return _isInitialized; } }

	private void Awake()
	{
		if (!Instance)
			Instance = this;
	}

	private void OnEnable()
	{
		// These subscriptions are paired with the removals in OnDisable, so a disabled manager
		// gets no callbacks and re-enabling it does not attach a handler twice.
		OpenIABEventManager.billingSupportedEvent += billingSupportedEvent;
		OpenIABEventManager.billingNotSupportedEvent += billingNotSupportedEvent;
		OpenIABEventManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		OpenIABEventManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
		OpenIABEventManager.purchaseSucceededEvent += purchaseSucceededEvent;
		OpenIABEventManager.purchaseFailedEvent += purchaseFailedEvent;
		OpenIABEventManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
		OpenIABEventManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
	}

	private void OnDisable()
	{
		OpenIABEventManager.billingSupportedEvent -= billingSupportedEvent;
		OpenIABEventManager.billingNotSupportedEvent -= billingNotSupportedEvent;
		OpenIABEventManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
		OpenIABEventManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
		OpenIABEventManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		OpenIABEventManager.purchaseFailedEvent -= purchaseFailedEvent;
		OpenIABEventManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
		OpenIABEventManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
	}

	public void MapSKU()
	{
		//admob
		OpenIAB.mapSku(SKU_ADMOB, OpenIAB_Android.STORE_GOOGLE, SKU_ADMOB);
		OpenIAB.mapSku(SKU_ADMOB, OpenIAB_iOS.STORE, SKU_ADMOB);
		OpenIAB.mapSku(SKU_ADMOB, OpenIAB_WP8.STORE, SKU_ADMOB);
	}

	public void Init()
	{
		// Inventory is not checked on start, store discovery waits up to 10 seconds and an
		// inventory check up to 20 seconds, and only the Google store is given a key.
		var options = new Options
		{
					checkInventoryTimeoutMs = 20000,
					discoveryTimeoutMs = 10000,
					checkInventory = false,
					verifyMode = OptionsVerifyMode.VERIFY_ONLY_KNOWN,
					storeKeys = new Dictionary<string, string> { { OpenIAB_Android.STORE_GOOGLE, PUBLIC_KEY }, },
					storeSearchStrategy = SearchStrategy.INSTALLER_THEN_BEST_FIT
			};

		OpenIAB.init(options);
	}

	public void Purchase(string SKU)
	{
		if (_isInitialized)
		{
			OpenIAB.purchaseProduct(SKU, string.Empty);
		}
		else
		{
			// Until billingSupportedEvent has fired, a call only starts initialization and the SKU
			// is not bought; a later call after that event performs the purchase.
			Init();
		}

	}

	public void PurchaseSubscription(string SKU)
	{
		if (_isInitialized)
		{
			OpenIAB.purchaseSubscription(SKU, string.Empty);
		}
		else
		{
			Init();
		}
	}

	private void billingSupportedEvent()
	{
		// This is the only place _isInitialized becomes true, which lets Purchase and
		// PurchaseSubscription reach the store.
		_isInitialized = true;
		Debug.Log("billingSupportedEvent");
	}

	private void billingNotSupportedEvent(string error)
	{
		Debug.Log("billingNotSupportedEvent: " + error);
	}

	private void queryInventorySucceededEvent(Inventory inventory)
	{
		Debug.Log("queryInventorySucceededEvent: " + inventory);
		// A null inventory leaves the previously stored one in place.
		if (inventory != null)
		{
			_inventory = inventory;
		}
	}

	private void queryInventoryFailedEvent(string error)
	{
		Debug.Log("queryInventoryFailedEvent: " + error);
	}

	private void purchaseSucceededEvent(Purchase purchase)
	{
		Debug.Log("purchaseSucceededEvent: " + purchase);


		// Only the admob SKU has an effect here; any other SKU falls to the default case and is
		// just logged.
		switch (purchase.Sku)
		{
			// ADS
			case SKU_ADMOB:
				ManagerGoogle.Instance.DisableAdmob();
				break;
			default:
				break;
		}
	}

	private void purchaseFailedEvent(int errorCode, string errorMessage)
	{
		Debug.Log("purchaseFailedEvent: " + errorMessage);
	}

	private void consumePurchaseSucceededEvent(Purchase purchase)
	{
		Debug.Log("consumePurchaseSucceededEvent: " + purchase);
	}

	private void consumePurchaseFailedEvent(string error)
	{
		Debug.Log("consumePurchaseFailedEvent: " + error);

	}

	private bool _isInitialized;
	private Inventory _inventory;

}
