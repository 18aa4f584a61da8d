/*
 * Fetches enemy line-ups for a given floor from the floor model and, like ApiDefeat, sends along
 * the quest counts queued in QuestUnsentData. The reply's floor_enemys and quest_datas land in
 * Result, and the returned counts are handed back to QuestUnsentData.Result.
 */
using System;
using UnityEngine;

namespace Web
{
    public class ApiGetEnemyList : Api
    {
        const string model = "floor";
        const string method = "get_enemy_list";
        const string model_method = "floor/get_enemy_list";

        [Serializable]
        public class ResultEnemyData
        {
            public string label;
            public int lv;
            public string weapon;
            public string drop;

            // 隠し敵！
            public int weapon_lv;
        }
        /// <summary>
        /// Serializable so JsonUtility can fill nested arrays of it, both here and in ApiDefeat's
        /// floor_data.
        /// </summary>
        [Serializable]
        public class ResultEnemyFloorData
        {
            public ResultEnemyData[] enemys;
            public int floor;

            // 直上の無敗状態で倒したときの帰還階
            public int return_bonus;
        }

        /// <summary>
        /// 結果
        /// </summary>
        public class ResultData
        {
            public ResultEnemyFloorData[] floor_enemys;

            public ResultQuestCountData[] quest_datas;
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
            public int floor;
            public QuestCountSendData[] quest_datas;
        }

        public ApiGetEnemyList(int floor) : base()
        {
            var data = new SendData();
            data.floor = floor;
            var quest_list = QuestUnsentData.GetList();
            // One QuestCountSendData is made per queued entry, copied in list order; with nothing
            // queued an empty array is sent.
            data.quest_datas = new QuestCountSendData[quest_list.Count];
            int n = 0;
            foreach (var q in quest_list)
            {
                data.quest_datas[n] = new QuestCountSendData();
                data.quest_datas[n].label = q.quest;
                data.quest_datas[n].count = q.count;
                ++n;
            }

            var json = JsonUtility.ToJson(data);
            Model = model;
            Method = method;
            Body = json;
        }

        protected override void Finish(string bodys)
        {
            result_ = JsonUtility.FromJson<ResultData>(bodys);
            // Called before Done is set, so the counts are updated by the time callers see the
            // result.
            QuestUnsentData.Result(result_.quest_datas);
        }
    }
}
