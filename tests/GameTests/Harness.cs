using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using UnityEngine;
using ZM.GameServer;

namespace GameTests
{
    /// <summary>The program as the README starts it, in-process: the stand-in servers on free loopback
    /// ports, the host with its own empty persistent data folder and the shipped config pointed at them.</summary>
    sealed class Harness : IDisposable
    {
        public readonly ZM.Host.GameHost Host;
        public readonly StandInServer Server;
        /// <summary>The TCP game server; the client reaches it at config.server_ip and this server's Port.</summary>
        public readonly GameTcpServer GameServer;
        public readonly List<string> Log = new List<string>();
        public readonly string Persistent;

        public Harness(Dictionary<string, string> settings = null, Func<string, string> editConfig = null)
        {
            GameStatics.Reset();
            string root = FindRoot();
            Persistent = Path.Combine(Path.GetTempPath(), "zm-tests", Path.GetRandomFileName());
            string overlay = Path.Combine(Persistent, "overlay");
            Directory.CreateDirectory(overlay);
            Server = new StandInServer(Path.Combine(AppContext.BaseDirectory, "data", "server.json"),
                Path.Combine(root, "src", "StreamingAssets", "assets")) { Log = Record };
            Server.Start(FreePort());
            GameServer = new GameTcpServer(Path.Combine(AppContext.BaseDirectory, "data", "game.json")) { Log = Record };
            GameServer.Start(FreePort());
            Server.Login.GamePort = GameServer.Port;
            Server.Pay.Game = GameServer;
            GameServer.AuthPages = Server.Login;
            string config = File.ReadAllText(Path.Combine(root, "src", "Resources", "config.json"));
            config = Regex.Replace(config, @"127\.0\.0\.1:18080", "127.0.0.1:" + Server.HttpPort);
            if (editConfig != null) config = editConfig(config);
            File.WriteAllText(Path.Combine(overlay, "config.json"), config);
            Dictionary<string, string> all = new Dictionary<string, string>
            {
                { "persistent_data_path", Path.Combine(Persistent, "data") },
                { "resources_overlay", overlay },
                { "pay_notify_url", "http://127.0.0.1:" + Server.HttpPort + "/pay_callback.php" },
            };
            if (settings != null) foreach (var p in settings) all[p.Key] = p.Value;
            Host = new ZM.Host.GameHost(all) { Output = Record };
            UnityEngine.Debug.Sink = (type, text) => Record("[" + type + "] " + text);
        }

        void Record(string line) { lock (Log) Log.Add(line); }

        public bool Logged(string part)
        {
            lock (Log) return Log.Exists(l => l.Contains(part));
        }

        static int FreePort()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        static string FindRoot()
        {
            for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
                if (File.Exists(Path.Combine(d.FullName, "src", "Assembly-CSharp.csproj"))) return d.FullName;
            throw new InvalidOperationException("no project root above " + AppContext.BaseDirectory);
        }

        public void Dispose()
        {
            // the game's own connection goes first, so that its threads don't report into the next test
            if (Game.CSStart != null && Game.CSStart.m_network != null) Game.CSStart.m_network.Close();
            PlayerLoop.Reset();
            Server.Dispose();
            GameServer.Dispose();
        }
    }
}
