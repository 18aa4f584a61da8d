/*
 * Holds the summon list sent by the server: entries not yet summoned, each with its hero record,
 * its price source and an icon spine created when it is added. A shared timer is restarted from
 * the server's update value on every AddData, and UpdateTime reads its seconds. Remove, Clear and
 * OnDestroy destroy the icon spines of the entries they drop.
 */
using System;
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// 召喚リスト情報.
/// </summary>
public class SummonListData
{
    private static List<SummonListData> list_;
    private static Dictionary<String, SummonListData> dic_;

    private static Timer update_time_;

    public OriginHero Origin{get; private set;}
    public Int32 Id{get; private set;}
		public String Label{get; private set;}
		public Boolean UseSmileCoin{ get; private set;}
		public Boolean Summoned{ get; private set; }
    /// <summary>
    /// Uses the hero's Charge when the entry is paid with smile coin, and its Cost otherwise.
    /// </summary>
    public int Price{ get{ if( UseSmileCoin == true){ return Origin.Charge; } return Origin.Cost;}}
    public String Name{get{ return Origin.Name;}}
    public static int UpdateTime{ get{ return update_time_.Second;}}
    public SpineController IconSpine{ get; private set; }

    public static void AddData(Web.Api.ResultSummonData result )
    {
        if(result.list != null)
        {
            foreach(var data in result.list)
            {
                Boolean summoned = data.summoned == 1;

                // Summoned entries and labels already listed are skipped, so repeated AddData
                // calls neither duplicate entries nor refresh existing ones.
                if (summoned == false && dic_.ContainsKey(data.label) == false)
                {
                    var init = new SummonListData();
                    init.Origin = OriginHero.GetData( data.label);
                    init.Id = data.id;
                    init.Label = data.label;
                        init.UseSmileCoin = data.sx_coin == 1;
						init.Summoned = summoned;
												
						HeroData heroData = HeroData.CreateDummy( init.Origin );
						init.IconSpine = SpineController.Create( init.Origin, Garrimex.Layer.ICON, heroData, ID.MOTION.IDLE );
										
										
                    dic_.Add(data.label, init);
                    list_.Add(init);
                }
            }
        }

        // Runs even when result.list is null, so the timer restarts on every call.
        update_time_.Begin(result.update);
    }

    public static SummonListData GetData( String label )
    {
        SummonListData ret = null;
        dic_.TryGetValue(label, out ret);
        return ret;
    }

    public static List<SummonListData> GetList()
    {
        // Returns the stored list itself, not a copy. Entries should be dropped through Remove so
        // the spine is destroyed and dic_ stays in step.
        return list_;
    }

    public static Int32 Count()
    {
        return list_.Count;
    }

    public static void Remove(SummonListData data)
    {
            data.IconSpine.Destroy();
        data.IconSpine = null;
        list_.Remove(data);
        dic_.Remove(data.Label);
    }

    public static void Clear()
    {
        if (list_ != null)
        {
                foreach(var data in list_)
                {
                    data.IconSpine.Destroy();
                }
            list_.Clear();
        }

        if( dic_ != null )
        {
            dic_.Clear();
        }
    }

    public static void Init()
    {
        dic_ = new Dictionary<String, SummonListData>();
        list_ = new List<SummonListData>();
    }

    public static void OnDestroy()
    {
        // Clear destroys every spine first, and then both collections are released.
        Clear();
        if (dic_ != null)
        {
            dic_ = null;
        }
        if (list_ != null)
        {
            list_ = null;
        }
    }
}
