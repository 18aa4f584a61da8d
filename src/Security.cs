/// <summary>
/// Value holders for the player's figures and the master data. They hold the plain value.
/// </summary>
public struct SecurityInt
{
	public SecurityInt(int v) { Value = v; }
	public int Value { get; set; }
}

public struct SecurityLong
{
	public SecurityLong(long v) { Value = v; }
	public long Value { get; set; }
}

public struct SecurityUint
{
	public SecurityUint(uint v) { Value = v; }
	public uint Value { get; set; }
}

public struct SecurityFloat
{
	public SecurityFloat(float v) { Value = v; }
	public float Value { get; set; }
}
