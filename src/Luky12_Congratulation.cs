/*
 * The win popup: OPEN_CONGRATS writes the amount and scales the panel open through GS, and
 * CLOSE_CONGRATS scales it shut over 0.1 seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class Luky12_Congratulation : MonoBehaviour
{
    public static Luky12_Congratulation Inst;
    [SerializeField] Text TxtWinAmount;

    private void Awake()
    {
        Inst = this;
    }
    public void OPEN_CONGRATS(string amount)
    {
        TxtWinAmount.text = amount;
        GS.Inst.iTwin_Open(gameObject);
    }
    public void CLOSE_CONGRATS()
    {
        GS.Inst.iTwin_Close(gameObject, 0.1f);
    }
}
