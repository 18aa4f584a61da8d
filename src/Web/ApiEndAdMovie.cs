/*
 * Reports the end of an ad movie to the ad_movie model with a reward type, a step, an item label
 * and the owl flag. It parses the state code, the granted items and the coin balances into Result.
 */
using System;
using UnityEngine;
using Web;

namespace Web
{
    public class ApiEndAdMovie : Api
    {
        const string model = "ad_movie";
        const string method = "end_ad_movie";
        const string model_method = "ad_movie/end_ad_movie";

        public class ResultData
        {
            /// <summary>
            /// state
            /// 0：成功
            /// 1：広告見るのする制限）
            /// 2：交換できる上限に達している = 動画が見れない
            /// 3：アイテムが見つからない = アイテムが買えない状態
            /// 4：所持金が足りないため購入できません
            /// 5：最大所持数に達しているため購入できません
            /// </summary>
            public int state;

            /// <summary>
            /// 物品の情報
            /// </summary>
            public ResultAdsItemData[] items;

            public Api.ResultSxCoinData sx_coin;
        }

        [Serializable]
        public class ResultAdsItemData : ApiShopBuy.ResultBuyItemData
        {
            public Api.ResultSxCoinData sx_coin;
        }
        /// <summary>
        /// Null until Finish runs on a normal reply, so read it only once Done is true.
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
            /// <summary>
            /// 0：アイテム
            /// 1：フーリー
            /// 2：タローン
            /// </summary>
            public int type;

            /// <summary>
            /// 1：確認
            /// 2：受取
            /// </summary>
            public int state;

            /// <summary>
            /// アイテムLabel
            /// </summary>
            public string item;

            /// <summary>
            /// 解放ふくろう効果
            /// </summary>
            public int owl;
        }

        public ApiEndAdMovie(int type, int state, string item_label, bool owl_mode) : base()
        {
            var data = new SendData();
            data.item = item_label;
            data.type = type;
            data.state = state;
            // The owl flag goes out as an integer, 1 for true and 0 for false.
            data.owl = owl_mode ? 1 : 0;

            // Built from the arguments at construction; the request is sent on later Update calls.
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
