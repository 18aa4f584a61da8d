/*
 * Requests the player's mail list from the mail model with an empty body and parses it into
 * Result. Each mail becomes one ResultMailListData with its receive state, text, reward details,
 * receive date and limit.
 */
using System;
using UnityEngine;
using Web;

namespace Web
{
    public class ApiGetMailList : Api
    {
        const string model = "mail";
        const string method = "get_mail_list";
        const string model_method = "mail/get_mail_list";

        /// <summary>
        /// Both classes are Serializable because JsonUtility only fills nested arrays of classes
        /// that carry the attribute.
        /// </summary>
        [Serializable]
        public class ResultData
        {
            /// <summary>
            /// メールデータリスト
            /// </summary>
            public ResultMailListData[] mail_list;
        }
        [Serializable]
        public class ResultMailListData
        {
            /// <summary>
            /// Mail ID
            /// </summary>
            public int id;

            /// <summary>
            /// Mail 種類
            /// </summary>
            public int mail_type;

            /// <summary>
            /// アイテムの状態    0:未受取 1:受取済
            /// </summary>
            public int state;

            public string title;
            public string text;

            /// <summary>
            /// 報酬種類
            /// マスタの reward.txt を見る
            /// </summary>
            public int reward_type;

            /// <summary>
            /// 報酬アイテム
            /// </summary>
            public string reward;

            /// <summary>
            /// 報酬数
            /// </summary>
            public int reward_num;

            /// <summary>
            /// 報酬アイコン
            /// </summary>
            public string reward_icon;

            /// <summary>
            /// 受け取った日
            /// </summary>
            public string received_at;

            /// <summary>
            /// 受取期限
            /// </summary>
            public int limit;
        }

        /// <summary>
        /// Null until a normal reply has been parsed; afterwards it holds the list as returned,
        /// with no sorting or filtering here.
        /// </summary>
        private ResultData result_;
        public ResultData Result
        {
            get
            {
                return result_;
            }
        }

        public ApiGetMailList() : base()
        {
            // An empty string is sent as the body, so the server gets no parameters beyond the
            // shared envelope.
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
