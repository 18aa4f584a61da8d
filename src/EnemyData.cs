/// <summary>
/// An enemy of a floor, as the floor's enemy list gives it.
/// </summary>
public class EnemyData : CharaData
{
	public OriginEnemy Origin { get; private set; }

	public override OriginChara OriginBase
	{
		get { return Origin; }
	}
}
