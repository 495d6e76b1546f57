/*
 * Turns on-screen buttons into a held direction and one-shot actions. The left and right buttons
 * set or clear a static direction, and the action buttons pass an integer, cast to ActionType, to
 * the one assigned handler.
 */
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
/// every instance and read through Control.Direction.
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

	private static PDirectory _direction;

	private void Start ()
	{
		// Reset on each Start because a static field keeps its value across scene loads.
		_direction = PDirectory.None;
	}

	private void Update ()
	{

	}

	public void LeftClicked(bool release)
	{
		// Releasing either button clears the direction, even if the other one is still held.
		if (!release) _direction = PDirectory.Left;
		else _direction = PDirectory.None;
	}

	public void RightClicked(bool release)
	{
		if (!release) _direction = PDirectory.Right;
		else _direction = PDirectory.None;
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
			_action ((ActionType)type);
		}
	}

	public static PDirectory Direction {
		get {
			return _direction;
		}
	}

}
