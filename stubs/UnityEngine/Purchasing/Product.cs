// Stand-in for Unity IAP (UnityEngine.Purchasing): the products the store knows, as the game registered them.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public class ProductDefinition
	{
		public string id { get; private set; }
		public string storeSpecificId { get; private set; }

		internal ProductDefinition(string id, string storeSpecificId)
		{
			this.id = id;
			this.storeSpecificId = storeSpecificId;
		}
	}

	public class Product
	{
		public ProductDefinition definition { get; private set; }
		public bool availableToPurchase { get; private set; }

		internal Product(ProductDefinition definition)
		{
			this.definition = definition;
			availableToPurchase = true;
		}
	}

	public class ProductCollection
	{
		private readonly List<Product> all;

		internal ProductCollection(List<Product> all)
		{
			this.all = all;
		}

		internal bool Contains(Product product)
		{
			return all.Contains(product);
		}

		// A general identifier or a store-specific one.
		public Product WithID(string id)
		{
			Product found = all.Find(p => p.definition.id == id);
			return found ?? all.Find(p => p.definition.storeSpecificId == id);
		}
	}
}
