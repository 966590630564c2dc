using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The last 10 win cards, newest at 9, each written like "c-12|2" (card|reward).</summary>
public class Lucky12_CardHistoryManager : MonoBehaviour
{
    public static Lucky12_CardHistoryManager Inst;
    [SerializeField] List<Image> Card_List, Type_List;

    private void Awake()
    {
        Inst = this;
    }
    public void SET_HISTO(JSONObject data)
    {
        PlayerPrefs.SetString("LastHist12Card_Data", data.ToString());
        JSONObject cards = data["last_win_cards"];
        for (int i = 0; i < cards.Count && i < Card_List.Count; i++)
        {
            string[] value = cards[i].ToString().Trim(Casino_Config.Inst.trim_char_arry).Split('|')[0].Split('-');
            // Ranks 11, 12, 13 are J, Q, K; suit "k" is shown as "B", as in the manager.
            Card_List[i].sprite = Resources.Load<Sprite>("Cards/card" + "JQK"[int.Parse(value[1]) - 11]);
            Type_List[i].sprite = Resources.Load<Sprite>("Cards/icon" + "CFBL"["cfkl".IndexOf(value[0])]);
        }
    }
}
