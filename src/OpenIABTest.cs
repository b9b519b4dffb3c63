/*
 * Wires the game's in-app purchases to the OpenIAB billing plugin. OnEnable attaches handlers to
 * the static OpenIABEventManager events, and OnDisable detaches them, so callbacks reach only an
 * enabled instance. Unity runs OnEnable before Start, so the handlers are in place before Start
 * maps the SKUs and calls OpenIAB.init. A purchase starts in mPurchaseProduct and completes later
 * in purchaseSucceededEvent, which consumes the item and credits coins or diamonds through
 * GameInfo according to the SKU. The other handlers only log and keep the latest status text in
 * _label.
 */
using UnityEngine;
using System.Collections.Generic;
using OnePF;
using UnityEngine.UI;

public class OpenIABTest : MonoBehaviour {
	/// <summary>
	/// Set in Start rather than Awake, so it stays null for any code that reads it before this
	/// component's Start has run.
	/// </summary>
	public static OpenIABTest instance;
	/// <summary>
	/// Product identifiers passed to the store and compared with Purchase.Sku in
	/// purchaseSucceededEvent by exact string equality.
	/// </summary>
	public const string NO_ADS_ID = "com.ixtaza.games.happy.ludo.removeads";
	public const string PRODUCT_1_ID = "com.ixtaza.games.happy.ludo.coinpack1";
	public const string PRODUCT_2_ID = "com.ixtaza.games.happy.ludo.coinpack2";
	public const string PRODUCT_3_ID = "com.ixtaza.games.happy.ludo.coinpack3";
	public const string PRODUCT_4_ID = "com.ixtaza.games.happy.ludo.coinpack4";
	public const string PRODUCT_5_ID = "com.ixtaza.games.happy.ludo.coinpack5";
	public const string PRODUCT_6_ID = "com.ixtaza.games.happy.ludo.coinpack6";
	public const string PRODUCT_7_ID = "com.ixtaza.games.happy.ludo.coinpack7";
	public const string PRODUCT_8_ID = "com.ixtaza.games.happy.ludo.coinpack8";
	public const string PRODUCT_9_ID = "com.ixtaza.games.happy.ludo.coinpack9";
	public const string PRODUCT_10_ID = "ccom.ixtaza.games.happy.ludo.coinpack9";
	public const string PRODUCT_11_ID = "com.ixtaza.games.happy.ludo.coinpack9";
	public const string PRODUCT_12_ID = "com.ixtaza.games.happy.ludo.coinpack9";
	private const string SKU = "sku";
	private bool _isInitialized = false;

	/// <summary>
	/// Last inventory delivered by a successful query; a null result leaves it unchanged.
	/// </summary>
	private Inventory _inventory;

	private void OnEnable() {
		OpenIABEventManager.billingSupportedEvent += billingSupportedEvent;
		OpenIABEventManager.billingNotSupportedEvent += billingNotSupportedEvent;
		OpenIABEventManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		OpenIABEventManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
		OpenIABEventManager.purchaseSucceededEvent += purchaseSucceededEvent;
		OpenIABEventManager.purchaseFailedEvent += purchaseFailedEvent;
		OpenIABEventManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
		OpenIABEventManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
	}

	private void OnDisable () {
		OpenIABEventManager.billingSupportedEvent -= billingSupportedEvent;
		OpenIABEventManager.billingNotSupportedEvent -= billingNotSupportedEvent;
		OpenIABEventManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
		OpenIABEventManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
		OpenIABEventManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		OpenIABEventManager.purchaseFailedEvent -= purchaseFailedEvent;
		OpenIABEventManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
		OpenIABEventManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
	}

	private const float X_OFFSET = 10f;
	private const float Y_OFFSET = 10f;
	private const int SMALL_SCREEN_SIZE = 800;
	private const int LARGE_FONT_SIZE = 34;
	private const int SMALL_FONT_SIZE = 24;
	private const int LARGE_WIDTH = 380;
	private const int SMALL_WIDTH = 160;
	private const int LARGE_HEIGHT = 100;
	private const int SMALL_HEIGHT = 40;
	private int _column;
	private int _row;
	string _label = string.Empty;

	void Awake()
	{
		Debug.Log("hackyhack: OpenIABTest awake()");
	}

