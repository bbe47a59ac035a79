using System.Diagnostics;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

/// <summary>
/// Plays the game through the host, as a player types to it: each run starts the host on a data
/// folder, types the lines and returns what the screen printed and what the game logged.
/// </summary>
public sealed class Game : IDisposable
{
    public readonly string Data = Directory.CreateTempSubdirectory("game").FullName;
    public string Resources;
    public Dictionary<string, string> Env = new Dictionary<string, string>();

    public string Out { get; private set; }
    public string Log { get; private set; }

    public Game Play(params string[] lines) { return Run(false, lines); }
    public Game PlayDebug(params string[] lines) { return Run(true, lines); }

    Game Run(bool debug, string[] lines)
    {
        var host = Path.Combine(AppContext.BaseDirectory, "Host.dll");
        var info = new ProcessStartInfo("dotnet", $"\"{host}\" --data \"{Data}\"" + (debug ? " --debug" : "") + (Resources != null ? $" --resources \"{Resources}\"" : ""))
        {
            RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
        };
        foreach (var pair in Env) info.Environment[pair.Key] = pair.Value;
        using var process = Process.Start(info);
        var output = process.StandardOutput.ReadToEndAsync();
        var log = process.StandardError.ReadToEndAsync();
        process.StandardInput.Write("wait 1\n" + string.Join("\n", lines) + "\n");
        process.StandardInput.Close();
        if (!process.WaitForExit(120000)) { process.Kill(); throw new TimeoutException(); }
        Out = output.Result;
        Log = log.Result;
        Assert.DoesNotContain("Exception:", Log);
        return this;
    }

    /// <summary>Every screen the last run printed, in order.</summary>
    public string[] Screens { get { return Out.Split("--- screen ---").Skip(1).ToArray(); } }

    /// <summary>The screen the last "print" showed.</summary>
    public string Screen
    {
        get
        {
            int start = Out.LastIndexOf("--- screen ---");
            return start < 0 ? string.Empty : Out.Substring(start, Out.IndexOf("--------------", start) - start);
        }
    }

    /// <summary>The line of the last screen that ends with this handle or path, without it.</summary>
    public string Line(string path)
    {
        foreach (var line in Screen.Split('\n'))
        {
            var m = Regex.Match(line.Trim(), @"^(?:[\[<{](?<h>[^\]>}]+)[\]>}]|(?<h>[^:]+):) ?(?<v>.*)$");
            if (m.Success && (m.Groups["h"].Value == path || m.Groups["h"].Value.EndsWith("/" + path)))
                return m.Groups["v"].Value;
        }
        return null;
    }

    /// <summary>Plays on a copy of the content with one of its JSON files changed.</summary>
    public Game Content(string file, Action<JToken> edit)
    {
        if (Resources == null)
        {
            Resources = Path.Combine(Data, "content");
            Directory.CreateDirectory(Resources);
            foreach (var f in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources")))
                File.Copy(f, Path.Combine(Resources, Path.GetFileName(f)));
        }
        var json = JToken.Parse(File.ReadAllText(Path.Combine(Resources, file)));
        edit(json);
        File.WriteAllText(Path.Combine(Resources, file), json.ToString());
        return this;
    }

    static int nextId = 500;

    /// <summary>A prank or room as the save holds it; a troll or gadget is named by its unique id.</summary>
    public static JObject Work(string id, int level = 0, int troll = 0, int gadget = 0, double startedSecondsAgo = -1)
    {
        JObject Slots(int uid) => new JObject { ["slotIDs"] = uid == 0 ? new JArray() : new JArray(uid) };
        return new JObject { ["configId"] = id, ["level"] = level, ["uniqueId"] = Interlocked.Increment(ref nextId), ["trollSlots"] = Slots(troll), ["gadgetSlot"] = Slots(gadget),
            ["isRunning"] = startedSecondsAgo >= 0, ["startTime"] = DateTime.UtcNow.AddSeconds(-Math.Max(0, startedSecondsAgo)).ToFileTimeUtc() };
    }

    public static JArray Currencies(double clicks, double trollars = 0, double rage = 0)
    {
        return new JArray(new JObject { ["configId"] = "clicks", ["amount"] = clicks }, new JObject { ["configId"] = "trollars", ["amount"] = trollars },
            new JObject { ["configId"] = "rage", ["amount"] = rage });
    }

    public JObject Save { get { return JObject.Parse(File.ReadAllText(Path.Combine(Data, "spil_gamestate.json"))); } }

    /// <summary>Writes a save as the game writes it, with every tutorial step finished.</summary>
    public Game Saved(JObject data)
    {
        data["firstStart"] = false;
        data["tutorials"] = new JArray(Enumerable.Range(0, 23).Select(i => new JObject { ["step"] = i, ["finished"] = true }));
        var defaults = new JObject { ["currentAvatar"] = "avatar 1", ["level"] = 1, ["pranks"] = new JArray(), ["rooms"] = new JArray(), ["items"] = new JArray(),
            ["currencies"] = new JArray(new[] { "clicks", "trollars", "rage" }.Select(c => new JObject { ["configId"] = c, ["amount"] = 0 })) };
        defaults.Merge(data, new JsonMergeSettings { MergeArrayHandling = MergeArrayHandling.Replace });
        File.WriteAllText(Path.Combine(Data, "spil_gamestate.json"), defaults.ToString());
        return this;
    }

    public void Dispose() { Directory.Delete(Data, true); }
}
