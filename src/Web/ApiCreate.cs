/*
 * Registers a new user with the user model's create method, sending device and locale details, and
 * keeps the returned hash in Result; base(false) skips pending unsent data.
 */
using UnityEngine;

namespace Web
{
    public class ApiCreate : Api
    {
        const string model = "user";
        const string method = "create";
        const string model_method = "user/create";

        public class ResultData
        {
            public string hash;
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
            public string smile_id;
            public string duid;
            public string model;
            public string os;
            public string idfa;
            public string lang_1st;
        }

        public ApiCreate(string smile_id) : base(false)
        {
            var data = new SendData();
            data.smile_id = smile_id;
            // The device fields come from Unity's SystemInfo, and os and idfa come from
            // WebUtility.
            data.duid = SystemInfo.deviceUniqueIdentifier;
            data.model = SystemInfo.deviceModel;
            data.os = WebUtility.GetOs();
            data.idfa = WebUtility.GetIdfa();
            // The language is sent as the SystemLanguage enum name, e.g. English.
            data.lang_1st = Application.systemLanguage.ToString();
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
