// Stand-in for the Lucky 12 game server, which is not here: a plain console program on 127.0.0.1.
// Rounds run on their own and go to every client; each "_id" has a wallet, this round's bets, the AC
// flag and an unclaimed win. Usage: dotnet run --project stubs/Lucky12Server -- [port] [betting seconds]
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using System.Threading;

class Player
{
    public long Wallet = 10000, Win;
    public string WinGame = "";
    public bool AC;
    public Dictionary<string, long> Bets = new Dictionary<string, long>();
    public StreamWriter Writer;
}

static class Program
{
    static readonly object Lock = new object();
    static readonly Dictionary<string, Player> Players = new Dictionary<string, Player>();
    static readonly List<string> History = new List<string>();
    static readonly Random Rng = new Random();
    static string State = "new_round", GameId = "", WinCard = "", NextDeal = "";
    static int BetSeconds, Reward;
    static DateTime PhaseEnd;

    static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 7012;
        BetSeconds = args.Length > 1 ? int.Parse(args[1]) : 30;
        for (int i = 0; i < 10; i++) { History.Add(DRAW()); }
        NextDeal = DateTime.Now.AddSeconds(10 + BetSeconds).ToString("HH:mm");
        TcpListener listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine("Lucky 12 server stand-in on 127.0.0.1:" + port);
        new Thread(RUN_ROUNDS) { IsBackground = true }.Start();
        while (true)
        {
            TcpClient client = listener.AcceptTcpClient();
            new Thread(() => SERVE(client)) { IsBackground = true }.Start();
        }
    }

    // A card and a reward (0, or 2 to 5), written "card|reward".
    static string DRAW()
    {
        WinCard = "cfkl"[Rng.Next(4)] + "-" + Rng.Next(11, 14);
        Reward = Rng.Next(5);
        if (Reward > 0) { Reward++; }
        return WinCard + "|" + Reward;
    }

    static void PHASE(string state, int seconds, string en, JsonObject data)
    {
        lock (Lock)
        {
            State = state;
            PhaseEnd = DateTime.Now.AddSeconds(seconds);
            foreach (Player p in Players.Values) { SEND(p.Writer, en, data.DeepClone()); }
        }
        Thread.Sleep(seconds * 1000);
    }

    static void RUN_ROUNDS()
    {
        while (true)
        {
            PHASE("new_round", 5, "LUCKY_CARD_12_NEW_ROUND", new JsonObject { ["time"] = 5, ["msg"] = "Next game starts" });
            GameId = DateTime.Now.ToString("yyMMddHHmmss");
            PHASE("game_timer_start", BetSeconds, "LUCKY_CARD_12_GAME_TIMER_START", new JsonObject { ["timer"] = BetSeconds, ["game_id"] = GameId });
            string drawn = DRAW();
            PHASE("start_spin", 5, "LUCKY_CARD_12_START_SPIN", new JsonObject { ["timer"] = 5, ["win_card"] = WinCard, ["reward"] = Reward });
            lock (Lock)
            {
                History.RemoveAt(0);
                History.Add(drawn);
                NextDeal = DateTime.Now.AddSeconds(10 + BetSeconds).ToString("HH:mm");
            }
            PHASE("winner", 0, "LUCKY_CARD_12_WINNER", new JsonObject { ["next_deal_time"] = NextDeal, ["last_win_cards"] = HISTORY() });
            lock (Lock)
            {
                foreach (Player p in Players.Values)
                {
                    if (p.Bets.TryGetValue(WinCard, out long bet))
                    {
                        long win = bet * 11 * (Reward == 0 ? 1 : Reward);
                        if (p.AC) { p.Wallet += win; } else { p.Win += win; p.WinGame = GameId; }
                        SEND(p.Writer, "LUCKY_CARD_12_WIN", new JsonObject { ["take"] = !p.AC, ["win_amount"] = win, ["total_wallet"] = p.Wallet });
                    }
                    p.Bets.Clear();
                }
            }
        }
    }

    static JsonArray HISTORY()
    {
        JsonArray cards = new JsonArray();
        foreach (string card in History) { cards.Add(card); }
        return cards;
    }

    static JsonObject LIMIT(int chips)
    {
        return new JsonObject { ["in"] = chips, ["out"] = chips };
    }

    static void SEND(StreamWriter client, string en, JsonNode data)
    {
        // A player who has left is sent nothing.
        try { client.WriteLine(new JsonObject { ["en"] = en, ["data"] = data }.ToJsonString()); }
        catch (Exception e) when (e is IOException || e is ObjectDisposedException) { }
    }

    static void SERVE(TcpClient client)
    {
        StreamWriter writer = new StreamWriter(client.GetStream()) { AutoFlush = true };
        try
        {
            StreamReader reader = new StreamReader(client.GetStream());
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                JsonNode msg = JsonNode.Parse(line);
                lock (Lock) { HANDLE(msg, writer); }
            }
        }
        catch (IOException) { }
        client.Close();
    }

    static void HANDLE(JsonNode msg, StreamWriter writer)
    {
        string id = (string)msg["_id"];
        JsonNode data = msg["data"];
        if (!Players.TryGetValue(id, out Player p)) { Players[id] = p = new Player(); }
        p.Writer = writer;
        string en = (string)msg["en"];
        switch (en)
        {
            case "LUCKY_CARD_12_GAME_INFO":
                long total_bet = 0;
                foreach (long bet in p.Bets.Values) { total_bet += bet; }
                SEND(writer, en, new JsonObject
                {
                    ["take"] = p.Win > 0, ["game_state"] = State, ["game_id"] = GameId, ["win_card"] = WinCard,
                    ["timer"] = Math.Max(0, (int)Math.Ceiling((PhaseEnd - DateTime.Now).TotalSeconds)),
                    ["total_wallet"] = p.Wallet, ["user_total_bet"] = total_bet, ["win"] = p.Win, ["next_deal_time"] = NextDeal,
                    ["bet_config"] = new JsonObject { ["min"] = LIMIT(10), ["max"] = LIMIT(5000) }, ["last_win_cards"] = HISTORY()
                });
                break;
            case "LUCKY_CARD_12_AUTO_ON_OFF":
                p.AC = (bool)data["AC"];
                break;
            case "LUCKY_CARD_12_PLACE_BET":
                p.AC = (bool)msg["AC"];
                long sum = 0;
                foreach (KeyValuePair<string, JsonNode> card in data["card_details"].AsObject()) { sum += (long)card.Value; }
                if (State == "game_timer_start" && sum <= p.Wallet)
                {
                    p.Wallet -= sum;
                    foreach (KeyValuePair<string, JsonNode> card in data["card_details"].AsObject())
                    {
                        p.Bets[card.Key] = p.Bets.GetValueOrDefault(card.Key) + (long)card.Value;
                    }
                }
                SEND(writer, en, new JsonObject { ["total_wallet"] = p.Wallet });
                break;
            case "LUCKY_CARD_12_CLAIM":
            case "LUCKY_CARD_12_CLAIM_S":
                p.Wallet += p.Win;
                p.Win = 0;
                SEND(writer, "LUCKY_CARD_12_CLAIM", new JsonObject { ["total_wallet"] = p.Wallet });
                break;
            case "LUCKY_CARD_12_CLAIM_TICKET":
                string ticket = (string)data["ticket_id"];
                string text = "Ticket " + ticket + " has no win";
                if (p.Win > 0 && ticket == p.WinGame)
                {
                    text = "Ticket " + ticket + " paid " + p.Win;
                    p.Wallet += p.Win;
                    p.Win = 0;
                }
                SEND(writer, en, new JsonObject { ["msg"] = text, ["total_wallet"] = p.Wallet });
                break;
            case "LUCKY_CARD_12_CLOSE_GAME":
                SEND(writer, en, new JsonObject());
                break;
        }
    }
}
