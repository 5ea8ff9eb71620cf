using UnityEngine;

/// <summary>
/// One daily mission: reach Count of its kind to claim gem and exp.
/// </summary>
[System.Serializable]
public class BaseMission
{
    public MissionBase.name type;
    public double Count;
    public string TxtDes;
    public int gem;
    public int exp;
    public Sprite spr;
}
