/*
 * Holds the game's shared constants and static state, and wraps PlayerPrefs for the values kept
 * between runs. The record, coin total and retry flag are read and written under the key constants
 * declared here, while Score, gemNum and the language and revive flags are plain static fields
 * that this class never saves.
 */
using UnityEngine;

public class GameData
{       
    /// <summary>
    /// 常量
    /// </summary>
    public const string SCENE_MODE_ONE_CN = "SCENE_MODE_ONE_CN";

    public const string SCENE_MODE_ONE_EN = "SCENE_MODE_ONE_EN";

    public const string SCENE_MODE_TWO_CN = "SCENE_MODE_TWO_CN";

    public const string SCENE_MODE_TWO_EN = "SCENE_MODE_TWO_EN";

    //存储用
    public const string RECORD = "Record";

    public const string COINS = "COIN";

    public const string RETRY_ONE = "RETRY_ONE";

    public const string RETRY_TWO = "RETRY_TWO";   

    public const string CHOOSE = "SELECTED";
   
    //瓶子总数
    public const int BOTTLE_COUNT = 18;

    //默认瓶子
    public const int DEFAULT_BOTTLE = 0;

    /// <summary>
    /// 变量
    /// </summary>    
    public static bool isEnglish = false;

    public static bool isRevive = false;
  
    public static int Score = 0;

    public static int gemNum = 0;

    //返回屏幕大小
    public static int GetScreenSize()
    {
        // Height over width times 100, truncated to an int; e.g. a 1080 by 1920 portrait screen
        // gives 1.777… and returns 177.
        float ratio = Screen.height * 1.0f / Screen.width;
        return (int)(ratio * 100);
    }

    //更新记录
    public static int updateRecord(int newscore)
    {
        int oldscore = PlayerPrefs.GetInt(RECORD, 0);      
        // Only a higher score replaces the stored one; e.g. with 50 saved, a new score of 30
        // leaves 50 and returns 50.
        PlayerPrefs.SetInt(RECORD, (newscore > oldscore) ? newscore : oldscore);
        return PlayerPrefs.GetInt(RECORD);
    }

    //更新金币
    public static void updateCoins(int val)
    {
        int c = PlayerPrefs.GetInt(COINS, 0);
        // val is added as given, so a negative value spends coins; nothing here stops the total
        // from going below zero.
        c += val;
        PlayerPrefs.SetInt(COINS, c);
    }

    //读取金币
    public static int readCoins()
    {
        return PlayerPrefs.GetInt(COINS, 0);
    }

    public static void setRetryEnable(bool isRetry)
    {
        // The flag is stored as 1 or 0, which readRetryEnable returns, with 0 when the key has
        // never been written.
        if (isRetry)
            PlayerPrefs.SetInt(RETRY_ONE, 1);
        else
            PlayerPrefs.SetInt(RETRY_ONE, 0);
    }

    public static int readRetryEnable()
    {
        return PlayerPrefs.GetInt(RETRY_ONE, 0);
    }

    public static void updateScore(bool isCenter)
    {
        // Adds 2 when isCenter is true, otherwise 1.
        if (isCenter)
            Score += 2;
        else
            Score += 1;
    }

}
