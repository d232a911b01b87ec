/*
 * Wraps Unity IAP in a lazily created singleton that registers three consumable products and
 * connects asynchronously, flipping ready once initialized. Buy stores a success and failure
 * callback, sets buying and starts the purchase; ProcessPurchase or OnPurchaseFailed later runs
 * the matching callback, clears it and clears buying. Only one purchase runs at a time, and
 * product index i follows the products array order.
 */
using UnityEngine;
using UnityEngine.Purchasing;


public class Logger {
    public static void Log(string s) {
        Debug.Log (s);
    }
}



public class Store : IStoreListener {

    public delegate void BuyCallback();

    /// <summary>
    /// Initialization is asynchronous, so ready stays false until OnInitialized; a failure is only
    /// logged and ready never becomes true.
    /// </summary>
    private Store() {
        ConfigurationBuilder b = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        for (int i = 0; i < products.Length; ++i) {
            b.AddProduct (products[i], ProductType.Consumable);
        }
        UnityPurchasing.Initialize (this, b);    
    }

    private static string[] products = {
        "com.solsano.runnyduck.1",
        "com.solsano.runnyduck.2",
        "com.solsano.runnyduck.3" };

    /// <summary>
    /// Created by the first GetInstance call, which is also what starts connecting to the store.
    /// </summary>
    private static Store instance=null;
    public static Store GetInstance() {
        if (instance == null)
            instance = new Store ();
        return instance;
    }

    public bool ready = false;
    public bool buying = false;

    private IStoreController controller;
    private IExtensionProvider extensions;

    private BuyCallback callWhenBought;
    private BuyCallback callWhenFailed;



    public void OnInitialized(IStoreController controller, IExtensionProvider extensions) {
        this.controller = controller;
        this.extensions = extensions;
        ready = true;
    }


    public void OnInitializeFailed (InitializationFailureReason error) {
        Logger.Log ("Failed to connect to store");
    }
        

    /// <summary>
    /// With no callback stored, returns Pending so the transaction is left unconfirmed instead of
    /// completed.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase (PurchaseEventArgs e) {
        Logger.Log ("Purchased product");
        if (callWhenBought == null) {
            Logger.Log ("No bought callback set");
            buying = false;
            return PurchaseProcessingResult.Pending;
        }
            
        // Complete is returned only after the callback has credited the purchase.
        callWhenBought ();
        callWhenBought = null;
        buying = false;
        return PurchaseProcessingResult.Complete;
    }



    public void OnPurchaseFailed (Product i, PurchaseFailureReason p) {
        Logger.Log ("Purchase failed: " + p.ToString ());
        if (callWhenFailed == null) {
            Logger.Log ("No failure callback set");
            buying = false;
            return;
        }
            
        callWhenFailed ();
        callWhenFailed = null;
        buying = false;
    }



    /// <summary>
    /// Bad index and not-ready give display strings, while a missing product gives null, which Shop
    /// treats as not yet known and asks again.
    /// </summary>
    public string GetPrice(int i) {
        if (i < 0 || i >= products.Length) return "Not for sale";
        if (!ready) return "No connection";
        Product p = controller.products.WithID (products [i]);
        if (p == null || !p.availableToPurchase)
            Logger.Log ("Product not available " + products [i]);
        if (p == null) return null;
        return p.metadata.localizedPriceString;
    }



    /// <summary>
    /// Returns false without starting anything for a bad index, no connection, a purchase in
    /// progress, or a missing or unavailable product.
    /// </summary>
    public bool Buy(int i, BuyCallback callbackSuccess, BuyCallback callbackFailure) {
        if (i < 0 || i >= products.Length)
            return false;

        if (!ready) {
            Logger.Log ("Store not connected");
            return false;
        }

        // Already buying?
        if (buying) {
            Logger.Log ("Purchase already in progress");
            return false;
        }


        Product p = this.controller.products.WithID (products [i]);
        if (p == null) {
            Logger.Log ("No such product " + products [i]);
            return false;
        }
        if (!p.availableToPurchase) {
            Logger.Log ("Product not available " + products [i]);
            return false;
        }

        Logger.Log ("Purchasing " + p.definition.id);
        // Set before InitiatePurchase so any further Buy is refused until a purchase result clears
        // it.
        buying = true;
        callWhenBought = callbackSuccess;
        callWhenFailed = callbackFailure;
        controller.InitiatePurchase (p);
        return true;

    }



}
