/*
 * Builds a sortable scoreboard from analytics. SetFromAnalytics copies each AnalyticsRecord into a
 * ScoreRecord under the same name, and SortedScores returns the records best first. The copies are
 * snapshots and change only when SetFromAnalytics runs again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ScoreBoard
{
    public Dictionary<string, ScoreRecord> NameToRecord;

    public float Width = 0.8f;
    public float RowHeight = 0.05f;
    public float VRowGap = 0.01f;
    public float HRowGap = 0.05f;

    public ScoreBoard()
    {
        NameToRecord = new Dictionary<string, ScoreRecord>();
    }

    public void SetFromAnalytics(AnalyticsManager analytics)
    {
        foreach (var pair in analytics.NameToRecord)
        {
            GetRecord(pair.Key).UpdateFromAnalytics(pair.Key, pair.Value);
        }
    }

    public List<ScoreRecord> SortedScores()
    {
        var records = new List<ScoreRecord>();
        foreach (var record in NameToRecord.Values)
        {
            records.Add(record);
        }

        // Ranks by KDR, then kills, then highest streak and then longest life, all from highest
        // down, with deaths from lowest up between kills and streak. Comparing next against first
        // gives the highest-first order. For two players at KDR 2 with 4 and 6 kills, the one with
        // 6 comes first.
        records.Sort(
            (first, next) =>
            {
                int result = next.KDR.CompareTo(first.KDR);
                if (result == 0)
                {
                    result = next.Kills.CompareTo(first.Kills);
                }
                if (result == 0)
                {
                    result = first.Deaths.CompareTo(next.Deaths);
                }
                if (result == 0)
                {
                    result = next.HighestKillStreak.CompareTo(first.HighestKillStreak);
                }
                if (result == 0)
                {
                    // If every key is equal, the comparison returns 0, and their order is left to
                    // List.Sort, which is not stable.
                    result = next.LongestLife.TotalSeconds.CompareTo(first.LongestLife.TotalSeconds);
                }
                return result;
            }
        );

        return records;
    }

    ScoreRecord GetRecord(string name)
    {
        if (!NameToRecord.ContainsKey(name))
        {
            NameToRecord.Add(name, new ScoreRecord());
        }

        return NameToRecord[name];
    }

}

public class ScoreRecord
{
    public ScoreRecord()
    {

    }

    public string Name { get; set; }
    public int Kills { get; set; }
    public int Deaths { get; set; }
    public float KDR { get; set; }
    public int HighestKillStreak { get; set; }
    public TimeSpan LongestLife { get; set; }

    public void UpdateFromAnalytics(string name, AnalyticsRecord record)
    {
        Name = name;
        Kills = record.Kills;
        Deaths = record.Deaths;
        KDR = record.KDR;
        HighestKillStreak = record.HighestKillStreak;
        // LongestLife is computed from the current time whenever it is read, so this stores its
        // value at the moment of the copy.
        LongestLife = record.LongestLife;
    }
}
