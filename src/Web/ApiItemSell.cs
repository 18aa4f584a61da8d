using UnityEngine;
using Web;

namespace Web
{
    /// <summary>
    /// Sells count of an item for its sell price. The server returns the item as it holds it after.
    /// </summary>
    public class ApiItemSell : Api
    {
        const string model = "item";
        const string method = "sell";
        const string model_method = "item/sell";

        public class ResultData
        {
            // item
            public Api.ResultItemData item;
        }

        private ResultData result_;
        public ResultData Result
        {
            get
            {
                return result_;
            }
        }

        private class SendData
        {
            public string label;
            public int count;
        }

        public ApiItemSell(ItemData item, int count) : base()
        {
            var data = new SendData();
            data.label = item.Label;
            data.count = count;
            Model = model;
            Method = method;
            Body = JsonUtility.ToJson(data);
        }

        protected override void Finish(string bodys)
        {
            result_ = JsonUtility.FromJson<ResultData>(bodys);
        }
    }
}
