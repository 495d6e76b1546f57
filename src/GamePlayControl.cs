/*
 * Runs the in-level banners. It resets PlayerInfo at start and pauses on Escape or the pause
 * button by zeroing timeScale. It shows the game-over banner when Player raises the static flag,
 * and shows the clear banner a second after every EnemyGroup child is dead.
 */
using UnityEngine;
using System.Collections;

public class GamePlayControl : MonoBehaviour {

  public GameObject pauseBanner;
  public GameObject gameOverBanner;
  public GameObject gameClearBanner;

  /// <summary>
  /// Static so Player can raise it without a reference; Update shows the banner and lowers the flag
  /// again.
  /// </summary>
  private static bool showGameOver = false;
  private bool showGameClear;

  void Start()
  {
    pauseBanner.SetActive(false);
    gameOverBanner.SetActive(false);
    gameClearBanner.SetActive(false);

    PlayerInfo.Reset();
  }

  void Update()
  {
    if(Input.GetKeyDown(KeyCode.Escape))
    {
      Time.timeScale = 0.0f;
      pauseBanner.SetActive(true);
    }

    if(showGameOver)
    {
      showGameOver = false;
      gameOverBanner.SetActive(true);
    }

    if(isGameClear() && !showGameClear)
    {
      showGameClear = true;
      StartCoroutine(ShowGameClear(1.0f));
    }
  }

  IEnumerator ShowGameClear(float delay)
  {
    yield return new WaitForSeconds(delay);

    // Dying during the delay cancels the clear banner.
    if(!PlayerInfo.IsDie)
    {
      gameClearBanner.SetActive(true);
    }
  }

  public void ButtonPauseClicked()
  {
    Time.timeScale = 0.0f;
    pauseBanner.SetActive(true);
  }

  public static bool ShowGameOver
  {
    set
    {
      showGameOver = value;
    }
  }

  bool isGameClear()
  {
    var enemyGroupGO = GameObject.Find("EnemyGroup");

    // An EnemyGroup with no children counts as cleared.
    foreach(Transform tf in enemyGroupGO.transform)
    {
      var enemy = tf.GetComponent<Enemy>();
      if(!enemy.IsDie)
      {
        return false;
      }
    }

    return true;
  }

}
