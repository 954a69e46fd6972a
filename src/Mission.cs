/*
 * Holds one mission's star count, win and challenge counters, lock flag and a time value, next to
 * its MissionDef.
 */
using System;
using UnityEngine;

public class Mission
{

    public int se;
    public int ep;
    public MissionDef def;

    public int stars;
    public int totalWinCount;
    public int totalChallengeCount;
    public int todayChallengeCount;
    public DateTime t;

    public bool isLock;

    public string name
    {
        get
        {

            // A missing def yields an empty name instead of throwing.
            if (def == null)
            {
                return string.Empty;
            }
            return def.name;
        }
    }
}
