/*
 * Requests the shop list from the shop model with an empty body; Finish parses it into Result, one
 * ResultShopData per entry with label, count and limit.
 */
using System;
using UnityEngine;

namespace Web
{
    public class ApiGetShopList : Api
    {
        const string model = "shop";
        const string method = "get_shop_list";
        const string model_method = "shop/get_shop_list";

        [Serializable]
        public class ResultData
        {
            public Api.ResultShopData[] list;
        }
        /// <summary>
        /// Null until a normal reply has been parsed.
        /// </summary>
        private ResultData result_;
        public ResultData Result
        {
            get
            {
                return result_;
            }
        }

        public ApiGetShopList() : base()
        {
            string body = string.Empty;

            Model = model;
            Method = method;
            Body = body;
        }

        protected override void Finish(string bodys)
        {
            result_ = JsonUtility.FromJson<ResultData>(bodys);
        }
    }
}
