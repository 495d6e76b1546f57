/*
 * Drives a fill bar from Player.Instance. While the player is in Climb the bar drains over 5
 * seconds, otherwise it refills ten times faster, and on reaching zero it forces the player to let
 * go through ActionDown.
 */
using UnityEngine;
using UnityEngine.UI;

public class Grip : MonoBehaviour {

  public Image imageProcess;

  float timeCountGrip = 0.0f;
  float timeGrip = 5.0f;

  void Start()
  {
    timeCountGrip = timeGrip;
  }

  void Update()
  {
    if(Player.Instance.IsClimb)
    {
      timeCountGrip -= Time.deltaTime;
      timeCountGrip = Mathf.Max(0.0f, timeCountGrip);
    }
    else
    {
      timeCountGrip += 10*Time.deltaTime;
      timeCountGrip = Mathf.Min(timeGrip, timeCountGrip);
    }

    imageProcess.fillAmount = timeCountGrip/timeGrip;
    if(timeCountGrip==0.0f)
    {
      Player.Instance.ActionDown();
    }
  }

}
