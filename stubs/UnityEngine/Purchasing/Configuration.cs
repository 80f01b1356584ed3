// Stand-in for Unity IAP (UnityEngine.Purchasing): the catalogue of products a game registers before it connects to the store.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public enum ProductType
	{
		Consumable,
		NonConsumable
	}

	public static class GooglePlay
	{
		public const string Name = "GooglePlay";
	}

	public static class AppleAppStore
	{
		public const string Name = "AppleAppStore";
	}

	public interface IPurchasingModule
	{
	}

	public class StandardPurchasingModule : IPurchasingModule
	{
		private static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

		public static StandardPurchasingModule Instance()
		{
			return instance;
		}
	}

	// Store name -> the product's identifier on that store.
	// Enumerable only so that the game can fill it with a collection initializer.
	public class IDs : IEnumerable
	{
		private readonly Dictionary<string, string> ids = new Dictionary<string, string>();

		public void Add(string id, params string[] stores)
		{
			foreach (string store in stores)
			{
				ids[store] = id;
			}
		}

		internal string ForStore(string store, string fallback)
		{
			string id;
			return ids.TryGetValue(store, out id) ? id : fallback;
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return ids.GetEnumerator();
		}
	}

	public class ConfigurationBuilder
	{
		internal class Registered
		{
			public string id;
			public IDs storeIDs;
		}

		internal readonly List<Registered> products = new List<Registered>();

		private ConfigurationBuilder()
		{
		}

		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
		{
			return new ConfigurationBuilder();
		}

		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			products.RemoveAll(p => p.id == id);
			products.Add(new Registered { id = id, storeIDs = storeIDs ?? new IDs() });
			return this;
		}
	}
}
