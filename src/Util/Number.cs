namespace Util
{
	public static class Number
	{
		/// <summary>value held between min and max.</summary>
		public static long LimitLong(long value, long min, long max)
		{
			return value < min ? min : value > max ? max : value;
		}
	}
}
