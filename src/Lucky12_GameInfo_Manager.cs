using UnityEngine;

/// <summary>The rules panel; the manager ignores board clicks while it is open.</summary>
public class Lucky12_GameInfo_Manager : MonoBehaviour
{
    public static Lucky12_GameInfo_Manager Inst;

    private void Awake()
    {
        Inst = this;
    }
    public void OPEN_INFO()
    {
        GS.Inst.iTwin_Open(gameObject);
    }
    public void CLOSE_INFO()
    {
        GS.Inst.iTwin_Close(gameObject, 0.1f);
    }
}
