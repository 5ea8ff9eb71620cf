/// <summary>
/// The kinds of mission passed to GameManager.CheckMission(kind, amount).
/// </summary>
public class MissionBase
{
    public enum name
    {
        levelUp = 0, harvest = 1, buySeed = 2, party = 3, rain = 4, openShop = 5, openBox = 6, claimPic = 7, claimVanTruot = 8, speaker = 10, thungRac = 11
    }
}
