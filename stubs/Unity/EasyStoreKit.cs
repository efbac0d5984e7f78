// Stand-in for EasyStoreKit (the iOS App Store purchase plug-in). There is no store here: it answers
// unpaid, as a device that cannot make payments does, so no product loads and nothing is bought.
using System;

public class StoreKitProduct { }

public static class EasyStoreKit
{
    public static event Action<StoreKitProduct[]> productsLoadedEvent;
    public static event Action<string> transactionPurchasedEvent;
    public static event Action<string, string> transactionFailedEvent;
    public static event Action<string> transactionCancelledEvent;

    public static void AssignIdentifiers(string[] identifiers) { }
    public static bool CanMakePayments() { return false; }
    public static void LoadProducts() { }

    public static void BuyProductWithIdentifier(string identifier, int quantity)
    {
        if (transactionFailedEvent != null) transactionFailedEvent(identifier, "payments are not allowed on this device");
    }
}
