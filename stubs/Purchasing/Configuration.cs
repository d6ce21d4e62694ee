// Stand-in for the Unity IAP billing plug-in (UnityEngine.Purchasing), setup side: written for this project, not the plug-in's code.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public interface IPurchasingModule {}

	public class StandardPurchasingModule : IPurchasingModule
	{
		static StandardPurchasingModule instance;
		StandardPurchasingModule() {}
		public static StandardPurchasingModule Instance() { return instance ?? (instance = new StandardPurchasingModule()); }
	}

	public static class AppleAppStore { public const string Name = "AppleAppStore"; }
	public static class GooglePlay { public const string Name = "GooglePlay"; }

	// Store name -> the id the product has in that store.
	public class IDs : IEnumerable<KeyValuePair<string, string>>
	{
		readonly Dictionary<string, string> byStore = new Dictionary<string, string>();
		public IDs() {}
		public void Add(string id, params string[] stores)
		{
			foreach (string store in stores) byStore[store] = id;
		}
		internal string ForStore(string store) { string id; return byStore.TryGetValue(store, out id) ? id : null; }
		public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { return byStore.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
		ConfigurationBuilder() {}
		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }
		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			// The Google Play id is always taken here, whatever modules Instance was given; Unity
			// IAP picks the id of the store actually in use.
			string storeId = (storeIDs != null ? storeIDs.ForStore(GooglePlay.Name) : null) ?? id;
			products.RemoveAll(p => p.id == id);
			products.Add(new ProductDefinition(id, storeId, type));
			return this;
		}
	}
}
