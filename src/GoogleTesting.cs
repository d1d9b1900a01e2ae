/*
 * Test hooks: one starts Play Games sign-in, the other logs each purchased Android product ID.
 */
using UnityEngine;
using Prime31;

public class GoogleTesting : MonoBehaviour {

	public void Login ()
	{
		PlayGameServices.authenticate(); 
	}
	
	public void ShowPurchasedItems ()
	{
		Debug.Log("==================");
		foreach(GooglePurchase purchase in IAP.androidPurchasedItems)
			Debug.Log(purchase.productId);
	}
}
