public class Lich : Unique
{

    private string[] rich_attaches_ =
    {
        "WPI_SC_A", "WPI_SC_B"
    };
    public Lich()
    {
    }
 

    /// <summary>
    /// Ignores the weapon data and always attaches one of two fixed images, chosen by whether the
    /// enemy is a boss.
    /// </summary>
    protected override void AttachWeapon()
    {
        if (Enemy.Origin.IsBoss)
        {
            spine_.SetAttachment(rich_attaches_[1], rich_attaches_[1]);
        }
        else
        {
            spine_.SetAttachment(rich_attaches_[0], rich_attaches_[0]);
        }
    }
}
