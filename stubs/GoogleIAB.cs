// Stand-in for Prime31's Google Play billing plug-in: no store is reached, and every purchase is answered
// unpaid (canUpdate = true, isSuccessUpdate = false). Only a test's own call sets a successful answer.
using UnityEngine;

public static class GoogleIAB
{
	public static bool canUpdate;       // an answer to a purchase has come
	public static bool isSuccessUpdate; // that answer was a payment

	public static void queryInventory(string[] skus)
	{
		Debug.Log("GoogleIAB: queryInventory " + string.Join(", ", skus));
	}

	public static void purchaseProduct(string sku)
	{
		Debug.Log("GoogleIAB: purchaseProduct " + sku + ": not paid");
		isSuccessUpdate = false;
		canUpdate = true;
	}
}
