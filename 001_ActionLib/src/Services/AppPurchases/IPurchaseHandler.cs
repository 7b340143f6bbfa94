/*
 * Receiver for in-app purchase results: supplies product ids, then is called back with
 * transaction, restore and consume outcomes, failures carrying a cancel flag, and product info.
 */
using System.Collections.Generic;

namespace ActionLib.Services.AppPurchases
{
    public interface IPurchaseHandler
    {
        List<string> getProductIds();
        void handleTransactionComplete(TransactionData data);
        void handleTransactionFail(bool isCanceled);
        void handleRestoreComplete(List<TransactionData> dataList);
        void handleConsumeComplete(TransactionData data);
        void handleConsumeFailed(TransactionData data);
        void handleRestoreFail(bool isCanceled);
        void handleProductInfo(List<ProductInfo> products);
    }
}
