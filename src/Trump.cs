/*
 * Represents one owned trump. Its typeid indexes TrumpDef.all for name, descriptions, rarity and
 * skill data, while instance fields hold ownership, count, xp and skill power. Level and
 * next-level xp come from StaticData, using xp and the definition's mergeNeedClips. The price
 * getter computes its value from level, rarity and skill data. getTrumpChar scans the league's
 * characters for the one holding this uid, and getTrumpIndex finds its slot there.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

using Random = UnityEngine.Random;

public class Trump
{
    public enum SkillType
    {
        ACTIVE,
        PASSIVE,
    }
    
    public enum AOE
    {
        SELF_SINGLE,
        SELF_ALL,
        OPPONENT_SINGLE,
        OPPONENT_ALL,
    }

    public string typeid;				
    /// <summary>
    /// These getters look up TrumpDef.all on every access, so typeid must name an existing
    /// definition.
    /// </summary>
    public string name { get {return (TrumpDef.all[typeid] as TrumpDef).name;}}
    public string skillAddDesc {get {return (TrumpDef.all[typeid] as TrumpDef).skillAddDesc;}}
    public string desc { get {return (TrumpDef.all[typeid] as TrumpDef).desc;}}
    public int pricePara;				
    public Common.Rare rare {get {return (TrumpDef.all[typeid]as TrumpDef).rare;}}
    public string skillName {get {return def.skillName;}}
    public SkillType skillType {get {return def.skillType;}}
    public AOE aoe{get{return def.aoe;}}
    public bool isEquiped = false;	
    public int count = 0;				
    public string uid;					
    public string seq;
    public int xp = 0;				
    public float probability;		
    public int skillPower;			
    private int m_price;
    
    /// <summary>
    /// get always returns the computed getTrumpPrice(); the setter only stores m_price.
    /// </summary>
    public int price
    {
        set
        {
           m_price = value; 
        }
        get
        {
            return getTrumpPrice();
        }
    }


	/// <summary>
	/// Area multipliers for active skill prices, looked up by AOE name: single target 2, all
	/// targets 7.
	/// </summary>
	private static Dictionary<string, int> vc = new Dictionary<string, int>(){
		{"SELF_SINGLE", 2},
		{"SELF_ALL", 7},
		{"OPPONENT_SINGLE", 2},
		{"OPPONENT_ALL", 7}
	};

    
    public TrumpDef def {get{return TrumpDef.all[typeid] as TrumpDef;}}

	public int xplevel {
		get{
			return StaticData.getTrumpXpLvData(xp, def.mergeNeedClips).currentLv;	
		}
	}
    public int nextLevelXp
    {
        get
        {
            return StaticData.getTrumpXpLvData(xp, def.mergeNeedClips).thisLvMax;
        }
    }
	

		public override string ToString ()
		{
			return Utils.dumpObject(this);				
		}	
		
 		public string getIconName()
 		{
 			return getIconName(typeid);
 		}
 		public static string getIconName(string typeid)
 		{
 			// typeid must parse as an integer; e.g. 42 gives t_l_42.
 			return string.Format("t_l_{0:D1}", int.Parse(typeid));
 		} 		
 		
 		public Character getTrumpChar()
 		{
 			 foreach(Character cha in GameData.Instance.myLeague.readonlyCharacterList)
 			 { 			 	
 			 	foreach(string trumpuid in cha.trumpsUidList)
 			 	{ 			 	 	
 			 	 	if(trumpuid == uid)
 			 	 	{
 			 	 		return cha;
 			 	 	}
 			 	}
 			 }
 			 return null;
 		}
 		
 		public int getTrumpIndex()
 		{
 			Character cha = getTrumpChar();
 			if(cha == null) return -1;
 			// Only the first three slots of the holder's trumpsUidList are checked; -1 means no
 			// holder or not found in those slots.
 			for(int i =0; i < 3; i ++)
 			{
 				if(cha.trumpsUidList[i] != null && cha.trumpsUidList[i] == uid)
 				{
 					return i;
 				}
 			}
 			return -1;
 		}
         
         public int getTrumpPrice()
         {
             if(skillType == SkillType.PASSIVE)
             {
                // Passive price is level × 55 × rarity value, e.g. level 3 and rarity 2 give 330.
                return xplevel * 55 * (int)rare;
             }
             else
             { 
                int result = 0;               
                switch(aoe.ToString())
                {
                	case "SELF_SINGLE":
                		// Active price is (skillPower × level + 2000 / pricePara) × probability ×
                		// area multiplier, truncated to int, using the definition's pricePara and
                		// probability rather than this instance's fields. E.g. power 100, level 2,
                		// pricePara 20, probability 0.5, single target: (200 + 100) × 0.5 × 2 =
                		// 300.
                		result = (int)((skillPower * xplevel + 2000.0 / def.pricePara) * def.probability * vc["SELF_SINGLE"]);
                		break;
                	case "SELF_ALL":
                		result = (int)((skillPower * xplevel + 2000.0 / def.pricePara) * def.probability * vc["SELF_ALL"]);
                		break;
                	case "OPPONENT_SINGLE":
                		result = (int)((skillPower * xplevel + 2000.0 / def.pricePara) * def.probability * vc["OPPONENT_SINGLE"]);
                		break;
                	case "OPPONENT_ALL":
                		result = (int)((skillPower * xplevel + 2000.0 / def.pricePara) * def.probability * vc["OPPONENT_ALL"]);
                		break;
                	default:
                	    break;
                }
                 
                return result;
             }
         }
 	
	}
