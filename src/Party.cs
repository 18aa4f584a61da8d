/// <summary>
/// パーティです
/// </summary>
public static class Party
{
	// 指定の英雄を指定の場所に配置します
	public static void In(HeroData unit, int index)
	{
		// ロード時のデータを再設定
		SaveData.PartyId[index] = unit.Id;
		unit.PartyIndex = index;
		InGame.HeroList[unit.PartyIndex].Create(unit.Id);
	}

	// 指定の英雄を撤退OPモードにする
	public static void StartWithdrawal(HeroData unit)
	{
		InGame.HeroList[unit.PartyIndex].Withdrawal();
	}

	// 脱出フラグを返す
	public static bool IsWithdrawal(HeroData unit)
	{
		return InGame.HeroList[unit.PartyIndex].IsWithdrawal;
	}

	// 指定の英雄を指定の位置から外す
	public static void Out(HeroData unit)
	{
		InGame.HeroList[unit.PartyIndex].Delete();
		// ロード時のデータをクリア
		SaveData.PartyId[unit.PartyIndex] = 0;
		unit.PartyIndex = -1;
		unit.IconSpine.SetMotion(ID.MOTION.IDLE, true, 0);
	}

	// 配置している人数を返す
	public static int Count
	{
		get
		{
			int count = 0;
			foreach (var id in SaveData.PartyId)
			{
				// An id of 0 marks an empty slot, so ids are expected to be positive.
				if (id > 0)
				{
					count++;
				}
			}
			return count;
		}
	}

	// 指定位置に配置しているかを返す
	public static bool CheckActive(int index)
	{
		return (SaveData.PartyId[index] > 0);
	}

	/// <summary>
	/// パーティを読み込みます
	/// </summary>
	public static void LoadHero()
	{
        for (int i = 0; i < SaveData.PartyId.Length; ++i)
        {
			if (SaveData.PartyId[i] != 0)
            {
				int data_id = SaveData.PartyId[i];
				HeroData unit_data = HeroData.GetData(data_id);
                // 脱走していない？
                if (unit_data.EscapeFloor == 0)
				{
                    // ロード時のデータを再設定
                    SaveData.PartyId[i] = unit_data.Id;
                    unit_data.PartyIndex = i;
                    InGame.HeroList[unit_data.PartyIndex].Create(unit_data.Id);

                    unit_data.IconSpine.SetMotion(ID.MOTION.WALK, true, 0);
                        // 死亡モーションの場合生きていることに
                    if (unit_data.Hp <= 0)
                    {
                        unit_data.InitDeadProcess();
                    }
                }
                else
                {
                    SaveData.PartyId[i] = 0;
                    unit_data.IconSpine.SetMotion(ID.MOTION.IDLE, true, 0);
                }
            }
        }
	}
	/// <summary>
	/// パーティーを更新します
	/// </summary>
	public static void RefreshHero()
	{
		// 不足している箇所を調べて補充する
		EntryAutoHero();
		foreach (var unit in InGame.HeroList)
		{
			if (!unit.Ready || unit.Hero.EscapeFloor <= 0)
			{
				continue;
			}

			HeroData entry_unit = GetReadyHero();
			if (entry_unit == null)
			{
				// When no free hero is left, the remaining escaped heroes stay in their slots.
				break;
			}

			int index = unit.Hero.PartyIndex;
			Out(unit.Hero);
			In(entry_unit, index);
		}
	}

	public static void EntryAutoHero()
	{
		for (int i = 0; i < SaveData.PartyId.Length; i++)
		{
			if (CheckActive(i) == true)
			{
				continue;
			}

			HeroData entry_unit = GetReadyHero();
			if (entry_unit == null)
			{
				break;
			}

			In(entry_unit, i);
		}
	}

	public static void ChangeAutoHero()
	{
		foreach (CharacterHero unit in InGame.HeroList)
		{
			// 戦闘状態判定
			if (!unit.Ready || unit.Playing || unit.Hero.EscapeFloor <= 0 || !unit.IsDead)
			{
				continue;
			}

			HeroData entry_unit = GetReadyHero();
			if (entry_unit == null)
			{
				break;
			}

			int index = unit.Hero.PartyIndex;
			Out(unit.Hero);
			In(entry_unit, index);
		}
	}

	public static void AutoHeroIcon()
	{
		foreach (var unit in InGame.HeroList)
		{
			if (!unit.Ready)
			{
				continue;
			}
			// 脱走した場合の待機モーション
			if (unit.IsDead && unit.Hero.EscapeFloor > 0 && unit.Hero.IconSpine.MotionId == ID.MOTION.WALK)
			{
				unit.Hero.IconSpine.SetMotion(ID.MOTION.IDLE, true, 0);
			}
			// 地上待機状態且つ脱走していない、歩きモーションに
			else if (unit.IsStartPos && unit.Hero.EscapeFloor == 0 && unit.Hero.IconSpine.MotionId == ID.MOTION.IDLE)
			{
				unit.Hero.IconSpine.SetMotion(ID.MOTION.WALK, true, 0);
			}
		}
	}

	/// <summary>
	/// 配置していない英雄を返します
	/// </summary>
	/// <returns></returns>
	private static HeroData GetReadyHero()
	{
		foreach (HeroData hero in HeroData.GetList())
		{
			// Returns the first hero in list order who is not in a slot, is alive and has not
			// escaped; it returns null when there is none.
			if ((hero.PartyIndex == -1) && (hero.IsDead == false) && (hero.EscapeFloor == 0))
			{
				return hero;
			}
		}
		return null;
	}
}
