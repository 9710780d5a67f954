/*
 * Serializable player progress record; the parameterless constructor keeps the defaults of level 1
 * and 1000 coins.
 */
using UnityEngine;

[System.Serializable]
public class SaveData
{
    public static SaveData Instance;
    public bool RemoveAds;
    public int Level = 1,Coins = 1000; //start game
    public string hashOfSaveData;

    public int Soul;
    public SaveData()
    {
        
    }
    /// <summary>
    /// Sets the four given values without checking them, leaving hashOfSaveData unset.
    /// </summary>
    public SaveData(bool ads,int levels,int coins,int _soul)
    {
        this.RemoveAds = ads;
        this.Level = levels;
        this.Coins = coins;
        this.Soul = _soul;

    }
}
