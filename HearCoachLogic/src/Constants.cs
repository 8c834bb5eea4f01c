/*
 * Holds the fixed string names shared across the games, the word-list keys and the font name, plus
 * a degree-to-radian conversion helper.
 */
using System;

public static class Constants
{
    public static string WordTargetGameName
    {
        get { return "WordTarget"; }
    }
    public static string RepeaterGameName
    {
        get { return "Repeater"; }
    }
    public static string ShowGameInfo
    {
        get { return "GameInfo"; }
    }
    public static string WordListTargetWordKey
    {
        get { return "word"; }
    }
    public static string WordListSimilarWordsKey
    {
        get { return "similarwords"; }
    }
    public static string DigitalFontName
    {
        get { return "digital-7"; }
    }

    public static string WordRacerGameName
    {
        get { return "WordRacer"; }
    }

    public static string WordRacerDecoy
    {
        get { return "decoy"; }
    }

    public static float DegreesToRadians(float degrees) 
    {
	    // Multiplies by π before dividing by 180, so 90 degrees gives about 1.5708 radians.
	    return (float)(System.Math.PI * degrees) / 180f;
    }

    public static string BuildNum
    {
        get { return "_BUILD_NUM_"; }
    }
}
