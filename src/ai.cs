using UnityEngine;


// AIクラス.
public class Ai{
	// NotTargetFront.
	public float NotTargetFront;
	//AutoUseSkillRate.
	public float AutoUseSkillRate;
	//TargetChara.
	public Character Target{get;private set;}
	//Dir.
	public Vector3 Dir{get;private set;}
	//Healer.
	public bool Healer;
	//Owner.
	private Character owner_;
	//StartSize.
	private float start_size_;
	//HitSize.
	private float hit_size_;
	//Speed.
	private float speed_;
	//CollBody.
	private Collider2d coll_;
	//スキル使用する.
	private bool skill_;
	//Wait.
	private float wait_;
	//Constructor.
	public Ai(Character owner,float speed=100){
		//サイズ取得.
		float start_rate=OriginInitial.GetLong("StartRadius")/1000f;
		// Both radii are stored in thousandths of the owner's Size; for example 500 gives 0.5, so
		// a Size of 80 gives 40.
		float hit_rate=OriginInitial.GetLong("HitRadius")/1000f;
		//取得.
		owner_=owner;
		start_size_=owner_.Size*start_rate;
		hit_size_=owner_.Size*hit_rate;
		speed_=speed;
		//リセット.
		this.Reset();
	}
	//Reset.
	public void Reset(){
		//ターゲット無し.
		Target=null;
		//向き無し.
		Dir=new Vector3(owner_.Front,0,0);
		//ウェイト.
		wait_=0;
	}
	//Update.
	public void Update(){
		//ウェイト.
		wait_+=Time.deltaTime;
		//一時変数.
		Vector3 v;
		//カメラ外.
		if(!owner_.InCamera && owner_.WorldPos.x+SpineManager.Camera.x<0){
			//ターゲット無し.
			Target=null;
			//生きてたら.
			if(0<owner_.Hp){
				//向き.
				Dir=new Vector3(owner_.Front,0,0);
				//移動.
				v=owner_.WorldPos;
				// A living owner off the left edge of the camera walks forward with no target
				// until it comes into view.
				v.x+=owner_.Front*speed_*Time.deltaTime;
				owner_.WorldPos=v;
			}
			return;
		}
		//ターゲットがいる場合.
		if(null!=Target){
			//死亡,カメラ外に出た.
			if(
				0>=Target.Hp
					||
				(
					!Target.InCamera &&
					Target.WorldPos.x+SpineManager.Camera.x>0
				)
			){
				//ターゲット無しにする.
				Target=null;
			}
		}
		//ターゲットいない場合.
		if(null==Target){
			//ヒーラー.
			if(Healer){
				//一番回復量の大きな奴を選ぶ.
				int heal_max=0;
				// Picks the living friend missing the most HP; this may be the owner, and a team
				// at full HP leaves no target.
				foreach(Character chara in owner_.Friend){
					//回復量.
					int heal=chara.HpMax-chara.Hp;
					//生きてて.
					if(0<chara.Hp
						//回復量が大きいなら.
						&& heal>heal_max
					){
						//取得.
						Target=chara;
						heal_max=heal;
                    }
				}
			}
			//ヒーラー以外.
			else{
				//ターゲットをランダムで選ぶ.
				int random_rate=0;
				// Each candidate gets a random roll from 1 to 99 and the highest roll wins, so on
				// equal rolls the earlier candidate stays.
				foreach(Character chara in owner_.Other){
					//カメラ内で生きててレートが高い.
					if(chara.InCamera && 0<chara.Hp){
						//レート取得.
						int rate=Random.Range(1,100);
						//レートが高ければ.
						if(random_rate<rate){
							random_rate=rate;
							//キャラを取得.
							Target=chara;
                            // Called on every new best candidate, so the attack type of the final
                            // choice is set again on the last call.
                            SetAttackType ();
						}
					}
				}
			}
		}
		//スタート座標.
		v=owner_.WorldPos;
		//ヒーラー.
		if(Healer){
			//回復ターゲットがいないなら後退.
			bool is_back=true;
			// With no heal target is_back stays true, so the healer falls back behind its friends.
			if(null!=Target){
				//自分自身ならバックする.
				is_back=owner_==Target;
				//座標取得.
				v=Target.WorldPos;
				//自分と相手の当たり判定と比べ.
				Vector3 hit_dir=Target.WorldPos-owner_.WorldPos;
				// Healers use body contact, the sum of both sizes, as their range instead of an
				// attack collider.
				float hit_size=owner_.Size+Target.Size;
				//ターゲットに当たってたら.
				if(hit_dir.sqrMagnitude<=hit_size*hit_size){
					//ウェイトを取得.
					float wait=(null!=owner_.Chara.Weapon) ? owner_.Chara.Weapon.Origin.Wait : 0;
					//ウェイト後に.
					if(wait_>=wait){
						//ウェイトリセット.
						wait_=0;
						//攻撃.
						owner_.StartNormalAttack(false);
					}
				}
			}
			//バックさせる.
			if(is_back){
				//味方の数.
				int friend_num=0;
				//一番左.
				float left=float.MaxValue;
				foreach(Character chara in owner_.Friend){
					//生きてたら.
					//自分自身ならパス.
					if(0<chara.Hp && chara!=owner_){
						//一人.
						friend_num++;
						//座標.
						if(chara.WorldPos.x<left){
							//座標チェック.
							left=chara.WorldPos.x;
						}
					}
				}
				//一人以上で.
				if(0<friend_num){
					//一番左の味方より左側にいたら.
					if(owner_.WorldPos.x<left){
						//バックさせる.
						v.x+=owner_.Front;
					}
				}
			}
		}
		// タゲがいない
		else if (Target == null) {
			// With no target the owner drifts by NotTargetFront along x; zero leaves it still.
			v.x += NotTargetFront;
		}
		//ヒーラー以外.
		else{
			//向き.
			bool dir=0<owner_.Front ? owner_.WorldPos.x>Target.WorldPos.x : owner_.WorldPos.x<Target.WorldPos.x;
			//向きが違ったら.
			if(dir){
				//向き変更.
				owner_.VirtualFlip();
			}
			//対象に攻撃する.
			if(coll_.Hit(Target.CollBody,dir)){
				//向き変更.
				if(dir){
					// The owner is flipped for the collision test and flipped back here, so the
					// real facing changes only through VirtualFlip.
					owner_.VirtualFlip();
				}
				//ウェイトを取得.
				float wait=(null!=owner_.Chara.Weapon) ? owner_.Chara.Weapon.Origin.Wait : 0;
				//ウェイト後に.
				if(wait_>=wait){
					//ウェイトリセット.
					wait_=0;
					//スキルか通常攻撃.
					if(skill_){
						//スキル.
						owner_.StartSkill();
					}
					else{
						//通常攻撃.
						owner_.StartNormalAttack(dir);
					}
					//スキルを使用するか攻撃タイプを決める.
					this.SetAttackType();
				}
				//当たってたら抜ける.
				return;
			}
			//ターゲットの位置へ向かう.
			v=Target.WorldPos;
			// The stop point is pulled in by coll_.Point so the attack collider reaches the
			// target, only when no flip was needed.
			if(!dir){
				//攻撃位置を手前に.
				v.x-=coll_.Point;
			}
			//向き変更.
			if(dir){
				// Undoes the flip made for the test above.
				owner_.VirtualFlip();
			}
		}
		//移動.
		v=v-owner_.WorldPos;
		//同じ位置.
		if(0==v.x && 0==v.y){
			//ムーブしない.
			Dir=new Vector3(0,0,0);
		}else{
			//正規化した方向.
			Dir=v.normalized;
			//背面に移動するなら高速化.
			if(0>=v.x*owner_.Front){
				//速度を上げる.
				Dir*=1.5f;
			}
			//移動.
			owner_.WorldPos+=Dir*(speed_*Time.deltaTime);
		}
        //上下位置.
        v = owner_.WorldPos;

        // 下限
        if (v.y < 0) {
            // Height is clamped between 0 and 300.
            v.y = 0;
            owner_.WorldPos = v;
        }

        // 上限を超えたら戻す
        if (v.y > Config.RANGE_CHARA_Y) {
            v.y = Config.RANGE_CHARA_Y;
            owner_.WorldPos = v;
        }
				
        foreach(Character chara in owner_.Friend){
			//カメラ内で生きている他の味方.
            if (chara.InCamera && 0 < chara.Hp && chara != owner_)
            {
                // Each friend pushes this owner away, so overlaps are fixed only on the owner's
                // side.
                CheckAiPos(chara);
            }
		}
	}
	//CheckAiPos.
	public void CheckAiPos(Character obj){
		//他のキャラとの距離を調べて重ならないように修正.
		Vector3 dir=owner_.WorldPos-obj.WorldPos;
		//当たり判定.
		float hit_size=hit_size_+obj.Ai.hit_size_;
		//バトル中以外.
		if(!InGame.Playing){
			//スタート.
			hit_size=start_size_+obj.Ai.start_size_;
		}
		//位置.
		float length=dir.sqrMagnitude;
		// Compares squared lengths to avoid a square root when the two do not overlap.
		float size=hit_size*hit_size;
		//ガッツリ当たっていたら.
		if(length<size){
			//重ならないように移動させる.
			float d=Garrimex.Math.Sqrt(length);
			// Moves the owner to the midpoint between its current distance and full contact; for
			// example d=20 and hit_size=40 gives t=1.5 and a distance of 30. At d of zero only the
			// step up or down below moves it.
			float t=d>0 ? (d+hit_size)*0.5f/d : 1.0f;
			//少し上下する.
			dir.y+=owner_.WorldPos.y>obj.WorldPos.y ? Time.deltaTime*speed_ : -Time.deltaTime*speed_;
			//補正.
			owner_.WorldPos=obj.WorldPos+dir*t;
		}
	}
	//スキルを使用するか,通常攻撃タイプを決める.
	public void SetAttackType(){
		//スキルの使用判定.
		skill_=AutoUseSkillRate>Random.value;
		//判定タイプ.
		coll_=skill_ ? owner_.CollSkill : owner_.CollAttack;
	}
}
