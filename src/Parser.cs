/*
 * Turns decoded server responses (Hashtables and ArrayLists whose numbers arrive as double) into
 * model objects. parseLeague is the entry point. It reads result.player, fills scalar fields,
 * rebuilds trump clips, characters and the team, then applies login and summon timers and pushes
 * server time and daily window state into ServerTime and singleton windows. Character and equip
 * parsing resolve uids against GameData's myLeague.equipHashtable, so that league and its equips
 * must already exist. Remaining-second values become realtime deadlines through parseLeftTime, and
 * the other methods build enemy leagues, forge recipes and store goods from static definition
 * tables.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Parser
{

    /// <summary>
    /// Mutates and returns the passed league. Numbers are unboxed as (int)(double), so a missing
    /// required key throws NullReferenceException and a non-double value throws
    /// InvalidCastException.
    /// </summary>
    public static League parseLeague(Hashtable t, League league)
    {



        Hashtable result = t["result"] as Hashtable;
        Hashtable player = result["player"] as Hashtable;


        //player
        league.uid = player["uid"] as string; 
        // zid arrives as a number and is stored as its integer text, for example 3.0 becomes "3".
        league.zid =   ((int)(double)player["zid"]).ToString();
        // Any clan value other than GODS maps to DEVILS.
        league.clan = ((int)(double)player["clan"]) == (int)Common.Clan.GODS ? Common.Clan.GODS : Common.Clan.DEVILS;
        league.cash = (int)(double)player["cash"];
        league.coins = (int)(double)player["coin"];
        league.energy = (int)(double)player["energy"];
        league.forgePotion = (int)(double)player["forgePotion"];
        league.hpPotion = (int)(double)player["hpPotion"];
        league.leagueAtk = (int)(double)player["leagueAtk"];
        league.leagueAtkLv = (int)(double)player["leagueAtkLv"];
        league.leagueDef = (int)(double)player["leagueDef"];
        league.leagueDefLv = (int)(double)player["leagueDefLv"];
        league.leagueHp = (int)(double)player["leagueHp"];
        league.leagueHpLv = (int)(double)player["leagueHpLv"];
        league.leagueSp = (int)(double)player["leagueSp"];
        league.leagueSpLv = (int)(double)player["leagueSpLv"];
        league.leagueXp = (int)(double)player["leagueXp"];
        league.leagueXpLv = (int)(double)player["leagueXpLv"];
        league.maxEnergy = (int)(double)player["maxEnergy"];
        league.maxRage = (int)(double)player["maxRage"];
        league.practicePotion = (int)(double)player["practicePotion"];
        league.rage = (int)(double)player["rage"];
        league.skillUpCostAtk = (int)(double)player["skillUpCostAtk"];
        league.skillUpCostDef = (int)(double)player["skillUpCostDef"];
        league.skillUpCostHp = (int)(double)player["skillUpCostHp"];
        league.skillUpCostSp = (int)(double)player["skillUpCostSp"];
        league.teamMax = (int)(double)player["teamMax"];
        league.xpPotion = (int)(double)player["xpPotion"];
        // rank is parsed from its text, so it works when sent as a string or as a whole-number
        // double such as 12, which prints as "12".
        league.ranking = int.Parse(player["rank"].ToString());
        league.reputation = (int)(double)player["reputation"];
        // These optional keys keep the league's previous value when absent.
        if (player["purplechests"] != null)
            league.mysteryBox = (int)(double)player["purplechests"];
        if (player["secretkey"] != null)
            league.mysteryKey = (int)(double)player["secretkey"];

        //trumpClips
        league.trumpClipHashtable.Clear();
        // Clips are rebuilt from scratch after the Clear above, so types missing from the response
        // disappear.
        Hashtable trumpclips = player["trumpclips"] as Hashtable;
        if (trumpclips != null)
        {
            foreach (DictionaryEntry de in trumpclips)
            {
                TrumpClip clip = parseTrumpClip(de);
                league.trumpClipHashtable.Add(clip.typeid, clip);
            }
        }


        //characters and equips,  here characters will build their own seq,trumpList,equips
        league.allCharacters.Clear();
        // Replaced by a new object even when equipclips is absent, leaving every count at its
        // default.
        league.equipClips = parseEquipClips(player["equipclips"] as Hashtable);
        // chars is required; a null list makes the foreach throw.
        ArrayList chars = player["chars"] as ArrayList;
        foreach (Hashtable t1 in chars)
        {
            Character temp = parseCharacter(t1);
            // Hashtable.Add throws if two characters share a uid.
            league.allCharacters.Add(temp.uid,temp);
        }


        //team
        Hashtable team = player["team"] as Hashtable;
        // Must run after allCharacters is filled, because team slots look characters up by uid.
        parseTeamFromHashtable(team, league);


        //logininfo
        Hashtable logininfo = player["logininfo"] as Hashtable;
        if (logininfo != null)
        {
            // Once logininfo is present, these keys are all required.
            league.liDailyChallengeCount = (int)(double)logininfo["cc"];
            league.liLoginDailyCounter = (int)(double)logininfo["lc"];
            league.liContiniousPrayCounter = (int)(double)logininfo["praycount"];
            // A remaining time of 0 becomes the -1 "nothing pending" value.
            league.liNextRageRealtime = parseLeftTime((int)(double)logininfo["rageleft"]);
            league.liNextEnergyRealtime = parseLeftTime((int)(double)logininfo["energyleft"]);

            // Both values are Unix times: the server's current moment and today's midnight, which
            // together initialize ServerTime.
            DateTime serverUTCTime = Utils.FromUnixTime((double)logininfo["now"]);
            DateTime serverTodayMidnightUTCTime = Utils.FromUnixTime((double)logininfo["today"]);
            ServerTime.init(serverUTCTime, serverTodayMidnightUTCTime);
            Debug.Log("ServerUTCTime=" + serverUTCTime);
            Debug.Log("Server E+8 Time=" + ServerTime.getServerNow());


            ArrayList peachArray = logininfo["peach"] as ArrayList;
            // peach[0] is numeric, while peach[1] is compared as text against "1" to produce the
            // flag.
            Singleton<PeachTimeWindow>.Instance.init((int)(double)peachArray[0], (peachArray[1]).ToString() == "1");
            Singleton<PrayTimeWindow>.Instance.init((int)(double)logininfo["prayedtoday"] == 1 ? true : false);

        }


        //SummonInfo
        Hashtable summoninfo = player["summoninfo"] as Hashtable;
        if (summoninfo != null)
        {
            // Each summon timer changes only when its key is sent; otherwise the previous deadline
            // stays.
            if (summoninfo["a"] != null)
            {
                league.siNextSummonARealtime = parseLeftTime((int)(double)summoninfo["a"]);
            }
            if (summoninfo["b"] != null)
            {
                league.siNextSummonBRealtime = parseLeftTime((int)(double)summoninfo["b"]);
            }
            if (summoninfo["c"] != null)
            {
                league.siNextSummonCRealtime = parseLeftTime((int)(double)summoninfo["c"]);
            }
        }

        return league;
    }

    /// <summary>
    /// Converts seconds left into an absolute realtimeSinceStartup deadline, using 0 as the -1
    /// sentinel. For example, 120 left at realtime 35.5 gives 155.5.
    /// </summary>
    private static float parseLeftTime(int left)
    {
        float f;
        if (left == 0)
        {
            f = -1;
        }
        else
        {
            f = Time.realtimeSinceStartup + left;
        }
        return f;
    }

    /// <summary>
    /// Always resets team to exactly 8 null slots first, so a null table leaves an empty team. Keys
    /// "1" to "8" map to indexes 0 to 7 (key "3" goes to team[2]), and a key outside that range
    /// throws. Each value's first element is the character uid, and a uid not in allCharacters
    /// leaves the slot null.
    /// </summary>
    public static void parseTeamFromHashtable(Hashtable team, League league)
    {

        league.team.Clear();
        while (league.team.Count < 8)
        {
            league.team.Add(null);		//给team[8]初始化
        }
        if (team == null)
        {
            return;
        }

        foreach (DictionaryEntry de in team)
        {
            int pos = int.Parse(de.Key as string) - 1;
            ArrayList value = de.Value as ArrayList;
            string charUid = value[0] as string;
            league.team[pos] = league.allCharacters[charUid] as Character;
        }

        // Logs the slots in order, with "_" for an empty slot.
        string s = string.Empty;
        foreach (Character c in league.team)
        {
            s += c == null ? "_," : c.uid + ",";
        }
        Debug.Log("TEAM:" + s);
    }

    /// <summary>
    /// Builds a new Trump. uid, seq, typeid, xp and count are required, while power is optional and
    /// defaults to 0.
    /// </summary>
    public static Trump parseTrump(Hashtable t)
    {
        return new Trump
        {
            uid = t["uid"].ToString(),
            seq = t["seq"].ToString(),
            typeid = t["typeid"].ToString(),
            xp = (int)(double)t["xp"],
            count = (int)(double)t["count"],
            skillPower = t["power"] == null ? 0 : (int)(double)t["power"],
        };
    }

    /// <summary>
    /// Update overload: refreshes only xp, count and power, leaving the identity fields as they
    /// were.
    /// </summary>
    public static void parseTrump(Hashtable t, Trump oldTrump)
    {
        oldTrump.xp = (int)(double)t["xp"];
        oldTrump.count = (int)(double)t["count"];
        oldTrump.skillPower = t["power"] == null ? 0 : (int)(double)t["power"];
    }

    /// <summary>
    /// The entry key is the trump typeid and the value is the numeric clip count.
    /// </summary>
    public static TrumpClip parseTrumpClip(DictionaryEntry de)
    {
        TrumpClip tc = new TrumpClip();
        tc.typeid = de.Key as string;
        tc.clips = (int)(double)de.Value;
        return tc;
    }

    /// <summary>
    /// Reuses the Equip already stored under this uid in myLeague.equipHashtable, so existing
    /// references see the update; otherwise it creates one. level maps to forgeLv, base to power,
    /// and the numeric use to the Equip.Use enum.
    /// </summary>
    public static Equip parseEquip(Hashtable t)
    {
        string uid = t["uid"].ToString();
        Equip equip =null;
        // The null check on myLeague lets this run before any league exists.
        if (Singleton<GameData>.Instance.myLeague != null && Singleton<GameData>.Instance.myLeague.equipHashtable[uid] as Equip != null)
        {
            equip = Singleton<GameData>.Instance.myLeague.equipHashtable[uid] as Equip;
        }
        if (equip == null)
        {
            equip = new Equip();
        }
       
        equip.uid = t["uid"].ToString();
        equip.seq = t["seq"].ToString();
        equip.typeid = t["typeid"].ToString();
        equip.forgeLv = (int)(double)t["level"];
        equip.power = (int)(double)t["base"];
        equip.use = (Equip.Use)(int)(double)t["use"];

        return equip;
    }

    /// <summary>
    /// Counts under keys "1" to "4" go to e1 to e4, and other keys are ignored. typeid ends as
    /// whichever key was enumerated last, and a null table gives all defaults.
    /// </summary>
    public static EquipClips parseEquipClips(Hashtable t)
    {
        EquipClips ec = new EquipClips();
        if (t != null)
            foreach (DictionaryEntry de in t)
            {
                int count = int.Parse(de.Value.ToString());
                ec.typeid = de.Key as string;				//typeid指明类型
                switch (ec.typeid)
                {
                    case "1":
                        ec.e1 = count;
                        break;
                    case "2":
                        ec.e2 = count;
                        break;
                    case "3":
                        ec.e3 = count;
                        break;
                    case "4":
                        ec.e4 = count;
                        break;
                }
            }
        return ec;
    }

    /// <summary>
    /// Builds a new Character. The pra* stats are optional and trumps is optional, but equips is
    /// required. Each equip uid is resolved through myLeague.equipHashtable; unknown uids are
    /// skipped, and a later equip of the same use overwrites an earlier one.
    /// </summary>
    public static Character parseCharacter(Hashtable t)
    {
        Character chara = new Character();

        chara.uid = t["uid"] as string;
        chara.typeid = t["typeid"] as string;
        // Concatenating with an empty string turns a numeric or string seq into text, and a
        // missing seq into "".
        chara.seq = string.Empty + t["seq"];	
        chara.mind = (float)(double)t["mind"];
        chara.xp = (int)(double)t["xp"];
        chara.currentHp = (int)(double)t["hp"];
        chara.currentSp = (int)(double)t["sp"];
        chara.currentAtk = (int)(double)t["atk"];
        chara.currentDef = (int)(double)t["def"];
        if (t["praHp"] != null) chara.curPraHp = (int)(double)t["praHp"];
        if (t["praSp"] != null) chara.curPraSp = (int)(double)t["praSp"];
        if (t["praAtk"] != null) chara.curPraAtk = (int)(double)t["praAtk"];
        if (t["praDef"] != null) chara.curPraDef = (int)(double)t["praDef"];

        if (t["trumps"] != null)
        {//trump
            Hashtable ha = t["trumps"] as Hashtable;
            // When trumps is absent, trumpsUidList is left as the Character was created.
            while (chara.trumpsUidList.Count < 3)
            {
                chara.trumpsUidList.Add(null);
            }
            if (ha != null)
            {
                foreach (DictionaryEntry trump in ha)
                {
                    // Slot keys are 1-based, so key "2" fills index 1; a key above 3 throws.
                    int i = int.Parse(trump.Key as string) - 1;
                    string trumpUid = trump.Value as string;

                    chara.trumpsUidList[i] = trumpUid;
                }
            }
        }



        ArrayList equips = t["equips"] as ArrayList;
        foreach (string uid in equips)
        {
            if (uid == null) continue;
            Equip e = Singleton<GameData>.Instance.myLeague.equipHashtable[uid] as Equip;
            if (e == null) continue;

            switch (e.use)
            {
                case Equip.Use.AMULET:	//饰品
                    chara.equipAmuletUid = e.uid;
                    break;
                case Equip.Use.ARMOR:	//防具
                    chara.equipArmorUid = e.uid;
                    break;
                case Equip.Use.WEAPON:	//武器
                    chara.equipWeaponUid = e.uid;
                    break;
            }
        }
        return chara;
    }

    /// <summary>
    /// Update overload that keeps uid. Equip slots are cleared and rebuilt only when equips is
    /// sent. Trumps are always reset to three nulls and refilled, so an absent trumps table clears
    /// them all.
    /// </summary>
    public static void parseCharacter(Hashtable t, Character oldCharater)
    {
        oldCharater.typeid = t["typeid"] as string;
        oldCharater.seq = string.Empty + t["seq"];
        oldCharater.mind = (float)(double)t["mind"];
        oldCharater.xp = (int)(double)t["xp"];
        oldCharater.currentHp = (int)(double)t["hp"];
        oldCharater.currentSp = (int)(double)t["sp"];
        oldCharater.currentAtk = (int)(double)t["atk"];
        oldCharater.currentDef = (int)(double)t["def"];


        if (t["praHp"] != null) oldCharater.curPraHp = (int)(double)t["praHp"];
        if (t["praSp"] != null) oldCharater.curPraSp = (int)(double)t["praSp"];
        if (t["praAtk"] != null) oldCharater.curPraAtk = (int)(double)t["praAtk"];
        if (t["praDef"] != null) oldCharater.curPraDef = (int)(double)t["praDef"];

        if (t["equips"] != null)
        {
            ArrayList equips = t["equips"] as ArrayList;
            // Cleared first so an equip the server no longer lists does not stay attached.
            oldCharater.equipAmuletUid = null;
            oldCharater.equipArmorUid = null;
            oldCharater.equipWeaponUid = null;
            foreach (string uid in equips)
            {
                Equip e = Singleton<GameData>.Instance.myLeague.equipHashtable[uid] as Equip;
                if (e == null) continue;
                switch (e.use)
                {
                    case Equip.Use.AMULET:
                        // Stores the loop's uid, which is the same string the equip was looked up
                        // by.
                        oldCharater.equipAmuletUid = uid;
                        break;
                    case Equip.Use.ARMOR:
                        oldCharater.equipArmorUid = uid;
                        break;
                    case Equip.Use.WEAPON:
                        oldCharater.equipWeaponUid = uid;
                        break;
                }
            }

        }


        oldCharater.trumpsUidList.Clear();
        while (oldCharater.trumpsUidList.Count < 3)
        {
            oldCharater.trumpsUidList.Add(null);
        }
        Hashtable ha = t["trumps"] as Hashtable;
        if (ha != null)
        {
            foreach (DictionaryEntry trump in ha)
            {
                int i = int.Parse(trump.Key as string) - 1;
                string trumpUid = trump.Value as string;

                oldCharater.trumpsUidList[i] = trumpUid;
            }
            // Debug log of the three trump slots, with empty slots showing as blank.
            string s = string.Empty;
            foreach (string uid in oldCharater.trumpsUidList)
            {
                s = s + uid + ",";
            }
            Debug.Log(s);
        }
    }

    /// <summary>
    /// Two formats, chosen by uid. A uid containing "npc" carries each char slot as a code string,
    /// a localized name, and a level taken from the first char, so char1 must be present. Any other
    /// uid carries arrays, a URL-decoded name, and optional xplv, reputation and rank. A missing
    /// charN leaves that slot null.
    /// </summary>
    public static EnemyLeague parseEnemyLeague(Hashtable t)
    {
        EnemyLeague el = new EnemyLeague();
        el.uid = t["uid"] as string;
        if (el.uid.Contains("npc"))
        {
            el.enemyChar[0] = parseEnemyChar(t["char1"] as string);
            el.enemyChar[1] = parseEnemyChar(t["char2"] as string);
            el.enemyChar[2] = parseEnemyChar(t["char3"] as string);
            el.enemyChar[3] = parseEnemyChar(t["char4"] as string);
            el.enemyChar[4] = parseEnemyChar(t["char5"] as string);
            el.enemyChar[5] = parseEnemyChar(t["char6"] as string);
            el.enemyChar[6] = parseEnemyChar(t["char7"] as string);
            el.enemyChar[7] = parseEnemyChar(t["char8"] as string);
            el.name = Localization.Localize("npcName");
            el.ranking = (int)(double)t["rank"];
            el.xplv =   el.enemyChar[0].lv;
        }
        else
        {
            el.enemyChar[0] = parseEnemyChar(t["char1"] as ArrayList);
            el.enemyChar[1] = parseEnemyChar(t["char2"] as ArrayList);
            el.enemyChar[2] = parseEnemyChar(t["char3"] as ArrayList);
            el.enemyChar[3] = parseEnemyChar(t["char4"] as ArrayList);
            el.enemyChar[4] = parseEnemyChar(t["char5"] as ArrayList);
            el.enemyChar[5] = parseEnemyChar(t["char6"] as ArrayList);
            el.enemyChar[6] = parseEnemyChar(t["char7"] as ArrayList);
            el.enemyChar[7] = parseEnemyChar(t["char8"] as ArrayList);
            el.name = Utils.unicodeUrlDecode(t["name"] as string);

            if (t["xplv"] != null)
            {
                el.xplv = (int)(double)t["xplv"];
            }
            if (t["reputation"] != null)
            {
                el.reputation = (int)(double)t["reputation"];
            }
            if (t["rank"] != null)
            {
                el.ranking = (int)(double)t["rank"];
            }
        }
        return el;
    }



    /// <summary>
    /// Array form is [uid, typeid] or [uid, typeid, level]; with no third element the level is 1.
    /// </summary>
    private static EnemyChar parseEnemyChar(ArrayList al)
    {
        if (al == null)
        {
            return null;
        }
        EnemyChar ec = new EnemyChar();
        ec.uid = al[0] as string;
        ec.typeid = al[1] as string;
        if (al.Count <= 2)
        {
            ec.lv = 1;
        }
        else
        {
            ec.lv = (int)(double)(al[2]);
        }
        return ec;
    }

    /// <summary>
    /// The level comes from the code after skipping zeros from index 1; "x0075" skips two zeros at
    /// index 1 and 2, and Remove(0,3) leaves "75". Levels 70 to 99 pick a random rare A CharDef and
    /// other positive levels a random rare B, so repeated calls can give different typeids; level 0
    /// or below leaves typeid unset.
    /// </summary>
    private static EnemyChar parseEnemyChar(string str)
    {
        if (str == null)
        {
            return null;
        }
        EnemyChar ec = new EnemyChar();
        ec.uid = str;
        for (int j = 1; j < ec.uid.Length; j++)
        {
            char c = ec.uid[j];
            if (c.ToString() != "0")
            {
                ec.lv = int.Parse(ec.uid.Remove(0, j));
                break;
            }
        }
        List<CharDef> cdl = new List<CharDef>();
        foreach (CharDef x in CharDef.all.Values)
        {
            cdl.Add(x);
        }
        if (ec.lv > 69 && ec.lv < 100)
        {
            List<CharDef> l = cdl.FindAll(fitCharDefA);
            int ran = UnityEngine.Random.Range(0, l.Count);
            ec.typeid = l[ran].typeid;
        }
        else if (ec.lv > 0)
        {
            List<CharDef> l = cdl.FindAll(fitCharDefB);
            int ran = UnityEngine.Random.Range(0, l.Count);
            ec.typeid = l[ran].typeid;
        }
        return ec;
    }


    /// <summary>
    /// Match predicate for FindAll, selecting rare A definitions.
    /// </summary>
    public static bool fitCharDefA(CharDef c)
    {
        return c.rare == Common.Rare.A;
    }

    /// <summary>
    /// Match predicate for FindAll, selecting rare B definitions.
    /// </summary>
    public static bool fitCharDefB(CharDef c)
    {
        return c.rare == Common.Rare.B;
    }


    /// <summary>
    /// Builds a forge recipe from the target EquipDef's carpenterDef, returning null with an error
    /// log when the definition lookup gives null. Crystal entries under "mat" fill mat3 then mat4,
    /// and the first two "weapon" ids fill mat1 and mat2. The counts then select forgeType.
    /// </summary>
    public static CarpenterDynamicData parseCarpenterDynamicData(string uid, string targetEquipID)
    {
        EquipDef targetEquipDef = EquipDef.all[targetEquipID] as EquipDef;
        if (targetEquipDef == null)
        {
            Debug.LogError("Error targetEquipID");
            return null;
        }
        Hashtable ht_carpenterDef = targetEquipDef.carpenterDef;
        CarpenterDynamicData dForge = new CarpenterDynamicData();
        dForge.cp = new CarpenterData();
        dForge.cp.uid = uid;
        dForge.cp.targetEquipTypeid = targetEquipID;

        Hashtable ht_mats = ht_carpenterDef["mat"] as Hashtable;

        int TotalNumOfCrystalMat = 0;

        if (ht_mats != null)
        {
            // Hashtable order is not defined, so which crystal lands in mat3 versus mat4 follows
            // enumeration order; a third entry is only logged.
            foreach (DictionaryEntry de in ht_mats)
            {
                TotalNumOfCrystalMat++;
                if (TotalNumOfCrystalMat == 1)
                {
                    dForge.cp.mat3_crystalTypeid = de.Key as string;
                    dForge.cp.mat3_crystalCount = int.Parse(de.Value.ToString());

                }
                else if (TotalNumOfCrystalMat == 2)
                {
                    dForge.cp.mat4_crystalTypeid = de.Key as string;
                    dForge.cp.mat4_crystalCount = int.Parse(de.Value.ToString());

                }
                else
                {
                    Debug.LogError("too many mats");
                }
            }
        }

        ArrayList al_equipMats = ht_carpenterDef["weapon"] as ArrayList;
        // The full list length is kept for the forgeType choice, even beyond the two ids stored.
        int TotalEquipMat = al_equipMats != null ? al_equipMats.Count : 0;
        if (al_equipMats != null)
        {
            if (al_equipMats.Count >= 1)
            {
                dForge.cp.mat1_equipTypeid = string.Empty + (int)(double)(al_equipMats[0] as Hashtable)["id"];
            }
            if (al_equipMats.Count >= 2)
            {
                dForge.cp.mat2_equipTypeid = string.Empty + (int)(double)(al_equipMats[1] as Hashtable)["id"];
            }
        }

        // Two crystals are checked before the one-and-one case and win regardless of equip count.
        // Any other mix is logged and leaves forgeType at its default, but the object is still
        // returned.
        if (TotalNumOfCrystalMat == 1 && TotalEquipMat == 2)
        {
            dForge.cp.forgeType = CarpenterData.ForgeType.TwoEquipMat_OneCrystal;
        }
        else if (TotalNumOfCrystalMat == 2)
        {
            dForge.cp.forgeType = CarpenterData.ForgeType.TwoCrystal;
        }
        else if (TotalNumOfCrystalMat == 1 && TotalEquipMat == 1)
        {
            dForge.cp.forgeType = CarpenterData.ForgeType.OneEquipMat_OneCrystal;
        }
        else
        {
            Debug.LogError("error forgeType");
        }

        return dForge;

    }

    /// <summary>
    /// The numeric id picks the branch: 1 takes all text from StoreGoodsDef, 2 and 3 use EquipDef,
    /// 4 to 6 use TrumpDef plus a localized Clip suffix, and 7 to 10 build a crystal bag name from
    /// EquipClips. Price, type and useCash always come from StoreGoodsDef, and any other id returns
    /// null.
    /// </summary>
    public static StoreGoods parseStoreGoods(string uid, Hashtable h)
    {
        int goodsID = (int)(double)h["id"];

        StoreGoods goods = new StoreGoods();
        goods.id = goodsID;
        goods.uid = uid;
        switch (goodsID)
        {
            case 1:
                goods.typeid = h["typeid"] as string;
                goods.name = (StoreGoodsDef.all[goods.id] as StoreGoodsDef).name;
                goods.desc = (StoreGoodsDef.all[goods.id] as StoreGoodsDef).desc;
                goods.price = (StoreGoodsDef.all[goods.id] as StoreGoodsDef).price;
                goods.type = (StoreGoodsDef.all[goods.id] as StoreGoodsDef).type;
                goods.useCash = (StoreGoodsDef.all[goods.id] as StoreGoodsDef).useCash;
                
                return goods;
            case 2:
            case 3:
                // typeid arrives numeric and is turned into integer text, for example 12.0 becomes
                // "12", before it is used as a definition key.
                goods.typeid = ((int)(double)(h["typeid"])).ToString();
                goods.name = (EquipDef.all[goods.typeid] as EquipDef).name;
                goods.desc = (EquipDef.all[goods.typeid] as EquipDef).desc;
                goods.price = (StoreGoodsDef.all[goodsID] as StoreGoodsDef).price;
                goods.type = (StoreGoodsDef.all[goods.id] as StoreGoodsDef).type;
                goods.useCash = (StoreGoodsDef.all[goods.id] as StoreGoodsDef).useCash;
                return goods;
            case 4:
            case 5:
            case 6:
                goods.typeid = ((int)(double)(h["typeid"])).ToString();
                if (goodsID == 6)
                {
                    goods.name = (TrumpDef.all[goods.typeid] as TrumpDef).name + Localization.Localize("Clip");
                }
                else
                {
                    // Ids 4 and 5 append "*3" to the name, while id 6 does not.
                    goods.name = (TrumpDef.all[goods.typeid] as TrumpDef).name + Localization.Localize("Clip") + "*3";
                }
                goods.desc = (TrumpDef.all[goods.typeid] as TrumpDef).desc;
                goods.price = (StoreGoodsDef.all[goodsID] as StoreGoodsDef).price;
                goods.type = (StoreGoodsDef.all[goods.id] as StoreGoodsDef).type;
                goods.useCash = (StoreGoodsDef.all[goods.id] as StoreGoodsDef).useCash;
                return goods;
            case 7:
            case 8:
            case 9:
            case 10:
                goods.typeid = ((int)(double)(h["typeid"])).ToString();
                if (goodsID == 7)
                {
                    goods.name = EquipClips.e1_name + Localization.Localize("CrystalBag");
                }
                if (goodsID == 8)
                {
                    goods.name = EquipClips.e2_name + Localization.Localize("CrystalBag");
                }
                if (goodsID == 9)
                {
                    goods.name = EquipClips.e3_name + Localization.Localize("CrystalBag");
                }
                if (goodsID == 10)
                {
                    goods.name = EquipClips.e4_name + Localization.Localize("CrystalBag");
                }
                goods.desc = (StoreGoodsDef.all[goodsID] as StoreGoodsDef).desc;
                goods.price = (StoreGoodsDef.all[goodsID] as StoreGoodsDef).price;
                goods.type = (StoreGoodsDef.all[goods.id] as StoreGoodsDef).type;
                goods.useCash = (StoreGoodsDef.all[goods.id] as StoreGoodsDef).useCash;
                return goods;
            default:
                return null;
        }
    }




}
