namespace QuestEffect
{
	/// <summary>
	/// A quest's reward: Value is what completing it gives.
	/// </summary>
	public abstract class Base
	{
		public int Value { get; protected set; }

		public virtual void SetActive()
		{
		}
	}

	public static class System
	{
		/// <summary>Every quest type rewards its count.</summary>
		public static Base Create(ID.QUEST_TYPE type, int param, int count)
		{
			return new BraveTeam(count);
		}
	}
}
