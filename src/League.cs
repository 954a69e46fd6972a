/*
 * Holds the player's league state as filled by Parser.parseLeague: resources, league skill stats,
 * owned characters, trumps, equips, clip counts and the team slots. The readonly list properties
 * build a fresh list on each call and, as they go, reset every item's isEquiped flag from the
 * current team. Characters are flagged by membership in team, and trumps and equips by whether
 * some team member references their uid. Clip counts live per typeid in trumpClipHashtable and are
 * created on first set or add, so team and character fields should be current before reading the
 * equipped flags.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class League
{
    public string uid;
    public string zid;
    public int cash;
    public int coins;
    public int energy;
    public int forgePotion;
    public int hpPotion;
    public int lastEnergyRecharge;
    public int lastRageRecharge;
    public int leagueAtk;
    public int leagueAtkLv;
    public int leagueDef;
    public int leagueDefLv;
    public int leagueHp;
    public int leagueHpLv;
    public int leagueSp;
    public int leagueSpLv;
    public int leagueXp;
    public int leagueXpLv;
    public int maxEnergy;
    public int maxRage;
    public int points;
    public int practicePotion;
    public int rage;
    public int ranking;
    public int reputation;
    public int skillUpCostAtk;
    public int skillUpCostDef;
    public int skillUpCostHp;
    public int skillUpCostSp;
    public int teamMax;
    public int xpPotion;
    public int mysteryBox;
    public int mysteryKey;
    public bool isFirstPvp;
    public Common.Clan clan;

    /// <summary>
    /// Login counters start at 0 and are overwritten by parseLeague only when the server sends
    /// logininfo.
    /// </summary>
    public int liLoginDailyCounter = 0;
    public int liContiniousPrayCounter = 0;
    public int liDailyChallengeCount = 0;
    public DateTime liLastPrayTime;
    public DateTime liLastLoginTime;

    /// <summary>
    /// Absolute Time.realtimeSinceStartup deadlines for the next energy and rage tick; -1 means no
    /// countdown is pending. For example, 30 seconds left at realtime 100 gives 130.
    /// </summary>
    public float liNextEnergyRealtime = -1;
    public float liNextRageRealtime = -1;

    /// <summary>
    /// Summon deadlines in realtime seconds, -1 when none is pending; parseLeague updates each one
    /// only if its key is present.
    /// </summary>
    public float siNextSummonARealtime = -1;
    public float siNextSummonBRealtime = -1;
    public float siNextSummonCRealtime = -1;

    /// <summary>
    /// Keyed by the trump typeid string, with TrumpClip values; parseLeague clears and refills it.
    /// </summary>
    public Hashtable trumpClipHashtable = new Hashtable();

    public EquipClips equipClips = new EquipClips();

    public List<EnemyLeague> enemyLeagues = new List<EnemyLeague>();



    //队员位置0-7 并不是按照从1-8 ，。。char.seq范围是1-8.所以。。不要问我为什么是0-7
    public List<Character> team = new List<Character>();
    /// <summary>
    /// Keyed by character uid; parseLeague uses Hashtable.Add, so a duplicate uid in one response
    /// throws.
    /// </summary>
    public Hashtable allCharacters = new Hashtable();
    public Hashtable trumpHashtable = new Hashtable();	//key为trumpUid

    /// <summary>
    /// parseEquip and parseCharacter read this table to reuse Equip objects and to resolve equip
    /// uids, so it must be filled before characters are parsed.
    /// </summary>
    public Hashtable equipHashtable = new Hashtable();	//key为equipUid

    /// <summary>
    /// Returns every owned character, marking isEquiped when the same object sits in a team slot;
    /// order follows hashtable enumeration and is not defined.
    /// </summary>
    public List<Character> readonlyCharacterList
    {
        get
        {
            List<Character> l = new List<Character>();
            foreach (Character x in allCharacters.Values)
            {
                if (team.Contains(x))
                {
                    x.isEquiped = true;
                }
                else
                {
                    x.isEquiped = false;
                }
                l.Add(x);
            }

            return l;
        }
    }

    /// <summary>
    /// Same pattern for trumps: a trump counts as equipped when any team member's trumpsUidList
    /// holds its uid.
    /// </summary>
    public List<Trump> readonlyTrumpList
    {
        get
        {
            List<Trump> l = new List<Trump>();
            foreach (Trump x in trumpHashtable.Values)
            {
                // The in-use uid list is rebuilt on every pass of the loop.
                if (getUsingTrumpUidList().Contains(x.uid))
                {
                    x.isEquiped = true;
                }
                else
                {
                    x.isEquiped = false;
                }
                l.Add(x);
            }

            return l;
        }
    }

    /// <summary>
    /// Equips are flagged when a team member's weapon, amulet or armor uid matches.
    /// </summary>
    public List<Equip> readonlyEquipList
    {
        get
        {
            List<Equip> l = new List<Equip>();
            foreach (Equip x in equipHashtable.Values)
            {
                if (getUsingEquipUidList().Contains(x.uid))
                {
                    x.isEquiped = true;
                }
                else
                {
                    x.isEquiped = false;
                }
                l.Add(x);
            }

            return l;
        }
    }

    /// <summary>
    /// A plain snapshot of the clip entries, with no flags set.
    /// </summary>
    public List<TrumpClip> readonlyTrumpClipList
    {
        get
        {
            List<TrumpClip> l = new List<TrumpClip>();
            foreach (TrumpClip x in trumpClipHashtable.Values)
            {
                l.Add(x);
            }
            return l;
        }
    }

    /// <summary>
    /// An unknown typeid yields 0, because the Hashtable indexer returns null for a missing key.
    /// </summary>
    public int getTrumpClipCount(string typeID)
    {
        TrumpClip trumpClip = trumpClipHashtable[typeID] as TrumpClip;
        if (trumpClip != null)
        {
            return trumpClip.clips;
        }
        return 0;
    }

    /// <summary>
    /// Overwrites the count, or creates the entry with that count when the typeid is new.
    /// </summary>
    public void setTrumpClipCount(string typeID, int count)
    {
        TrumpClip trumpClip = trumpClipHashtable[typeID] as TrumpClip;
        if (trumpClip != null)
        {
            trumpClip.clips = count;
        }
        else
        {
            trumpClip = new TrumpClip();
            trumpClipHashtable.Add(typeID, trumpClip);
            trumpClip.typeid = typeID;
            trumpClip.clips = count;
        }
    }

    /// <summary>
    /// Adds to an existing count or starts a new entry at addCount. For example, adding 3 to a
    /// missing type gives 3, and adding 2 more gives 5.
    /// </summary>
    public void addTrumpClipCount(string typeID, int addCount)
    {
        TrumpClip trumpClip = trumpClipHashtable[typeID] as TrumpClip;
        if (trumpClip != null)
        {
            trumpClip.clips += addCount;
        }
        else
        {
            trumpClip = new TrumpClip();
            trumpClipHashtable.Add(typeID, trumpClip);
            trumpClip.typeid = typeID;
            trumpClip.clips = addCount;
        }
    }


    /// <summary>
    /// Collects the equip uids held by team members, skipping empty slots and null fields;
    /// duplicates are kept.
    /// </summary>
    public List<string> getUsingEquipUidList()
    {
        List<string> l = new List<string>();

        foreach (Character ch in team)
        {
            if (ch == null)
            {
                continue;
            }
            if (ch.equipWeaponUid != null)
            {
                l.Add(ch.equipWeaponUid);
            }
            if (ch.equipAmuletUid != null)
            {
                l.Add(ch.equipAmuletUid);
            }
            if (ch.equipArmorUid != null)
            {
                l.Add(ch.equipArmorUid);
            }
        }


        return l;
    }
    /// <summary>
    /// Flattens the trump uids of all non-null team members, skipping null entries in each trump
    /// list.
    /// </summary>
    public List<string> getUsingTrumpUidList()
    {
        List<string> l = new List<string>();

        foreach (Character ch in team)
        {
            if (ch == null)
            {
                continue;
            }
            foreach (string s in ch.trumpsUidList)
            {
                if (s == null) continue;
                l.Add(s);
            }
        }
        return l;
    }


    /// <summary>
    /// Accepts only the exact lowercase keys hp, atk, def and sp, and returns that level as text;
    /// any other key returns null.
    /// </summary>
    public string getLeagueSkillLv(string type)
    {
        switch (type)
        {
            case "hp":
                return leagueHpLv.ToString();
            case "atk":
                return leagueAtkLv.ToString();
            case "def":
                return leagueDefLv.ToString();
            case "sp":
                return leagueSpLv.ToString();
            default: return null;
        }
    }

    /// <summary>
    /// A multi-line, tab-separated debug dump of resources, potions and league stats.
    /// </summary>
    public override string ToString()
    {
        return "\t\tenergy:" + energy + " \t\trage:" + rage + " \t\tcoins:" + coins + " \t\tcash:" + cash +
                           "\n \t\txpPotion:" + xpPotion + " \t\tforgePotion:" + forgePotion + " \t\tpracticePotion:" + practicePotion + " \t\thpPotion:" + hpPotion +
                           "\n \t\tleagueHpLv:" + leagueHpLv + " \t\tleagueAtkLv:" + leagueAtkLv + " \t\tleagueDefLv:" + leagueDefLv + " \t\tleagueSpLv:" + leagueSpLv +
                           "\n \t\tleagueHp:" + leagueHp + " \t\tleagueAtk:" + leagueAtk + " \t\tleagueDef:" + leagueDef + " \t\tleagueSp:" + leagueSp +
                           "\n \t\tleagueXp:" + leagueXp + " \t\tleagueXpLv:" + leagueXpLv;
    }
}
