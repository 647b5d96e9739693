// Stand-in for the publisher's native billing bridge InAppPurchase (Android/iOS store plug-in).
// This store sells nothing: no product comes back valid, no payment can be made, no purchase is
// held, and a purchase that is started ends unpaid - the store reports it failed to the object
// named in Create, through its FailedMessage, as the native side does.
using UnityEngine;

public static class InAppPurchase
{
	public struct ProductInfo
	{
		public string productID;
		public string price;
		public bool valid;
	}

	public struct TransactionInfo
	{
		public string productID;
		public string transactionID;
		public string receipt;
	}

	static string s_listenerName;
	static bool s_productsRequested;

	// ----------------------------------------------------------------
	public static void Create(string listenerName)
	{
		s_listenerName = listenerName;
	}

	public static void Destroy()
	{
		s_listenerName = null;
		s_productsRequested = false;
	}

	public static void AddProductID(string productId)
	{
	}

	public static void RequestProductsData()
	{
		s_productsRequested = true;
	}

	public static bool IsProductsDownloaded()
	{
		return s_productsRequested;
	}

	/// <summary>The store knows no product: the info comes back not valid.</summary>
	public static bool GetProductInfo(string productId, out ProductInfo info)
	{
		info = new ProductInfo();
		info.productID = productId;
		info.valid = false;
		return false;
	}

	public static void UpdateProductList(string text)
	{
	}

	public static bool CanMakePayments()
	{
		return false;
	}

	// ----------------------------------------------------------------
	/// <summary>
	/// Starts the purchase, which is not paid: it is reported failed to the listener at once.
	/// </summary>
	public static bool SelectProduct(string productId, string uniqId)
	{
		GameObject listener = s_listenerName == null ? null : GameObject.Find(s_listenerName);
		if (listener != null)
		{
			listener.SendMessage("FailedMessage", uniqId);
		}
		return true;
	}

	/// <summary>No transaction is held.</summary>
	public static bool GetTransactionInfo(string transactionId, out TransactionInfo info)
	{
		info = new TransactionInfo();
		return false;
	}

	public static void FinishTransaction(string transactionId)
	{
	}

	/// <summary>No purchase is held, so no transaction is waiting to be credited.</summary>
	public static uint GetTransactionNum()
	{
		return 0;
	}

	public static string GetTransactionID(int index)
	{
		return null;
	}
}

namespace AndroidJava
{
	// The Java side of the same bridge, reached through the engine stand-in's Java bridge: Create
	// makes the native store object, which here is the static InAppPurchase above.
	public static class InAppPurchase
	{
		public static void Create()
		{
		}
	}
}
