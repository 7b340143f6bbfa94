/*
 * Pairs a product id with a commit action. The one-argument constructor supplies an empty action,
 * so commitTransaction is never null.
 */
using System;

namespace ActionLib.Services.AppPurchases
{
	public class TransactionData
	{
		public readonly string productId;
		public readonly Action commitTransaction;

		public TransactionData(string id, Action action)
		{
			productId = id;
			commitTransaction = action;
		}

		public TransactionData(string id)
		{
			productId = id;
			commitTransaction = (() => {});
		}

	}
}
