/*
 * Pause menu: closing, restarting or leaving restores timeScale to 1, and the sound button flips
 * the saved setting, then refreshes the volume and the icon.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PauseBanner : MonoBehaviour {

  public Image iconSound;

  void Start()
  {
    LoadSound();
  }

  public void ButtonBackClicked()
  {
    SceneManager.LoadScene("MainMenu");
    // Needed because timeScale stays at 0 across scene loads after a pause.
    Time.timeScale = 1.0f;
  }

  public void ButtonCloseClicked()
  {
    gameObject.SetActive(false);
    Time.timeScale = 1.0f;
  }

  public void ButtonResetClicked()
  {
    SceneManager.LoadScene(GameData.LevelKey(Common.CLevel));
    Time.timeScale = 1.0f;
  }

  public void ButtonSoundClicked()
  {
    Common.IsSoundOn = !Common.IsSoundOn;
    LoadSound();
  }

  void LoadSound()
  {
    Common.ChangeAudioVolume();

    string name = Common.IsSoundOn?"sound_on":"sound_off";
    iconSound.GetComponent<Image>().sprite = Resources.Load< Sprite >("Image/scene/" + name);
  }

}
