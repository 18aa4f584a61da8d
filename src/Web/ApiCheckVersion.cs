/*
 * Reports the device OS and user id to the system model's check_version method and keeps the
 * reply's check code and two version strings in Result. It passes false to the base so pending
 * unsent data is not sent ahead of it.
 */
using UnityEngine;

namespace Web
{
    public class ApiCheckVersion : Api
    {
        const string model = "system";
        const string method = "check_version";
        const string model_method = "system/check_version";

        public class ResultData
        {
            /// <summary>
            /// 0: 問題なし
            /// 1: タイトルに戻す
            /// 2: アップデート確認
            /// 3: アップデートなし
            /// </summary>
            public int check;
            public string resver;
            public string pkgver;
        }
        /// <summary>
        /// Non-null from the start; check reads 0 and both versions are null until Finish replaces
        /// the object.
        /// </summary>
        private ResultData result_ = new ResultData();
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
            public string user_id;
        }

        public ApiCheckVersion(string user_id) : base(false)
        {
            var data = new SendData();
            data.os = WebUtility.GetOs();
            data.user_id = user_id;
            var send = JsonUtility.ToJson(data);
            Model = model;
            Method = method;
            Body = send;
        }

        protected override void Finish(string bodys)
        {
            result_ = JsonUtility.FromJson<ResultData>(bodys);
        }
    }
}
