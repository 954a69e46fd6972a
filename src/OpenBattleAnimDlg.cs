/*
 * Plays an opening battle intro. The black sprite fades out to reveal the localized text, then
 * darkens again after a short pause. After 2 seconds, LoadText hides this dialog, parses a bundled
 * JSON battle from staticData/OpenBattleAnim into the teams and records that BattleDlg takes, and
 * shows it. Closing BattleDlg resets timeScale to 1 and leaves through OnBtnBackClicked.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using System.Collections.Generic;

public class OpenBattleAnimDlg : DlgBase
{

    public UILabel startText;
    public UISprite blackSp;


    bool isFadeIn;
    int framesAfterFadeIn = 0;


    void Start()
    {
    
        startText.text = Localization.Localize("BattleDesc");
        isFadeIn = true;
        StartCoroutine("LoadText");
    }

    void Update()
    {
        if (isFadeIn)
        {
            // At 0.01 per frame, going from alpha 1 to 0 takes about 100 frames.
            blackSp.alpha -= 0.01f;
            if (blackSp.alpha <= 0)
            {
                isFadeIn = false;
            }
        }
        else
        {
            // before fade out
            framesAfterFadeIn++;
            // Waits 15 frames after the fade ends, then darkens by 0.03 per frame.
            if (framesAfterFadeIn>=15)
            {
                blackSp.alpha += 0.03f;   
            }     
        }
      
    }

    IEnumerator LoadText()
    {
        yield return new WaitForSeconds(2);
        hideByActive();
        TextAsset asset = Resources.Load("staticData/OpenBattleAnim", typeof(TextAsset)) as TextAsset;
        Hashtable t = MiniJsonExtensions.hashtableFromJson(asset.text);
        Hashtable result = t["result"] as Hashtable;
        Hashtable openAnimHash = ParseOpenBattleDef(result);
        BattleDlg dlg = DlgManager.instance.showBattleDlg(openAnimHash);
        dlg.onClose = delegate()
        {
            Time.timeScale = 1;
            OnBtnBackClicked();
        };
    }

    /// <summary>
    /// Reads result["m"], a map from character uid to team ("t"), type ("tid"), position ("pos")
    /// and stats ("data"). It also reads result["r"], which holds "win" and a list of turns, each
    /// turn being a list of actions. It returns a Hashtable with isWin, myTeam, enemyTeam and
    /// records.
    /// </summary>
    Hashtable ParseOpenBattleDef(Hashtable result)
    {
        Hashtable m = result["m"] as Hashtable;
        List<Character> myTeam = new List<Character>();

     
        // Eight null slots let characters be placed by position index; any slot without a
        // character stays null.
        for (int i = 0; i < 8; ++i)
        {
            myTeam.Add(null);
        }
     
        List<Character> enemyTeam = new List<Character>();
        for (int i = 0; i < 8; ++i)
        {
            enemyTeam.Add(null);
        }
  
        if (m != null)
        {
            foreach (DictionaryEntry entry in m)
            {
                string cuid = entry.Key as string;
                Hashtable mm = entry.Value as Hashtable;
                // JSON numbers arrive as double and are cast to int. Team 1 goes to myTeam, and
                // every other value goes to the enemy team.
                int team = (int)(double)mm["t"];
                if (team == 1)
                {
                    ParseOpenBattleCharacter(cuid, mm, myTeam);
                }
                else
                {
                    ParseOpenBattleCharacter(cuid, mm, enemyTeam);
                }
            }
        }
        
        Hashtable r = result["r"] as Hashtable;
        bool isWin = (bool)r["win"];
        ArrayList turns = r["turns"] as ArrayList;
        List<BattleRecord> records = new List<BattleRecord>();
        for (int i = 0; i < turns.Count; i++)
        {
            ArrayList actionResultList = turns[i] as ArrayList;
            foreach (Hashtable parseAction in actionResultList)
            {
                string currentCUID = parseAction["a"] as string;
                string type = parseAction["t"] as string;
                ArrayList resultList = parseAction["v"] as ArrayList;

                int skillTypeid = 0;
                // A skill id is parsed only for "skill" actions; all other types pass 0.
                if (type == "skill")
                {
                    skillTypeid = int.Parse(parseAction["s"].ToString());
                }
                // Turn numbers passed on are 1-based, so i = 0 is sent as turn 1.
                BattleCommand.parseRounds(myTeam, enemyTeam, currentCUID, skillTypeid, type, resultList, records, i + 1, 10);
            }
        }

        Hashtable data = new Hashtable();
        data["isWin"] = isWin;
        data["myTeam"] = myTeam;
        data["enemyTeam"] = enemyTeam;
        data["records"] = records;

        return data;
    }

    void ParseOpenBattleCharacter(string cuid, Hashtable mm, List<Character> team)
    {
        Character c = new Character();
        Hashtable data = mm["data"] as Hashtable;

        // Current stats start at the max values from the data table.
        c.currentDef = (int)(double)data["maxDef"];
        c.currentSp = (int)(double)data["maxSp"];
        c.currentHp = (int)(double)data["maxHp"];
        c.currentAtk = (int)(double)data["maxAtk"];

        c.uid = cuid;
        c.typeid = mm["tid"] as string;
        // Positions are 1-based: pos 1 fills index 0, and a pos outside 1 to 8 throws
        // ArgumentOutOfRangeException.
        int p = (int)(double)mm["pos"] - 1;
        team[p] = c;
    }
}
