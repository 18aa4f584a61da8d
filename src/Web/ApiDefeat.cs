/*
 * Reports a floor defeat to the floor model, sending the current CommonData.Floor together with
 * quest counts queued in QuestUnsentData. The reply brings updated units, floor enemy data, the
 * current and back floors, and quest counts, which Finish hands back to QuestUnsentData.Result.
 */
using UnityEngine;

namespace Web
{
    public class ApiDefeat : Api
    {
        const string model = "floor";
        const string method = "defeat";
        const string model_method = "floor/defeat";

        public class ResultData
        {
            /// <summary>
            /// ユニットデータ。更新された生存状態が入っているので更新する。
            /// </summary>
            public ResultUnitData[] unit_list;

            /// <summary>
            /// フロア
            /// </summary>
            public ApiGetEnemyList.ResultEnemyFloorData[] floor_data;

            /// <summary>
            /// 現在の浅い階層
            /// </summary>
            public int floor;

            /// <summary>
            /// 救出出来る最新のフロアだぞ。
            /// </summary>
            public int back;

            public ResultQuestCountData[] quest_datas;
        }

        private ResultData result_;

        /// <summary>
        /// 結果
        /// </summary>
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

        /// <summary>
        /// コンストラクタ
        /// </summary>

        public ApiDefeat() : base()
        {
            var data = new SendData();
            // The floor is read when the request is constructed, not when it is sent.
            data.floor = CommonData.Floor;
            var quest_list = QuestUnsentData.GetList();
            // The array is sized to the queued list and filled in order, so an empty queue sends
            // an empty array.
            data.quest_datas = new QuestCountSendData[quest_list.Count];
            int n = 0;
            foreach (var q in quest_list)
            {
                data.quest_datas[n] = new QuestCountSendData();
                data.quest_datas[n].label = q.quest;
                data.quest_datas[n].count = q.count;
                ++n;
            }

            var send = JsonUtility.ToJson(data);
            Model = model;
            Method = method;
            Body = send;
        }

        protected override void Finish(string bodys)
        {
            result_ = JsonUtility.FromJson<ResultData>(bodys);
            // Returned quest counts go back to QuestUnsentData right after parsing, before the
            // base sets Done.
            QuestUnsentData.Result(result_.quest_datas);
        }
    }
}
