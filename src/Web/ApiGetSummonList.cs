/*
 * Requests the summon list from the summon model with an empty body and parses it into Result.
 */
using System;
using UnityEngine;

namespace Web
{
    public class ApiGetSummonList : Api
    {
        const string model = "summon";
        const string method = "get_summon_list";
        const string model_method = "summon/get_summon_list";

        /// <summary>
        /// Adds nothing to ResultSummonData; it gives this request its own result type with the
        /// same list and update fields.
        /// </summary>
        [Serializable]
        public class ResultData : ResultSummonData
        {
        }
        private ResultData result_;
        public ResultData Result
        {
            get
            {
                return result_;
            }
        }

        public ApiGetSummonList() : base()
        {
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
