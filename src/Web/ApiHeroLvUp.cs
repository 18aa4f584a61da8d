/*
 * Asks the hero model to raise a hero's level by up_lv, sending the hero's Id, and parses the
 * updated hero back into Result.hero.
 */
using UnityEngine;
using Web;

namespace Web
{
    public class ApiHeroLvUp : Api
    {
        const string model = "hero";
        const string method = "lv_up";
        const string model_method = "hero/lv_up";

        public class ResultData
        {
            // hero
            public Api.ResultUnitData hero;
        }

        /// <summary>
        /// Null until a normal reply.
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
            public int up_lv;
        }

        public ApiHeroLvUp(HeroData hero, int up_lv) : base()
        {
            var data = new SendData();
            // Only the Id is taken from the HeroData; the hero object itself is not changed here.
            data.id = hero.Id;
            data.up_lv = up_lv;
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
