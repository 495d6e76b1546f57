/*
 * Drives the main menu: on start it applies the sound setting, builds the level-select panel and
 * hides it, and requests an ad placement. Buttons then toggle panels, sound and rating.
 * ButtonSelect calls ShowComingSoon, which starts a three-second timer that FixedUpdate advances
 * before hiding the notice again.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour {
	
	public GameObject panelTutorial;
	public RectTransform panelSelect;
	public Image iconSound;
	public GameObject textComingSoon;


	/// <summary>
	/// Seconds since the coming-soon notice appeared; -1 means no timer is running.
	/// </summary>
	float timeCountComingSoon;


	// Use this for initialization
	void Start () {
		Application.runInBackground = true;
		LoadSound ();

		initSelect ();

		panelSelect.gameObject.SetActive (false);

		Common.ShowCBAds ("ninja_mainmenu", 3);
	}
	
	void FixedUpdate () {
		if ( Input.GetKey(KeyCode.Escape) ) {
			Application.Quit();
		}
		if (timeCountComingSoon != -1) {
			timeCountComingSoon += Time.deltaTime;
			if (timeCountComingSoon > 3) {
				timeCountComingSoon = -1;
				textComingSoon.SetActive(false);
			}
		}
	}

	#region =========== Button ===============

	public void ButtonRateClicked()
	{
		Common.OpenRate ();
		Common.IsRated = true;
	}

	public void ButtonPlayClicked()
	{
		panelSelect.gameObject.SetActive (true);
	}

	public void ButtonCloseClicked()
	{
		panelSelect.gameObject.SetActive (false);
	}

	public void ButtonSoundClicked()
	{
		Common.IsSoundOn = !Common.IsSoundOn;
		LoadSound ();
	}

	public void ButtonTutorialClicked()
	{
		panelTutorial.SetActive (true);
	}

	public void ButtonCloseTutorialClicked()
	{
		panelTutorial.SetActive (false);
	}

	public void ButtonPolicyClicked ()
	{
		Application.OpenURL ("https://policy.example/policy-for-android-game/");
	}
	#endregion


	/// <summary>
	/// Applies the volume change first, then swaps the icon to the matching on or off sprite.
	/// </summary>
	void LoadSound()
	{
		Common.ChangeAudioVolume ();
		string key = (Common.IsSoundOn ? "sound_on-001" : "sound_off-001");
		iconSound.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("Image/scene/"+key);
	}

	void initSelect()
	{
		// Builds two rows of five: level i+1 at y 150 and level i+6 at y -150, with x running from
		// -500 to 500 in steps of 250, so i = 2 gives levels 3 and 8 at x 0.
		for (int i = 0; i < 5; i++) {
			Vector3 pos = Vector3.zero;
			pos.x = -500 + 250 * i;
			pos.y = 150;
			addSelectButton(pos, i+1);
			pos.y = -150;
			addSelectButton(pos, i+5+1);
			
		}
	}

	void addSelectButton(Vector3 pos, int level)
	{
		GameObject obj = Resources.Load<GameObject>("Prefab/ButtonSelect");
		GameObject g = Instantiate(obj);
		g.transform.SetParent(panelSelect);
		g.transform.localScale = new Vector3(1, 1, 1);
		g.transform.localPosition = pos;
		ButtonSelect button = g.GetComponent<ButtonSelect>();
		button.Level = level;
		
	}

	public void ShowComingSoon()
	{
		textComingSoon.SetActive (true);
		timeCountComingSoon = 0;
	}
}
