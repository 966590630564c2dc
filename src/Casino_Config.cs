/*
 * Supplies the double quote that readers trim from JSON ToString values.
 */
using UnityEngine;

public class Casino_Config : MonoBehaviour
{
    public static Casino_Config Inst;
    public char[] trim_char_arry = { '"' };

    private void Awake()
    {
        Inst = this;
    }
}
