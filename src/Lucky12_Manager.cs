/*
 * Runs the client side of a card-wheel betting table. Start asks the server for game info. Methods
 * that take JSON payloads then update the timers, labels, the two spinner wheels and the bet
 * boxes: rejoin, round countdown, betting timer, spin, win and congratulation. Clicks reach the
 * KQJ_Number_Henlder boxes through raycasts in Update, and buttons double, clear, repeat, send or
 * claim bets. The shared Take flag blocks most bet actions while it is true. BET_SEND and
 * WINNING_SCREEN save the last bet layout and winning card to PlayerPrefs so JOIN_OLD_GAME can
 * restore them.
 */
using DG.Tweening;
using SimpleJSON;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Lucky12_Manager : MonoBehaviour
{
    #region declaration
    /// <summary>
    /// Set in Awake, so the most recent instance to wake replaces any earlier one.
    /// </summary>
    public static Lucky12_Manager Inst;
    /// <summary>
    /// Only read here, as the balance threshold in CLICK_DOUBLE.
    /// </summary>
    public int Selected_Bet_Amount = 0;
    /// <summary>
    /// RoundStartTimer is decremented once per second by start_roundtimer; the other two are parsed
    /// from the payload "timer" field.
    /// </summary>
    internal int GameMainTimer = 0, GameSpinTimer = 0, RoundStartTimer = 0;
    /// <summary>
    /// Raw "type-value" string such as "k-12", split on '-' to fill WinCardType and WinCardName,
    /// and stored under the "lastWining12card" key.
    /// </summary>
    internal string WinCard;
    /// <summary>
    /// X_Value comes from the spin payload's "reward" field and must parse as an int in
    /// SHOW_SPINED_VALUE, where "0" hides the reward badge.
    /// </summary>
    public string GameID = "", X_Value;
    /// <summary>
    /// Prefix for the round countdown text; start_roundtimer and STOP_ROUND_TIMER set it back to
    /// "".
    /// </summary>
    private string AdminMessage = "";
    /// <summary>
    /// Letters J/Q/K and C/F/B/L, used to build sprite paths and to choose wheel rotations in
    /// SET_SPIN_AT_START.
    /// </summary>
    internal string WinCardName, WinCardType;
    [SerializeField] private LuckySpin12Card Spinner_CardName, Spinner_CardType;
    [SerializeField] private Lucky12_TimerHendler TimerHendler;
    /// <summary>
    /// Order matters: BET_SEND saves positions in this list and JOIN_OLD_GAME indexes back into it,
    /// so reordering the boxes breaks saved layouts.
    /// </summary>
    [SerializeField] List<KQJ_Number_Henlder> AllBox_LIST;
    /// <summary>
    /// Scaled to zero or one by PLAY_LEBLE_HIDE.
    /// </summary>
    [SerializeField] List<GameObject> Play_leble_List;
    [SerializeField] GameObject SpinX_Value_OBJ;
    public Animator TakeAnimator;
    public Text TxtAdminText;
    [SerializeField] Toggle Toggle_AC;

    [SerializeField] Image CenterWinCardName, CenterWinType;
    [SerializeField] public Text TxtGameID, TxtTotalBalance, TxtWinChips, TxtPlayChips, Txt_DROW_TIME;
    [SerializeField] InputField InputTicket_Text;
    /// <summary>
    /// Sent with the game info request in Start and set to false by JOIN_OLD_GAME.
    /// </summary>
    public bool GameType_isBET;
    /// <summary>
    /// Gates all board clicks in Update; it changes only through DISABLE_BUTTON_AFTER_10SEC.
    /// </summary>
    public bool CLICK_ACTION;
    public JSONObject Last_BetSelected_List = new JSONObject();
    public Button BTN_INFO, BTN_CLEAR, BTN_REPET, BTN_DOUBLE, BTN_BET, BTN_TAKE;
    /// <summary>
    /// Boxes from the last sent or restored bet; CLICK_REPET and JOIN_OLD_GAME replay them.
    /// </summary>
    [SerializeField] List<KQJ_Number_Henlder> Last_BETBOX_LIST = default;
    public double TotalWin_Chips, TotalPlay_Chips;

    [Header("---------MININUM MAXIMUM----------")]
    [SerializeField] Text TxtMin_IN, TxtMin_OUT, TxtMax_IN, TxtMax_OUT;

    [SerializeField] GameObject Spinner_Name_Circle, Spinner_Type_Circle;

    public bool Play_Plus;
    public bool Take;
    /// <summary>
    /// True while the player has chips on the current round: set by BET_SEND or by a positive
    /// user_total_bet, cleared in WINNING_SCREEN.
    /// </summary>
    public bool BetPlaced;
    /// <summary>
    /// Integer total from TxtPlayChips at the time of the last BET_SEND, checked against the
    /// balance in CLICK_REPET.
    /// </summary>
    public int Last_Bet_Amount;
    /// <summary>
    /// Scratch flag for the right-click rescan in Update.
    /// </summary>
    private bool Box_Blank;
    #endregion

    #region UnityBuildIn_Methodes

    /// <summary>
    /// Resets round state before Start sends its first request; X_Value starts at "0" so it parses
    /// as an int.
    /// </summary>
    private void Awake()
    {
        Inst = this;
        GameType_isBET = true;
        CLICK_ACTION = false;
        Play_Plus = true;
        BetPlaced = false;
        RoundStartTimer = 0;
        GameMainTimer = 0;
        GameSpinTimer = 0;
        WinCard = "";
        GameID = "";
        X_Value = "0";
        Take = false;
    }
    /// <summary>
    /// Asks for game info first, then reports the auto toggle.
    /// </summary>
    void Start()
    {
        SocketHandler.Inst.SendData(SocketEventManager.Inst.LUCKY_CARD_12_GAME_INFO(GameType_isBET));
        AC(Toggle_AC.isOn);
    }

    void Update()
    {
        // Clicks count only while betting is open, no win is waiting to be claimed, and the info
        // panel is collapsed to zero x scale.
        if (CLICK_ACTION == true && Take == false && Lucky12_GameInfo_Manager.Inst.transform.localScale.x <= 0)
        {
            if (Input.GetMouseButtonDown(0))
            {
                // A zero-direction 2D raycast at the cursor's world point returns the collider
                // under the mouse.
                Vector2 position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                RaycastHit2D hit = Physics2D.Raycast(position, Vector2.zero);
                if (hit.collider != null)
                {
                    Lucky12_SoundManager.Inst.PlaySFX(0);

                    hit.collider.gameObject.GetComponent<KQJ_Number_Henlder>().ON_CLICK_LEFT_MOUSE_BUTTON();
                    // A new left-click selection makes the saved layout stale, so repeat is turned
                    // off.
                    if (BTN_REPET.interactable == true)
                    {
                        BTN_REPET.interactable = false;
                    }
                }
            }

            if (Input.GetMouseButtonDown(1))//Right Click
            {
                // After the box handles the right click, every box that is not Row or Column is
                // rescanned. Repeat is enabled only when none of them still shows a bet. For
                // example, removing the last chip makes all texts empty, so Box_Blank stays true.
                Box_Blank = true;
                Vector2 position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                RaycastHit2D hit = Physics2D.Raycast(position, Vector2.zero);
                if (hit.collider != null)
                {
                    Lucky12_SoundManager.Inst.PlaySFX(0);
                    hit.collider.gameObject.GetComponent<KQJ_Number_Henlder>().ON_CLICK_RIGHT_MOUSE_BUTTON();

                    for (int i = 0; i < AllBox_LIST.Count; i++)
                    {
                        if (AllBox_LIST[i].BoxType != "Column" && AllBox_LIST[i].BoxType != "Row")
                        {
                            if (AllBox_LIST[i].Txt_MyBet.text != "")
                            {
                                Box_Blank = false;
                            }
                        }
                    }
                    if (Box_Blank == true)
                    {
                        BTN_REPET.interactable = true;
                    }
                    else
                    {
                        BTN_REPET.interactable = false;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Sends the toggle's current isOn value; the ac argument is not read.
    /// </summary>
    public void AC(bool ac)
    {
        SocketHandler.Inst.SendData(SocketEventManager.Inst.LUCKY_CARD_12_AUTO_ON_OFF(Toggle_AC.isOn));
    }
    #endregion

    #region user defined
    /// <summary>
    /// Restores a round after rejoining. Payload values are ToString'd JSON, so each one is trimmed
    /// with trim_char_arry before parsing. bool.Parse, double.Parse and int.Parse throw on
    /// malformed fields.
    /// </summary>
    public void JOIN_OLD_GAME(JSONObject data)
    {
        PreeLoader.Inst.Stop_Loader();

        Take = bool.Parse(data["take"].ToString().Trim(Casino_Config.Inst.trim_char_arry));
        string str_GameState = data["game_state"].ToString().Trim(Casino_Config.Inst.trim_char_arry);
        GameID = data["game_id"].ToString().Trim(Casino_Config.Inst.trim_char_arry);

        // With no pending claim, a saved card takes precedence over the server's win_card. With a
        // pending claim, only the saved card is used, and GetString returns "" if the key is
        // absent.
        if (Take == false)
        {
            if (PlayerPrefs.HasKey("lastWining12card"))
            {
                WinCard = PlayerPrefs.GetString("lastWining12card");
            }
            else
            {
                WinCard = data["win_card"].ToString().Trim(Casino_Config.Inst.trim_char_arry);
               
            }
        }
        else
        {
            WinCard = PlayerPrefs.GetString("lastWining12card");
        }


        GS.Inst._userData.TotalChips = double.Parse(data["total_wallet"].ToString().Trim(Casino_Config.Inst.trim_char_arry));
        TotalPlay_Chips = double.Parse(data["user_total_bet"].ToString().Trim(Casino_Config.Inst.trim_char_arry));
        TotalWin_Chips = double.Parse(data["win"].ToString().Trim(Casino_Config.Inst.trim_char_arry));
        GameType_isBET = false;
        Txt_DROW_TIME.text = data["next_deal_time"].ToString().Trim(Casino_Config.Inst.trim_char_arry);

        // Derives BetPlaced from the server's bet total.
        if (TotalPlay_Chips > 0)
        { BetPlaced = true; }
        else { BetPlaced = false; }

        SET_MIN_MAX(data["bet_config"]["min"]["in"].ToString().Trim(Casino_Config.Inst.trim_char_arry), data["bet_config"]["min"]["out"].ToString().Trim(Casino_Config.Inst.trim_char_arry)
            , data["bet_config"]["max"]["in"].ToString().Trim(Casino_Config.Inst.trim_char_arry), data["bet_config"]["max"]["out"].ToString().Trim(Casino_Config.Inst.trim_char_arry));


        Board_TEXT_DATA_SET();

        // With no pending claim, the server history is used. Entry 9 of last_win_cards is read, so
        // the list needs at least ten entries. For "k-12|..." the part before '|' is split into
        // "k" and 12, giving WinCardType "B" and WinCardName "Q". Values other than 11 to 13, or
        // other letters, leave the previous names in place.
        if (Take == false)
        {
            Lucky12_CardHistoryManager.Inst.SET_HISTO(data);

            string[] value = data["last_win_cards"][9].ToString().Trim(Casino_Config.Inst.trim_char_arry).Split('|')[0].Split('-');
            string winC = value[0];
            int winV = int.Parse(value[1]);

            if (winC.Equals("c")) { WinCardType = "C"; }
            else if (winC.Equals("f")) { WinCardType = "F"; }
            else if (winC.Equals("k")) { WinCardType = "B"; }
            else if (winC.Equals("l")) { WinCardType = "L"; }

            if (winV.Equals(11)) { WinCardName = "J"; }
            else if (winV.Equals(12)) { WinCardName = "Q"; }
            else if (winV.Equals(13)) { WinCardName = "K"; }

            SHOW_SPINED_VALUE();
            SET_SPIN_AT_START(WinCardType, WinCardName);
        }
        else
        {
            // With a pending claim, the same parsing runs on a history snapshot read from
            // PlayerPrefs; this file only reads that key.
            if (PlayerPrefs.HasKey("LastHist12Card_Data"))
            {
                JSONObject LastHist_Data = new JSONObject(PlayerPrefs.GetString("LastHist12Card_Data"));

                string[] value = LastHist_Data["last_win_cards"][9].ToString().Trim(Casino_Config.Inst.trim_char_arry).Split('|')[0].Split('-');
                string winC = value[0];
                int winV = int.Parse(value[1]);

                if (winC.Equals("c")) { WinCardType = "C"; }
                else if (winC.Equals("f")) { WinCardType = "F"; }
                else if (winC.Equals("k")) { WinCardType = "B"; }
                else if (winC.Equals("l")) { WinCardType = "L"; }

                if (winV.Equals(11)) { WinCardName = "J"; }
                else if (winV.Equals(12)) { WinCardName = "Q"; }
                else if (winV.Equals(13)) { WinCardName = "K"; }

                SHOW_SPINED_VALUE();
                SET_SPIN_AT_START(WinCardType, WinCardName);

                Lucky12_CardHistoryManager.Inst.SET_HISTO(LastHist_Data);
            }
        }

        // Only these two states change timers here. At timer 8 the labels hide and betting closes;
        // at 25 betting opens. A timer of 1 or less does nothing.
        switch (str_GameState)
        {
            case "game_timer_start":
                GameMainTimer = int.Parse(data["timer"].ToString().Trim(Casino_Config.Inst.trim_char_arry));
                if (GameMainTimer > 1)
                {
                    TxtPlayChips.text = "0";
                    TxtAdminText.text = "Place your chips";

                    if (GameMainTimer <= 10)
                    {
                        PLAY_LEBLE_HIDE(true);
                        DISABLE_BUTTON_AFTER_10SEC(false);
                    }
                    else
                    {
                        PLAY_LEBLE_HIDE(false);
                        DISABLE_BUTTON_AFTER_10SEC(true);
                    }
                    TimerHendler.StartTimerAnim(GameMainTimer, 90, true);
                    BTN_REPET.interactable = false;
                }
                break;

            // Rejoining mid-spin closes betting and starts both wheels with the remaining spin
            // time.
            case "start_spin":
                DISABLE_BUTTON_AFTER_10SEC(false);
                GameSpinTimer = int.Parse(data["timer"].ToString().Trim(Casino_Config.Inst.trim_char_arry));
                Spinner_CardName.SPIN_PRESS(WinCardName, WinCardType, GameSpinTimer);
                Spinner_CardType.SPIN_PRESS(WinCardName, WinCardType, GameSpinTimer);
                break;
        }

        // While a claim is pending, the last saved layout is shown through REPET_LAST_BET_Start
        // and the take button is enabled. BET_SEND writes both keys together, and bet_values is
        // read by the same position as box_indexes.
        if (Take == true)
        {
            TakeAnimator.enabled = true;
            BTN_TAKE.interactable = true;
            if (PlayerPrefs.HasKey("lastChips12card_data"))
            {
                JSONObject box_indexes = new JSONObject(PlayerPrefs.GetString("lastChips12card_data"));
                JSONObject bet_values = new JSONObject(PlayerPrefs.GetString("lastBet12card_data"));
                Last_BETBOX_LIST.Clear();

                for (int i = 0; i < box_indexes.Count; i++)
                {
                    Last_BETBOX_LIST.Add(AllBox_LIST[int.Parse(box_indexes[i].ToString())]);
                    Last_BETBOX_LIST[i].My_Last_BetValue = bet_values[i].ToString().Trim(Casino_Config.Inst.trim_char_arry);
                }

                TxtPlayChips.text = "0";
                for (int i = 0; i < Last_BETBOX_LIST.Count; i++)
                {
                    Last_BETBOX_LIST[i].REPET_LAST_BET_Start();
                }
                BTN_REPET.interactable = false;
            }
        }
        else
        {
            TakeAnimator.enabled = false;
            // Without a claim, the saved layout is replayed only if the server reports a bet.
            // Betting is then locked because that bet is already placed.
            if (TotalPlay_Chips > 0)
            {
                if (PlayerPrefs.HasKey("lastChips12card_data"))
                {
                    JSONObject box_indexes = new JSONObject(PlayerPrefs.GetString("lastChips12card_data"));
                    JSONObject bet_values = new JSONObject(PlayerPrefs.GetString("lastBet12card_data"));
                    Last_BETBOX_LIST.Clear();

                    for (int i = 0; i < box_indexes.Count; i++)
                    {
                        Last_BETBOX_LIST.Add(AllBox_LIST[int.Parse(box_indexes[i].ToString())]);
                        Last_BETBOX_LIST[i].My_Last_BetValue = bet_values[i].ToString().Trim(Casino_Config.Inst.trim_char_arry);
                    }

                    TxtPlayChips.text = "0";

                    for (int i = 0; i < Last_BETBOX_LIST.Count; i++)
                    {
                        Last_BETBOX_LIST[i].REPET_LAST_BET();
                    }

                    DISABLE_BUTTON_AFTER_10SEC(false);
                    // Subtracts the restored bet shown in TxtPlayChips from the balance on screen;
                    // the balance may hold a fraction, TxtPlayChips holds integer text.
                    TxtTotalBalance.text = (double.Parse(TxtTotalBalance.text) - int.Parse(TxtPlayChips.text)).ToString();
                }
            }
        }
    }

    /// <summary>
    /// Parses one "type-value" card and snaps both wheels and the center display to it without
    /// spinning; for example, "f-11" gives F and J.
    /// </summary>
    public void Update_SPIN_Value(string wcard)
    {
        string[] value = wcard.Split('-');
        string wt = value[0];
        int wv = int.Parse(value[1]);

        if (wt.Equals("c")) { WinCardType = "C"; }
        else if (wt.Equals("f")) { WinCardType = "F"; }
        else if (wt.Equals("k")) { WinCardType = "B"; }
        else if (wt.Equals("l")) { WinCardType = "L"; }

        if (wv.Equals(11)) { WinCardName = "J"; }
        else if (wv.Equals(12)) { WinCardName = "Q"; }
        else if (wv.Equals(13)) { WinCardName = "K"; }

        SHOW_SPINED_VALUE();

        SET_SPIN_AT_START(WinCardType, WinCardName);
    }

    /// <summary>
    /// Same as Board_TEXT_DATA_SET except that it leaves the win text alone.
    /// </summary>
    public void Board_DATA_SET()
    {
        TxtGameID.text = "GAME ID : " + GameID;
        TxtTotalBalance.text = GS.Inst._userData.TotalChips.ToString();
    }
    public void Board_TEXT_DATA_SET()
    {
        TxtGameID.text = "GAME ID : " + GameID;
        TxtTotalBalance.text = GS.Inst._userData.TotalChips.ToString();
        TxtWinChips.text = "WIN : ₹" + TotalWin_Chips;
    }

    /// <summary>
    /// Opens a betting phase. It stops any round countdown, closes the congratulation panel, shows
    /// the new game ID and runs the timer animation from 0 to GameMainTimer. The board is cleared
    /// only when no claim is pending, so an unclaimed layout stays visible.
    /// </summary>
    internal void START_MAIN_TIMER(JSONObject data)
    {
        PLAY_LEBLE_HIDE(false);
        Lucky12_SoundManager.Inst.PlaySFX_SPIN(3);
        STOP_ROUND_TIMER();
        Luky12_Congratulation.Inst.CLOSE_CONGRATS();
        GameMainTimer = int.Parse(data["timer"].ToString().Trim(Casino_Config.Inst.trim_char_arry));
        GameID = data["game_id"].ToString().Trim(Casino_Config.Inst.trim_char_arry);
        TxtGameID.text = "GAME ID : " + GameID;
        TimerHendler.StartTimerAnim(0, GameMainTimer, false);
        if (Take == false)
        {
            CLEAR_FOR_NEW_ROUND();
            TxtPlayChips.text = "0";
        }

        DISABLE_BUTTON_AFTER_10SEC(true);
    }
    /// <summary>
    /// Stops any running countdown first so that two InvokeRepeating loops never stack. For
    /// example, with time 5 the text reads "msg in 5", then counts down each second until "Place
    /// your chips".
    /// </summary>
    internal void START_NEW_ROUND(JSONObject data)
    {
        STOP_ROUND_TIMER();
        RoundStartTimer = int.Parse(data["time"].ToString().Trim(Casino_Config.Inst.trim_char_arry));
        AdminMessage = data["msg"].ToString().Trim(Casino_Config.Inst.trim_char_arry);
        TxtAdminText.text = AdminMessage + " in " + RoundStartTimer;
        InvokeRepeating("start_roundtimer", 1, 1f);
    }
    /// <summary>
    /// Called every second by InvokeRepeating; once the count reaches zero or below, it cancels
    /// itself and shows the betting prompt.
    /// </summary>
    void start_roundtimer()
    {
        RoundStartTimer--;
        TxtAdminText.text = AdminMessage + " in " + RoundStartTimer;
        if (RoundStartTimer <= 0)
        {
            TxtAdminText.text = "";
            RoundStartTimer = 0;
            AdminMessage = "";
            CancelInvoke("start_roundtimer");
            TxtAdminText.text = "Place your chips";
        }
    }
    /// <summary>
    /// Clears the countdown text and state and cancels the repeating call; it is safe to call when
    /// no countdown is running.
    /// </summary>
    void STOP_ROUND_TIMER()
    {
        TxtAdminText.text = "";
        RoundStartTimer = 0;
        AdminMessage = "";
        CancelInvoke("start_roundtimer");
    }

    /// <summary>
    /// Hides the previous result, then reads the spin time, the card and the reward. For example,
    /// "l-13" gives L and K. The wheels spin only when no claim is pending.
    /// </summary>
    internal void START_SPIN(JSONObject data)
    {
        ClOSE_SPINED_VALUE();

        Lucky12_SoundManager.Inst.PlaySFX_SPIN(1);
        GameSpinTimer = int.Parse(data["timer"].ToString().Trim(Casino_Config.Inst.trim_char_arry));
        WinCard = data["win_card"].ToString().Trim(Casino_Config.Inst.trim_char_arry);
        X_Value = data["reward"].ToString().Trim(Casino_Config.Inst.trim_char_arry);

        string[] value = WinCard.Split('-');
        string wt = value[0];
        int wv = int.Parse(value[1]);

        if (wt.Equals("c")) { WinCardType = "C"; }
        else if (wt.Equals("f")) { WinCardType = "F"; }
        else if (wt.Equals("k")) { WinCardType = "B"; }
        else if (wt.Equals("l")) { WinCardType = "L"; }

        if (wv.Equals(11)) { WinCardName = "J"; }
        else if (wv.Equals(12)) { WinCardName = "Q"; }
        else if (wv.Equals(13)) { WinCardName = "K"; }

        if (Take == false)
        {
            Spinner_CardName.SPIN_PRESS(WinCardName, WinCardType, GameSpinTimer);
            Spinner_CardType.SPIN_PRESS(WinCardName, WinCardType, GameSpinTimer);
        }

    }

    /// <summary>
    /// Sprites load from Resources by name, such as Cards/cardQ and Cards/iconB. The result box is
    /// found by the scene name WinValueBox and scaled up over 0.5 s.
    /// </summary>
    public void SHOW_SPINED_VALUE()
    {
        CenterWinCardName.sprite = Resources.Load<Sprite>("Cards/card" + WinCardName);
        CenterWinType.sprite = Resources.Load<Sprite>("Cards/icon" + WinCardType);

        iTween.ScaleTo(GameObject.Find("WinValueBox"), iTween.Hash("x", 1f, "y", 1f, "z", 1, "time", 0.5f,
                "easetype", iTween.EaseType.easeOutExpo));

        // A reward of "0" closes the badge; any other value loads XValues/ plus that value as the
        // badge sprite.
        if (int.Parse(X_Value) != 0)
        {
            SpinX_Value_OBJ.transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("XValues/" + X_Value);
            GS.Inst.iTwin_Open(SpinX_Value_OBJ);
        }
        else
        {
            GS.Inst.iTwin_Close(SpinX_Value_OBJ, 0.1f);
        }
    }
    /// <summary>
    /// Shrinks WinValueBox to zero scale over 0.5 s; START_SPIN calls it before a new spin.
    /// </summary>
    public void ClOSE_SPINED_VALUE()
    {
        iTween.ScaleTo(GameObject.Find("WinValueBox"), iTween.Hash("x", 0f, "y", 0f, "z", 0f, "time", 0.5f,
                "easetype", iTween.EaseType.easeOutExpo));
    }
    /// <summary>
    /// Saves the winning card so a rejoin can show it, then refreshes history, but only when no
    /// claim is pending.
    /// </summary>
    internal void WINNING_SCREEN(JSONObject data)
    {
        Txt_DROW_TIME.text = data["next_deal_time"].ToString().Trim(Casino_Config.Inst.trim_char_arry);
        if (Take == false)
        {
            BetPlaced = false;
            PlayerPrefs.SetString("lastWining12card", WinCard);
            Lucky12_CardHistoryManager.Inst.SET_HISTO(data);
        }
    }
    /// <summary>
    /// Shows the win and reads a new take flag. A true flag enables the take button and its
    /// animation, which blocks bet actions until TAKE runs.
    /// </summary>
    internal void CONGO_WINNING(JSONObject data)
    {
        if (Take == false)
        {
            Lucky12_SoundManager.Inst.PlaySFX(2);
            Take = bool.Parse(data["take"].ToString().Trim(Casino_Config.Inst.trim_char_arry));
            TotalWin_Chips = double.Parse(data["win_amount"].ToString().Trim(Casino_Config.Inst.trim_char_arry));
            Luky12_Congratulation.Inst.OPEN_CONGRATS(TotalWin_Chips.ToString());
            TxtWinChips.text = "WIN : ₹" + TotalWin_Chips;
            PlayerPrefs.SetString("lastWining12card", WinCard);
            if (Take == true)
            {
                BTN_TAKE.interactable = true;
                TakeAnimator.enabled = true;
            }
        }
    }

    /// <summary>
    /// The check uses the displayed balance against Selected_Bet_Amount. Each box doubles itself,
    /// and the play total doubles too, for example 40 to 80.
    /// </summary>
    public void CLICK_DOUBLE()
    {
        Lucky12_SoundManager.Inst.PlaySFX(0);
        if (Take == false && float.Parse(TxtTotalBalance.text) > 0 && float.Parse(TxtTotalBalance.text) >= Selected_Bet_Amount)
        {
            for (int i = 0; i < AllBox_LIST.Count; i++)
            {
                AllBox_LIST[i].IM_DOUBLE();
            }
            TxtPlayChips.text = (int.Parse(TxtPlayChips.text) * 2).ToString();
        }
    }
    /// <summary>
    /// Empties every box and the play total, then re-enables repeat because the board is blank.
    /// </summary>
    public void CLICK_CLEAR()
    {
        Lucky12_SoundManager.Inst.PlaySFX(0);
        if (Take == false)
        {
            TxtPlayChips.text = "0";
            for (int i = 0; i < AllBox_LIST.Count; i++)
            {
                AllBox_LIST[i].IM_CLEAR();
            }
            BTN_REPET.interactable = true;
            Board_TEXT_DATA_SET();
        }
    }
    /// <summary>
    /// Clears the boxes but leaves the play text and buttons alone; START_MAIN_TIMER and TAKE call
    /// it.
    /// </summary>
    void CLEAR_FOR_NEW_ROUND()
    {
        for (int i = 0; i < AllBox_LIST.Count; i++)
        {
            AllBox_LIST[i].IM_CLEAR();
        }
    }
    /// <summary>
    /// Sends one of two claim events depending on GS.Inst.Lucky_Star. It then clears the board and
    /// resets the color and scale the take animation may have changed. Take itself is not changed
    /// here.
    /// </summary>
    public void TAKE()
    {
        Lucky12_SoundManager.Inst.PlaySFX(0);
        if (Take == true)
        {
            if (GS.Inst.Lucky_Star == false)
            {
                SocketHandler.Inst.SendData(SocketEventManager.Inst.LUCKY_CARD_12_CLAIM());
            }
            else
            {
                SocketHandler.Inst.SendData(SocketEventManager.Inst.LUCKY_CARD_12_CLAIM_S());
            }

            CLEAR_FOR_NEW_ROUND();
            TakeAnimator.enabled = false;
            BTN_TAKE.GetComponent<Image>().color = Color.white;
            BTN_TAKE.transform.localScale = Vector3.one;
        }
    }
    /// <summary>
    /// Replays Last_BETBOX_LIST starting from a zero play total when the displayed balance covers
    /// Last_Bet_Amount. Otherwise it shows the balance error, including when a claim is pending.
    /// </summary>
    public void CLICK_REPET()
    {
        Lucky12_SoundManager.Inst.PlaySFX(0);
        if (Take == false && float.Parse(TxtTotalBalance.text) > 0 && float.Parse(TxtTotalBalance.text) >= Last_Bet_Amount)
        {
            TxtPlayChips.text = "0";
            for (int i = 0; i < Last_BETBOX_LIST.Count; i++)
            {
                Last_BETBOX_LIST[i].REPET_LAST_BET();
            }
            BTN_REPET.interactable = false;
        }
        else
        {
            CommenMSG.Inst.MSG("PLACE BET ERROR", "Insufficient wallet balance.!");
        }
    }
    /// <summary>
    /// Collects each box that is not Row or Column and shows a bet. It sends their
    /// BoxType-to-amount map and saves box indexes and amounts, aligned by position, for
    /// JOIN_OLD_GAME and CLICK_REPET.
    /// </summary>
    public void BET_SEND()
    {
        Lucky12_SoundManager.Inst.PlaySFX(0);
        if (Take == false)
        {
            JSONObject objEvent = new JSONObject();
            JSONObject objData = new JSONObject();

            JSONObject card_details = new JSONObject();
            JSONObject box_indexes = new JSONObject();
            JSONObject bet_values = new JSONObject();

            Last_BETBOX_LIST.Clear();
            box_indexes.Clear(); bet_values.Clear();

            for (int i = 0; i < AllBox_LIST.Count; i++)
            {
                if (AllBox_LIST[i].Txt_MyBet.text != "" && AllBox_LIST[i].BoxType != "Row" && AllBox_LIST[i].BoxType != "Column")
                {
                    card_details.AddField(AllBox_LIST[i].BoxType, int.Parse(AllBox_LIST[i].Txt_MyBet.text));
                    AllBox_LIST[i].My_Last_BetValue = AllBox_LIST[i].Txt_MyBet.text;
                    Last_BETBOX_LIST.Add(AllBox_LIST[i]);
                    box_indexes.Add(i);
                    bet_values.Add(AllBox_LIST[i].Txt_MyBet.text);
                }
            }
            // Sending is skipped when card_details prints as "null", which is the case when no box
            // held a bet.
            if (card_details.ToString() != "null")
            {
                objEvent.AddField("en", "LUCKY_CARD_12_PLACE_BET");
                objEvent.AddField("_id", GS.Inst._userData.Id);
                objData.AddField("card_details", card_details);
                objEvent.AddField("data", objData);
                objEvent.AddField("AC", CHECK_AC());

                SocketHandler.Inst.SendData(objEvent);
                // Records the total on screen before betting closes.
                Last_Bet_Amount = int.Parse(TxtPlayChips.text);

                PlayerPrefs.SetString("lastChips12card_data", box_indexes.ToString());
                PlayerPrefs.SetString("lastBet12card_data", bet_values.ToString());
                PlayerPrefs.SetString("lastWining12card", WinCard);

                BetPlaced = true;
                Play_Plus = false;
                BTN_REPET.interactable = true;
                DISABLE_BUTTON_AFTER_10SEC(false);
            }
        }
    }
    /// <summary>
    /// Empties every box.
    /// </summary>
    void Clear_Old_Bet_List()
    {
        for (int i = 0; i < AllBox_LIST.Count; i++)
        {
            AllBox_LIST[i].IM_CLEAR();
        }
    }
    /// <summary>
    /// Plays the click sound as a side effect of reading the toggle for BET_SEND.
    /// </summary>
    bool CHECK_AC()
    {
        Lucky12_SoundManager.Inst.PlaySFX(0);
        return Toggle_AC.isOn;
    }
    /// <summary>
    /// Despite the name, true opens betting and false closes it. It also sets CLICK_ACTION, so
    /// board clicks follow the buttons.
    /// </summary>
    internal void DISABLE_BUTTON_AFTER_10SEC(bool Enable_Disable)
    {
        CLICK_ACTION = Enable_Disable;
        BTN_CLEAR.interactable = Enable_Disable;
        BTN_REPET.interactable = Enable_Disable;
        BTN_DOUBLE.interactable = Enable_Disable;
        BTN_BET.interactable = Enable_Disable;
    }

    /// <summary>
    /// Clears the bet system and shows the loader before telling the server the game is closing.
    /// </summary>
    public void CLOSE_GAME()
    {
        Lucky12_SoundManager.Inst.PlaySFX(0);
        Lucky12_EventSetup.Inst.BET_SYSTEM_CLEAR();
        PreeLoader.Inst.Show();
        SocketHandler.Inst.SendData(SocketEventManager.Inst.LUCKY_CARD_12_CLOSE_GAME());
    }

    /// <summary>
    /// A ticket is sent only when it has at least four characters.
    /// </summary>
    public void TICKET_CLAIM()
    {
        Lucky12_SoundManager.Inst.PlaySFX(0);
        if (InputTicket_Text.text != "" && InputTicket_Text.text.Length > 3)
        {
            PreeLoader.Inst.Show();
            SocketHandler.Inst.SendData(SocketEventManager.Inst.LUCKY_CARD_12_CLAIM_TICKET(InputTicket_Text.text));
        }
    }
    /// <summary>
    /// Prefixes each limit with its IN or OUT label.
    /// </summary>
    public void SET_MIN_MAX(string min_IN, string min_OUT, string max_IN, string max_OUT)
    {
        TxtMin_IN.text = "IN :" + min_IN;
        TxtMin_OUT.text = "OUT :" + min_OUT;
        TxtMax_IN.text = "IN :" + max_IN;
        TxtMax_OUT.text = "OUT :" + max_OUT;
    }
    /// <summary>
    /// Turns the wheels in 30-degree steps to the given card: K -30, Q 0, J 30; C 0, F 30, B -30, L
    /// 60. Unknown letters leave a wheel where it is.
    /// </summary>
    public void SET_SPIN_AT_START(string cType, string cName)
    {
        switch (cName)
        {
            case "K":
                Spinner_Name_Circle.transform.rotation = Quaternion.Euler(0, 0, -30);
                break;

            case "Q":
                Spinner_Name_Circle.transform.rotation = Quaternion.Euler(0, 0, 0);
                break;

            case "J":
                Spinner_Name_Circle.transform.rotation = Quaternion.Euler(0, 0, 30);
                break;
        }

        switch (cType)
        {
            case "C":
                Spinner_Type_Circle.transform.rotation = Quaternion.Euler(0, 0, 0);
                break;

            case "F":
                Spinner_Type_Circle.transform.rotation = Quaternion.Euler(0, 0, 30);
                break;
            case "B":
                Spinner_Type_Circle.transform.rotation = Quaternion.Euler(0, 0, -30);
                break;
            case "L":
                Spinner_Type_Circle.transform.rotation = Quaternion.Euler(0, 0, 60);
                break;
        }
    }
    /// <summary>
    /// Hides the labels by zero scale rather than deactivation, so the objects stay active.
    /// </summary>
    public void PLAY_LEBLE_HIDE(bool hide)
    {
        if (hide == true)
        {
            for (int i = 0; i < Play_leble_List.Count; i++)
            {
                Play_leble_List[i].transform.localScale = Vector3.zero;
            }
        }
        else
        {
            for (int i = 0; i < Play_leble_List.Count; i++)
            {
                Play_leble_List[i].transform.localScale = Vector3.one;
            }
        }
    }
    #endregion
}
