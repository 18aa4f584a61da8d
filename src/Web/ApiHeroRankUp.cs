/*
 * Asks the hero model to rank up the hero with the given id and parses the updated hero into
 * Result.hero.
 */
using UnityEngine;
using Web;

namespace Web
{
    public class ApiHeroRankUp : Api
    {
        const string model = "hero";
        const string method = "rank_up";
        const string model_method = "hero/rank_up";

        public class ResultData
        {
            // hero
            public Api.ResultUnitData hero;
        }

        /// <summary>
        /// Null until Finish runs on a normal reply.
        /// </summary>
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

        public ApiHeroRankUp(int hero_id) : base()
        {
            var data = new SendData();
            // Unlike ApiHeroLvUp, this takes a plain id and sends no amount; the body holds only
            // id.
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