	void Start () {
		Debug.Log("hackyhack: OpenIABTest start()");
		instance=this;
		// Registers the SKU for the iOS store; here the store-side SKU is the same string as the
		// one used in code.
		OpenIAB.mapSku(NO_ADS_ID, OpenIAB_iOS.STORE, NO_ADS_ID);
		OpenIAB.mapSku(PRODUCT_1_ID, OpenIAB_iOS.STORE, PRODUCT_1_ID);
		OpenIAB.mapSku(PRODUCT_2_ID, OpenIAB_iOS.STORE, PRODUCT_2_ID);
		OpenIAB.mapSku(PRODUCT_3_ID, OpenIAB_iOS.STORE, PRODUCT_3_ID);
		OpenIAB.mapSku(PRODUCT_4_ID, OpenIAB_iOS.STORE, PRODUCT_4_ID);
		OpenIAB.mapSku(PRODUCT_5_ID, OpenIAB_iOS.STORE, PRODUCT_5_ID);
		OpenIAB.mapSku(PRODUCT_6_ID, OpenIAB_iOS.STORE, PRODUCT_6_ID);
		OpenIAB.mapSku(PRODUCT_7_ID, OpenIAB_iOS.STORE, PRODUCT_7_ID);
		OpenIAB.mapSku(PRODUCT_8_ID, OpenIAB_iOS.STORE, PRODUCT_8_ID);
		OpenIAB.mapSku(PRODUCT_9_ID, OpenIAB_iOS.STORE, PRODUCT_9_ID);
		OpenIAB.mapSku(PRODUCT_10_ID, OpenIAB_iOS.STORE, PRODUCT_9_ID);
		OpenIAB.mapSku(PRODUCT_9_ID, OpenIAB_iOS.STORE, "com.ixtaza.games.happy.ludo.online.coinpack9");
		OpenIAB.mapSku(PRODUCT_9_ID, OpenIAB_iOS.STORE, PRODUCT_10_ID);
                string key="YOUR_GOOGLE_PLAY_PUBLIC_KEY";
		// With checkInventory false, initialization does not query items already owned, so the
		// inventory handlers run only when a query is made. Google Play is both the only available
		// store and the preferred one, and it is given its public key. The timeouts are in
		// milliseconds: 20 s for the inventory check and 10 s for store discovery. The outcome
		// arrives through billingSupportedEvent or billingNotSupportedEvent.
		OpenIAB.init(new Options {
			checkInventoryTimeoutMs = 20000,
			discoveryTimeoutMs = 10000,
			checkInventory = false,
			verifyMode = OptionsVerifyMode.VERIFY_SKIP,
			prefferedStoreNames = new[] {OpenIAB_Android.STORE_GOOGLE},
			availableStoreNames = new[] {OpenIAB_Android.STORE_GOOGLE},
			storeKeys = new Dictionary<string, string> {{OpenIAB_Android.STORE_GOOGLE, key}},
			storeSearchStrategy = SearchStrategy.INSTALLER_THEN_BEST_FIT
		});
    }

	//============================ BUY INAPP ======================================================
	public void mPurchaseProduct(string productIdentifier)
	{
		Debug.Log("hackyhack: buy - click IAP");
		// The empty string is the developer payload. The call returns at once, and the result
		// arrives later through purchaseSucceededEvent or purchaseFailedEvent.
		OpenIAB.purchaseProduct(productIdentifier, string.Empty);
	}

  //============================ EVENTS MGMT ======================================================

  void billingSupportedEvent () {
		_isInitialized = true;
		Debug.Log("billingSupportedEvent");
	}
	
	void billingNotSupportedEvent (string error) {
		Debug.Log("billingNotSupportedEvent: " + error);
	}
	
	void queryInventorySucceededEvent (Inventory inventory) {
		Debug.Log("queryInventorySucceededEvent: " + inventory);
		// A null inventory keeps the previous _inventory and _label.
		if (inventory != null) {
			_label = inventory.ToString();
			_inventory = inventory;
		}
	}
	
	void queryInventoryFailedEvent (string error) {
		Debug.Log("queryInventoryFailedEvent: " + error);
		_label = error;
	}

	void purchaseSucceededEvent (Purchase purchase) {
		Debug.Log ("hackyhack: Purchase is successful - "+purchase.Sku);
		// The purchase is consumed so the same consumable SKU can be bought again. Crediting below
		// does not wait for the consume result, which arrives in the consume handlers and only
		// changes _label.
		OpenIAB.consumeProduct(purchase);
		// The first branch whose SKU equals purchase.Sku applies. A SKU that matches none, such as
		// NO_ADS_ID, credits nothing but is still logged. Packs 1 to 6 add coins and later packs
		// add diamonds; for example, PRODUCT_3_ID fails the first two tests and adds 200000 coins.
		if(purchase.Sku==PRODUCT_1_ID)
		{
			GameInfo.UpdateCoins(4500);
		}
		else if(purchase.Sku==PRODUCT_2_ID)
		{
			GameInfo.UpdateCoins(30000);
		}
		else if(purchase.Sku==PRODUCT_3_ID)
		{
			GameInfo.UpdateCoins(200000);
		}
		else if(purchase.Sku==PRODUCT_4_ID)
		{
			GameInfo.UpdateCoins(500000);
		}		
		else if(purchase.Sku==PRODUCT_5_ID)
		{
			GameInfo.UpdateCoins(2000000);
		}
		else if(purchase.Sku==PRODUCT_6_ID)
		{
			GameInfo.UpdateCoins(10000000);
		}
		else if(purchase.Sku==PRODUCT_7_ID)
		{
			GameInfo.UpdateDiamond(100);
		}
		else if(purchase.Sku==PRODUCT_8_ID)
		{
			GameInfo.UpdateDiamond(1000);
		}
		else if(purchase.Sku==PRODUCT_9_ID)
		{
			GameInfo.UpdateDiamond(3000);
		}
		else if(purchase.Sku==PRODUCT_10_ID)
		{
			GameInfo.UpdateDiamond(12000);
		}
		else if(purchase.Sku==PRODUCT_11_ID)
		{
			GameInfo.UpdateDiamond(30000);
		}
		else if(purchase.Sku==PRODUCT_12_ID)
		{
			GameInfo.UpdateDiamond(100000);
		}
		Debug.Log("purchaseSucceededEvent: " + purchase);
		// Every handler overwrites _label, so it holds the status from whichever billing event
		// arrived last.
		_label = "PURCHASED:" + purchase.ToString();
	}
	
	/// <summary>
	/// errorCode is ignored; only the message is logged and shown.
	/// </summary>
	void purchaseFailedEvent (int errorCode, string errorMessage) {
		Debug.Log("purchaseFailedEvent: " + errorMessage);
		_label = "Purchase Failed: " + errorMessage;
	}
	
	void consumePurchaseSucceededEvent (Purchase purchase) {
		Debug.Log("consumePurchaseSucceededEvent: " + purchase);
		_label = "CONSUMED: " + purchase.ToString();
	}
	
	void consumePurchaseFailedEvent (string error) {
		Debug.Log("consumePurchaseFailedEvent: " + error);
		_label = "Consume Failed: " + error;
	}
}
