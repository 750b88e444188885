using System;
using System.Collections.Generic;

// Names, amounts and shown prices of the coin and gem packs, by pack index.
[Serializable]
public class ProductInfo
{
	[Serializable]
	public class ProductData
	{
		public string name;
		public int amount;
		public string price;
	}

	public List<ProductData> list_coin_product_data = new List<ProductData>();
	public List<ProductData> list_gem_product_data = new List<ProductData>();
}
