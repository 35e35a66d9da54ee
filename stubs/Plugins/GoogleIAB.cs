// Stand-in for Google Play billing (Prime31): answers unpaid; only a test's own call may set a purchase.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	public class GooglePurchase
	{
		public string productId;
	}

	public class GoogleSkuInfo
	{
		public string productId;
	}

	public static class GoogleIAB
	{
		/// <summary>
		/// The key is ignored; the Prime31 plug-in uses it to check purchase signatures.
		/// </summary>
		public static void init(string key)
		{
			if (UnityEngine.Object.FindObjectOfType<GoogleIABManager>() == null)
			{
				GameObject go = new GameObject("GoogleIABManager");
				go.AddComponent<GoogleIABManager>();
				UnityEngine.Object.DontDestroyOnLoad(go);
			}
		}

		// Only a test's own call may set a purchase; nothing else does.
		public static void SetPurchasedForTest(string productId)
		{
			GoogleIABManager.purchased.Add(productId);
		}

		public static void purchaseProduct(string sku)
		{
			GoogleIABManager.Purchase(sku);
		}

		public static void queryInventory(string[] skus)
		{
			GoogleIABManager.Query(skus);
		}

		/// <summary>
		/// Does nothing; in the plug-in it unbinds from the Play billing service.
		/// </summary>
		public static void unbindService()
		{
		}
	}

	public class GoogleIABManager : MonoBehaviour
	{
		public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
		public static event Action<string> queryInventoryFailedEvent;
		public static event Action<GooglePurchase> purchaseSucceededEvent;
		public static event Action<string, int> purchaseFailedEvent;

		internal static readonly HashSet<string> purchased = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
		static readonly Queue<Action> answers = new Queue<Action>();

		static GoogleIABManager()
		{
			EngineHost.Resetting += () =>
			{
				purchased.Clear();
				answers.Clear();
				queryInventorySucceededEvent = null;
				queryInventoryFailedEvent = null;
				purchaseSucceededEvent = null;
				purchaseFailedEvent = null;
			};
		}

		internal static void Purchase(string sku)
		{
			if (purchased.Contains(sku))
				answers.Enqueue(() => purchaseSucceededEvent?.Invoke(new GooglePurchase { productId = sku }));
			else
				answers.Enqueue(() => purchaseFailedEvent?.Invoke("Billing is not available: no payment can be taken here", 3));
		}

		internal static void Query(string[] skus)
		{
			List<GooglePurchase> purchases = new List<GooglePurchase>();
			List<GoogleSkuInfo> infos = new List<GoogleSkuInfo>();
			foreach (string sku in skus)
			{
				infos.Add(new GoogleSkuInfo { productId = sku });
				if (purchased.Contains(sku))
					purchases.Add(new GooglePurchase { productId = sku });
			}
			answers.Enqueue(() => queryInventorySucceededEvent?.Invoke(purchases, infos));
		}

		void Update()
		{
			for (int n = answers.Count; n > 0; n--)
				answers.Dequeue()();
		}
	}
}
