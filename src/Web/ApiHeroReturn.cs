using UnityEngine;
using Web;

namespace Web
{
    /// <summary>
    /// Dismisses a hero for its popularity. Only the hero ID is sent; the server returns the
    /// popularity it holds after.
    /// </summary>
    public class ApiHeroReturn : Api
    {
        const string model = "hero";
        const string method = "return";
        const string model_method = "hero/return";

        public class ResultData
        {
            // popular
            public string popular;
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
            public int id;
        }

        public ApiHeroReturn(int hero_id) : base()
        {
            var data = new SendData();
            data.id = hero_id;
            Model = model;
            Method = method;
            Body = JsonUtility.ToJson(data);
        }

        protected override void Finish(string bodys)
        {
            result_ = JsonUtility.FromJson<ResultData>(bodys);
        }
    }
}
