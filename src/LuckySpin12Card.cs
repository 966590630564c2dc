/*
 * SPIN_PRESS stores the win card and the seconds; Update then turns the wheel 720 degrees a second
 * and, when the time runs out, stops and hands the card to the manager.
 */
using UnityEngine;

/// <summary>Turns its wheel for the spin's time, then lands both wheels on the win card.</summary>
public class LuckySpin12Card : MonoBehaviour
{
    string WinCardName, WinCardType;
    float SpinTimer;
    bool IsSpinning;

    public void SPIN_PRESS(string cName, string cType, int timer)
    {
        WinCardName = cName;
        WinCardType = cType;
        SpinTimer = timer;
        IsSpinning = true;
    }
    void Update()
    {
        if (IsSpinning == false) { return; }
        SpinTimer -= Time.deltaTime;
        // The angle wraps into 0 to 360, e.g. 350 plus 720 * 0.05 gives 386, which becomes 26.
        transform.rotation = Quaternion.Euler(0, 0, (transform.rotation.eulerAngles.z + 720 * Time.deltaTime) % 360);
        if (SpinTimer <= 0)
        {
            IsSpinning = false;
            Lucky12_Manager.Inst.SET_SPIN_AT_START(WinCardType, WinCardName);
            Lucky12_Manager.Inst.SHOW_SPINED_VALUE();
        }
    }
}
