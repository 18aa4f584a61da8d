using UnityEngine;

/// <summary>
/// The battle of the Main scene, floor by floor: the party walks in, fights the floor's enemies,
/// and moves a floor up once they are gone; a wiped party is reported and the climb goes on from
/// the floor the server gives back.
/// </summary>
public static class InGame
{
	private enum Step { NONE, LOAD, FLOOR, ENTRY, BATTLE, VICTORY, NEXT, DEFEAT }

	private const float VICTORY_TIME = 3.0f;

	/// <summary>A new account's first battle opens with the opening.</summary>
	private static bool opening_;
	private static Step step_ = Step.NONE;
	private static float time_;
	private static Web.ApiGetEnemyList api_enemy_;
	private static Web.ApiDefeat api_defeat_;
	private static readonly System.Collections.Generic.List<Character> entry_ = new System.Collections.Generic.List<Character>();

	public static CharacterHero[] HeroList;
	public static CharacterEnemy[] EnemyList;
	public static OwlObject Owl;
	public static bool Playing;

	public static bool Pause
	{
		get { return Main.Pause; }
	}

	public static void StartOpening()
	{
		opening_ = true;
	}

	/// <summary>The battle shows no text of its own to change.</summary>
	public static void ChangeLanguage()
	{
	}

	public static void Init()
	{
		SpineManager.Init();
		DamageManager.Init();
		HeroList = new CharacterHero[Config.PLAYER_MAX];
		EnemyList = new CharacterEnemy[Config.ENEMY_MAX];
		for (int i = 0; i < HeroList.Length; i++) { HeroList[i] = new CharacterHero(); }
		for (int i = 0; i < EnemyList.Length; i++) { EnemyList[i] = new CharacterEnemy(); }
		Playing = false;
		Owl = null;
		step_ = Step.LOAD;
		if (opening_)
		{
			opening_ = false;
			new Popup.TutorialWindow(Popup.TutorialWindow.Type.FOOTER);
		}
	}

	public static void OnDestroy()
	{
		foreach (var h in HeroList) { if (h.Hero != null) { h.Hero.PartyIndex = -1; } }
		DamageManager.OnDestroy();
		SpineManager.OnDestroy();
		step_ = Step.NONE;
		Playing = false;
		Owl = null;
	}

	public static void Update()
	{
		Event.Manager.Update();
		DamageManager.Disp();
		if (Pause) { return; }
		switch (step_)
		{
			case Step.LOAD:
				if (FloorData.GetData(CommonData.Floor) == null) { RequestFloors(); break; }
				Party.LoadHero();
				Party.EntryAutoHero();
				step_ = Step.FLOOR;
				break;

			case Step.FLOOR:
				if (FloorData.GetData(CommonData.Floor) == null) { RequestFloors(); break; }
				StartFloor();
				step_ = Step.ENTRY;
				break;

			case Step.ENTRY:
				// Each unit starts the floor once its figure is loaded.
				foreach (var c in entry_.ToArray()) { if (c.Ready) { c.StartFloor(); entry_.Remove(c); } }
				if (entry_.Count > 0) { return; }
				foreach (var h in HeroList) { if (h.Active && !h.IsStartPos) { return; } }
				foreach (var e in EnemyList) { if (e.Active && !e.IsStartPos) { return; } }
				Playing = true;
				step_ = Step.BATTLE;
				break;

			case Step.BATTLE:
				SaveData.PlaySec += Time.deltaTime;
				FollowCamera();
				Party.ChangeAutoHero();
				Party.AutoHeroIcon();
				if (AllDead(HeroList))
				{
					Playing = false;
					api_defeat_ = new Web.ApiDefeat();
					step_ = Step.DEFEAT;
				}
				else if (AllDead(EnemyList))
				{
					foreach (var h in HeroList) { if (h.Active && !h.IsDead) { h.Victory(); } }
					time_ = 0;
					step_ = Step.VICTORY;
				}
				break;

			case Step.VICTORY:
				time_ += Time.deltaTime;
				foreach (var h in HeroList) { if (time_ < VICTORY_TIME && h.Active && !h.IsDead && !h.IsEndVictoryState) { return; } }
				Playing = false;
				step_ = Step.NEXT;
				break;

			case Step.NEXT:
				NextFloor();
				step_ = Step.FLOOR;
				break;

			case Step.DEFEAT:
				if (!api_defeat_.Done) { break; }
				Defeat(api_defeat_.Result);
				api_defeat_ = null;
				step_ = Step.FLOOR;
				break;
		}
	}

