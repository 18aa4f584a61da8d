using System;
using UnityEngine;

namespace Web
{
    /// <summary>
    /// Buys a shop good: the server checks and takes the cost, grants the good and answers the
    /// balances, the good and the good's count and limit.
    /// </summary>
    public class ApiShopBuy : Api
    {
        const string model = "shop";
        const string method = "buy";

        [Serializable]
        public class ResultBuyItemData
        {
            public ResultWeaponData weapon;
            public ResultUnitData hero;
            public string money;
            public ResultShopEffectData item;
        }

        public class ResultData
        {
            public ResultSxCoinData sx_coin;
            public ResultBuyItemData[] items;
            public int count;
            public int limit;
        }

        private class SendData
        {
            public string label;
        }

        public ResultData Result { get; private set; }

        public ApiShopBuy(string label) : base()
        {
            var data = new SendData();
            data.label = label;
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
