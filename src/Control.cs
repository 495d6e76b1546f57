using UnityEngine;

internal struct AnimatorDefine
{
	public string name;
	public string parameter;

	public AnimatorDefine(string name, string parameter)
	{
		this.name = name;
		this.parameter = parameter;
	}
}

/// <summary>
/// Holds the on-screen direction and action buttons; the direction is static, so it is shared by
/// every instance and read through Control.Directory.
/// </summary>
public class Control : MonoBehaviour
{
	public enum PDirectory
	{
		None,
		Left,
		Right,
	}

	public enum ActionType
	{
		None,
		Attack,
		Jump,
		Down
	}

	public delegate void ActionDelegate(ActionType action);
	private ActionDelegate _action = null;

	private static PDirectory _directory;

	private void Start ()
	{
		_directory = PDirectory.None;
	}

	private void Update ()
	{

	}

	public void LeftClicked(bool release)
	{
		// Release always resets to None, even if the other button is still held.
		if (!release) _directory = PDirectory.Left;
		else _directory = PDirectory.None;
	}

	public void RightClicked(bool release)
	{
		if (!release) _directory = PDirectory.Right;
		else _directory = PDirectory.None;
	}

	public ActionDelegate Action {
		get {
			return _action;
		}
		set {
			_action = value;
		}
	}

	public void ButtonActionClicked(int type)
	{
		if (_action != null) {
			// The int comes from the UI button and must match an ActionType value.
			_action ((ActionType)type);
		}
	}

	public static PDirectory Directory {
		get {
			return _directory;
		}
	}

}
