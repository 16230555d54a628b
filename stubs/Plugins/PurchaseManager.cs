// Stand-in for the native billing plugin (PurchaseManager). It answers unpaid: a purchase fails
// as cancelled by the user, a restore finds nothing. Answers go by SendMessage to the GameObject
// named in the request, before the request returns. Only a test can make it answer paid, through
// the internal calls below (visible to Game.Tests alone).
using System.Collections.Generic;
using UnityEngine;

public static class PurchaseManager
{
	// Billing response codes, as the game's shop reads them.
	private const string ERROR_CODE_USER_CANCELED = "1";
	private const string ERROR_CODE_ITEM_ALREADY_OWNED = "7";

	private static readonly HashSet<string> s_Purchasable = new HashSet<string>();
	private static readonly List<string> s_Owned = new List<string>();

	/// <summary>
	/// Answers OnPurchaseFinished(sku) when a test made the sku purchasable (it is owned from then
	/// on), OnPurchaseFailed("7") when it is owned already, else OnPurchaseFailed("1").
	/// </summary>
	public static void PurchaseRequest(string sku, string objectName)
	{
		if (s_Owned.Contains(sku))
		{
			Answer(objectName, "OnPurchaseFailed", ERROR_CODE_ITEM_ALREADY_OWNED);
		}
		else if (s_Purchasable.Contains(sku))
		{
			s_Owned.Add(sku);
			Answer(objectName, "OnPurchaseFinished", sku);
		}
		else
		{
			Answer(objectName, "OnPurchaseFailed", ERROR_CODE_USER_CANCELED);
		}
	}

	/// <summary>Answers OnPurchaseRestored with the owned skus joined by commas ("" when none).</summary>
	public static void RestoreRequest(string objectName)
	{
		Answer(objectName, "OnPurchaseRestored", string.Join(",", s_Owned));
	}

	private static void Answer(string objectName, string methodName, string value)
	{
		GameObject receiver = GameObject.Find(objectName);
		if (receiver == null)
		{
			Debug.LogWarning("PurchaseManager: no object named " + objectName + " for " + methodName);
			return;
		}
		receiver.SendMessage(methodName, value);
	}

	/// <summary>Test only: a purchase of the sku goes through.</summary>
	internal static void MakePurchasable(string sku)
	{
		s_Purchasable.Add(sku);
	}

	/// <summary>Test only: the sku is owned already (restored, and refused when bought again).</summary>
	internal static void MarkOwned(string sku)
	{
		if (!s_Owned.Contains(sku)) s_Owned.Add(sku);
	}

	/// <summary>Test only: back to unpaid.</summary>
	internal static void ResetPurchases()
	{
		s_Purchasable.Clear();
		s_Owned.Clear();
	}
}
