/*
 * Builds outgoing JSON messages without sending them: each method fills a data object, and EVENT
 * wraps it with the event name and the player's id read from GS. The caller passes the result to
 * SocketHandler.SendData, and GS.Inst must exist before any event is built.
 */
using UnityEngine;

public class SocketEventManager : MonoBehaviour
{
    public static SocketEventManager Inst;

    private void Awake()
    {
        Inst = this;
    }
    JSONObject EVENT(string en, JSONObject objData)
    {
        JSONObject objEvent = new JSONObject();
        // Messages take the shape {"en": name, "_id": user id, "data": {...}}, e.g. AC on gives
        // data {"AC": true}.
        objEvent.AddField("en", en);
        objEvent.AddField("_id", GS.Inst._userData.Id);
        objEvent.AddField("data", objData);
        return objEvent;
    }
    public JSONObject LUCKY_CARD_12_GAME_INFO(bool is_bet)
    {
        JSONObject objData = new JSONObject();
        objData.AddField("is_bet", is_bet);
        return EVENT("LUCKY_CARD_12_GAME_INFO", objData);
    }
    public JSONObject LUCKY_CARD_12_AUTO_ON_OFF(bool ac)
    {
        JSONObject objData = new JSONObject();
        objData.AddField("AC", ac);
        return EVENT("LUCKY_CARD_12_AUTO_ON_OFF", objData);
    }
    public JSONObject LUCKY_CARD_12_CLAIM()
    {
        // The claim, CLAIM_S and close events carry an empty data object.
        return EVENT("LUCKY_CARD_12_CLAIM", new JSONObject());
    }
    public JSONObject LUCKY_CARD_12_CLAIM_S()
    {
        return EVENT("LUCKY_CARD_12_CLAIM_S", new JSONObject());
    }
    public JSONObject LUCKY_CARD_12_CLOSE_GAME()
    {
        return EVENT("LUCKY_CARD_12_CLOSE_GAME", new JSONObject());
    }
    public JSONObject LUCKY_CARD_12_CLAIM_TICKET(string ticket_id)
    {
        JSONObject objData = new JSONObject();
        objData.AddField("ticket_id", ticket_id);
        return EVENT("LUCKY_CARD_12_CLAIM_TICKET", objData);
    }
}
