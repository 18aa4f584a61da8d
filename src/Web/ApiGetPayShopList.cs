/*
 * Fetches the pay shop list for this device's OS from the shop model; each entry gives an id, a
 * label, a store product_id and start and end times as strings.
 */
using System;
using UnityEngine;

namespace Web
{
    public class ApiGetPayShopList : Api
    {
        const string model = "shop";
        const string method = "get_pay_shop_list";
        const string model_method = "shop/get_pay_shop_list";

        [Serializable]
        public class ResultData
        {
            public Api.ResultPayShopData[] list;
        }
        /// <summary>
        /// Null until a normal reply.
        /// </summary>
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
            public string os;
        }

        public ApiGetPayShopList() : base()
        {
            var data = new SendData();
            // The OS string from WebUtility is the only parameter.
            data.os = WebUtility.GetOs();
            var json = JsonUtility.ToJson(data);

            Model = model;
            Method = method;
            Body = json;
        }

        protected override void Finish(string bodys)
        {
            result_ = JsonUtility.FromJson<ResultData>(bodys);
        }
    }
}
