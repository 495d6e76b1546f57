/*
 * Relays ToStage's stage number to the assigned aniStage callback, if one is set.
 */
using UnityEngine;

public class AnimationControl : MonoBehaviour {

  public delegate void AniStage(int stage);
  public AniStage aniStage;

  public void ToStage(int stage)
  {
    if(aniStage!=null)
    {
      aniStage(stage);
    }
  }

}
