/*
 * Shows damage and heal numbers using two circular doubly linked lists with sentinel heads: entry_
 * holds the numbers currently on screen and pool_ holds finished ones for reuse. Start and
 * StartHeal take a node from the pool, or allocate one, and append it to entry_. Disp draws every
 * node and moves finished ones back to the pool. Init must run before any other call.
 */
using UnityEngine;

/// <summary>
/// ダメージマネージャー
/// </summary>
public static class DamageManager
{
	// エントリー
	private static DamageNumber entry_;
	// 空き
	private static DamageNumber pool_;

	/// <summary>
	/// ダメージ開始
	/// </summary>
	/// <param name="chara"></param>
	/// <param name="damage"></param>
	public static void Start(Character chara, int damage)
	{
		DamageNumber work;
		// An empty pool is a sentinel that points to itself, so a new node is allocated only in
		// that case.
		if(pool_.Next != pool_) {
			work = pool_.Next;
			UnLink(work);
		}
		else {
			work = new DamageNumber();
		}

		Link(entry_, work);
		work.Start(chara, damage,false);
	}

	public static void StartHeal(Character chara, int healadd) {
		DamageNumber work;
		if(pool_.Next != pool_) {
			work = pool_.Next;
			UnLink(work);
		}
		else {
			work = new DamageNumber();
		}

		Link(entry_, work);
		work.Start(chara, healadd,true);
	}
	/// <summary>
	/// 表示
	/// </summary>
	public static void Disp()
	{
		var work = entry_.Next;
		while (work != entry_)
		{
			// next is read before the node can be moved, because UnLink clears the node's links.
			var next = work.Next;
			work.Disp();
			if (work.IsEnd)
			{
				UnLink(work);
				Link(pool_, work);
			}
			work = next;
		}
	}

	/// <summary>
	/// 開始処理
	/// </summary>
	public static void Init()
	{
		entry_ = new DamageNumber();
		entry_.Next = entry_.Prev = entry_;

		pool_ = new DamageNumber();
		pool_.Next = pool_.Prev = pool_;
	}

	/// <summary>
	/// 終了
	/// </summary>
	public static void OnDestroy()
	{
		while (entry_.Next != entry_)
		{
			entry_.Next.Destroy();
			UnLink(entry_.Next);
		}
		entry_.Prev = entry_.Next = null;
		entry_ = null;

		while (pool_.Next != pool_)
		{
			pool_.Next.Destroy();
			UnLink(pool_.Next);
		}
		pool_.Prev = pool_.Next = null;
		pool_ = null;
	}

	/// <summary>
	/// リンク
	/// </summary>
	/// <param name="root"></param>
	/// <param name="obj"></param>
	private static void Link(DamageNumber root, DamageNumber obj)
	{
		// Inserting before root places obj at the tail of the list. On an empty list, both of
		// root's links end up pointing at obj.
		obj.Prev = root.Prev;
		obj.Next = root;
		obj.Prev.Next = obj;
		obj.Next.Prev = obj;
	}

	/// <summary>
	/// アンリンク
	/// </summary>
	/// <param name="obj"></param>
	private static void UnLink(DamageNumber obj)
	{
		obj.Next.Prev = obj.Prev;
		obj.Prev.Next = obj.Next;
		obj.Prev = obj.Next = null;
	}
}