	/// <summary>The floor's enemies take their places and the party walks in.</summary>
	private static void StartFloor()
	{
		SpineManager.Camera = new Vector3(-540.0f, -384.0f, 0);
		Playing = false;
		entry_.Clear();
		int count = EnemyData.Count(CommonData.Floor);
		for (int i = 0; i < EnemyList.Length; i++)
		{
			if (i >= count) { continue; }
			var type = EnemyData.GetData(CommonData.Floor, i).Origin.EnemyType;
			EnemyList[i] = (int)type == CharacterEnemy.CLASS_ID_LICH ? new Lich()
				: (int)type == CharacterEnemy.CLASS_ID_DRAGON ? new Dragon()
				: (int)type == CharacterEnemy.CLASS_ID_GOLEM ? (CharacterEnemy)new Golem()
				: new CharacterEnemy();
			EnemyList[i].Create(i);
			entry_.Add(EnemyList[i]);
		}
		foreach (var h in HeroList) { if (h.Active) { entry_.Add(h); } }
		RequestFloors();
	}

	/// <summary>Up a floor: what this floor left is cleared and saved, fallen heroes may come back, an owl may come.</summary>
	private static void NextFloor()
	{
		ClearFloor();
		CommonData.Floor++;
		HeroData.ReturnFloor(CommonData.Floor);
		foreach (var h in HeroList) { if (h.Hero != null) { UnsentData.UpdateHero(h.Hero); } }
		UnsentData.ChangeFloor();
		Party.RefreshHero();
		Party.EntryAutoHero();
		if (GameCalc.IsOwlAppear()) { Owl = OwlObject.Create(); }
	}

	/// <summary>The server's answer to a wipe: the heroes' states, the floor to go on from, the floors ahead.</summary>
	private static void Defeat(Web.ApiDefeat.ResultData result)
	{
		ClearFloor();
		if (result.unit_list != null) { foreach (var u in result.unit_list) { HeroData.AddData(u); } }
		FloorData.AddDataList(result.floor_data);
		CommonData.Floor = result.floor;
		CommonData.DeadCount = 0;
		Party.RefreshHero();
		Party.EntryAutoHero();
	}

	/// <summary>
	/// Back to the first floor for the return bonus: the floor's units leave, the run's counters
	/// start again, and the server hears of the bonus and the floor with the unsent data.
	/// </summary>
	public static void Return1F()
	{
		int bonus = GameCalc.GetReturn1fBonus();
		CommonData.Money += bonus;
		UnsentData.DropMoney(bonus, CommonData.Floor);
		ClearFloor();
		Playing = false;
		CommonData.Floor = 1;
		CommonData.Kill = 0;
		CommonData.Escape = 0;
		CommonData.UseSkill = 0;
		CommonData.DeadCount = 0;
		SaveData.PlaySec = 0;
		HeroData.ReturnFloor(CommonData.Floor);
		UnsentData.ChangeFloor();
		Party.RefreshHero();
		Party.EntryAutoHero();
		step_ = Step.FLOOR;
	}

	/// <summary>The floor's figures, enemies and owl leave.</summary>
	private static void ClearFloor()
	{
		SpineManager.ChangeFloor();
		for (int i = 0; i < EnemyList.Length; i++) { EnemyList[i] = new CharacterEnemy(); }
		EnemyData.Clear();
		Owl = null;
	}

	/// <summary>Asks for the floors ahead once the next two are not known.</summary>
	private static void RequestFloors()
	{
		if (api_enemy_ != null)
		{
			if (!api_enemy_.Done) { return; }
			FloorData.AddDataList(api_enemy_.Result.floor_enemys);
			api_enemy_ = null;
		}
		if (FloorData.GetData(CommonData.Floor) == null || FloorData.GetData(CommonData.Floor + 2) == null)
		{
			api_enemy_ = new Web.ApiGetEnemyList(CommonData.Floor);
		}
	}

	private static bool AllDead(Character[] list)
	{
		bool any = false;
		foreach (var c in list)
		{
			if (!c.Active) { continue; }
			any = true;
			if (!c.IsDead) { return false; }
		}
		return any;
	}

	/// <summary>The view moves on with the front-most hero, never back.</summary>
	private static void FollowCamera()
	{
		float front = float.MinValue;
		foreach (var h in HeroList) { if (h.Active && h.Hp > 0 && !h.IsWithdrawal) { front = System.Math.Max(front, h.WorldPos.x); } }
		if (front > float.MinValue && -front < SpineManager.Camera.x) { SpineManager.Camera.x = -front; }
	}
}
