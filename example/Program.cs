// The player: does the Unity player's part for the game. It builds the scene, runs Awake, Start and
// frames in real time, turns typed commands into clicks and prints the screen after each command.
// Usage: dotnet run --project example -- [user id] [server port]
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Measures wall-clock time for both FRAME's deltas and the wait command.
/// </summary>
public static class Program
{
    static readonly Stopwatch Clock = Stopwatch.StartNew();
    static double LastFrame;

    static void Main(string[] args)
    {
        // The arguments are the user id sent in every event and the server port, defaulting to
        // player1 and 7012; a port that is not a number makes int.Parse throw before anything is
        // built.
        Scene.Build(args.Length > 0 ? args[0] : "player1", args.Length > 1 ? int.Parse(args[1]) : 7012);
        Host.Start();
        BlockingCollection<string> commands = new BlockingCollection<string>();
        // ReadLine blocks, so it runs on a background thread and frames keep running while no one
        // types.
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) { commands.Add(line); }
            commands.CompleteAdding();
        }) { IsBackground = true }.Start();
        while (!Host.Quit)
        {
            FRAME();
            // Waiting at most 50 ms per pass keeps frames coming about 20 times a second without
            // input; end of input with nothing queued ends the loop.
            if (commands.TryTake(out string command, 50))
            {
                // quit returns at once, without the final print below.
                if (command.Trim() == "quit") { return; }
                RUN(command);
                // One more frame runs before SHOW, so what the command started is stepped once
                // before printing.
                FRAME();
                SHOW();
            }
            else if (commands.IsCompleted) { return; }
        }
        Console.WriteLine("The game quit.");
        SHOW();
    }

    static void FRAME()
    {
        // The delta is the real time since the last FRAME, e.g. 1.25 s now after 1.20 s passes
        // 0.05; a slow command shows up as one large delta.
        double now = Clock.Elapsed.TotalSeconds;
        Host.Frame((float)(now - LastFrame));
        LastFrame = now;
    }

    static void PRESS(Button button, Action click)
    {
        // A button that is not interactable ignores the command silently, as a greyed-out button
        // ignores the mouse.
        if (button.interactable) { click(); }
    }

    /// <summary>Does one typed command as the player's mouse and keyboard would.</summary>
    public static void RUN(string command)
    {
        // Split(' ', 2) keeps everything after the first word, spaces included, in word[1]; chip,
        // left, right and wait read word[1] unchecked, so without an argument they throw.
        string[] word = command.Trim().Split(' ', 2);
        Lucky12_Manager m = Lucky12_Manager.Inst;
        switch (word[0])
        {
            // chip sets the stake each later board click places, e.g. chip 50 then left c-12.
            case "chip": Lucky12_EventSetup.Inst.SELECT_CHIP(int.Parse(word[1])); break;
            case "left": case "right": Host.Click(word[0] == "left" ? 0 : 1, GameObject.Find(word[1]).transform.position); break;
            case "bet": PRESS(m.BTN_BET, m.BET_SEND); break;
            case "double": PRESS(m.BTN_DOUBLE, m.CLICK_DOUBLE); break;
            case "clear": PRESS(m.BTN_CLEAR, m.CLICK_CLEAR); break;
            case "repeat": PRESS(m.BTN_REPET, m.CLICK_REPET); break;
            case "take": PRESS(m.BTN_TAKE, m.TAKE); break;
            case "info": PRESS(m.BTN_INFO, Lucky12_GameInfo_Manager.Inst.OPEN_INFO); break;
            case "close-info": Lucky12_GameInfo_Manager.Inst.CLOSE_INFO(); break;
            case "ok": CommenMSG.Inst.CLOSE_MSG(); break;
            case "ac":
                Toggle toggle = GameObject.Find("Toggle_AC").GetComponent<Toggle>();
                toggle.isOn = !toggle.isOn;
                m.AC(toggle.isOn);
                break;
            case "ticket":
                GameObject.Find("InputTicket_Text").GetComponent<InputField>().text = word.Length > 1 ? word[1] : "";
                m.TICKET_CLAIM();
                break;
            case "close": m.CLOSE_GAME(); break;
            case "wait":
                double end = Clock.Elapsed.TotalSeconds + double.Parse(word[1], CultureInfo.InvariantCulture);
                // Frames run every 50 ms until the time is up or the game quits, so timers and
                // spins move without input.
                while (Clock.Elapsed.TotalSeconds < end && !Host.Quit) { Thread.Sleep(50); FRAME(); }
                break;
            case "show": break;
            default: Console.WriteLine("Unknown command: " + command); break;
        }
    }

    static bool VISIBLE(Transform t)
    {
        // A zero or negative x scale on the object or any parent hides it, so a closed popup hides
        // its children too.
        for (; t != null; t = t.parent) { if (t.localScale.x <= 0) { return false; } }
        return true;
    }

    /// <summary>Prints what the screen shows: texts, buttons that can be pressed, sprites, open popups, wheels, sounds.</summary>
    public static void SHOW()
    {
        List<string> texts = new List<string>(), buttons = new List<string>(), sprites = new List<string>(), open = new List<string>(), sounds = new List<string>();
        foreach (GameObject obj in Host.Objects)
        {
            // Sounds are gathered before the visibility check, so one playing on a hidden object
            // is still listed.
            AudioSource audio = obj.GetComponent<AudioSource>();
            if (audio != null && audio.isPlaying) { sounds.Add(obj.name + "=" + audio.clip.name); }
            if (!VISIBLE(obj.transform)) { continue; }
            Text text = obj.GetComponent<Text>();
            if (text != null && text.text != "") { texts.Add(obj.name + "=" + text.text); }
            Button button = obj.GetComponent<Button>();
            if (button != null && button.interactable) { buttons.Add(obj.name); }
            Image image = obj.GetComponent<Image>();
            if (image != null && image.sprite != null) { sprites.Add(obj.name + "=" + image.sprite.name); }
            // A popup counts as open from the first frame its scale is above zero, mid-tween
            // included.
            if (Array.IndexOf(Scene.Popups, obj.name) >= 0) { open.Add(obj.name); }
        }
        Console.WriteLine("texts:   " + string.Join(" | ", texts));
        Console.WriteLine("buttons: " + string.Join(" ", buttons));
        Console.WriteLine("sprites: " + string.Join(" ", sprites));
        Console.WriteLine("open:    " + string.Join(" ", open));
        Console.WriteLine("wheels:  name " + GameObject.Find("Spinner_Name_Circle").transform.rotation.eulerAngles.z + ", type " + GameObject.Find("Spinner_Type_Circle").transform.rotation.eulerAngles.z);
        Console.WriteLine("sounds:  " + string.Join(" ", sounds));
    }
}
