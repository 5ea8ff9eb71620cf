using System.Collections.Generic;

/// <summary>
/// The upgrade levels of one plot.
/// </summary>
[System.Serializable]
public class BaseLevelList
{
    public List<BaseLevel> baseLevels;
}
