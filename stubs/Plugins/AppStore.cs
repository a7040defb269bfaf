// Stand-in for the app store's in-app purchases: it sells nothing and answers every purchase unpaid. Only a
// test's own call sets `pays`; neither the game nor the host does.
using UnityEngine;

public static class AppStore
{
    public static bool pays;

    /// <summary>Asks the store to buy one product; true when it was paid.</summary>
    public static bool Buy(string productId)
    {
        Debug.Log("AppStore: " + productId + (pays ? " paid" : " not paid"));
        return pays;
    }
}
