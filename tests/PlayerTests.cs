using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using Xunit;

// The player executable, started as the README says, driven by typed commands.
public class PlayerTests
{
    // Runs the player from a folder of its own (with a copy of the shipped StreamingAssets) and
    // returns what it printed; the commands must end it.
    static string Play(string dir, string commands)
    {
        ProcessStartInfo start = new ProcessStartInfo(Path.Combine(dir, "Player.x86_64"))
        {
            UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true, WorkingDirectory = dir
        };
        using (Process p = Process.Start(start))
        {
            Task<string> output = p.StandardOutput.ReadToEndAsync();
            p.StandardInput.Write(commands);
            p.StandardInput.Flush();
            bool ended = p.WaitForExit(120000);
            if (!ended) p.Kill();
            Assert.True(ended, "the player did not quit:\n" + output.Result);
            return output.Result;
        }
    }

    [Fact]
    public void StartScreenParameterScreenAndExit()
    {
        string bin = AppDomain.CurrentDomain.BaseDirectory;
        string dir = Path.Combine(Path.GetTempPath(), "player-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(dir, "StreamingAssets"));
        File.Copy(Path.Combine(bin, "Player.x86_64"), Path.Combine(dir, "Player.x86_64"));
        File.Copy(Path.Combine(bin, "StreamingAssets", "set.json"), Path.Combine(dir, "StreamingAssets", "set.json"));

        string shown = Play(dir, "show\ncall Main.OnParamclick\nshow\nset Set(Clone)/BasicPanel/HuPanel/Dui7 on\n"
            + "call SetView.OnOk_Click\nshow\ncall Main.win_min\ncall Main.win_max\ncall Main.OnGameclick\ncall Main.OnExit\nshow\n");
        string[] screens = shown.Split(new[] { "state " }, StringSplitOptions.RemoveEmptyEntries);

        // Main.OnExit quits: the `show` after it never runs.
        Assert.Equal(3, screens.Length);
        Assert.StartsWith("28, netState 0", screens[0]);
        Assert.Contains("Main(Clone)", screens[0]);
        Assert.Contains("Title text=\"Player\"", screens[0]);
        Assert.StartsWith("29, netState 0", screens[1]);
        Assert.Contains("EastInputField input=\"34\"", screens[1]);
        Assert.Contains("Dui7 toggle=off", screens[1]);
        Assert.StartsWith("28, netState 0", screens[2]);
        Assert.Contains("[user32] ShowWindow(1, 2)\n[user32] ShowWindow(1, 3)", screens[2]);
        // The start button with the shipped empty product ID shows its message (native stand-in).
        Assert.Contains("[user32] MessageBoxW 提示: 产品ID或激活码无效", screens[2]);
        Assert.Contains("\"SevenHu\": 1", File.ReadAllText(Path.Combine(dir, "StreamingAssets", "set.json")));
    }
}
