/*
 * Sends one store transaction to the shop purchase call: its product id, transaction id, receipt
 * and the OS name. Once Finish has parsed the answer, Result holds the returned coin balance;
 * until then it is null.
 */
using UnityEngine;

namespace Web
{
    /// <summary>
    /// Hands a store purchase to the server, which grants its coins once per transaction.
    /// </summary>
    public class ApiPurchase : Api
    {
        const string model = "shop";
        const string method = "purchase";

        public class ResultData
        {
            public ResultSxCoinData sx_coin;
        }

        private class SendData
        {
            public string product_id;
            public string transaction_id;
            public string receipt;
            public string os;
        }

        public ResultData Result { get; private set; }

        public ApiPurchase(IAP.Purchaser.TransactionKey key) : base()
        {
            var data = new SendData();
            data.product_id = key.ProductId;
            data.transaction_id = key.TransactionId;
            data.receipt = key.Receipt;
            // GetOs always returns "android", whatever the device.
            data.os = WebUtility.GetOs();
            Model = model;
            Method = method;
            Body = JsonUtility.ToJson(data);
        }

        protected override void Finish(string bodys)
        {
            Result = JsonUtility.FromJson<ResultData>(bodys);
        }
    }
}
