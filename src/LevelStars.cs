/*
 * Holds the three time and coin thresholds a run must meet for one, two or three stars, filled
 * from CSV strings by tier number. An unset or malformed time stays -1, which LevelRecord treats
 * as no time limit, and an unset coin threshold is 0.
 */
using System;
using UnityEngine;

public class LevelStars
{
    #region VARS

    public float TimePar
    {
        get
        {
            return _timePar;
        }
    }
    public int CoinPar
    {
        get
        {
            return _coinPar;
        }
    }
    public float TimePar2
    {
        get
        {
            return _timePar2;
        }
    }
    public int CoinPar2
    {
        get
        {
            return _coinPar2;
        }
    }
    public float TimePar3
    {
        get
        {
            return _timePar3;
        }
    }
    public int CoinPar3
    {
        get
        {
            return _coinPar3;
        }
    }

    private float _timePar = -1f;
    private int _coinPar;
    private float _timePar2 = -1f;
    private int _coinPar2;
    private float _timePar3 = -1f;
    private int _coinPar3;
    #endregion

    #region METHODS
    /// <summary>
    /// Tier numbers outside 1 to 3 are ignored.
    /// </summary>
    public void SetTime(int tier, string timeStr)
    {
        float timePar = -1f;

        timePar = TimeFromString(timeStr);
        
        switch (tier)
        {
            case 1:
                _timePar = timePar;
                break;
            case 2:
                _timePar2 = timePar;
                break;
            case 3:
                _timePar3 = timePar;
                break;
        }

    }

    /// <summary>
    /// Expects exactly three ':'-separated parts and ignores the first; the second is read as
    /// seconds and the third is divided by 100. Example: "00:45:50" gives 45 + 0.5 = 45.5, while
    /// "45.5" gives -1.
    /// </summary>
    private float TimeFromString(string timeStr)
    {
        float timePar = -1f;
        string[] timeChunks = timeStr.Split(':');
        if (timeChunks.Length == 3)
        {
            float temp = 0;
            float sec = 0;

            float.TryParse(timeChunks[1], out sec);
            float.TryParse(timeChunks[2], out temp);
            temp = temp / 100;
            timePar = sec + temp;
        }
        return timePar;
    }

    public void SetCoin(int tier, string countStr)
    {
        int coinPar = 0;
        // A non-numeric count becomes 0, which every non-negative coin total meets.
        int.TryParse(countStr, out coinPar);

        switch (tier)
        {
            case 1:
                _coinPar = coinPar;
                break;
            case 2:
                _coinPar2 = coinPar;
                break;
            case 3:
                _coinPar3 = coinPar;
                break;
        }
    }

  #endregion
}
