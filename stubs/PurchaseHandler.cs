// Stand-in for the in-app billing service: every purchase and restore answers unpaid.
// Only a test may say which product the store account owns (paidSku, internal to the tests);
// then that product's purchase or restore is sent to this object as StoreSuccessfullEventListener(sku).
using UnityEngine;

public class PurchaseHandler : MonoBehaviour
{
	internal string paidSku;

	public void Purchase(string sku)
	{
		Debug.Log("PurchaseHandler.Purchase " + sku + (sku == paidSku ? ": paid" : ": not paid"));
		if (sku == paidSku) SendMessage("StoreSuccessfullEventListener", sku, SendMessageOptions.RequireReceiver);
	}

	public void Restore()
	{
		Debug.Log("PurchaseHandler.Restore " + (paidSku != null ? paidSku : "nothing paid"));
		if (paidSku != null) SendMessage("StoreSuccessfullEventListener", paidSku, SendMessageOptions.RequireReceiver);
	}
}
