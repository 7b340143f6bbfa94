/*
 * Plain data holder for a store product's ids, title, description and prices, set property by
 * property with no validation.
 */
namespace ActionLib.Services.AppPurchases
{
	public class ProductInfo
	{
		public string productId { get; set; }
		public string storeProductId { get; set; }
		public string localizedDescription { get; set; }
		public string localizedTitle { get; set; }
		public string price { get; set; }
		public string localizedPrice { get; set; }


	}
}
