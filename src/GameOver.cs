/*
 * Game-over screen: it advances the shared ad counter on start, and its buttons open the menu or
 * reload the level, unpausing time.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameOver : MonoBehaviour {

  void Start()
  {
    Common.ShowCBAds("ninja_over", 3);
  }

  public void ButtonBackClicked()
  {
    SceneManager.LoadScene("MainMenu");
    Time.timeScale = 1;
  }

  public void ButtonResetClicked()
  {
    SceneManager.LoadScene(GameData.LevelKey(Common.CLevel));
    Time.timeScale = 1;
  }

}
