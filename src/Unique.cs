/// <summary>
/// Enemy drawn at UNIQUE_CHARA_SIZE that starts no battle-start motion and clears BATTLE_START on
/// its first frame there.
/// </summary>
public class Unique : CharacterEnemy 
{
    

    public Unique() : base (Config.UNIQUE_CHARA_SIZE)
    {
    }


    protected override void MotionBattleStart()
    {
        // 通常の動作をさせない
    }


    protected override bool UpdateBattleStart()
    {
        return true;
    }


}
