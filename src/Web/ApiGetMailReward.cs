/*
 * Claims the reward of one mail by id through the mail model. The reply holds a success code, the
 * mail's new state and whichever reward field applies: coins, money, popular, weapons, an item or
 * heroes.
 */
using System;
using UnityEngine;
using Web;

namespace Web
{
    public class ApiGetMailReward : Api
    {
        const string model = "mail";
        const string method = "get_mail_reward";
        const string model_method = "mail/get_mail_reward";

        public enum RewardResult
        {
            SUCCESS,
            COMPLETED,      // 受取済
            OVER,           // 所持数オーバー、受取不可
            EXPIRED,        // 受取期限切れ
            FAILED,         // エラー
        }

        [Serializable]
        public class ResultData
        {
            /// <summary>
            /// success stays the raw integer from the server; this class does no conversion.
            /// </summary>
            public int success;

            /// <summary>
            /// Mail ID
            /// </summary>
            public int id;

            /// <summary>
            /// アイテムの状態    0:未受取 1:受取済
            /// </summary>
            public int state;


            /// <summary>
            /// 報酬。以下はどれかで使われる
            /// </summary>
            public Api.ResultSxCoinData sx_coin;
            /// <summary>
            /// money and popular are long, so totals beyond the int range still fit.
            /// </summary>
            public long money;
            public long popular;
            public ResultWeaponData[] weapon;
            public ResultItemData item;
            public ResultUnitData[] hero;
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
            /// <summary>
            /// Mail ID
            /// </summary>
            public int id;
        }

        public ApiGetMailReward(int id) : base()
        {
            var data = new SendData();
            data.id = id;
            var json = JsonUtility.ToJson(data);

            Model = model;
            Method = method;
            Body = json;
        }

        protected override void Finish(string bodys)
        {
            // Fields the server leaves out keep their default values after parsing.
            result_ = JsonUtility.FromJson<ResultData>(bodys);
        }
    }
}
