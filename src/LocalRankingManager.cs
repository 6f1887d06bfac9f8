/*
 * Keeps a top-ten score list and a medal rank for each stage in PlayerPrefs, through a singleton
 * created on first use. Each record lives under date_<level>_<slot> and score_<level>_<slot> keys,
 * and a slot counts as used only if its date key exists. GetAllRecords always builds ten entries,
 * with the highest score first and empty entries padded at the end, and SubmitScore writes into
 * the slot of the last entry. CalculateRank compares a score with a fixed per-stage table, and
 * there lower scores earn better medals.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LocalRankingManager
{
	public enum Rank
	{
        NONE,
		BRONZE,
		SILVER,
		GOLD,
	}

	public class RankData
	{
		/// <summary>
		/// Index 0–9 of the PlayerPrefs slot holding this record, not its position in the sorted
		/// list.
		/// </summary>
		public int Slot;
		public string Date;
		/// <summary>
		/// A value of -1 marks an empty padding entry.
		/// </summary>
		public float ScoreValue;

        public string Score
        {
            get
            {
                // Empty entries (-1) and zero scores both show as empty text.
                if (ScoreValue > 0.0f)
                {
                    return GameTool.RewardFormat((int)ScoreValue);
                }
                return string.Empty;
            }
        }

        public static int Compare(RankData a, RankData b)
        {
            // The arguments are reversed, so sorting puts the highest score first.
            return b.ScoreValue.CompareTo(a.ScoreValue);
        }
    }

    private const int MAX_RECORD_PER_STAGE = 10;
    private const string DATE_KEY_PREFIX = "date_";
    private const string SCORE_KEY_PREFIX = "score_";
    private const string RANK_KEY_PREFIX = "rank_";

	private static Dictionary<int, float> sHighScores = new Dictionary<int, float> 
	{
		{ 1, 3.5f },
		{ 2, 14.73f },
		{ 3, 15.01f },
		{ 4, 26.86f },
		{ 5, 28.93f },
		{ 6, 43.34f },

        { 7, 16.16f },

        { 8, 23.26f },
        { 9, 17.56f },
        { 10, 25.86f },
        { 11, 22.36f },
        { 12, 33.63f },
        { 13, 13.11f },
        { 14, 13.03f },
        { 15, 16.58f },
        { 16, 22.83f },
        { 17, 26.81f },
        { 18, 42.16f },
        { 19, 25.71f },
        { 20, 31.44f },
        { 21, 44.83f },
        { 22, 51.31f },
        { 23, 47.43f },
        { 24, 66.89f }
	};

    private static LocalRankingManager sInstance = null;

    public static LocalRankingManager Instance
    {
        get
        {
            if (null == sInstance)
            {
                sInstance = new LocalRankingManager();
            }
            return sInstance;
        }
    }

    public Rank CalculateRank(int level, float score)
    {
        float highScore = sHighScores[level];
        // Lower is better: level 1's table value of 3.5 gives gold up to 4.2, silver up to 6.3 and
        // bronze above that; a level missing from the table throws KeyNotFoundException.
        if (score <= highScore * 1.2f)
        {
            return Rank.GOLD;
        }
        else if (score <= highScore * 1.8f)
        {
            return Rank.SILVER;
        }
        else
        {
            return Rank.BRONZE;
        }
    }

    public void SubmitRank(int level, float score)
    {
        PlayerPrefs.SetInt(GetRankKey(level), (int)CalculateRank(level, score));
    }

    public Rank GetRank(int level)
    {
        // Returns NONE for a level with no saved rank.
        return (Rank)PlayerPrefs.GetInt(GetRankKey(level), (int)Rank.NONE);
    }

	public void SubmitScore(int level, float score)
	{
		List<RankData> currentRecords = GetAllRecords(level);
		// GetAllRecords always returns ten entries, so index 9 is either the lowest stored score
		// or an empty slot.
		RankData worstRecord = currentRecords[MAX_RECORD_PER_STAGE - 1];
		
		// a free slot, or a score better than the worst one kept, which it replaces
		if (worstRecord.ScoreValue < 0.0f || score > worstRecord.ScoreValue)
		{
            DateTime currentTime = DateTime.Now;
            // Writing the date key also marks the slot as used for GetAllRecords and HasRecord.
            PlayerPrefs.SetString(GetDateKey(level, worstRecord.Slot), currentTime.ToString("yyyy/MM/dd"));
            PlayerPrefs.SetFloat(GetScoreKey(level, worstRecord.Slot), score);
			
			// Writes the changed PlayerPrefs to storage at once.
			PlayerPrefs.Save();
		}
    }

    public bool HasRecord(int level)
    {
        // Looks only at slot 0.
        return PlayerPrefs.HasKey(GetDateKey(level, 0));
    }

	public List<RankData> GetAllRecords(int level)
	{
        List<RankData> records = new List<RankData>();
        for (int i = 0; i < MAX_RECORD_PER_STAGE; ++i)
        {
            if (PlayerPrefs.HasKey(GetDateKey(level, i)))
            {
                RankData data = new RankData();
                data.Slot = i;
                data.Date = PlayerPrefs.GetString(GetDateKey(level, i));
                data.ScoreValue = PlayerPrefs.GetFloat(GetScoreKey(level, i));
                records.Add(data);
            }
        }

        records.Sort(RankData.Compare);

        if (records.Count < MAX_RECORD_PER_STAGE)
        {
            // Padding counts down from slot 9 to the stored count: with records in slots 0, 1 and
            // 2 it adds slots 9 to 3, so the last entry is slot 3, the slot SubmitScore fills
            // next.
            for (int i = records.Count, j = MAX_RECORD_PER_STAGE -1; j >= i; --j)
            {
                RankData data = new RankData();
                data.Slot = j;
                data.Date = string.Empty;
                data.ScoreValue = -1.0f;
                records.Add(data);
            }
        }

        return records;
	}

    public RankData GetBestRecord(int level)
    {
        // The list always has ten entries, so index 0 exists; with no records it is an empty entry
        // with score -1.
        return GetAllRecords(level)[0];
    }

    private RankData GetWorstRecord(int level)
    {
        return GetAllRecords(level)[MAX_RECORD_PER_STAGE - 1];
    }

    private string GetDateKey(int level, int slotIndex)
    {
        return DATE_KEY_PREFIX + level + "_" + slotIndex;
    }

    private string GetScoreKey(int level, int slotIndex)
    {
        return SCORE_KEY_PREFIX + level + "_" + slotIndex;
    }

    private string GetRankKey(int level)
    {
        return RANK_KEY_PREFIX + level;
    }
}
