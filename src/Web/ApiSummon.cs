using UnityEngine;
using Web;

namespace Web
{
    /// <summary>
    /// Hires a hero of the summon list for its price. Only the list's ID is sent; the server
    /// returns the hero with its own ID.
    /// </summary>
    public class ApiSummon : Api
    {
        const string model = "summon";
        const string method = "summon";
        const string model_method = "summon/summon";

        public class ResultData
        {
            // hero
            public Api.ResultUnitData hero;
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

        public ApiSummon(int summon_id) : base()
        {
            var data = new SendData();
            data.id = summon_id;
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
