// The game's server stand-in: TCP on 127.0.0.1:9052, the game protocol (UTF-8, one
// message a line, fields split by '|'). One connection is one client.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Server
{
    internal sealed class Connection
    {
        public TcpClient Client;
        public StreamWriter Writer;
        public readonly List<string> Uids = new List<string>();

        public void Send(string line)
        {
            try
            {
                Writer.Write(line + "\n");
                Writer.Flush();
            }
            catch (Exception e)
            {
                ServerHost.Log("send failed: " + e.Message);
            }
        }
    }

    internal sealed class GameServer
    {
        internal static readonly Dictionary<string, Room> Rooms = new Dictionary<string, Room>();
        private static int lastRoomId = 100;

        private TcpListener listener;
        private readonly List<Connection> connections = new List<Connection>();

        public void Start()
        {
            listener = new TcpListener(IPAddress.Parse(ServerHost.Address), ServerHost.GamePort);
            listener.Start();
            new Thread(Loop) { IsBackground = true, Name = "server-tcp" }.Start();
        }

        /// <summary>Called under the state lock.</summary>
        public void Stop()
        {
            try { listener.Stop(); } catch { }
            foreach (Connection c in connections.ToArray())
                try { c.Client.Close(); } catch { }
            foreach (Room room in Rooms.Values) room.Closed = true;
            Rooms.Clear();
        }

        private void Loop()
        {
            while (true)
            {
                TcpClient client;
                try { client = listener.AcceptTcpClient(); }
                catch { return; }
                var conn = new Connection { Client = client, Writer = new StreamWriter(client.GetStream(), new UTF8Encoding(false)) };
                lock (ServerHost.Sync) connections.Add(conn);
                new Thread(() => Read(conn)) { IsBackground = true, Name = "server-client" }.Start();
            }
        }

        private void Read(Connection conn)
        {
            try
            {
                var reader = new StreamReader(conn.Client.GetStream(), new UTF8Encoding(false));
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    line = line.Trim();
                    if (line.Length == 0) continue;
                    ServerHost.Log("tcp " + line);
                    lock (ServerHost.Sync)
                    {
                        try { Handle(conn, line.Split('|')); }
                        catch (Exception e) { ServerHost.Log("error: " + e.Message); }
                    }
                }
            }
            catch (Exception) { }
            lock (ServerHost.Sync)
            {
                connections.Remove(conn);
                // A closed socket closes the rooms it was serving (not those a newer connection took over).
                foreach (string uid in conn.Uids)
                {
                    Account acc = ServerHost.Get(uid);
                    if (acc.Conn != conn) continue;
                    acc.Conn = null;
                    CloseRoom(acc);
                }
            }
            try { conn.Client.Close(); } catch { }
        }

        private static string Arg(string[] f, int i)
        {
            return i < f.Length ? f[i].Trim() : string.Empty;
        }

        private static void Handle(Connection conn, string[] f)
        {
            string cmd = Arg(f, 0), uid = Arg(f, 1);
            if (uid.Length == 0)
            {
                ServerHost.Log("ignored: no uid");
                return;
            }
            Account acc = ServerHost.Get(uid);
            acc.Conn = conn;
            if (!conn.Uids.Contains(uid)) conn.Uids.Add(uid);
            Room room = acc.Room;

            switch (cmd)
            {
                case "init":
                    string name = Arg(f, 2).Replace(":", string.Empty);
                    if (name.Length == 0)
                    {
                        conn.Send("init_fail|" + uid);
                        break;
                    }
                    acc.Name = name;
                    acc.AuthType = Arg(f, 3);
                    acc.UserId = Arg(f, 4);
                    conn.Send("init_ok|" + uid + "|" + acc.UserId + "|" + acc.Name + "|" + acc.PvpScore);
                    break;

                case "check_balance":
                    conn.Send("check_balance_ok|" + uid + "|" + acc.Balance);
                    break;

                case "multiplayer_check":
                    conn.Send("multiplayer_check_ok|" + uid);
                    break;

                case "select_game":
                    CloseRoom(acc);
                    int bet;
                    if (!int.TryParse(Arg(f, 4), out bet) || bet <= 0) bet = 50;
                    room = new Room((++lastRoomId).ToString(), uid, bet);
                    Rooms[room.Id] = room;
                    acc.Room = room;
                    conn.Send("multiplayer_select_ok|" + uid + "|" + room.Id);
                    break;

                case "connect_room":
                    Room wanted;
                    if (!Rooms.TryGetValue(Arg(f, 2), out wanted) || wanted.Closed || wanted.Started)
                    {
                        conn.Send("room_connect_fail|" + uid);
                        break;
                    }
                    if (room != wanted) CloseRoom(acc);
                    wanted.Uid = uid;
                    wanted.Started = true;
                    acc.Room = wanted;
                    conn.Send("room_connect_ok|" + uid + "|" + wanted.Id);
                    ServerHost.Later(ServerHost.JoinDelayMs, () =>
                    {
                        if (wanted.Closed) return;
                        wanted.SendNames();
                        wanted.Deal();
                    });
                    break;

                case "reconnect_room":
                    Room old;
                    if (!Rooms.TryGetValue(Arg(f, 2), out old) || old.Closed || !old.Live)
                    {
                        conn.Send("room_reconnection_fail|" + uid);
                        break;
                    }
                    if (room != old) CloseRoom(acc);
                    old.Uid = uid;
                    acc.Room = old;
                    conn.Send("room_reconnection_ok|" + uid + "|" + old.Id);
                    old.SendState("30", "-", string.Empty, old.Active);
                    break;

                case "place":
                    int card;
                    if (room == null || !int.TryParse(Arg(f, 2), out card) || !room.Place(Room.Human, card))
                        ServerHost.Log("ignored place " + Arg(f, 2) + " from " + uid);
                    break;

                case "skip":
                case "bone_add":
                    if (room == null || !room.Skip(Room.Human))
                        ServerHost.Log("ignored " + cmd + " from " + uid);
                    break;

                case "revenge":
                    if (room == null || room.Closed || room.Live || !room.Started)
                    {
                        conn.Send("revenge_fail|" + uid);
                        break;
                    }
                    conn.Send("revenge_ok|" + uid);
                    Room again = room;
                    int games = again.Games;
                    ServerHost.Later(ServerHost.JoinDelayMs, () =>
                    {
                        if (!again.Closed && !again.Live && again.Games == games) again.Deal();
                    });
                    break;

                case "disconnect":
                    CloseRoom(acc);
                    break;

                default:
                    ServerHost.Log("ignored command " + cmd);
                    break;
            }
        }

        private static void CloseRoom(Account acc)
        {
            if (acc.Room == null) return;
            acc.Room.Closed = true;
            Rooms.Remove(acc.Room.Id);
            ServerHost.Log("room " + acc.Room.Id + " closed");
            acc.Room = null;
        }
    }
}
