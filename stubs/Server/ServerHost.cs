// The game's server stand-in: starts and stops both listeners and holds all state, in memory,
// keyed by the device uid.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Server
{
    /// <summary>
    /// Everything the stand-in keeps about one device uid.
    /// </summary>
    public sealed class Account
    {
        public string Uid;
        // Score API (HTTP).
        public string Username = string.Empty;
        public int Score;
        public string AccType = string.Empty;
        public string AccId = string.Empty;
        public int StatWin, StatGame, StatScore;
        // Game protocol (TCP).
        public string Name = string.Empty;
        public string AuthType = string.Empty;
        public string UserId = string.Empty;
        public int PvpScore;
        public int OnlineGames;
        // Shared by check_balance and the store.
        public int Balance = ServerHost.StartBalance;
        public List<string> Items = new List<string>();
        public List<string> Receipts = new List<string>();

        internal Connection Conn;
        internal Room Room;
    }

    public static class ServerHost
    {
        public const string Address = "127.0.0.1";
        public const int HttpPort = 8020;
        public const int GamePort = 9052;
        public const int StartBalance = 500;

        /// <summary>Delay before the computer opponent joins a room or accepts a revenge.</summary>
        public static int JoinDelayMs = 500;
        /// <summary>Delay before the computer opponent moves.</summary>
        public static int MoveDelayMs = 300;

        internal static readonly object Sync = new object();
        internal static readonly Random Random = new Random();
        internal static readonly Dictionary<string, Account> Accounts = new Dictionary<string, Account>();

        private static HttpApi http;
        private static GameServer game;

        /// <summary>Starts both listeners on background threads; returns once they listen.</summary>
        public static void Start()
        {
            lock (Sync)
            {
                if (game != null) return;
                http = new HttpApi();
                http.Start();
                game = new GameServer();
                try { game.Start(); }
                catch { http.Stop(); http = null; game = null; throw; }
                Log("listening on http://" + Address + ":" + HttpPort + "/ and tcp " + Address + ":" + GamePort);
            }
        }

        public static void Stop()
        {
            lock (Sync)
            {
                if (game == null) return;
                http.Stop();
                game.Stop();
                http = null;
                game = null;
            }
        }

        /// <summary>Forgets every uid and room.</summary>
        public static void Reset()
        {
            lock (Sync)
            {
                foreach (var acc in Accounts.Values)
                    if (acc.Room != null) acc.Room.Closed = true;
                Accounts.Clear();
                GameServer.Rooms.Clear();
            }
        }

        /// <summary>The account of a uid (created when unknown). Read it while no request runs.</summary>
        public static Account GetAccount(string uid)
        {
            lock (Sync) return Get(uid);
        }

        public static int GetBalance(string uid)
        {
            lock (Sync) return Get(uid).Balance;
        }

        internal static Account Get(string uid)
        {
            uid = uid ?? string.Empty;
            Account acc;
            if (!Accounts.TryGetValue(uid, out acc))
            {
                acc = new Account { Uid = uid };
                Accounts[uid] = acc;
            }
            return acc;
        }

        internal static void Log(string text)
        {
            if (text.Length > 160) text = text.Substring(0, 160) + "...";
            Console.WriteLine("[server] " + text);
        }

        /// <summary>Runs an action after a delay, under the state lock.</summary>
        internal static void Later(int ms, Action action)
        {
            Task.Delay(Math.Max(0, ms)).ContinueWith(_ =>
            {
                lock (Sync)
                {
                    try { action(); }
                    catch (Exception e) { Log("error: " + e.Message); }
                }
            });
        }
    }
}
