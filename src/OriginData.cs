/// <summary>
/// Holds the header size shared by all bytes readers and drives loading and release of every Origin
/// table. Init runs the loaders in a fixed order that later loaders depend on, and OnDestroy
/// releases them in the same order.
/// </summary>
public class OriginData
{
    /// <summary>
    /// Number of bytes each table loader skips before reading its record count.
    /// </summary>
    public const int BYTES_HEADER = 8;

    public static void Init()
    {
        OriginIcon.Init();
        OriginElement.Init();
        OriginSkillEffect.Init();
        OriginSkill.Init();
        OriginItem.Init();
        OriginDropClass.Init();
        OriginDropItem.Init();
        OriginWeaponType.Init();
        OriginWeapon.Init();
        OriginEnemyType.Init();
        // OriginEnemy.Init sizes its prefab table from the OriginEnemyType and OriginWeaponType
        // counts and resolves skills by label and elements by id, so those four tables must
        // already be loaded before this call.
        OriginEnemy.Init();
        OriginHeroClass.Init();
        OriginHero.Init();
        OriginQuest.Init();
        OriginSysText.Init();
        OriginBgBattle.Init();
        OriginBattleStageEffect.Init();
        OriginSe.Init();
        OriginBgm.Init();
        OriginInformation.Init();
        OriginShop.Init();
        OriginShopTab.Init();
        OriginInitial.Init();
        OriginMotion.Init();
        OriginEvent.Init();
	}

    public static void OnDestroy()
    {
        OriginIcon.OnDestroy();
        OriginElement.OnDestroy();
        OriginSkillEffect.OnDestroy();
        OriginSkill.OnDestroy();
        OriginItem.OnDestroy();
        OriginDropClass.OnDestroy();
        OriginDropItem.OnDestroy();
        OriginWeaponType.OnDestroy();
        OriginWeapon.OnDestroy();
        OriginEnemyType.OnDestroy();
        OriginEnemy.OnDestroy();
        OriginHeroClass.OnDestroy();
        OriginHero.OnDestroy();
        OriginQuest.OnDestroy();
        OriginSysText.OnDestroy();
        OriginBgBattle.OnDestroy();
        OriginBattleStageEffect.OnDestroy();
        OriginSe.OnDestroy();
        OriginBgm.OnDestroy();
        OriginInformation.OnDestroy();
        OriginShop.OnDestroy();
        OriginShopTab.OnDestroy();
        OriginInitial.OnDestroy();
        OriginMotion.OnDestroy();
        OriginEvent.OnDestroy();
	}

        public static void ChangeLanguage()
        {
		}
}
