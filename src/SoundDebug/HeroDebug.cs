/*
 * Previews a hero holding a chosen weapon and plays its attack or skill animations. The Prev and
 * Next buttons only change SetHeroNo and SetEquipNo; the play button commits them through
 * UpdateHero, which starts loading a Spine object into NextHero. A task running UpdateMain swaps
 * NextHero into Hero once it is ready. It then returns to IDLE when an attack animation ends or
 * the skill player stops.
 */
using UnityEngine;
using System.Collections.Generic;

namespace SoundDebug {
	public class HeroDebug : MonoBehaviour {
	
		#region enum
			/// <summary>
			/// Declaration order matters: the guards compare against STATE.IDLE, so INIT and
			/// LOADHERO block attack and skill requests while every later state allows them.
			/// </summary>
			enum STATE {
				INIT,
				LOADHERO,
				IDLE,
				SKILL_INIT,
				SKILL_PLAY,
				ATTACK
			}
		#endregion
	
		#region Object
			[SerializeField]
			private UnityEngine.UI.Text	Title;
			[SerializeField]
			private UnityEngine.UI.Text	PlayButton;
			[SerializeField]
			private int					HeroNo;
			[SerializeField]
			private int					HeroEquipType;
			[SerializeField]
			private int					EquipNo;
			[SerializeField]
			private Texture				InGameRender;
			[SerializeField]
			private GameObject			InGameBG;
			[SerializeField]
			private List<OriginWeapon>	EquipList				= new List<OriginWeapon>();
			[SerializeField]
			private Vector3				Pos						= new Vector3( 270f, 100f, 0f );
		#endregion
	
		#region parameter
			private int				SetHeroNo				= 0;
			private int				SetEquipNo				= 0;
			
			private SpineObject		Hero					= null;
			private SpineObject		NextHero;
			private OriginWeapon	NextEquip;
			private Skill.Player	SkillPlayer				= null;
			private Collider2d		CollBody				= null;
			private Collider2d		CollAttack				= null;
			private Collider2d		CollSkill				= null;
			private bool			SkillHitDisp			= true;
	
			private Garrimex.Task			MainTask				= null;
			private STATE			State;
			/// <summary>
			/// Elapsed seconds since the skill started. SkillHitDuration holds the end time of the
			/// window (start plus length), not its length.
			/// </summary>
			private	float			SkillHitTime			= 0;
			private	float			SkillHitStart			= 0;
			private	float			SkillHitDuration		= 0;
	
			#region プロパティ
			/** Titleテキスト取得 */
			private string GetTitle {
				get {
					return "HERO [" + OriginHero.GetData(SetHeroNo).Name + "] + EQUIP [" + ( EquipList.Count > 0 ? EquipList[SetEquipNo].Name : "NONE" ) + "]";
				}
			}			
			#endregion
		#endregion
	
	
		/** 初期化 */
		public void Init() {
			State = STATE.INIT;
			Title.text				= GetTitle;
			PlayButton.text			= "PLAY";
			SpineManager.Init();
			SpineManager.Camera		= new Vector3( -540f, -384f, 0f );
			Hero					= null;
			NextHero				= null;
	
			MainTask				= Garrimex.Task.Create( UpdateMain, Garrimex.Priority.SYSTEM_SCENE_MAIN );
		}
	
		/** 破棄 */
		public void Destroy() {
			if( MainTask != null ) {
				MainTask.Clear();
			}
			if( NextHero != null ) {
				NextHero.Destroy();
				NextHero = null;
			}
			if( Hero != null ) {
				Hero.Destroy();
				Hero = null;
			}
			SpineManager.OnDestroy();
		}
	
