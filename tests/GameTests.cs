/*
 * Plays the server against the player's scene from end to end. Each test builds the scene with
 * Scene.Build and connects it to a loopback TcpListener on a free port. The test then reads the
 * newline-delimited JSON the game sends and writes replies to it. Player input goes through
 * Program.RUN commands, each followed by a zero-length Host.Frame, and time moves only through
 * explicit Host.Frame calls, so countdowns and invokes run in a fixed order. Assertions read named
 * objects back through GameObject.Find: their text, sprite names, scale and rotation. The
 * constructor leaves every test joined to round G1 with a 1000 wallet, and calling Open and Join
 * again acts as a rejoin.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text.Json.Nodes;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The player's scene against a TcpListener that the test plays the game server with.
public class GameTests : IDisposable
{
    /// <summary>
    /// The last entry fills the History9 slot: "k-13|3" shows Cards/cardK with Cards/iconB, and
    /// tests use Replace on that entry to change it.
    /// </summary>
    const string HISTORY = """["c-11|0","f-11|2","k-11|0","l-11|3","c-12|0","f-12|4","k-12|0","l-12|5","c-13|0","k-13|3"]""";
    /// <summary>
    /// Port 0 lets the OS pick a free port, which Open reads back from LocalEndpoint and passes to
    /// Scene.Build.
    /// </summary>
    readonly TcpListener Listener = new TcpListener(IPAddress.Loopback, 0);
    /// <summary>
    /// In and Out belong to the game's current connection, and each Open replaces both.
    /// </summary>
    StreamReader In;
    StreamWriter Out;
    /// <summary>
    /// The first two messages the game sends after it connects.
    /// </summary>
    JsonNode Info, Ac;
    static Lucky12_Manager M => Lucky12_Manager.Inst;

    /// <summary>
    /// Each test gets its own random prefs file, so saved prefs cannot carry over between tests,
    /// and tests run one at a time because Host and the manager are static.
    /// </summary>
    public GameTests()
    {
        Host.PrefsFile = Path.GetRandomFileName();
        Listener.Start();
        Open();
        Join();
    }
    public void Dispose()
    {
        Listener.Stop();
        File.Delete(Host.PrefsFile);
    }
    /// <summary>
    /// Builds a new scene for user p1, runs Awake and Start, then blocks until the game connects;
    /// GAME_INFO must arrive first and AUTO_ON_OFF second.
    /// </summary>
    void Open()
    {
        Scene.Build("p1", ((IPEndPoint)Listener.LocalEndpoint).Port);
        Host.Start();
        TcpClient client = Listener.AcceptTcpClient();
        // A missing message throws after 5 seconds instead of hanging the test.
        client.ReceiveTimeout = 5000;
        In = new StreamReader(client.GetStream());
        Out = new StreamWriter(client.GetStream()) { AutoFlush = true };
        Info = Read("LUCKY_CARD_12_GAME_INFO");
        Ac = Read("LUCKY_CARD_12_AUTO_ON_OFF");
    }
    /// <summary>
    /// Reads exactly one line, so messages must be consumed in the order they were sent, and each
    /// must carry its event name in en and p1 in _id.
    /// </summary>
    JsonNode Read(string en)
    {
        JsonNode msg = JsonNode.Parse(In.ReadLine());
        Assert.Equal(en, (string)msg["en"]);
        Assert.Equal("p1", (string)msg["_id"]);
        return msg;
    }
    /// <summary>
    /// The data is inserted as is, so it must already be valid JSON. The method waits up to 5 s for
    /// SocketHandler's private Received queue, read by reflection, to hold the message, then runs a
    /// zero-length frame so Update can handle it.
    /// </summary>
    void Send(string en, string data)
    {
        Out.WriteLine("{\"en\":\"" + en + "\",\"data\":" + data + "}");
        Queue<string> received = (Queue<string>)typeof(SocketHandler).GetField("Received", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(SocketHandler.Inst);
        Assert.True(SpinWait.SpinUntil(() => received.Count > 0, 5000));
        Host.Frame(0);
    }
    /// <summary>
    /// The defaults give a new round with no bet and a 1000 wallet. The wallet is inserted without
    /// quotes, so "1000.5" arrives as a JSON number.
    /// </summary>
    void Join(string take = "false", string state = "new_round", int timer = 0, int bet = 0, string wallet = "1000")
    {
        Send("LUCKY_CARD_12_GAME_INFO", $$"""{"take":{{take}},"game_state":"{{state}}","timer":{{timer}},"game_id":"G1","win_card":"c-11","total_wallet":{{wallet}},"user_total_bet":{{bet}},"win":0,"next_deal_time":"10:30","bet_config":{"min":{"in":10,"out":20},"max":{"in":500,"out":600} },"last_win_cards":{{HISTORY}}}""");
    }
    void Betting(int timer = 30)
    {
        Send("LUCKY_CARD_12_GAME_TIMER_START", "{\"timer\":" + timer + ",\"game_id\":\"G2\"}");
    }
    /// <summary>
    /// A zero-length frame after each command lets Update run between commands without moving
    /// Time.time.
    /// </summary>
    static void Do(params string[] commands)
    {
        foreach (string command in commands) { Program.RUN(command); Host.Frame(0); }
    }
    /// <summary>
    /// Texts are joined with single spaces, so an empty text shows as a doubled or trailing space:
    /// "10 10 10 " means the fourth text is empty.
    /// </summary>
    static string Texts(params string[] names) => string.Join(" ", Array.ConvertAll(names, n => GameObject.Find(n).GetComponent<Text>().text));
    static string Sprites(params string[] names) => string.Join(" ", Array.ConvertAll(names, n => GameObject.Find(n).GetComponent<Image>().sprite.name));
    static bool Shown(string name) => GameObject.Find(name).transform.localScale.x > 0;
    static string Playing(string source) { AudioSource audio = GameObject.Find(source).GetComponent<AudioSource>(); return audio.isPlaying ? audio.clip.name : null; }

    [Fact]
    public void OpenGame_AsksForInfoAndSendsAc_JoinFillsTheBoard()
    {
        // With a new prefs file AC starts false.
        Assert.True((bool)Info["data"]["is_bet"]);
        Assert.False((bool)Ac["data"]["AC"]);
        Assert.Equal("1000", Texts("TxtTotalBalance"));
        Assert.Equal("GAME ID : G1", Texts("TxtGameID"));
        Assert.Equal("IN :10 OUT :20 IN :500 OUT :600", Texts("TxtMin_IN", "TxtMin_OUT", "TxtMax_IN", "TxtMax_OUT"));
        Assert.Equal("Cards/cardK Cards/iconB", Sprites("History9_Card", "History9_Type"));
        // Joining with win card c-11 turns the type circle to -30 degrees.
        Assert.Equal(-30, GameObject.Find("Spinner_Type_Circle").transform.rotation.eulerAngles.z);
        Assert.False(Shown("PreeLoader"));
    }

    [Fact]
    public void NextRound_CountsDown()
    {
        // With time 2, each one-second frame takes one off the countdown, and at zero the text
        // changes to the betting prompt.
        Send("LUCKY_CARD_12_NEW_ROUND", "{\"time\":2,\"msg\":\"Next game starts\"}");
        Assert.Equal("Next game starts in 2", Texts("TxtAdminText"));
        Host.Frame(1);
        Assert.Equal("Next game starts in 1", Texts("TxtAdminText"));
        Host.Frame(1);
        Assert.Equal("Place your chips", Texts("TxtAdminText"));
    }

    [Fact]
    public void BettingRound_StartsTheTimer_ClearsTheBoard_LocksWith10SecondsLeft()
    {
        // A leftover bet that the timer start must clear.
        GameObject.Find("c-12 bet").GetComponent<Text>().text = "10";
        Betting(12);
        Assert.Equal("", Texts("c-12 bet"));
        Assert.Equal("GAME ID : G2", Texts("TxtGameID"));
        // With Betting(12), betting is still open at 11 seconds. At 10 seconds it is locked, so
        // the chip, card and bet commands leave c-12 empty.
        Host.Frame(1);
        Assert.True(M.BTN_BET.interactable);
        Host.Frame(1);
        Assert.Equal("10", Texts("TxtTimer"));
        Do("chip 10", "left c-12", "bet");
        Assert.False(M.BTN_BET.interactable);
        Assert.Equal("", Texts("c-12 bet"));
        Assert.False(Shown("Play_leble"));

        // A rejoin with 8 seconds left finds betting already locked.
        Open();
        Join("false", "game_timer_start", 8);
        Assert.False(M.BTN_BET.interactable);
    }

    [Fact]
    public void Chips_GoOnCardsRowsAndColumns_RightClickTakesThemBack()
    {
        Betting();
        // c-12 takes 10 and Row-J puts 10 on each of its four cards while Row-J bet stays empty:
        // 10 + 40 = 50 in play and 950 left.
        Do("chip 10", "left c-12", "left Row-J");
        Assert.Equal("10 10 10 ", Texts("c-12 bet", "c-11 bet", "l-11 bet", "Row-J bet"));
        Assert.Equal("50 950", Texts("TxtPlayChips", "TxtTotalBalance"));
        Assert.False(M.BTN_REPET.interactable);
        // Column-c takes back 10 from each of its cards that holds a bet, c-11 and c-12: 50 - 20 =
        // 30 in play, and the wallet goes up to 970.
        Do("right Column-c");
        Assert.Equal(" 10", Texts("c-12 bet", "f-11 bet"));
        Assert.Equal("30 970", Texts("TxtPlayChips", "TxtTotalBalance"));
        Assert.False(M.BTN_REPET.interactable);
        // Removing Row-J takes the last chips off f-11, k-11 and l-11, and only with the board
        // empty is Repeat enabled.
        Do("right Row-J");
        Assert.True(M.BTN_REPET.interactable);
    }

    [Fact]
    public void Double_DoublesEachBetAndThePlayTotal()
    {
        Betting();
        // Two 10 bets double to 20 each: 40 in play and 960 left.
        Do("chip 10", "left c-12", "left l-13", "double");
        Assert.Equal("20 20 40 960", Texts("c-12 bet", "l-13 bet", "TxtPlayChips", "TxtTotalBalance"));
    }

    [Fact]
    public void Clear_EmptiesTheBoard()
    {
        Betting();
        Do("chip 10", "left c-12", "clear");
        Assert.Equal(" 0 1000", Texts("c-12 bet", "TxtPlayChips", "TxtTotalBalance"));
        Assert.True(M.BTN_REPET.interactable);
    }

    [Fact]
    public void Bet_SendsTheCardBets_NothingWhenTheBoardIsEmpty()
    {
        Betting();
        // The first bet runs on an empty board and sends nothing, so Read gets the later bet.
        // Row-K spreads to c-13, f-13, k-13 and l-13.
        Do("bet", "chip 10", "left c-12", "left Row-K", "bet");
        JsonNode bet = Read("LUCKY_CARD_12_PLACE_BET");
        Assert.Equal("""{"c-12":10,"c-13":10,"f-13":10,"k-13":10,"l-13":10}""", bet["data"]["card_details"].ToJsonString());
        Assert.False((bool)bet["AC"]);
        Assert.False(M.BTN_BET.interactable);
        Send("LUCKY_CARD_12_PLACE_BET", "{\"total_wallet\":950}");
        Assert.Equal("950", Texts("TxtTotalBalance"));
    }

    [Fact]
    public void Repeat_PutsTheLastBetBack()
    {
        Betting();
        // After a placed bet, the next round clears the board and repeat puts the 20 back on c-12.
        Do("chip 20", "left c-12", "bet");
        Read("LUCKY_CARD_12_PLACE_BET");
        Betting();
        Assert.Equal("", Texts("c-12 bet"));
        Do("repeat");
        Assert.Equal("20 20", Texts("c-12 bet", "TxtPlayChips"));
        Assert.False(M.BTN_REPET.interactable);
    }

    [Fact]
    public void BalanceChecks_StopChipsDoubleAndRepeat()
    {
        Betting();
        // From a 1000 wallet, c-12 takes 600 and leaves 400, but the 500 on c-13 and the double
        // leave the board unchanged and show the message.
        Do("chip 600", "left c-12", "chip 500", "left c-13", "double");
        Assert.Equal("Insufficient wallet balance.!", Texts("TxtMessage"));
        Assert.Equal("600  400", Texts("c-12 bet", "c-13 bet", "TxtTotalBalance"));
        Do("ok", "bet");
        Read("LUCKY_CARD_12_PLACE_BET");
        Send("LUCKY_CARD_12_PLACE_BET", "{\"total_wallet\":400}");
        // With the wallet at 400, repeating the 600 bet opens the message panel and puts nothing
        // back.
        Betting();
        Do("repeat");
        Assert.True(Shown("CommenMSG"));
        Assert.Equal("", Texts("c-12 bet"));
    }

    [Fact]
    public void Spin_LandsOnTheCard_AndShowsItsReward_RewardZeroHidesTheBadge()
    {
        // The result is checked after two one-second frames, matching timer 2, and the win box
        // stays hidden before them.
        Send("LUCKY_CARD_12_START_SPIN", "{\"timer\":2,\"win_card\":\"f-11\",\"reward\":3}");
        Assert.False(Shown("WinValueBox"));
        Host.Frame(1);
        Host.Frame(1);
        Assert.Equal("30 30", GameObject.Find("Spinner_Name_Circle").transform.rotation.eulerAngles.z + " " + GameObject.Find("Spinner_Type_Circle").transform.rotation.eulerAngles.z);
        Assert.Equal("Cards/cardJ Cards/iconF XValues/3", Sprites("CenterWinCardName", "CenterWinType", "SpinX_Value"));
        Assert.True(Shown("WinValueBox") && Shown("SpinX_Value_OBJ"));

        // Reward 0 hides the multiplier badge.
        Send("LUCKY_CARD_12_START_SPIN", "{\"timer\":1,\"win_card\":\"c-12\",\"reward\":0}");
        Host.Frame(1);
        Assert.False(Shown("SpinX_Value_OBJ"));
    }

    [Fact]
    public void Winner_ShowsTheDrawTime_AndMovesTheHistory()
    {
        // Replacing the last history entry with l-12|0 puts Cards/cardQ and Cards/iconL in the
        // History9 slot.
        Send("LUCKY_CARD_12_WINNER", "{\"next_deal_time\":\"11:00\",\"last_win_cards\":" + HISTORY.Replace("k-13|3", "l-12|0") + "}");
        Assert.Equal("11:00", Texts("Txt_DROW_TIME"));
        Assert.Equal("Cards/cardQ Cards/iconL", Sprites("History9_Card", "History9_Type"));
    }

    [Fact]
    public void Win_OpensCongratulations_TakeClaimsIt_LuckyStarClaimsWithClaimS()
    {
        // An unclaimed 220 win opens the panel with Take active and animating, and Take sends
        // CLAIM, whose reply sets the wallet.
        Send("LUCKY_CARD_12_WIN", "{\"take\":true,\"win_amount\":220,\"total_wallet\":1000}");
        Assert.True(Shown("Luky12_Congratulation"));
        Assert.Equal("220 WIN : ₹220", Texts("TxtWinAmount", "TxtWinChips"));
        Assert.True(M.BTN_TAKE.interactable && M.TakeAnimator.enabled);
        Do("take");
        Read("LUCKY_CARD_12_CLAIM");
        Send("LUCKY_CARD_12_CLAIM", "{\"total_wallet\":1220}");
        Assert.Equal("1220", Texts("TxtTotalBalance"));
        Assert.False(M.BTN_TAKE.interactable || M.TakeAnimator.enabled);

        // With Lucky_Star set, the same Take sends CLAIM_S instead.
        GS.Inst.Lucky_Star = true;
        Send("LUCKY_CARD_12_WIN", "{\"take\":true,\"win_amount\":110,\"total_wallet\":1220}");
        Do("take");
        Read("LUCKY_CARD_12_CLAIM_S");
    }

    [Fact]
    public void AutoClaim_SendsAc_AndAWinIsPaidAtOnce()
    {
        // With auto-claim on, a win with take false credits the wallet and leaves Take disabled.
        Do("ac");
        Assert.True((bool)Read("LUCKY_CARD_12_AUTO_ON_OFF")["data"]["AC"]);
        Send("LUCKY_CARD_12_WIN", "{\"take\":false,\"win_amount\":110,\"total_wallet\":1110}");
        Assert.Equal("1110", Texts("TxtTotalBalance"));
        Assert.False(M.BTN_TAKE.interactable);
    }

    [Fact]
    public void Ticket_IsClaimed_ACodeUnder4CharactersIsNotSent()
    {
        // G12 has three characters and is not sent, so the first message read is G123's. The
        // preloader stays up until the reply.
        Do("ticket G12", "ticket G123");
        Assert.Equal("G123", (string)Read("LUCKY_CARD_12_CLAIM_TICKET")["data"]["ticket_id"]);
        Assert.True(Shown("PreeLoader"));
        Send("LUCKY_CARD_12_CLAIM_TICKET", "{\"msg\":\"Ticket G123 paid 550\",\"total_wallet\":1550}");
        Assert.Equal("TICKET CLAIM Ticket G123 paid 550 1550", Texts("TxtTitle", "TxtMessage", "TxtTotalBalance"));
        Assert.False(Shown("PreeLoader"));
        Do("ok");
        Assert.False(Shown("CommenMSG"));
    }

    [Fact]
    public void Close_QuitsTheGame()
    {
        // The game quits after the server's CLOSE_GAME reply, and the music has stopped.
        Do("close");
        Read("LUCKY_CARD_12_CLOSE_GAME");
        Send("LUCKY_CARD_12_CLOSE_GAME", "{}");
        Assert.True(Host.Quit);
        Assert.Null(Playing("BGAudio"));
    }

    [Fact]
    public void RulesPanel_Opens_BlocksBoardClicks_AndCloses()
    {
        Betting();
        // While the rules panel is open, a chip and a card click place nothing; after close-info
        // the same click places 10.
        Do("info", "chip 10", "left c-12");
        Assert.Equal("", Texts("c-12 bet"));
        Do("close-info", "left c-12");
        Assert.Equal("10", Texts("c-12 bet"));
    }

    [Fact]
    public void Sounds_PlayMusicEffectsAndTheRoundSound()
    {
        Assert.Equal("music", Playing("BGAudio"));
        Betting();
        Assert.Equal("timer", Playing("SFXAdio_spin"));
        Do("chip 10", "left c-12");
        Assert.Equal("click", Playing("SFXAudio"));
    }

    [Fact]
    public void Rejoin_WithAnUnclaimedWin_RestoresBetsHistoryAndTake()
    {
        // After a bet on c-12 and a winner of c-12|0, rejoining with take true shows 10 on c-12, 0
        // in play and Take active.
        Betting();
        Do("chip 10", "left c-12", "bet");
        Send("LUCKY_CARD_12_WINNER", "{\"next_deal_time\":\"11:00\",\"last_win_cards\":" + HISTORY.Replace("k-13|3", "c-12|0") + "}");
        Open();
        Join("true", "game_timer_start", 20);
        Assert.Equal("10 0", Texts("c-12 bet", "TxtPlayChips"));
        Assert.Equal("Cards/cardQ Cards/iconC", Sprites("History9_Card", "History9_Type"));
        Assert.True(M.BTN_TAKE.interactable);
    }

    [Fact]
    public void Rejoin_WithBetsPlaced_RestoresThemAndLocksBetting()
    {
        Betting();
        Do("chip 10", "left c-12", "bet");
        Open();
        // user_total_bet 10 restores the bet on c-12 and shows 1000 - 10 = 990, with betting
        // locked.
        Join("false", "game_timer_start", 20, 10);
        Assert.Equal("10 10 990", Texts("c-12 bet", "TxtPlayChips", "TxtTotalBalance"));
        Assert.False(M.BTN_BET.interactable);
        // The fraction is kept: 1000.5 - 10 shows 990.5.
        Join("false", "game_timer_start", 20, 10, "1000.5");
        Assert.Equal("10 10 990.5", Texts("c-12 bet", "TxtPlayChips", "TxtTotalBalance"));
    }
}
