/*
 * A message popup: MSG fills the title and text and scales the panel open, and CLOSE_MSG scales it
 * to zero over 0.1 seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class CommenMSG : MonoBehaviour
{
    public static CommenMSG Inst;
    [SerializeField] Text TxtTitle, TxtMessage;

    private void Awake()
    {
        Inst = this;
    }
    public void MSG(string title, string message)
    {
        TxtTitle.text = title;
        TxtMessage.text = message;
        GS.Inst.iTwin_Open(gameObject);
    }
    public void CLOSE_MSG()
    {
        GS.Inst.iTwin_Close(gameObject, 0.1f);
    }
}