		/** 更新 */
		private void UpdateMain() {
			Garrimex.Sprite.Disp( InGameRender, 0f, Config.IN_GAME_CAMERA_Y, Garrimex.Attribute.NORMAL );
			switch( State ) {
				// If UpdateHero rejects the hero and weapon pair, it returns without leaving INIT,
				// so this case repeats on every update; otherwise it moves to LOADHERO.
				case STATE.INIT :
				{
					InGameBG BG = InGameBG.GetComponent<InGameBG>();
					BG.SetAtlas( BgData.GetAtlasId(CommonData.Floor) );
					EquipListReset();
					UpdateHero();
					Title.text = GetTitle;
					break;
				}
				case STATE.LOADHERO :
				{
					// The previous hero stays on screen until the new one reports Ready; then it
					// is destroyed and replaced, and the weapon image is taken from NextEquip.
					if( NextHero.Ready ) {
						if( Hero != null ) {
							Hero.Destroy();
							Hero = null;
						}
						Hero = NextHero;
						NextHero = null;
						Hero.Spine.Visible = true;
						Hero.Spine.SetMotion( ID.MOTION.IDLE, true );
						Hero.Spine.SetAttachment( NextEquip.Image, NextEquip.Image );
						PlayButton.text = "PLAY";
						State = STATE.IDLE;
					}
					break;
				}
				case STATE.IDLE :
				{
					if( SkillHitDisp ) {
					}
					break;
				}
				case STATE.ATTACK :
				{
					if( SkillHitDisp ) {
					}
					if( Hero.Spine.IsEndAnimation ) {
						Hero.Spine.SetMotion( ID.MOTION.IDLE, true );
						PlayButton.text = "PLAY";
						State = STATE.IDLE;
					}
					break;
				}
				case STATE.SKILL_INIT :
				{
					// Uses the first OriginSkill whose effect name matches the playing effect;
					// with no match, the window stays at 0 to 30 seconds.
					SkillHitDisp = true;
					State = STATE.SKILL_PLAY;
					SkillHitTime = SkillHitStart = 0;
					SkillHitDuration = 30;
					for( int index = 0; index < OriginSkill.Count; index++ ) {
						OriginSkill sk = OriginSkill.GetData( index );
						if( sk.Effect.Name == SkillPlayer.Origin.Name ) {
							SkillHitDisp = false;
							SkillHitStart = sk.Start;
							SkillHitDuration = SkillHitStart + sk.Duration;
							break;
						}
					}
					break;
				}
				case STATE.SKILL_PLAY :
				{
					SkillPlayer.Update();
					SkillHitTime += Time.deltaTime;
					// Recomputed on every update, which overrides both the value set in SKILL_INIT
					// and any OnClickSkillHitDisp toggle. Worked example: Start 0.5 and Duration 1
					// give an end of 1.5, so the flag is true only strictly between 0.5 and 1.5.
					SkillHitDisp = ( SkillHitTime > SkillHitStart && SkillHitTime < SkillHitDuration );
					if( SkillHitDisp ) {
					}
					// When the skill finishes, its player is deleted and the hero returns to
					// looping idle, which frees the button for the next press.
					if( !SkillPlayer.Playing ) {
						SkillPlayer.Delete();
						SkillPlayer = null;
						Hero.Spine.SetMotion( ID.MOTION.IDLE, true );
						PlayButton.text = "PLAY";
						State = STATE.IDLE;
					}
					break;
				}
			}
		}
	
