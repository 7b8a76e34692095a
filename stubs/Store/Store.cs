// Stand-in for the app store behind InAppManager: a product catalogue with prices, and purchases
// that never complete. A purchase is refused (unpaid) unless a test has called
// ApproveNextPurchaseForTest first; restore finds nothing bought.
using System;
using System.Collections.Generic;

namespace Store
{
	public class Product
	{
		public string id;
		public decimal priceUsd;
		public string Price { get { return "$" + priceUsd.ToString(System.Globalization.CultureInfo.InvariantCulture); } }
	}

	public static class AppStore
	{
		private static bool _approveNext;
		private static readonly Dictionary<string, Product> _products = new Dictionary<string, Product>();

		public static bool Initialized { get; private set; }

		/// <summary>Asks the store for the products; it answers with their prices.</summary>
		public static void Initialize(IEnumerable<Product> products)
		{
			foreach (var p in products) _products[p.id] = p;
			Initialized = true;
		}

		public static Product Get(string id) { return _products.TryGetValue(id, out var p) ? p : null; }

		/// <summary>Buys a product: the callback hears false, as a player who doesn't pay.</summary>
		public static void Purchase(string id, Action<bool> onResult)
		{
			bool approved = _approveNext && _products.ContainsKey(id);
			_approveNext = false;
			onResult(approved);
		}

		/// <summary>Restores earlier purchases: there are none.</summary>
		public static void Restore(Action<IEnumerable<string>> onRestored) { onRestored(new string[0]); }

		/// <summary>For tests only: the next purchase goes through as paid.</summary>
		public static void ApproveNextPurchaseForTest() { _approveNext = true; }
	}
}
