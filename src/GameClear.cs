/*
 * Level-complete screen. Start saves the level's lowest PlayerInfo.PhatHien, shows the rank and
 * counters, feeds the ad counter and may prompt for a rating. The buttons move on or replay the
 * level with time unpaused.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameClear : MonoBehaviour {

  public Image imageRanking;
  public Text textKill;
  public Text textAlert;

  void Start()
  {
    UpdateInfo();

    Common.ShowCBAds("ninja_over", 3);

    Common.GameOverCount ++;

    // IsRated is set before the prompt, so the prompt appears at most once, on an even count.
    if(Common.GameOverCount%2==0 && !Common.IsRated)
    {
      Common.IsRated = true;
      Common.ShowRateAlert();
    }
  }

  void UpdateInfo()
  {
    string[] names = { "s", "a", "b", "f" };
    string name = "f";
    // PhatHien 0 gives rank s, 1 gives a, 2 gives b, and 3 or more gives f.
    if(PlayerInfo.PhatHien<names.Length)
    {
      name = names[PlayerInfo.PhatHien];
    }

    var ranking = GameData.GetRanking(Common.CLevel);
    // -1 means no record yet; a lower value replaces the stored one.
    if(ranking==-1 || ranking>PlayerInfo.PhatHien)
    {
      GameData.SetRanking(Common.CLevel, PlayerInfo.PhatHien);
    }

    imageRanking.sprite = Resources.Load< Sprite >("Image/scene/" + name + "_color");
    textAlert.text = "ALERT: " + PlayerInfo.PhatHien.ToString();
    textKill.text = "SLIENT KILL: " + PlayerInfo.Giet.ToString();
  }

  public void ButtonNextClicked()
  {
    Common.CLevel ++;
    if(GameData.MaxLevel < Common.CLevel)
    {
      GameData.MaxLevel ++;
    }
    print(Common.CLevel);
    if(Common.CLevel>4)
    {
      SceneManager.LoadScene("MainMenu");
    }
    else
    {
      SceneManager.LoadScene(GameData.LevelKey(Common.CLevel));
    }
    Time.timeScale = 1;
  }

  public void ButtonResetClicked()
  {
    SceneManager.LoadScene(GameData.LevelKey(Common.CLevel));
    Time.timeScale = 1;
  }

}
