/*
 * Counts the betting time down once a second in TxtTimer through InvokeRepeating, starting from
 * the remaining time on a resume and from the full time otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>The betting countdown; betting locks with 10 seconds left.</summary>
public class Lucky12_TimerHendler : MonoBehaviour
{
    [SerializeField] Text TxtTimer;
    int TimeLeft;

    public void StartTimerAnim(int timer, int totalTime, bool resume)
    {
        // Cancelling first means a restart never leaves two countdowns running.
        CancelInvoke("COUNT_DOWN");
        TimeLeft = resume ? timer : totalTime;
        TxtTimer.text = TimeLeft.ToString();
        InvokeRepeating("COUNT_DOWN", 1, 1f);
    }
    void COUNT_DOWN()
    {
        TimeLeft--;
        TxtTimer.text = TimeLeft.ToString();
        if (TimeLeft <= 10)
        {
            Lucky12_Manager.Inst.PLAY_LEBLE_HIDE(true);
            Lucky12_Manager.Inst.DISABLE_BUTTON_AFTER_10SEC(false);
        }
        if (TimeLeft <= 0)
        {
            CancelInvoke("COUNT_DOWN");
        }
    }
}
