/*
 * Renders one level tile of the level-select grid and starts that level when pressed. Setting
 * Level refreshes the label, picks the unlocked or locked font and background by comparing against
 * GameData.MaxLevel, and updates the ranking badge.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonSelect : MonoBehaviour {
	

	public Image background;
	public Text textLevel;
	public Image ranking;

	private int level;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public int Level
	{
		get
		{
			return level;
		}
		set
		{
			level = value;
			UpdateInfo();
		}
	}

	void UpdateInfo()
	{
		textLevel.text = string.Empty + level;
		if (level <= GameData.MaxLevel) {
			textLevel.font = Resources.Load<Font>("Font/Level");
			background.sprite = Resources.Load<Sprite> ("Image/scene/level_on");
		} else {
			textLevel.font = Resources.Load<Font>("Font/LevelOff");
			background.sprite = Resources.Load<Sprite> ("Image/scene/level_off");
		}
		 
		// A ranking of -1 hides the badge; 0 to 3 map to s, a, b and f, and any larger value also
		// falls back to f.
		int ranking = GameData.GetRanking (level);
		if (ranking != -1) {
			string[] arr = new string[4] {"s", "a", "b", "f"};
			string key = "f";
			if (ranking < arr.Length) {
				key = arr[ranking];
			}
			this.ranking.sprite = Resources.Load<Sprite> ("Image/scene/" + key);
			this.ranking.gameObject.SetActive(true);
		} else {
			this.ranking.gameObject.SetActive(false);
		}
		
	}

	public void ButtonClicked()
	{
		// Locked levels do nothing; unlocked levels above 5 show the coming-soon notice on the
		// MainMenu found two transforms up instead of loading a scene.
		if (level <= GameData.MaxLevel) {
			if (level > 5) {
				MainMenu menu = transform.parent.parent.GetComponent<MainMenu>();
				menu.ShowComingSoon ();
				return;	
			}
			Common.CLevel = level;
			UnityEngine.SceneManagement.SceneManager.LoadScene (GameData.LevelKey (Common.CLevel));
		}
		
	}
}
