using UnityEngine;

namespace Web
{
    /// <summary>
    /// Gives a weapon to a hero. The weapon's id may still be the local id of a drop that the
    /// unsent data sent just before. The server answers the weapons whose holder changed.
    /// </summary>
    public class ApiWeaponEquip : Api
    {
        const string model = "weapon";
        const string method = "equip";

        public class ResultData
        {
            public ResultWeaponData[] weapons;
        }

        private class SendData
        {
            public int weapon_id;
            public int hero_id;
        }

        public ResultData Result { get; private set; }

        public ApiWeaponEquip(WeaponData weapon, HeroData hero) : base()
        {
            var data = new SendData();
            data.weapon_id = weapon.Id;
            data.hero_id = hero.Id;
            Model = model;
            Method = method;
            Body = JsonUtility.ToJson(data);
        }

        protected override void Finish(string bodys)
        {
            Result = JsonUtility.FromJson<ResultData>(bodys);
        }
    }
}
