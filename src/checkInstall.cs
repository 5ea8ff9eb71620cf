/*
 * Uses Unity's Android bridge to ask a Java helper class whether an Android package is installed,
 * passing the current activity along.
 */
using UnityEngine;

public class checkInstall : MonoBehaviour {

    public  static bool CheckInstallPackage(string packageName)
    {
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        // The activity is read from UnityPlayer's static currentActivity field.
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaClass moreGames = new AndroidJavaClass("com.aaa.MoreGames");
        bool check = moreGames.CallStatic<bool>("isPackageInstalled", packageName, currentActivity);
        return check;
    }
}
