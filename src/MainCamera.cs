/*
 * Puts leftGO and rightGO at x equal to minus and plus half the view width from Common.ScreenSize,
 * keeping their y and zeroing their z.
 */
using UnityEngine;

public class MainCamera : MonoBehaviour
{
	public GameObject leftGO;
	public GameObject rightGO;

	void Start()
	{
		var position = (Vector2)leftGO.transform.position;
		position.x = -Common.ScreenSize.x;
		leftGO.transform.position = position;

		position = (Vector2)rightGO.transform.position;
		position.x = Common.ScreenSize.x;
		rightGO.transform.position = position;
	}

	void Update()
	{

	}

}
