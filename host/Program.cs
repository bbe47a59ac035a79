// The start: plays the Unity player's part. It builds the scene, runs the frames in real time and
// turns typed lines into input. Commands: tap HANDLE, type HANDLE TEXT, select HANDLE INDEX, back,
// hold Y SECONDS (a press at height Y: a fraction of the screen, or pixels), pause, resume,
// wait SECONDS, print, quit.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using UnityEngine;

static class Program
{
    static int Main(string[] args)
    {
        string data = "save";
        bool debug = false;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--data") data = args[++i];
            else if (args[i] == "--resources") Resources.Folder = Path.GetFullPath(args[++i]);
            else if (args[i] == "--debug") debug = true;
            else { Console.Error.WriteLine("usage: Host [--data DIR] [--debug] [--resources DIR]"); return 2; }
        }
        Directory.CreateDirectory(data);
        Application.persistentDataPath = Path.GetFullPath(data);
        var ui = SceneBuilder.Build(debug);
        var screen = new ScreenPrinter(ui);

        var lines = new BlockingCollection<string>();
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) lines.Add(line);
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();

        var clock = Stopwatch.StartNew();
        double last = 0, waitUntil = 0;
        bool paused = false;
        Action afterWait = null;
        while (!Engine.QuitRequested)
        {
            double now = clock.Elapsed.TotalSeconds;
            if (now >= waitUntil)
            {
                afterWait?.Invoke();
                afterWait = null;
                if (lines.TryTake(out var line))
                {
                    var words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
                    var command = words.Length > 0 ? words[0] : string.Empty;
                    try
                    {
                        switch (command)
                        {
                            case "": case "#": break;
                            case "tap": screen.Tap(words[1]); break;
                            case "type": screen.Type(words[1], words.Length > 2 ? words[2] : string.Empty); break;
                            case "select": screen.Select(words[1], int.Parse(words[2])); break;
                            case "back": Input.PressKey(KeyCode.Escape); break;
                            case "wait": waitUntil = now + double.Parse(words[1], CultureInfo.InvariantCulture); break;
                            case "print": screen.Print(); break;
                            case "pause": paused = true; Engine.Broadcast("OnApplicationPause", true); break;
                            case "resume": paused = false; Engine.Broadcast("OnApplicationPause", false); break;
                            case "quit": return 0;
                            case "hold":
                                float y = float.Parse(words[1], CultureInfo.InvariantCulture);
                                Input.SetPress(true, y <= 1 ? y * Screen.height : y);
                                waitUntil = now + double.Parse(words[2], CultureInfo.InvariantCulture);
                                afterWait = () => Input.SetPress(false, y);
                                break;
                            default: Console.WriteLine("unknown command: " + command); break;
                        }
                    }
                    catch (Exception e) when (!(e is IndexOutOfRangeException))
                    {
                        UnityEngine.Debug.LogException(e);
                    }
                    catch (IndexOutOfRangeException)
                    {
                        Console.WriteLine("missing argument: " + line);
                    }
                }
                else if (lines.IsCompleted)
                    break;
            }
            if (!paused)
                Engine.Frame((float)(now - last));
            last = now;
            Thread.Sleep(Math.Max(1, 33 - (int)((clock.Elapsed.TotalSeconds - now) * 1000)));
        }
        return 0;
    }
}
