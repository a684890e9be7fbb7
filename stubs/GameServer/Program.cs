// The stand-in servers as a program: ports from the "host" node of the game's shipped config
// (src/Resources/config.json) or the ZM_HTTP_PORT / ZM_GAME_PORT environment variables; started from the
// project folder (or ZM_ROOT names it).
using System;
using System.IO;
using System.Text.Json;
using System.Threading;

namespace ZM.GameServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string root = Environment.GetEnvironmentVariable("ZM_ROOT") ?? Directory.GetCurrentDirectory();
            JsonElement host = JsonDocument.Parse(File.ReadAllText(Path.Combine(root, "src", "Resources", "config.json"))).RootElement.GetProperty("host");
            int httpPort = int.Parse(Environment.GetEnvironmentVariable("ZM_HTTP_PORT") ?? host.GetProperty("http_port").GetString());
            int gamePort = int.Parse(Environment.GetEnvironmentVariable("ZM_GAME_PORT") ?? host.GetProperty("game_port").GetString());
            using (StandInServer server = new StandInServer(Path.Combine(AppContext.BaseDirectory, "data", "server.json"),
                Path.Combine(root, "src", "StreamingAssets", "assets")))
            using (GameTcpServer game = new GameTcpServer(Path.Combine(AppContext.BaseDirectory, "data", "game.json")))
            {
                server.Start(httpPort);
                game.Start(gamePort);
                server.Login.GamePort = gamePort;
                server.Pay.Game = game;
                game.AuthPages = server.Login;
                Thread.Sleep(Timeout.Infinite);
            }
            return 0;
        }
    }
}
