using UnityEngine;


// 矢クラス.
public class Arrow{
    /// <summary>
    /// True for one cycle after the arrow lands, and cleared by Shoot or Stop.
    /// </summary>
    public bool Hit{get;private set;}
	//状態タイプ.
	private enum State{
		NONE,
		READY,
		MOVE,
		HIT,
	}
	//初期角度.
	private const float ROT_START=4096;
	//終了角度.
	private const float ROT_END=-4096;
	//初期化した？.
	private static bool init_=false;
	//部品.
	private Garrimex.Prefab prefab_;
	//オーナー.
	private Character owner_;
	//矢オブジェクト.
	private GameObject go_;
	//ターゲット.
	private Character target_;
	//状態.
	private State state_=State.NONE;
	//時間レート.
	private float time_rate_;
	//時間.
	private float time_=0;
	//放物線.
	private float parabola_=0;
	//回転.
	private Quaternion rot_=Quaternion.identity;
	//コンストラクタ.
	private Arrow(Character owner){
		//部品.
		Hit=false;
		// Loads asynchronously; Update waits for prefab_.Ready before showing anything.
		prefab_=Loader.Prefab.LoadAsync(Id.Prefab.SPINE_WPI_ARROW_02);
		// init_ is static, so once any arrow has been made, every READY step sets the sort order
		// again.
		init_=true;
		//オーナー.
		owner_=owner;
	}
	//生成.
	public static Arrow Create(Character owner){
		//クリエイト.
		return new Arrow(owner);
	}
	//破棄.
	public void Destroy(){
		//オブジェクト.
		if(null!=go_){
			//破棄.
			Garrimex.UnityEx.Delete(go_);
			//消す.
			go_=null;
		}
		//パーツ.
		prefab_=null;
	}
	//射出.
	public void Shoot(Character target,float speed=500){
		//ターゲット.
		target_=target;
		//距離に対する速度のレートを作成.
		float dist=(target_.WorldPos-owner_.WorldPos).magnitude;
		// With time_rate_ = speed/dist the flight takes dist/speed seconds; for example 500 apart
		// at 500 gives one second. A target at the owner's position divides by zero.
		time_rate_=speed/dist;
		//山の高さ.
		parabola_=100f/time_rate_;
		//角度.
		rot_.z=Garrimex.Math.Sin(ROT_START);
		// A rotation about z only; the same Garrimex.Math angle units are used for the rotation in MOVE.
		rot_.w=Garrimex.Math.Cos(ROT_START);
		//時間リセット.
		time_=0;
		//始まり.
		state_=State.READY;
        // Cleared so a Hit left from the last shot is not read as a new landing.
        Hit = false;

    }
	//止める.
	public void Stop(){
		//矢オブジェクト.
		if(null!=go_){
			//プレファブを返却.
			prefab_.ReturnObject(go_);
			//無効にする.
			go_=null;
		}
		//状態.
		state_=State.NONE;
        Hit = false;
    }
	//更新.
	public void Update(){
        //状態チェック.
        switch (state_){
			//レディー.
			case State.READY:
				//アセットの取得ができてたら.
				if(prefab_.Ready){
					//ソート順.
					if (init_) {
						var mesh_renderer = prefab_.Object.GetComponent<MeshRenderer>();
						// The sort order is set on the prefab object before it is taken from the
						// pool.
						mesh_renderer.sortingOrder = 950;
					}
					go_=prefab_.GetObject(true);
					//ルート.
					Garrimex.UnityEx.SetParent(go_,SpineManager.RootObject);
					//位置.
					Vector3 offset=new Vector3(0,owner_.CenterY,0)+SpineManager.Camera;
					//位置.
					go_.transform.localPosition=owner_.WorldPos+offset;
					//移動.
					state_=State.MOVE;
                    // The first rotation is set only once the object exists.
                    go_.transform.localRotation = owner_.RotationDir * rot_;
                }
				break;
			//移動中.
			case State.MOVE:
				//時間を足して時間の総計.
				time_+=Time.deltaTime;
				//0-1の間のレート.
				float t=time_*time_rate_;
				//1を超えたら.
				if(1<=t){
					//補正.
					t=1;
					//終了.
					state_=State.HIT;
				}
                //位置.
                Vector3 arc = new Vector3(0, owner_.CenterY + Garrimex.Math.Sin(t * 32768) * parabola_, 0) + SpineManager.Camera;
                // Moves in a straight line toward the target's current position, so a moving
                // target is still reached, and the arc from the sine is added to the height.
                go_.transform.localPosition = owner_.WorldPos + (target_.WorldPos - owner_.WorldPos) * t + arc;

                // Tilts the arrow over the flight, in the same angle units as ROT_START.
                rot_.z=Garrimex.Math.Sin(t*-8192+ROT_START);
				rot_.w=Garrimex.Math.Cos(t*-8192+ROT_START);
				//行列.
				go_.transform.localRotation=owner_.RotationDir*rot_;
                break;
			//当たった.
			case State.HIT:
				//矢オブジェクト.
				if(null!=go_){
					//プレファブを返却.
					prefab_.ReturnObject(go_);
					//無効にする.
					go_=null;
				}
				//状態.
				state_=State.NONE;
                // The object is returned to the pool before Hit is raised, so the landing is
                // reported after the arrow has left the screen.
                Hit = true;
                break;
		}
	}
}
