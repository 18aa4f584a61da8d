/*
 * Base class for character records, holding shared fields and two helpers that subclasses call
 * while parsing a bytes table. SetName consumes one block of four localized strings and keeps the
 * one matching CommonData.Language. RGBStrToColor turns a six-digit hex string into an opaque
 * Color.
 */
using UnityEngine;

using System;
using System.Text;

/// <summary>
/// キャラクター情報
/// </summary>
public class OriginChara
{
	public Id.Prefab[] Prefabs;

    public String Label { get; protected set; }
    public String Name { get; protected set; }

    public String Text { get; protected set; }
	
	SecurityInt rank_ = new SecurityInt(0);
			public Int32 Rank{ get{ return rank_.Value; } protected set{rank_.Value = value;}}
    public ID.JOB_TYPE Job { get; protected set; }
    public String Skill { get; protected set; }
	public OriginSkill OriginSkill{ get; protected set; }
    public Int32 Element { get; protected set; }
	public OriginElement OriginElement{ get; protected set; }
    public Int32 Weak { get; protected set; }
    
     SecurityInt hp_base_ = new SecurityInt(0);
    public Int32 HpBase { get{ return hp_base_.Value; }  protected set{ hp_base_.Value = value ; }}
    SecurityInt atk_base_ = new SecurityInt(0);
    public Int32 AtkBase { get{ return atk_base_.Value; } protected set{atk_base_.Value = value;} }
    
    public Color Color { get; protected set; }
    public Color Color2 { get; protected set; }
	

    protected void SetName(Garrimex.BinaryReader reader)
    {
		// All four strings are always read, so the reader ends past the block whatever the
		// language. Japanese keeps the first, Chinese and ChineseSimplified the third,
		// ChineseTraditional the fourth, and every other language the second.
		switch (CommonData.Language)
		{
			case SystemLanguage.Japanese:
				Name = reader.GetString();
				reader.GetString();
				reader.GetString();
				reader.GetString();

				break;
			case SystemLanguage.ChineseSimplified:
			case SystemLanguage.Chinese:
				reader.GetString();
				reader.GetString();
				Name = reader.GetString();
				reader.GetString();
				break;
			case SystemLanguage.ChineseTraditional:
                reader.GetString();
				reader.GetString();
				reader.GetString();
				Name = reader.GetString();
                break;

			default:
                reader.GetString();
                Name = reader.GetString();
				reader.GetString();
				reader.GetString();
                break;
		}
    }

        protected static Color RGBStrToColor( String str )
        {
            Color ret = new Color();

			// Adds the hash prefix and a full alpha byte, so "FF8000" is parsed as "#FF8000FF", an
			// opaque orange.
			String str_argb = "#"+str+"FF";
			ColorUtility.TryParseHtmlString( str_argb, out ret );


            return ret;
        }

			

}
