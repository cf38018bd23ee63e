using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;
using UnityEngine.UI;
using Xunit;

// The jobs that reach the outside peers, each with its stand-in started as the README says (mono,
// the built exe from the test's output), through the running GameSystems and views.
public class PeerTests
{
    static GameContext game { get { return Scene.game; } }

    // A stand-in started with mono; its output is kept, and it is stopped on Dispose.
    internal sealed class Peer : IDisposable
    {
        readonly Process process;
        readonly StringBuilder output = new StringBuilder();

        public Peer(string name, string args, bool listens = true)
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name + ".exe");
            process = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" " + args)
            {
                UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardInput = true
            });
            process.OutputDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
            process.BeginOutputReadLine();
            // A server's first line says it listens.
            if (listens) Assert.True(Until(() => Output.Length > 0, false), name + " did not start");
        }

        public string Output { get { lock (output) return output.ToString(); } }

        public void Dispose()
        {
            try { process.Kill(); }
            catch (InvalidOperationException) { } // it had ended
            process.WaitForExit();
            process.Dispose();
        }
    }

    // The netStates and states as the views hear them, from now on.
    sealed class Seen : INetStateListener, IStateListener
    {
        public readonly List<int> net = new List<int>(), states = new List<int>();
        public void OnNetState(GameEntity entity, int value) { net.Add(value); }
        public void OnState(GameEntity entity, int value) { states.Add(value); }
    }

    static Seen Listen()
    {
        Seen seen = new Seen();
        GameEntity listener = game.CreateEntity();
        listener.AddNetStateListener(seen);
        listener.AddStateListener(seen);
        return seen;
    }

    // The start screen with this product ID (and seat counts) in the test's set.json.
    static void Start(string id, int[] counts = null)
    {
        Scene.Start(p =>
        {
            JObject set = JObject.Parse(File.ReadAllText(p));
            set["Product"]["ID"] = id;
            set["Product"]["ACT"] = "x";
            string[] seats = { "EastCnt", "SouthCnt", "WestCnt", "NorthCnt" };
            for (int i = 0; counts != null && i < 4; i++) set["DirCardCnt"][seats[i]] = counts[i];
            File.WriteAllText(p, set.ToString());
        });
        Scene.Frames(1);
    }

    // Replies come on the program's background threads in real time: poll until done, at most
    // 10 s, with a frame between polls (or none, where a frame's clock would run a timer out).
    internal static bool Until(Func<bool> done, bool frames = true)
    {
        Stopwatch clock = Stopwatch.StartNew();
        while (!done())
        {
            if (clock.Elapsed.TotalSeconds > 10) return false;
            Thread.Sleep(10);
            if (frames) Scene.Frames(1);
        }
        return true;
    }

    // What the program logs while `action` runs (Debug.Log writes to the console).
    static string Log(Action action)
    {
        StringWriter log = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(TextWriter.Synchronized(log));
        try { action(); }
        finally { Console.SetOut(console); }
        return log.ToString();
    }

    // A port no one listens on, for a stand-in whose port the code leaves open.
    static int FreePort()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    // The game screen with a trial ID, from a verified netState 12 (behind the licence check).
    static GameBtnSetView Game(string id, int[] counts = null)
    {
        Start(id, counts);
        game.ReplaceNetState(ConstData.GAME_STATE_NET_CHECK_PRODUCT_OK);
        Scene.Frames(2);
        return Scene.View<GameBtnSetView>();
    }

    // Link opens the program's listener on 8899 (after its 1 s delay).
    static void Link(GameBtnSetView view)
    {
        view.OnLink_Click();
        Assert.True(Until(() => game.netState.value == ConstData.GAME_STATE_NET_OPEN), "no listener on 8899, netState " + game.netState.value);
    }

    // Once the program has heard its client leave (8, on its thread: a later 8 would overwrite the
    // close) or Link has closed it (0), closes the listener as leaving the game screen does, so the
    // next Link can bind again.
    static void CloseListener()
    {
        Until(() => game.netState.value == ConstData.GAME_STATE_NET_WAIT_CLIENT || game.netState.value == ConstData.GAME_STATE_NET_NULL);
        game.ReplaceNetState(ConstData.GAME_STATE_NET_EXIT_CLOSE);
        Scene.Frames(2);
    }

    static GameEntity[] Wall()
    {
        return game.GetEntities().Where(e => e.hasType && e.type.value == ConstData.TYPE_CARD && e.hasID2).OrderBy(e => e.iD2.value).ToArray();
    }

    // Jobs 2, 5: the licence server refuses; the refusal message, and the start screen stays.
    [Fact]
    public void GameClickEndsInTheRefusal()
    {
        using (Peer licence = new Peer("LicenceServer", ""))
        {
            Start("abc12345");
            Seen seen = Listen();
            Scene.View<Main>().OnGameclick();
            Assert.Equal(ConstData.GAME_STATE_NET_CHECK_PRODUCT, game.netState.value);

            Assert.True(Until(() => seen.net.Contains(0)));
            // The verdict 13 (11 may go unheard when the reply comes within the same frame), then 0.
            Assert.Equal(new[] { 13, 0 }, seen.net.Where(v => v != 11));
            Assert.Equal(ConstData.GAME_STATE_MAIN, game.state.value);
            Assert.NotNull(Scene.View<Main>());
            Assert.True(Until(() => licence.Output.Contains("product ID \"abc12345\"")));
        }
    }

    // Job 4: the connection test reaches the licence server and sends its test frame.
    [Fact]
    public void ConnectionTestReachesTheLicenceServer()
    {
        using (Peer licence = new Peer("LicenceServer", ""))
        {
            Start("abc12345");
            Main main = Scene.View<Main>();
            main.test_net();
            main.send_test();
            Assert.True(Until(() => licence.Output.Contains("test frame F1 55 00 03"), false));
        }
    }

    // Jobs 2, 7: a verified non-trial ID turns the light on through the relay (24), then state 0.
    [Fact]
    public void VerifiedIdTurnsTheLightOn()
    {
        using (Peer relay = new Peer("Relay", ""))
        {
            Start("abc12345");
            CardPosService.Instance.set_light_flag(0);
            Seen seen = Listen();
            game.ReplaceNetState(ConstData.GAME_STATE_NET_CHECK_PRODUCT_OK);
            Scene.Frames(2); // 12 -> 22, LightSystem asks the relay

            // No frames while the relay answers: Main's 1 s fallback would leave without the light.
            Assert.True(Until(() => game.netState.value != ConstData.GAME_STATE_NET_LIGHT_ON, false));
            Assert.True(Until(() => game.netState.value == 0));
            Assert.Contains(ConstData.GAME_STATE_NET_LIGHT_ON_OK, seen.net);
            Assert.Equal(1, CardPosService.Instance.get_light_flag());
            Assert.Contains(ConstData.GAME_STATE_GAME_ENTER, seen.states);
            Assert.Contains("abc12345: light on", relay.Output);
        }
    }

    // Job 10: the card-count button sets the counts on the relay; the next visit reads them back
    // and the gear follows them rather than set.json.
    [Fact]
    public void CardCountsAreSetAndReadThroughTheRelay()
    {
        using (Peer relay = new Peer("Relay", ""))
        {
            Start("abc12345");
            Scene.View<Main>().OnParamclick();
            Assert.True(Until(() => game.netState.value == ConstData.GAME_STATE_NET_SET_CARD_OK));
            SetView set = Scene.View<SetView>();
            set.OnCardCnt_Click();
            Assert.True(Until(() => Scene.View<GearView>() != null));
            Scene.Frames(1);
            GearView gear = Scene.View<GearView>();
            gear.transform.Find("Image/GToggle7").GetComponent<Toggle>().isOn = true;
            gear.OnChange_Click();
            Assert.True(Until(() => game.netState.value == ConstData.GAME_STATE_NET_SET_CARD_OK), relay.Output);
            set.OnCancel_Click();
            Assert.True(Until(() => game.netState.value == 0), relay.Output);

            set = null;
            Scene.View<Main>().OnParamclick();
            Assert.True(Until(() => (set = Scene.View<SetView>()) != null && game.netState.value == ConstData.GAME_STATE_NET_SET_CARD_OK), relay.Output);
            Assert.Equal(7, game.gear.gear);
            Assert.Equal("档位:7/108张", set.transform.Find("BasicPanel/CardCntPanel/BtnCardCnt").GetComponentInChildren<Text>().text);
            Assert.Contains("abc12345: counts set 26 28 26 28", relay.Output);
            Assert.Contains("abc12345: counts queried, 26 28 26 28", relay.Output);
        }
    }

    // Job 14: Link takes the table's wall frame and deals that wall.
    [Fact]
    public void LinkDealsTheTablesWall()
    {
        GameBtnSetView view = Game("eee00001");
        Peer table = new Peer("Table", "eee00001 34 34 34 34", false);
        try
        {
            using (table)
            {
                Link(view);
                Assert.True(Until(() => table.Output.Contains("sent a wall") && Wall().Length == 136));
                int[] codes = { 11, 12, 13, 14, 15, 16, 17, 18, 19, 1, 2, 3, 4, 5, 6, 7, 8, 9, 21, 22, 23, 24, 25, 26, 27, 28, 29, 30, 32, 31, 33, 10, 20, 0, 50, 51, 52, 53, 54, 55, 56, 57 };
                string sent = table.Output.Split('\n').First(l => l.StartsWith("sent a wall"));
                int[] wall = sent.Substring(sent.IndexOf(": ") + 2).Trim().Split(' ').Select(c => Array.IndexOf(codes, int.Parse(c))).ToArray();
                Assert.Equal(wall, Wall().Select(e => e.iD.value));
            }
            // Once the table has left, Link closes the listener; opened and closed again before
            // any table comes, it still opens a third time.
            Assert.True(Until(() => game.netState.value == ConstData.GAME_STATE_NET_WAIT_CLIENT));
            for (int i = 0; i < 2; i++)
            {
                view.OnLink_Click();
                Scene.Frames(1);
                Link(view);
            }
            view.OnLink_Click();
            Scene.Frames(1);
        }
        finally
        {
            CloseListener();
        }
    }

    // Job 25: the client test buttons send the sample frame to the program's own listener, which
    // takes it as a table's wall (the sample's ID and counts in set.json).
    [Fact]
    public void ClientButtonsSendTheSampleFrame()
    {
        GameBtnSetView view = Game("eee00005", new[] { 26, 28, 26, 28 });
        Link(view);
        try
        {
            string log = Log(() =>
            {
                view.OnClient_Click();
                Assert.True(Until(() => game.netState.value == ConstData.GAME_STATE_NET_SEND));
                view.OnClientSend_Click();
                Assert.True(Until(() => Wall().Length == 108));
            });
            Assert.Contains("AA13006565653030303035FF1A1C1A1C", log);
        }
        finally
        {
            view.OnClientClose_Click();
            CloseListener();
        }
    }

    // Job 25: http_post reaches the AI service through the proxy WebClient honours, and logs its
    // reply.
    [Fact]
    public void HttpPostLogsTheReply()
    {
        int port = FreePort();
        using (Peer ai = new Peer("AiService", port.ToString()))
        {
            GameBtnSetView view = Game("eee00001");
            IWebProxy proxy = WebRequest.DefaultWebProxy;
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port);
            try
            {
                string log = Log(view.http_post);
                Assert.Contains("---post:{\"DecisionType\":\"1\",\"HardCard\":\"1\",\"CardWall\":\"1\"}", log);
                Assert.Contains("POST http://ai-service.example/Ai", ai.Output);
            }
            finally { WebRequest.DefaultWebProxy = proxy; }
        }
    }
}
