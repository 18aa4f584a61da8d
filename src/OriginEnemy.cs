/*
 * Builds enemy records from two bytes tables: first a prefab grid keyed by enemy type and weapon
 * type, then the enemy list, whose entries are linked to their type, skill and element records.
 * Each enemy gets the grid row for its type as Prefabs. The enemy type, weapon type, skill and
 * element tables must be loaded first, because their counts and lookups are used here.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

/// <summary>
/// 敵情報
/// </summary>
public class OriginEnemy : OriginChara
{
	public ID.ENEMY_TYPE EnemyType;
    static Dictionary<String, Int32> dic_;
    static OriginEnemy[] list_;

    public Boolean IsBoss { get; private set; }
	public String Drop { get; private set; }
	public String DropBoss { get; private set; }

	SecurityFloat guard_rating_ = new SecurityFloat(0);
    public float GuardRating { get { return guard_rating_.Value; } private set{guard_rating_.Value = value;} }
	SecurityFloat skill_rating_ = new SecurityFloat(0);
    public float SkillRating { get { return skill_rating_.Value; } private set{skill_rating_.Value = value;} }
	SecurityInt exp_rating_ = new SecurityInt(0);
		public Int32 ExpRating{ get{ return exp_rating_.Value; } private set{exp_rating_.Value = value;}}
    public OriginEnemyType OriginType { get; private set; }


    public static OriginEnemy GetData(Int32 id)
    {
        return list_[id];
    }
    public static OriginEnemy GetData(String label)
    {
        if( dic_.ContainsKey( label ) == false )
        {
            return null;
        }
        return list_[dic_[label]];
    }

    public static Int32 Count
    {
        get { return list_.Length; }
    }

    public static Int32 GetId(String label)
    {
        if( dic_.ContainsKey( label ) == false )
        {
            return -1;
        }
        return dic_[label];
    }

    public static void Init()
    {
                Garrimex.BinaryReader spine_reader = Loader.Bytes.Load(Id.Bytes.DATMONSTERSPINE);

        // ヘッダ情報.
        spine_reader.Pos = OriginData.BYTES_HEADER;
        int spine_max = spine_reader.GetInt();

                // The grid is OriginEnemyType.Count rows by OriginWeaponType.Count columns. Slots
                // with no spine record keep the enum's default value, and a type or weapon index
                // outside these counts throws.
                Id.Prefab[][] enemyPrefabs = new Id.Prefab[OriginEnemyType.Count][];
                for( int i = 0; i < OriginEnemyType.Count; i++ )
                {
			enemyPrefabs[i] = new Id.Prefab[OriginWeaponType.Count];
                }
                for (int i = 0; i < spine_max; ++i)
                {
                    Id.Prefab prefabId = (Id.Prefab)spine_reader.GetInt();
                    Int32 enemyType = spine_reader.GetInt();
					Int32 weaponType = spine_reader.GetInt();

			// Each spine record is prefab, enemy type, weapon type in that order. For example, a
			// record (p, 2, 1) puts p at row 2, column 1.
			enemyPrefabs[enemyType][weaponType] = prefabId;
		}

        Garrimex.BinaryReader reader = Loader.Bytes.Load(Id.Bytes.CHRENEMYLIST);

        // ヘッダ情報.
        reader.Pos = OriginData.BYTES_HEADER;
		int num = reader.GetInt();

        list_ = new OriginEnemy[num];
        dic_ = new Dictionary<String, Int32>();

		for (int i = 0; i < num; ++i)
		{
			OriginEnemy data = new OriginEnemy();

            data.Label = reader.GetString();

            // Consumes the four localized name strings after the label, keeping the one for the
            // current language.
            data.SetName(reader);

            data.Text = reader.GetString();
			data.Rank = reader.GetInt();
			data.IsBoss = reader.GetInt() == 1;
			// Ratings are stored as integer percentages, so 150 becomes 1.5 and 25 becomes 0.25.
			data.GuardRating = reader.GetInt() * 0.01f;
			data.SkillRating = reader.GetInt() * 0.01f;

			// Job is not in the record, so every enemy is given WARRIOR.
			data.Job = ID.JOB_TYPE.WARRIOR;

					data.EnemyType = (ID.ENEMY_TYPE)reader.GetInt();
					data.OriginType = OriginEnemyType.GetData( (Int32)data.EnemyType );

					data.Skill = reader.GetString();
					data.OriginSkill = global::OriginSkill.GetData( data.Skill );

					data.Element = reader.GetInt();
					// Resolved by position in the element table, so an out-of-range element id
					// throws here rather than returning null. The skill lookup above is by label
					// and yields null when the label is missing.
					data.OriginElement = global::OriginElement.GetData( data.Element );


					data.Weak = reader.GetInt();
			data.Drop = reader.GetString();
			data.DropBoss = reader.GetString();
			data.ExpRating = reader.GetInt();
			data.HpBase = reader.GetInt();
			data.AtkBase = reader.GetInt();
			data.Color = RGBStrToColor(reader.GetString());
			data.Color2 = RGBStrToColor(reader.GetString());

					// All enemies of one type share the same row array, so writing into one
					// enemy's Prefabs changes it for the others.
					data.Prefabs = enemyPrefabs[(Int32)data.EnemyType];

			list_[i] = data;

			if (dic_.ContainsKey(data.Label) == false)
			{
				dic_.Add(data.Label, i);
			}
        }
    }

    public static void OnDestroy()
    {
        list_ = null;
        if (dic_ != null)
        {
            dic_.Clear();
            dic_ = null;
        }
    }
}
