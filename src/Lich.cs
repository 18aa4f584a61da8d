/// <summary>
/// Unique enemy whose weapon attachment depends only on boss status: bosses use the second entry of
/// lich_attaches_, others the first.
/// </summary>
public class Lich : Unique
{

    private string[] lich_attaches_ =
    {
        "WPI_SC_A", "WPI_SC_B"
    };
    public Lich()
    {
    }
 

    protected override void AttachWeapon()
    {
        if (Enemy.Origin.IsBoss)
        {
            spine_.SetAttachment(lich_attaches_[1], lich_attaches_[1]);
        }
        else
        {
            spine_.SetAttachment(lich_attaches_[0], lich_attaches_[0]);
        }
    }
}
