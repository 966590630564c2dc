/*
 * A global singleton holding the player's UserData and the shared popup tweens: iTwin_Open scales
 * an object to full size over half a second, and iTwin_Close scales it to zero over the given
 * time, both easing out exponentially.
 */
using UnityEngine;

public class GS : MonoBehaviour
{
    public static GS Inst;
    public UserData _userData = new UserData();
    public bool Lucky_Star;

    private void Awake()
    {
        Inst = this;
    }
    public void iTwin_Open(GameObject obj)
    {
        iTween.ScaleTo(obj, iTween.Hash("x", 1f, "y", 1f, "z", 1, "time", 0.5f, "easetype", iTween.EaseType.easeOutExpo));
    }
    public void iTwin_Close(GameObject obj, float time)
    {
        iTween.ScaleTo(obj, iTween.Hash("x", 0f, "y", 0f, "z", 0f, "time", time, "easetype", iTween.EaseType.easeOutExpo));
    }
}

/// <summary>The logged-in player; the login that fills Id is outside this game.</summary>
[System.Serializable]
public class UserData
{
    public string Id;
    public double TotalChips;
}
