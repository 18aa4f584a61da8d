using UnityEngine;
using Web;

namespace Web
{
    /// <summary>
    /// Raises a weapon's level by up_lv for money and its level-up item. The server returns the
    /// updated weapon.
    /// </summary>
    public class ApiWeaponLvUp : Api
    {
        const string model = "weapon";
        const string method = "lv_up";
        const string model_method = "weapon/lv_up";

        public class ResultData
        {
            // weapon
            public Api.ResultWeaponData weapon;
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
            public int up_lv;
        }

        public ApiWeaponLvUp(WeaponData weapon, int up_lv) : base()
        {
            var data = new SendData();
            // The ID may still be the local ID of a drop that the unsent data sent before.
            data.id = weapon.Id;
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
