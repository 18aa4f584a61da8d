/*
 * Asks a separate project manager endpoint for the API and web URLs of a fixed project and
 * version, so it posts to its own URL rather than the default server.
 */
using UnityEngine;

namespace Web
{
    public class ApiGetProjectUrl : Api
    {
        const string model = "api";
        const string method = "project_url";
        const string model_method = "api/project_url";

        /// <summary>
        /// This static field hides Api.URL. Passing it to base(URL, false) also overwrites the
        /// shared Api.URL, which requests constructed afterwards reset to the default. When the
        /// environment variable is absent, it falls back to a built-in address.
        /// </summary>
        static string URL = global::System.Environment.GetEnvironmentVariable("PROJECT_MANAGER_URL") ?? "https://project-manager.example/Api/abs_api";

        public class ResultData
        {
            public int result;

            /// <summary>
            /// api url
            /// </summary>
            public string api_url;
            public string web_url;
        }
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
            public string project;
            public string version;
        }

        public ApiGetProjectUrl() : base(URL, false)
        {
            var data = new SendData();
            data.project = "bravetobe";
            data.version = "1.2";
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
