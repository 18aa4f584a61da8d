using UnityEngine;

namespace Web
{
    /// <summary>
    /// Sends the drops, hero states, floor and skill crests gathered since the last send. The
    /// server answers the weapons it made from the dropped ones.
    /// </summary>
    public class ApiUnsendData : Api
    {
        const string model = "unsent";
        const string method = "send";

        public class ResultDrops
        {
            public ResultWeaponData[] weapons;
        }

        public class ResultData
        {
            public int state;
            public ResultDrops drops;
        }

        public ApiUnsendData(string json) : base(false)
        {
            Model = model;
            Method = method;
            Body = json;
        }

        protected override void Finish(string bodys)
        {
            UnsentData.Result(JsonUtility.FromJson<ResultData>(bodys));
        }
    }
}
