/*
 * Asks the ad_movie model's check_ad_play method whether an ad movie can be played, sending an
 * empty body; Finish parses the reply's type into Result.
 */
using UnityEngine;
using Web;

namespace Web
{
    public class ApiCheckAdsMovie : Api
    {
        const string model = "ad_movie";
        const string method = "check_ad_play";
        const string model_method = "ad_movie/check_ad_play";

        public class ResultData
        {
            // type
            //  1:動画が見られる
            //  2:動画が見られない
            public int type;
        }
        private ResultData result_;
        public ResultData Result
        {
            get
            {
                return result_;
            }
        }

        public ApiCheckAdsMovie() : base()
        {
            string body = string.Empty;

            Model = model;
            Method = method;
            Body = body;
        }

        protected override void Finish(string bodys)
        {
            // Result stays null until a normal reply arrives.
            result_ = JsonUtility.FromJson<ResultData>(bodys);
        }
    }
}
