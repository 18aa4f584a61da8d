/*
 * Builds the login request from the user id, whether the account is new, and this device's saved
 * language and sound settings, then decodes the server's answer into Result. The constructor only
 * fills Model, Method and Body, and Finish stores the parsed answer, so Result stays null until
 * the call has finished. The three Struct classes at the end are empty subclasses of the Api
 * result types, so the login arrays keep those shapes under their own names.
 */
using UnityEngine;

namespace Web
{
    /// <summary>
    /// Logs the user in and brings back the whole account: figures, heroes, weapons, items,
    /// quests, shops, boosts, summon list and options.
    /// </summary>
    public class ApiLogin : Api
    {
        const string model = "user";
        const string method = "login";

        public class ResultData
        {
            public string name;
            public int lv;
            public string money;
            public string popular;
            public int skill_crest;
            public int skill_crest_max;
            public int floor;
            public int hero_max;
            public int item_max;
            public int weapon_max;
            public ResultSxCoinData sx_coin;
            public string logout_time_bonus;
            public StructHeroData[] unit;
            public StructWeaponData[] weapon;
            public StructItemData[] item;
            public ResultQuestCountData[] quest;
            public ApiGetShopList.ResultData shop;
            public ApiGetPayShopList.ResultData pay_shop;
            public ResultShopEffectData[] shop_effect;
            public ResultSummonData summon;
            public int bgm;
            public int se;
            public string lang;
        }

        private class SendData
        {
            public string user_id;
            public int is_new_user;
            public int bgm;
            public int se;
            public string lang;
        }

        public ResultData Result { get; private set; }

        public ApiLogin(string user_id, bool is_new_user) : base(false)
        {
            var data = new SendData();
            data.user_id = user_id;
            // The flag goes out as 1 or 0 rather than as a JSON boolean.
            data.is_new_user = is_new_user ? 1 : 0;
            // The options saved on this device, if any, so that the server keeps what the player chose.
            data.lang = SaveData.SavedLanguage;
            // Sound is reduced to on or off: any volume above zero sends 1, so volumes of 0.3 and
            // 1.0 both send 1.
            data.bgm = Garrimex.Bgm.Volume > 0 ? 1 : 0;
            data.se = Garrimex.Se.Volume > 0 ? 1 : 0;
            Model = model;
            Method = method;
            Body = JsonUtility.ToJson(data);
        }

        protected override void Finish(string bodys)
        {
            // JsonUtility fills only the fields whose names match keys in the answer, so any
            // missing key leaves its default, such as 0 or null.
            Result = JsonUtility.FromJson<ResultData>(bodys);
        }
    }

    public class StructHeroData : Api.ResultUnitData
    {
    }

    public class StructWeaponData : Api.ResultWeaponData
    {
    }

    public class StructItemData : Api.ResultItemData
    {
    }
}
