/*
 * Sends a user id to the user model's check_hack method and stores the returned check flag;
 * base(false) keeps any pending unsent data from being sent first.
 */
using UnityEngine;

namespace Web
{
    public class ApiCheckHack : Api
    {
        const string model = "user";
        const string method = "check_hack";
        const string model_method = "user/check_hack";

        public class ResultData
        {
            /* result
             *  0 : ハックしてない
             *  1 : ハックしてる
             */
            public int check;
        }
        /// <summary>
        /// Starts as an empty ResultData, so Result is never null and reads check 0 until Finish
        /// replaces it.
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
            public string user_id;
        }

        public ApiCheckHack(string user_id) : base(false)
        {
            var data = new SendData();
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
