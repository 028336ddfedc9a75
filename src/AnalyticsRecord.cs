/*
 * Tracks one player's kills, deaths, kill streaks and life lengths. Lives are stored as a list of
 * start timestamps, and each life is the gap between two neighbouring entries. OnDeath and
 * OnRoundFinish end the current life and start the next one. AddLifeSpan keeps an index to the
 * start of the longest finished life, so LongestLife needs no scan.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AnalyticsRecord
{
    public int Kills { get; set; }
    public int Deaths { get; set; }
    public int HighestKillStreak { get; set; }
    public int CurrentKillStreak { get; set; }

    /// <summary>
    /// With no deaths the ratio is just the kill count, which avoids dividing by zero: 6 kills and
    /// 0 deaths give 6, while 6 kills and 4 deaths give 1.5.
    /// </summary>
    public float KDR { get { return Deaths == 0 ? Kills : (float)Kills / (float)Deaths; } }

    public DateTime LifeStart { get; set; }
    public TimeSpan LongestLife
    {
        get
        {
            // The ongoing life runs from the last recorded start to now, and it can be longer than
            // any finished life.
            TimeSpan currLife = DateTime.Now - LifeStarts[LifeStarts.Count - 1];
            TimeSpan longestLife = LifeStarts.Count < 2 ? TimeSpan.Zero : LifeStarts[longestLifeStartIndex + 1] - LifeStarts[longestLifeStartIndex];
            return currLife > longestLife ? currLife : longestLife;
        }
    }

    List<DateTime> LifeStarts;
    int longestLifeStartIndex;

    public AnalyticsRecord()
    {
        OnReset();
    }

    public void OnReset()
    {
        Kills = 0;
        Deaths = 0;
        HighestKillStreak = 0;
        CurrentKillStreak = 0;
        longestLifeStartIndex = 0;
        LifeStarts = new List<DateTime>();
        LifeStarts.Add(DateTime.Now);
    }

    public void OnKill()
    {
        ++Kills;
        ++CurrentKillStreak;
        HighestKillStreak = Math.Max(CurrentKillStreak, HighestKillStreak);
    }

    public void OnDeath()
    {
        ++Deaths;
        CurrentKillStreak = 0;
        AddLifeSpan();
    }

    void AddLifeSpan()
    {
        LifeStarts.Add(DateTime.Now);
        // A second entry means the first life has just ended, so that life is the longest by
        // default.
        if(LifeStarts.Count == 2)
        {
            longestLifeStartIndex = 0;
        }
        else 
        {
            // For starts at 0 s, 10 s and 40 s, the new life is 30 s and the stored one is 10 s,
            // so the index moves to 1.
            TimeSpan currLife = LifeStarts[LifeStarts.Count - 1] - LifeStarts[LifeStarts.Count - 2];
            TimeSpan longestLife = LifeStarts[longestLifeStartIndex + 1] - LifeStarts[longestLifeStartIndex];
            if (currLife > longestLife)
            {
                longestLifeStartIndex = LifeStarts.Count - 2;
            }
        }
    }

    public void OnRoundStart()
    {
        LifeStart = DateTime.Now;
    }

    public void OnRoundFinish()
    {
        AddLifeSpan();
    }

    public override string ToString()
    {
        string msg = "< ";
        msg += "KDR: " + KDR + "; ";
        msg += "Kills: " + Kills + "; ";
        msg += "Deaths: " + Deaths + "; ";
        msg += "HighestKillStreak: " + HighestKillStreak + "; ";
        msg += "LongestLife: " + (int)LongestLife.TotalSeconds + "; ";
        msg += ">";

        return msg;
    }
}
