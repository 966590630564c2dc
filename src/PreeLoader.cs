/*
 * The loading cover is shown at full scale and hidden at zero scale, which the screen print treats
 * as hidden.
 */
using UnityEngine;

public class PreeLoader : MonoBehaviour
{
    public static PreeLoader Inst;

    private void Awake()
    {
        Inst = this;
    }
    public void Show()
    {
        transform.localScale = Vector3.one;
    }
    public void Stop_Loader()
    {
        transform.localScale = Vector3.zero;
    }
}
