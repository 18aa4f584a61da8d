using UnityEngine;

namespace Util
{
    public abstract class BaseRoom : MonoBehaviour
    {
        // Task
        Garrimex.Task mTaskUpdate;

        // AE
        protected Garrimex.AePlayer[] mAe;

        // プロパティ
        public bool IsActive { get; protected set; } // アクティブか？
        public int ChangeRoom { get; protected set; } // 遷移先ルーム指示
        public string ChangeScene { get; protected set; } // 遷移先シーン指示
        /// <summary>
        /// Null and the empty string both mean no scene change is requested.
        /// </summary>
        public bool IsChangeScene { get { return !string.IsNullOrEmpty(ChangeScene); } }

        public void SetActive(bool value)
        {
            gameObject.SetActive(value);
        }

        void Start()
        {
            // Task
            mTaskUpdate = new Garrimex.Task(UpdateMain, Garrimex.Priority.USER_SCENE_MAIN);
            IsActive = false;
            // -1 means no room change is requested, and Start and OnDestroy both reset it to this.
            ChangeRoom = -1;
            ChangeScene = null;
            // The room stays hidden until a caller activates it, and derived Init runs only after
            // this reset.
            SetActive(false);

            // 派生先初期化
            Init();
        }
        /// <summary>
        /// ResourceDelete runs here even after Close, so it must tolerate being called twice.
        /// </summary>
        void OnDestroy()
        {
            IsActive = false;
            ChangeRoom = -1;
            ChangeScene = null;

            // Task
            if (mTaskUpdate != null)
            {
                // The null check covers a destroy before Start has run.
                mTaskUpdate.Clear();
                mTaskUpdate = null;
            }

            // リソース破棄
            ResourceDelete();

            // 派生先終了処理
            Quit();
        }

        public void Open()
        {
            // リソース読み込み
            ResourceLoad();
        }
        
        public void Close()
        {
            // リソース破棄
            ResourceDelete();

            // 残りを消去
            Garrimex.Graphic.Clear();
            // After the derived resources are freed, anything left in Garrimex.Graphic and Garrimex.Memory is
            // cleared.
            Garrimex.Memory.Clear();
        }

        /// <summary>
        /// 派生クラスの初期化
        /// </summary>
        protected abstract void Init();
        /// <summary>
        /// 派生クラスの終了処理
        /// </summary>
        protected abstract void Quit();
        /// <summary>
        /// Update（派生クラスで処理を纏めて記載）
        /// </summary>
        protected abstract void UpdateMain();
        /// <summary>
        /// リソース読み込み
        /// </summary>
        public abstract void ResourceLoad();
        /// <summary>
        /// リソース破棄
        /// </summary>
        public abstract void ResourceDelete();

        /// <summary>
        /// 描画ON
        /// </summary>
        public abstract void DispStart();
        /// <summary>
        /// 描画OFF
        /// </summary>
        public abstract void DispEnd();

        /// <summary>
        /// 処理ON
        /// </summary>
        public abstract void UpdateStart();
        /// <summary>
        /// 処理OFF
        /// </summary>
        public abstract void UpdateEnd();

        public virtual void ReturnEnd() {}
    }
}
