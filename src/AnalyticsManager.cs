/*
 * Keeps one AnalyticsRecord per player name and routes game events to it. Calls that take a name
 * create the record on first use through GetRecord. The parameterless OnReset, OnRoundStart and
 * OnRoundFinish go to every existing record. ToString puts all records on one line.
 */
using System.Collections.Generic;
using UnityEngine;

public class AnalyticsManager : MonoBehaviour
{
    public Dictionary<string, AnalyticsRecord> NameToRecord;

    /// <summary>
    /// Made in Awake, so it exists before any Start can record to it.
    /// </summary>
    void Awake()
    {
        NameToRecord = new Dictionary<string, AnalyticsRecord>();
    }

    void Update()
    {

    }

    public void OnReset()
    {
        foreach(AnalyticsRecord record in NameToRecord.Values)
        {
            record.OnReset();
        }
    }

    public void OnKill(string name)
    {
        GetRecord(name).OnKill();
    }

    public void OnDeath(string name)
    {
        GetRecord(name).OnDeath();
    }

    public void OnRoundStart()
    {
        foreach (AnalyticsRecord record in NameToRecord.Values)
        {
            record.OnRoundStart();
        }
    }


    public void OnRoundStart(string name)
    {
        GetRecord(name).OnRoundStart();
    }

    public void OnRoundFinish()
    {
        foreach (AnalyticsRecord record in NameToRecord.Values)
        {
            record.OnRoundFinish();
        }
    }

    public void OnRoundFinish(string name)
    {
        GetRecord(name).OnRoundFinish();
    }

    /// <summary>
    /// Creates the record on demand, so a kill or death for a name not seen before starts a fresh
    /// record with zero counts instead of failing on a missing key.
    /// </summary>
    AnalyticsRecord GetRecord(string name)
    {
        if (!NameToRecord.ContainsKey(name))
        {
            NameToRecord.Add(name, new AnalyticsRecord());
        }

        return NameToRecord[name];
    }

    public override string ToString()
    {
        // Starts with the number of tracked names, such as "2 ", followed by each name and its
        // record.
        string str = NameToRecord.Count + " ";
        foreach (KeyValuePair<string, AnalyticsRecord> pair in NameToRecord)
        {
            str += pair.Key + ": ";
            str += pair.Value.ToString();
        }

        return str;
    }
}
