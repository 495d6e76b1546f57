/// <summary>
/// Level progress in PlayerPrefs: the Level_N scene names double as keys for each level's best
/// ranking, which is -1 when unset, and LevelOpen holds the highest unlocked level, default 1.
/// </summary>
public static class GameData {

  public static string LevelKey(int level)
  {
    return "Level_" + level;
  }

  public static int MaxLevel
  {
    get
    {
      return UnityEngine.PlayerPrefs.GetInt("LevelOpen", 1);
    }

    set
    {
      UnityEngine.PlayerPrefs.SetInt("LevelOpen", value);
    }
  }

  public static int GetRanking(int level)
  {
    return UnityEngine.PlayerPrefs.GetInt(LevelKey(level), -1);
  }

  public static void SetRanking(int level, int ranking)
  {
    UnityEngine.PlayerPrefs.SetInt(LevelKey(level), ranking);
  }
}
