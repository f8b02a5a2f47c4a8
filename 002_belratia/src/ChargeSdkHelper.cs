using System.Collections.Generic;
using System.Collections.ObjectModel;
using cslib;
using cslib.LitJson;
using LitJson;
using UnityEngine;

/// <summary>
/// Holds the store's product and payway lists, keyed by ID and rebuilt from each JSON message
/// passed in.
/// </summary>
public class ChargeSdkHelper
{
	public class Product
	{
		public enum ItemType
		{
			product, card
		}

		public Product(ItemType type)
		{
			Type = type;
		}

		public ItemType Type { get; private set; }

		public string ID { get; set; }

		public string Name { get; set; }

		public string Description { get; set; }
	}

	public Dictionary<string, Product> _products = new Dictionary<string, Product>();
	public Dictionary<string, Payway> _payways = new Dictionary<string, Payway>();

	static readonly ChargeSdkHelper instance = new ChargeSdkHelper();

	public static ChargeSdkHelper Instance
	{
		get { return instance; }
	}

	public ReadOnlyDictionary<string, Product> products
	{
		get { return new ReadOnlyDictionary<string, Product>(_products); }
	}

	public ReadOnlyDictionary<string, Payway> payways
	{
		get { return new ReadOnlyDictionary<string, Payway>(_payways); }
	}

	public void SetProducts(string message)
	{
		Debug.Log(message);
		// The outer object must hold only string values. "products" and "cards" are JSON arrays
		// encoded as strings, so each is parsed a second time.
		Dictionary<string, string> dict = JsonMapper.ToObject<Dictionary<string, string>>(message);
		// Clearing comes after the outer parse succeeds. A missing key in any entry throws midway
		// and leaves the list partly filled.
		ClearProducts();
		string text;
		if (dict.TryGetValue("products", out text))
		{
			List<Dictionary<string, string>> productsDic = JsonMapper.ToObject<List<Dictionary<string, string>>>(text);
			foreach (Dictionary<string, string> item in productsDic)
			{
				Product product = new Product(Product.ItemType.product);
				product.ID = item["productNo"];
				product.Name = item["productName"];
				product.Description = item["productDes"];
				AddProduct(product);
			}
		}
		if (dict.TryGetValue("cards", out text))
		{
			List<Dictionary<string, string>> cardsDic = JsonMapper.ToObject<List<Dictionary<string, string>>>(text);
			foreach (Dictionary<string, string> item in cardsDic)
			{
				Product product = new Product(Product.ItemType.card);
				product.ID = item["storedCardId"];
				product.Name = item["storedCardName"];
				product.Description = string.Empty;
				AddProduct(product);
			}
		}
	}

	public class Payway
	{
		public string ID { get; set; }

		public string Name { get; set; }
	}

	public void SetPayments(string message)
	{
		Debug.Log(message);
		// Cleared before parsing, so a message that fails to parse leaves no payways.
		ClearPayways();
		List<Dictionary<string, string>> paymentList = JsonMapper.ToObject<List<Dictionary<string, string>>>(message);
		foreach (Dictionary<string, string> item in paymentList)
		{
			Payway payment = new Payway();
			payment.ID = item["paywayId"];
			payment.Name = item["paywayName"];
			AddPayway(payment);
		}
	}

	public void ClearProducts()
	{
		_products.Clear();
	}

	public void AddProduct(Product product)
	{
		// Products and cards share one dictionary. A card whose ID equals a product's ID replaces
		// it, and for a repeated ID the last entry is kept.
		_products[product.ID] = product;
	}

	public void ClearPayways()
	{
		_payways.Clear();
	}

	public void AddPayway(Payway payment)
	{
		_payways[payment.ID] = payment;
	}
}
