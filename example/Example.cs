// The start: a console program that plays the host, the phone running the game. It builds the scenes,
// loads the main menu and reads typed commands, one a line, until input ends or the game quits.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Example
{
	const string Usage = "commands: wait SECONDS | click OBJECT METHOD [ARG] | press BUTTON | axis NAME VALUE | enter A B | exit A B | touch A B | leave A B | show OBJECT";

	public static int Main(string[] args)
	{
		var platform = args.Length > 0 ? args[0] : "Android";
		if (!Enum.TryParse(platform, out RuntimePlatform _))
		{
			Console.WriteLine("unknown platform " + platform + "; one of: " + string.Join(", ", Enum.GetNames<RuntimePlatform>()));
			return 1;
		}
		Start(platform, "settings.txt");
		string line;
		while (!Host.Quitted && (line = Console.ReadLine()) != null) Console.WriteLine(Run(line));
		return 0;
	}

	/// <summary>Boots the phone on the platform with the settings file and opens the main menu.</summary>
	public static void Start(string platform, string settingsFile)
	{
		Host.Platform = Enum.Parse<RuntimePlatform>(platform);
		Host.PackageId = "com.example.stealth";
		Host.Boot(settingsFile);
		Scenes.Register();
		SceneManager.LoadScene("MainMenu");
	}

	/// <summary>Carries out one command and answers it in one line.</summary>
	public static string Run(string line)
	{
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		try
		{
			switch (words[0])
			{
			case "wait":
				for (int frames = (int)Math.Round(Number(words[1]) * 60); frames > 0 && !Host.Quitted; frames--) Host.Frame(1f / 60);
				return "ok";
			case "click":
				Find(words[1]).SendMessage(words[2], words.Length > 3 ? Argument(words[3]) : null);
				return "ok";
			case "press":
				Host.Press(words[1]);
				return "ok";
			case "axis":
				Host.SetAxis(words[1], Number(words[2]));
				return "ok";
			case "enter":
			case "exit":
				Host.Trigger(Find(words[1]), Find(words[2]), words[0] == "enter");
				return "ok";
			case "touch":
			case "leave":
				Host.Collide(Find(words[1]), Find(words[2]), words[0] == "touch");
				return "ok";
			case "show":
				return Show(Find(words[1]));
			}
			return Usage;
		}
		catch (IndexOutOfRangeException)
		{
			return Usage;
		}
		catch (Exception e) when (e is ArgumentException || e is FormatException)
		{
			return e.Message;
		}
	}

	/// <summary>NAME, or NAME#K for the K-th object of that name, in the order they were made.</summary>
	static GameObject Find(string name)
	{
		var parts = name.Split('#');
		int k = parts.Length > 1 ? int.Parse(parts[1]) : 1;
		return Host.Objects.Where(g => g.name == parts[0]).ElementAtOrDefault(k - 1) ?? throw new ArgumentException("no object " + name);
	}

	static object Argument(string word)
	{
		if (int.TryParse(word, out var number)) return number;
		if (bool.TryParse(word, out var flag)) return flag;
		return word;
	}

	static float Number(string word)
	{
		return float.Parse(word, CultureInfo.InvariantCulture);
	}

	static string Show(GameObject gameObject)
	{
		var line = gameObject.name + ": " + (gameObject.activeInHierarchy ? "active" : "inactive") + " position " + gameObject.transform.position + " scale " + gameObject.transform.localScale;
		var body = gameObject.GetComponent<Rigidbody2D>();
		if (body != null) line += " velocity " + body.velocity;
		var animator = gameObject.GetComponent<Animator>();
		if (animator != null) line += " trigger " + Host.LastTrigger(animator);
		var text = gameObject.GetComponentInChildren<Text>();
		if (text != null) line += " text \"" + text.text + "\"";
		var image = gameObject.GetComponent<Image>();
		if (image != null) line += " sprite " + (image.sprite == null ? "none" : image.sprite.name) + " fill " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture);
		var player = gameObject.GetComponent<Player>();
		if (player != null) line += " stage " + player.stage + " alert " + PlayerInfo.PhatHien + " kill " + PlayerInfo.Giet + (PlayerInfo.IsDie ? " dead" : string.Empty);
		var enemy = gameObject.GetComponent<Enemy>();
		if (enemy != null && enemy.IsDie) line += " dead";
		return line;
	}
}
