using UnityEngine;

namespace Web
{
    /// <summary>
    /// Tells the server an ad is about to play, for a shop good or for the owl.
    /// </summary>
    public class ApiPlayAdMovie : Api
    {
        const string model = "ad_movie";
        const string method = "play_ad_movie";

        private class SendData
        {
            public string item;
            public int owl;
        }

        public ApiPlayAdMovie(string item, bool owl_mode) : base()
        {
            var data = new SendData();
            data.item = item;
            data.owl = owl_mode ? 1 : 0;
            Model = model;
            Method = method;
            Body = JsonUtility.ToJson(data);
        }
    }
}
