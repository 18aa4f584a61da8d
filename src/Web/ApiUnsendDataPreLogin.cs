using UnityEngine;

namespace Web
{
    /// <summary>
    /// Sends the unsent data a previous run left in its file, before the game goes on.
    /// </summary>
    public class ApiUnsendDataPreLogin : Api
    {
        const string model = "unsent";
        const string method = "pre_login";

        private class SendData
        {
            public string user_id;
            public string data;
        }

        public ApiUnsendDataPreLogin(string user_id, string json) : base(false)
        {
            var data = new SendData();
            data.user_id = user_id;
            data.data = json;
            Model = model;
            Method = method;
            Body = JsonUtility.ToJson(data);
        }
    }
}
