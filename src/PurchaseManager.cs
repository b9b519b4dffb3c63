/*
 * Handles store buttons. BuyCoin credits coins straight through GameInfo. OnIAPPressed turns a
 * button index into a product identifier and passes it to OpenIABTest's shared instance to start a
 * purchase.
 */
using UnityEngine;

public class PurchaseManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	/// <summary>
	/// Adds c coins directly through GameInfo.UpdateCoins; no purchase request is made.
	/// </summary>
	public void BuyCoin(int c){
		GameInfo.UpdateCoins (c);
	}
	
	/// <summary>
	/// Indexes 0 to 8 request coin packs 1 to 9 in order. Indexes 9, 10 and 11 also request the
	/// ninth pack's identifier. Any other index does nothing.
	/// </summary>
	public void OnIAPPressed(int id)
    {
        if (id == 0)
        {
            // Example: id 0 sends the coinpack1 product identifier.
            OpenIABTest.instance.mPurchaseProduct("com.ixtaza.games.happy.ludo.coinpack1");
        }
        else if (id == 1)
        {
            OpenIABTest.instance.mPurchaseProduct("com.ixtaza.games.happy.ludo.coinpack2");
        }
        else if (id == 2)
        {
            OpenIABTest.instance.mPurchaseProduct("com.ixtaza.games.happy.ludo.coinpack3");
        }
        else if (id == 3)
        {
            OpenIABTest.instance.mPurchaseProduct("com.ixtaza.games.happy.ludo.coinpack4");
        }
        else if (id == 4)
        {
            OpenIABTest.instance.mPurchaseProduct("com.ixtaza.games.happy.ludo.coinpack5");
        }
        else if (id == 5)
        {
            OpenIABTest.instance.mPurchaseProduct("com.ixtaza.games.happy.ludo.coinpack6");
        }
        else if (id == 6)
        {
            OpenIABTest.instance.mPurchaseProduct("com.ixtaza.games.happy.ludo.coinpack7");
        }
        else if (id == 7)
        {
            OpenIABTest.instance.mPurchaseProduct("com.ixtaza.games.happy.ludo.coinpack8");
        }
        else if (id == 8)
        {
            OpenIABTest.instance.mPurchaseProduct("com.ixtaza.games.happy.ludo.coinpack9");
        }
        else if (id == 9)
        {
            OpenIABTest.instance.mPurchaseProduct("com.ixtaza.games.happy.ludo.coinpack9");
        }
        else if (id == 10)
        {
            OpenIABTest.instance.mPurchaseProduct("com.ixtaza.games.happy.ludo.coinpack9");
        }
        else if (id == 11)
        {
            OpenIABTest.instance.mPurchaseProduct("com.ixtaza.games.happy.ludo.coinpack9");
        }


    }
}
