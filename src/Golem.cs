/// <summary>
/// Unique enemy with no behaviour beyond Unique's defaults.
/// </summary>
public class Golem : Unique
{
    
   
    public Golem()
    {
    }

    
}
