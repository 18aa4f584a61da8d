/*
 * Fetches the ticker text and time from the ticker model. The reply is parsed into ApiResultData,
 * whose success is an integer, and Finish copies it into ResultData with success turned into a
 * bool.
 */
using UnityEngine;

namespace Web
{
    public class ApiGetTicker : Api
    {
        const string model = "ticker";
        const string method = "get_ticker";
        const string model_method = "ticker/get_ticker";

        public class ResultData
        {
            /// <summary>
            /// 1=表示、0=非表示
            /// </summary>
            public bool success;
            public string text;
            public int time;
        }
        public class ApiResultData
        {
            /// <summary>
            /// 1=表示、0=非表示
            /// </summary>
            public int success;
            public string text;
            public int time;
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
        }

        public ApiGetTicker() : base()
        {
            var data = new SendData();
            // An empty SendData serializes to {}, so the body is an empty JSON object rather than
            // an empty string.
            var json = JsonUtility.ToJson(data);

            Model = model;
            Method = method;
            Body = json;
        }

        protected override void Finish(string bodys)
        {
            var resultData = JsonUtility.FromJson<ApiResultData>(bodys);
            result_ = new ResultData();
            result_.text = resultData.text;
            result_.time = resultData.time;
            // Only exactly 1 counts as shown; 0 or any other number gives false.
            result_.success = resultData.success == 1;
        }
    }
}
