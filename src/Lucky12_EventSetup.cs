/*
 * Routes each server event that SocketHandler reads, by its en name, to the manager, sound, loader
 * and popup calls for that step of the round; events with other names are ignored. Events that
 * carry a wallet store total_wallet in GS's user data before Board_DATA_SET runs. SELECT_CHIP and
 * BET_SYSTEM_CLEAR set or zero the manager's selected chip, which later board clicks stake.
 */
using UnityEngine;

public class Lucky12_EventSetup : MonoBehaviour
{
    public static Lucky12_EventSetup Inst;

    private void Awake()
    {
        Inst = this;
    }

    #region bet system
    public void SELECT_CHIP(int amount)
    {
        Lucky12_Manager.Inst.Selected_Bet_Amount = amount;
    }
    public void BET_SYSTEM_CLEAR()
    {
        Lucky12_Manager.Inst.Selected_Bet_Amount = 0;
    }
    #endregion

    public void RECEIVE_EVENT(JSONObject obj)
    {
        JSONObject data = obj["data"];
        Lucky12_Manager manager = Lucky12_Manager.Inst;
        // Trimming with Casino_Config's quote character lets a quoted name such as
        // "LUCKY_CARD_12_WIN" match its case label.
        switch (obj["en"].ToString().Trim(Casino_Config.Inst.trim_char_arry))
        {
            case "LUCKY_CARD_12_GAME_INFO":
                manager.JOIN_OLD_GAME(data);
                Lucky12_SoundManager.Inst.PlayBG(0);
                break;
            case "LUCKY_CARD_12_NEW_ROUND":
                manager.START_NEW_ROUND(data);
                break;
            case "LUCKY_CARD_12_GAME_TIMER_START":
                manager.START_MAIN_TIMER(data);
                break;
            case "LUCKY_CARD_12_START_SPIN":
                manager.START_SPIN(data);
                break;
            case "LUCKY_CARD_12_WINNER":
                manager.WINNING_SCREEN(data);
                break;
            case "LUCKY_CARD_12_WIN":
                // SET_WALLET comes first in each wallet event, so the new total is already in GS
                // when the manager's calls run.
                SET_WALLET(data);
                manager.CONGO_WINNING(data);
                manager.Board_DATA_SET();
                break;
            case "LUCKY_CARD_12_PLACE_BET":
                SET_WALLET(data);
                manager.Board_DATA_SET();
                break;
            case "LUCKY_CARD_12_CLAIM":
                // A claim turns Take off in both the manager's flag and its button.
                manager.Take = false;
                manager.BTN_TAKE.interactable = false;
                SET_WALLET(data);
                manager.Board_DATA_SET();
                break;
            case "LUCKY_CARD_12_CLAIM_TICKET":
                PreeLoader.Inst.Stop_Loader();
                SET_WALLET(data);
                manager.Board_DATA_SET();
                CommenMSG.Inst.MSG("TICKET CLAIM", data["msg"].ToString().Trim(Casino_Config.Inst.trim_char_arry));
                break;
            case "LUCKY_CARD_12_CLOSE_GAME":
                PreeLoader.Inst.Stop_Loader();
                Lucky12_SoundManager.Inst.StopBG();
                Lucky12_SoundManager.Inst.StopSFX();
                Application.Quit();
                break;
        }
    }
    void SET_WALLET(JSONObject data)
    {
        // total_wallet is parsed with the current culture; a value that is missing or not a number
        // throws.
        GS.Inst._userData.TotalChips = double.Parse(data["total_wallet"].ToString().Trim(Casino_Config.Inst.trim_char_arry));
    }
}