		/** ヒーロー更新 */
		private void UpdateHero() {
			// Commits the browsed choice. HeroNo and EquipNo record what is loaded, and
			// OnClickPlay compares them with the Set values to decide whether to reload.
			HeroNo = SetHeroNo;
			EquipNo = SetEquipNo;
			// Kept for the hero being loaded: browsing rebuilds EquipList meanwhile.
			NextEquip = EquipList[EquipNo];
			OriginHero data = OriginHero.GetData( HeroNo );
			NextHero = new SpineObject( 100.0f );
			// The weapon type picks which of the hero's two prefabs to build; a weapon matching
			// neither logs an error and leaves State unchanged.
			if( EquipList[EquipNo].Type == data.Equip1 ) {
				HeroEquipType = (int)EquipList[EquipNo].Type;
				NextHero.CreateSpine( data.Prefab1, data.Color, data.Color2, null );
			} else if( EquipList[EquipNo].Type == data.Equip2 ) {
				HeroEquipType = (int)EquipList[EquipNo].Type;
				NextHero.CreateSpine( data.Prefab2, data.Color, data.Color2, null );
			} else {
				UnityEngine.Debug.LogError( "HeroPlay error: Equip Type is mismatch. [" + EquipList[EquipNo].Type + "=" + data.Equip1 + " or " + data.Equip2 + "]" );
				return;
			}
			NextHero.WorldPos = Pos;
			CollSkill = new Collider2d( NextHero );
			CollBody = new Collider2d( NextHero );
			CollBody.SetBody();
			CollAttack = new Collider2d( NextHero );
			CollAttack.Set( EquipList[EquipNo] );
			
			if( NextHero != null ) {
				PlayButton.text = "WAIT";
				State = STATE.LOADHERO;
			}
		}
		/** エクイップリスト更新 */
		private void EquipListReset() {
			OriginHero data = OriginHero.GetData( SetHeroNo );
			EquipList.Clear();
			for( int index = 0; index < OriginWeapon.Count; index++ ) {
				OriginWeapon w = OriginWeapon.GetData( index );
				if( w.Type == data.Equip1 || w.Type == data.Equip2 ) {
					EquipList.Add( w );
				}
			}
			// Resetting to the first weapon keeps SetEquipNo valid for the rebuilt list, whose
			// length depends on the hero.
			SetEquipNo = 0;
		}
	
		#region イベント
		/** 再生ボタン処理 */
		public void OnClickPlay() {
			// ロード終了待ち
			if( State != STATE.IDLE ) {
				return;
			}
			// Pressing play with an unchanged choice does nothing; the panel reloads only when the
			// hero or weapon differs from the loaded pair.
			if( HeroNo != SetHeroNo || EquipNo != SetEquipNo ) {
				UpdateHero();
				Title.text = GetTitle;
			}
		}
		public void OnClickPrev() {
			if( SetHeroNo > 0 ) {
				SetHeroNo--;
				EquipListReset();
				Title.text = GetTitle;
			}
		}
		public void OnClickNext() {
			if( SetHeroNo < OriginHero.Count - 1 ) {
				SetHeroNo++;
				EquipListReset();
				Title.text = GetTitle;
			}
		}
		
		public void OnClickEquipPrev() {
			if( SetEquipNo > 0 ) {
				SetEquipNo--;
				Title.text = GetTitle;
			}
		}
		public void OnClickEquipNext() {
			if( SetEquipNo < EquipList.Count - 1 ) {
				SetEquipNo++;
				Title.text = GetTitle;
			}
		}
		
		public void OnClickAttack() {
			// Allowed in any state from IDLE on, so an attack can cut into a running skill; that
			// skill's player is deleted first.
			if( State < STATE.IDLE ) {
				return;
			}
			if( SkillPlayer != null ) {
				SkillPlayer.Delete();
				SkillPlayer = null;
			}
			PlayButton.text = "WAIT";
			Hero.Spine.SetMotion( ID.MOTION.ATTACK_01, false );
			State = STATE.ATTACK;
		}
		
		public void OnClickSkillHitDisp() {
			SkillHitDisp = !SkillHitDisp;
		}
		
		/// <summary>
		/// Called by the effect panel. It starts the skill player and sets the skill collider at
		/// once, and leaves the hit-window setup to SKILL_INIT on the next UpdateMain run.
		/// </summary>
		public void PlaySkill( OriginSkillEffect effect ) {
			if( State < STATE.IDLE ) {
				return;
			}
			if( Hero != null ) {
				PlayButton.text = "WAIT";
				Hero.Spine.SetMotion( ID.MOTION.ATTACK_02, false );
				SkillPlayer = Skill.Player.Create( Hero, effect );
				SkillPlayer.Play();
				CollSkill.Set( effect );
				State = STATE.SKILL_INIT;
			}
		}
		#endregion
	}

}
