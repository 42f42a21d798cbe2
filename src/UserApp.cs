/*
 * Serializable record of a user's saved state. Most values are stored as the strings that
 * GetEncryptValue returns from the game's secure wrapper types. Dictionaries are stored as
 * parallel lists, where entry i of a _Key list pairs with entry i of the matching _Value list. The
 * full constructor converts live game state into this form, and the two short constructors build a
 * near-empty record.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class UserApp
{
    public string uid;
    public string nameUser;
    public string money;
    public string dollar;
    public List<int> invEffects_Key = new List<int>();
    public List<string> invEffects_Value = new List<string>();
    public List<int> currentInvEffects_Key = new List<int>();
    public List<string> currentInvEffects_Value = new List<string>();
    public List<string> chapterScores;
    public string currentScores;
    public List<string> chapterTime;
    public string currentTime;
    public string currentLives;
    public string currentMaxCombo;
    public int currentNumChapter = 1;
    public int currentNumLevel = 1;
    public int currentDifficult = 1;
    public int lastFinishChapter;
    public string dateLastAd;
    public string dateUpd;
    public int cnt_breakingBricks;
    public int cnt_posBonus;
    public int cnt_negBonus;
    public int cnt_freeBonus;
    public string key;


    /// <summary>
    /// Setting -1 here overrides the field initializers of 1 for chapter and level, and dateUpd
    /// gets a fixed early timestamp string.
    /// </summary>
    public UserApp()
    {
        currentNumChapter = -1;
        currentNumLevel = -1;
        dateLastAd = string.Empty;
        dateUpd = "01-01-2000 00:00:00";
    }

    /// <summary>
    /// Unlike the parameterless constructor, this one leaves dateUpd null.
    /// </summary>
    public UserApp(string uid)
    {
        this.uid = uid;
        currentNumChapter = -1;
        currentNumLevel = -1;
        dateLastAd = string.Empty;
    }

    /// <summary>
    /// Every Secure* argument, dictionary and list must be non-null, because a method or property
    /// is called on each one. uid, the chapter, level and difficulty numbers, the counters and key
    /// are copied as given.
    /// </summary>
    public UserApp(
    string uid,
    SecureString nameUser,
    SecureInt money,
    SecureInt dollar,
    Dictionary<int, SecureInt> invEffects,
    Dictionary<int, SecureInt> currentInvEffects,
    List<SecureInt> chapterScores,
    SecureInt currentScores,
    List<SecureFloat> chapterTime,
    SecureFloat currentTime, SecureInt currentLives, SecureInt currentMaxCombo,
        int  currentNumChapter, int currentNumLevel, int currentDifficult, int lastFinishChapter,
        SecureString dateLastAd, SecureString dateUpd,
        int cnt_breakingBricks,
        int cnt_posBonus,
        int cnt_negBonus,
        int cnt_freeBonus,
        string key
    )
    {
        this.uid = uid;
        this.nameUser = nameUser.GetEncryptValue();
        this.money = money.GetEncryptValue();
        this.dollar = dollar.GetEncryptValue();

        // Keys and values are filled in two passes over the same Keys collection, which enumerates
        // in the same order as long as the dictionary isn't changed in between. If Keys yields 3
        // and then 7, the key list becomes [3, 7] and the value list holds the encrypted values at
        // 3 and 7, in that order.
        invEffects_Key = new List<int>();
        foreach (int s in invEffects.Keys)
        {
            invEffects_Key.Add(s);
        }
        invEffects_Value = new List<string>();
        foreach (int s in invEffects.Keys)
        {
            invEffects_Value.Add(invEffects[s].GetEncryptValue());
        }

        currentInvEffects_Key = new List<int>();
        foreach (int s in currentInvEffects.Keys)
        {
            currentInvEffects_Key.Add(s);
        }
        currentInvEffects_Value = new List<string>();
        foreach (int s in currentInvEffects.Keys)
        {
            currentInvEffects_Value.Add(currentInvEffects[s].GetEncryptValue());
        }
        // The lists are rebuilt element by element in order, so each position refers to the same
        // entry as in the source list.
        this.chapterScores = new List<string>();
        for(int i = 0; i < chapterScores.Count; i++)
        {
            this.chapterScores.Add(chapterScores[i].GetEncryptValue());
        }
        this.currentScores = currentScores.GetEncryptValue();
        this.chapterTime = new List<string>();
        for (int i = 0; i < chapterTime.Count; i++)
        {
            this.chapterTime.Add(chapterTime[i].GetEncryptValue());
        }
        this.currentTime = currentTime.GetEncryptValue();
        this.currentLives = currentLives.GetEncryptValue();
        this.currentMaxCombo = currentMaxCombo.GetEncryptValue();
        this.currentNumChapter = currentNumChapter;
        this.currentNumLevel = currentNumLevel;
        this.currentDifficult = currentDifficult;
        this.lastFinishChapter = lastFinishChapter;
        this.dateLastAd = dateLastAd.GetEncryptValue();
        this.dateUpd = dateUpd.GetEncryptValue();
        this.cnt_breakingBricks = cnt_breakingBricks;
        this.cnt_posBonus = cnt_posBonus;
        this.cnt_negBonus = cnt_negBonus;
        this.cnt_freeBonus = cnt_freeBonus;
        this.key = key;
    }

    public Dictionary<int, int> atest1 = new Dictionary<int, int>();
    public List<int> atest2 = new List<int>();
}
