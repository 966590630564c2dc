/*
 * Keeps each box's stake as an integer in its own Txt_MyBet text and moves chips between it and
 * the manager's play-chips and balance texts. A left click stakes the selected chip if the balance
 * text covers it, a right click refunds the whole stake, and a line box repeats either click on
 * each card box of its line. IM_DOUBLE, IM_CLEAR and the repeat methods change the stake text
 * directly.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One box of the board: a card such as "c-12", or a "Row" or "Column" box that passes its clicks
/// to the card boxes of its line.
/// </summary>
public class KQJ_Number_Henlder : MonoBehaviour
{
    public string BoxType;
    public Text Txt_MyBet;
    public string My_Last_BetValue;
    [SerializeField] List<KQJ_Number_Henlder> Line_BOX_LIST;

    bool IS_LINE_BOX()
    {
        return BoxType == "Row" || BoxType == "Column";
    }
    static int VALUE(Text txt)
    {
        // Empty text counts as 0; other text that is not an integer makes int.Parse throw.
        return txt.text == "" ? 0 : int.Parse(txt.text);
    }
    static void ADD(Text txt, int amount)
    {
        txt.text = (VALUE(txt) + amount).ToString();
    }
    public void ON_CLICK_LEFT_MOUSE_BUTTON()
    {
        if (IS_LINE_BOX())
        {
            // With 100 selected and 250 in balance, Row-Q stakes c-12 and f-12, leaving 50, then
            // shows the balance error for k-12 and l-12.
            for (int i = 0; i < Line_BOX_LIST.Count; i++) { Line_BOX_LIST[i].ON_CLICK_LEFT_MOUSE_BUTTON(); }
            return;
        }
        int amount = Lucky12_Manager.Inst.Selected_Bet_Amount;
        if (amount <= 0) { return; }
        if (VALUE(Lucky12_Manager.Inst.TxtTotalBalance) < amount)
        {
            CommenMSG.Inst.MSG("PLACE BET ERROR", "Insufficient wallet balance.!");
            return;
        }
        ADD(Txt_MyBet, amount);
        ADD(Lucky12_Manager.Inst.TxtPlayChips, amount);
        ADD(Lucky12_Manager.Inst.TxtTotalBalance, -amount);
    }
    public void ON_CLICK_RIGHT_MOUSE_BUTTON()
    {
        if (IS_LINE_BOX())
        {
            for (int i = 0; i < Line_BOX_LIST.Count; i++) { Line_BOX_LIST[i].ON_CLICK_RIGHT_MOUSE_BUTTON(); }
            return;
        }
        int bet = VALUE(Txt_MyBet);
        ADD(Lucky12_Manager.Inst.TxtPlayChips, -bet);
        ADD(Lucky12_Manager.Inst.TxtTotalBalance, bet);
        Txt_MyBet.text = "";
    }
    public void IM_DOUBLE()
    {
        int bet = VALUE(Txt_MyBet);
        if (bet > 0)
        {
            ADD(Txt_MyBet, bet);
            ADD(Lucky12_Manager.Inst.TxtTotalBalance, -bet);
        }
    }
    public void IM_CLEAR()
    {
        Txt_MyBet.text = "";
    }
    public void REPET_LAST_BET()
    {
        REPET_LAST_BET_Start();
        ADD(Lucky12_Manager.Inst.TxtPlayChips, int.Parse(My_Last_BetValue));
    }
    /// <summary>Puts the last bet back on the box only: that round's bet is already settled.</summary>
    public void REPET_LAST_BET_Start()
    {
        Txt_MyBet.text = My_Last_BetValue;
    }
}
