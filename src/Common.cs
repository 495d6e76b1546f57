/*
 * Static helpers that keep settings and progress in PlayerPrefs and pass ad and rating requests to
 * native code on iOS or to the Android activity. Each setting is a property over a private key, so
 * callers read and write values without knowing how they are stored. ChangeAudioVolume has to be
 * called after IsSoundOn changes, because the property only stores the value and never touches the
 * AudioListener.
 */
using System.Runtime.InteropServices;

using UnityEngine;
using UnityEngine.UI;

public static class Common {
  
  [DllImport("__Internal")]
  private static extern float IOSShowCBAds();

  [DllImport("__Internal")]
  private static extern float IOSShowRateAlert();

  [DllImport("__Internal")]
  private static extern float IOSOpenRate();

  static string kLevelChoose = "C_Level";
  static string kAudioKey = "AudioOn";
  static string kRateKey = "Rate";
  static string kGameOverCount = "GameOverCount";

  public static bool IsSoundOn
  {
    get
    {
      // Stored inverted: 0 means on, so with no key saved yet the sound reads as on, and the
      // setter writes 0 for true.
      int i = PlayerPrefs.GetInt(kAudioKey);
      return i==0;
    }

    set
    {
      PlayerPrefs.SetInt(kAudioKey, value?0:1);
    }

  }

  public static bool IsRated
  {
    get
    {
      int i = PlayerPrefs.GetInt(kRateKey);
      return i==1;
    }

    set
    {
      PlayerPrefs.SetInt(kRateKey, value?1:0);
    }

  }

  public static void ChangeAudioVolume()
  {
    if(IsSoundOn)
    {
      AudioListener.volume = 1.0f;
    }
    else
    {
      AudioListener.volume = 0.0f;
    }
  }

  public static int GameOverCount
  {
    get
    {
      return PlayerPrefs.GetInt(kGameOverCount, 0);
    }

    set
    {
      PlayerPrefs.SetInt(kGameOverCount, value);
    }
  }

  public static int CLevel
  {
    get
    {
      return PlayerPrefs.GetInt(kLevelChoose, 1);
    }

    set
    {
      PlayerPrefs.SetInt(kLevelChoose, value);
    }
  }

  public static void OpenRate()
  {
    if (Application.platform == RuntimePlatform.Android) 
    {
      // Asks the current Android activity for its package name and opens that app's store page;
      // each using block disposes its Java reference. Platforms other than Android and iOS do
      // nothing here.
      using (AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) 
      {
        using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity")) 
        {
          using (AndroidJavaObject jContext = jo.Call<AndroidJavaObject> ("getApplicationContext"))
          {
            string bundleID = jContext.Call<string>("getPackageName");
            string url = "market://details?id=" + bundleID;
            Application.OpenURL(url);
          }
        }
      }
    }
    // ios
    else if (Application.platform == RuntimePlatform.IPhonePlayer)
    {
      Common.IOSOpenRate();
    }
  }

  public static Vector2 ScreenSize
  {
    get
    {
      // Half the visible width and height in world units for an orthographic main camera: size 5
      // on a 1920×1080 screen gives (8.89, 5).
      float y = Camera.main.orthographicSize;
      return new Vector2(Screen.width * y / Screen.height, y);
    }
  }

  public static void ShowCBAds()
  {
    // Ads and the rating alert exist only on iOS; on other platforms these calls do nothing.
    if(Application.platform==RuntimePlatform.IPhonePlayer)
    {
      Common.IOSShowCBAds();
    }
  }

  public static void ShowRateAlert()
  {
    if(Application.platform==RuntimePlatform.IPhonePlayer)
    {
      Common.IOSShowRateAlert();
    }
  }

  /// <summary>
  /// Counts calls per key and shows an ad on every multiple of number. The counter starts at
  /// number, so with number 3 the first call stores 4 and the ad shows on the 3rd, 6th, 9th call.
  /// </summary>
  public static void ShowCBAds(string name, int number)
  {
    var clickCount = PlayerPrefs.GetInt(name, number);
    ++clickCount;
    PlayerPrefs.SetInt(name, clickCount);

    if(clickCount%number==0)
    {
      Common.ShowCBAds();
    }
  }

}
