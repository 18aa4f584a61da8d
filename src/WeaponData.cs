/*
 * Tracks the player's weapons in two static dictionaries: server_dic_, keyed by server id, for
 * weapons the server has confirmed, and local_dic_, keyed by a local id, for dropped weapons still
 * waiting for one. AddWeapon, UpdateDrop and Remove move entries between or out of these, GetList
 * and Count merge both, and GetData searches only server_dic_. Init must run before any of them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// 武器情報
/// </summary>
public class WeaponData
{
    private static Dictionary<Int32, WeaponData> server_dic_;
    private static Dictionary<Int32, WeaponData> local_dic_;

    public OriginWeapon Origin{get; private set;}
    public HeroData Hero{get; set;}
    /// <summary>
    /// A weapon with no server id yet is identified by its local id; for example, ServerId 0 and
    /// LocalId 4 give Id 4.
    /// </summary>
    public Int32 Id{ get{ return (ServerId != 0) ? ServerId : LocalId; }}
    public String Label{get; private set;}
    public Int32 ServerId { get; private set; }
    public Int32 LocalId { get; private set; }
	SecurityInt lv_ = new SecurityInt(0);  
	    public Int32 Lv { get{ return lv_.Value; } set{lv_.Value = value;}}
    public Int32 Power{ get{return GameCalc.WeaponPowerCalc(this);}}
    public String Name{get{ return Origin.Name;}}
    public Id.Atlas Icon{get{ return Origin.Icon;}}

    /// <summary>
    /// There are three paths. A drop goes into local_dic_ under local_id. Otherwise, an existing
    /// local entry with that local_id is moved to server_dic_. Otherwise, a new weapon is added
    /// under server_id. Dictionary.Add throws if the key is already in the target dictionary. The
    /// fields below are then set on whichever object was chosen.
    /// </summary>
    public static WeaponData AddWeapon(Int32 server_id, Int32 local_id, String label, Int32 level = 1, Boolean drop = false )
    {
        WeaponData ret;

        if (drop == true)
        {
            ret = new WeaponData();
            local_dic_.Add(local_id, ret);
        }
        else if (local_dic_.TryGetValue(local_id, out ret) == true)
        {
            server_dic_.Add(server_id, ret);
            local_dic_.Remove(local_id);
        }
        else
        {
            ret = new WeaponData();
            server_dic_.Add(server_id, ret);
        }

        ret.LocalId = local_id;
        ret.ServerId = server_id;
        ret.Label = label;
        ret.Lv = level;
        ret.Origin = OriginWeapon.GetData(label);

        return ret;
    }

    public static WeaponData AddWeapon(String label )
    {
                Int32 local_id = GetTempId();
        // A locally created weapon has server id 0 and level 1, and it sits in local_dic_ until
        // the server assigns an id.
        WeaponData ret = AddWeapon(0, local_id, label, 1,true );

        return ret;
    }
    public static WeaponData AddWeapon(Web.Api.ResultWeaponData result_weapon_data )
    {
        Int32 server_id = result_weapon_data.server_id;
        Int32 local_id = result_weapon_data.local_id;
        String label = result_weapon_data.label;
        Int32 level = result_weapon_data.lv;

        WeaponData ret = AddWeapon(server_id, local_id, label, level);

        return ret;
    }

	public static void UpdateDrop( Web.Api.ResultWeaponData result_weapon_data )
	{
        Int32 server_id = result_weapon_data.server_id;
        Int32 local_id = result_weapon_data.local_id;
		Int32 level = result_weapon_data.lv;

		WeaponData modify = null;

		// Scans the values rather than indexing local_dic_ by key. Since AddWeapon keys each entry
		// by its LocalId, this finds the same entry.
		foreach( KeyValuePair<Int32,WeaponData> data in local_dic_ )
		{
			if( data.Value.LocalId == local_id )
			{
				modify = data.Value;
				break;
			}
		}

		modify.Lv = level;
		modify.ServerId = server_id;
		bool exist = server_dic_.ContainsKey( server_id );
        // The weapon moves from local_dic_ to server_dic_ as the same object, so references held
        // elsewhere stay valid.
        server_dic_.Add(server_id, modify);
        local_dic_.Remove(local_id);
    }

	public static void UpdateWeapon( Web.Api.ResultWeaponData result_weapon_data )
	{
		Int32 server_id = result_weapon_data.server_id;
		String label = result_weapon_data.label;
		Int32 level = result_weapon_data.lv;
		

		WeaponData weapon;
		// Only confirmed weapons in server_dic_ are updated here; local drops go through
		// UpdateDrop.
		var ret = server_dic_.TryGetValue( server_id, out weapon );
		weapon.Label = label;
		weapon.Lv = level;
	}

    public static WeaponData CreateEnemyWeapon(OriginWeapon origin, Int32 level)
    {
        // Enemy weapons are not stored in either dictionary, so they never appear in GetList, and
        // their Id is 0.
        return new WeaponData(){ ServerId = 0, LocalId = 0, Label = origin.Label, Lv = level, Origin = origin };
    }

	
	public static WeaponData GetData( Int32 id )
	{
		WeaponData ret = null;

		// A local-only weapon is not found here even if id matches its local id, and the result is
		// then null.
		var result = server_dic_.TryGetValue( id , out ret );

		return ret;
	}

        /// <summary>
        /// 全てのリストです
        /// </summary>
        public static List<WeaponData> GetList()
        {
            return CreateList();
        }


        public static int Count()
        {
            return CreateList().Count;
        }

        private static List<WeaponData> CreateList()
        {
            List<WeaponData> ret = null;

            // Server weapons come first, then local ones. A new list is returned on every call, so
            // Count also builds one.
            if (server_dic_.Count > 0)
            {
                ret = new List<WeaponData>(server_dic_.Values);
            }

            if (local_dic_.Count > 0)
            {
                List<WeaponData> local_list = new List<WeaponData>(local_dic_.Values);
                if (ret == null)
                {
                    ret = local_list;
                }
                else
                {
                    ret.AddRange(local_list);
                }
            }

            if (ret == null)
            {
                ret = new List<WeaponData>();
            }

            return ret;
        }

        //--------------------------------------------------------------------------------
        //! データ削除.
        //!
        //! @param[in]	remove_weapon	削除する武器.
        //--------------------------------------------------------------------------------
        public static void Remove(WeaponData remove_weapon)
        {
            bool ret_server = false;
            bool ret_local = false;
            // A weapon with a positive server id is removed only from server_dic_; otherwise it is
            // removed from local_dic_ by its local id. Removing an absent key does nothing.
            if (remove_weapon.ServerId > 0)
            {
				ret_server = server_dic_.ContainsKey( remove_weapon.ServerId );
				server_dic_.Remove(remove_weapon.ServerId);
            }
            else
            {
				ret_local = local_dic_.ContainsKey( remove_weapon.LocalId);
				local_dic_.Remove(remove_weapon.LocalId);
            }
        }

        //----------------------------------------//
        //! 武器情報取得.
        //----------------------------------------//
        public static OriginWeapon GetOrigin(String label)
        {
            return OriginWeapon.GetData(label);
        }

        public void LevelUp(Int32 count )
        {
            Lv += count;
        }

        public static void Init()
        {
            server_dic_ = new Dictionary<int, WeaponData>();
            local_dic_ = new Dictionary<int, WeaponData>();
        }

        public static void OnDestroy()
        {
            if (server_dic_ != null)
            {
                server_dic_.Clear();
                server_dic_ = null;
            }
            if (local_dic_ != null)
            {
                local_dic_.Clear();
                local_dic_ = null;
            }
        }

        /// <summary>
        /// Returns one more than the largest LocalId among all weapons in either dictionary, or 1
        /// when none is positive. For example, local ids 2 and 5 plus a server weapon with local id
        /// 7 give 8.
        /// </summary>
        private static int GetTempId()
        {
            int server_max_id = 0;
            int local_max_id = 0;

            foreach (var data in local_dic_)
            {
                if (data.Value.LocalId > local_max_id)
                {
                    local_max_id = data.Value.LocalId;
                }
            }
            foreach (var data in server_dic_)
            {
                if (data.Value.LocalId > server_max_id)
                {
                    server_max_id = data.Value.LocalId;
                }
            }

            if ((local_max_id == 0) && (server_max_id == 0))
            {
                return 1;
            }
            if (local_max_id > server_max_id)
            {
                return local_max_id + 1;
            }
            else
            {
                return server_max_id + 1;
            }
        }

    }
