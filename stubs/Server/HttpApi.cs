// The game's server stand-in: HTTP on 127.0.0.1:8020, the score API (/lb/sevens/) and the store
// (/store/...). Every answer is JSON.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace Server
{
    /// <summary>
    /// A small HTTP/1.1 server on a TcpListener (HttpListener only answers requests whose Host is
    /// the prefix's, and the game asks for game-server.example). One request a connection.
    /// </summary>
    internal sealed class HttpApi
    {
        private TcpListener listener;

        public void Start()
        {
            listener = new TcpListener(IPAddress.Parse(ServerHost.Address), ServerHost.HttpPort);
            listener.Start();
            var l = listener;
            new Thread(() => Loop(l)) { IsBackground = true, Name = "server-http" }.Start();
        }

        public void Stop()
        {
            try { listener.Stop(); } catch { }
        }

        private static void Loop(TcpListener l)
        {
            while (true)
            {
                TcpClient client;
                try { client = l.AcceptTcpClient(); }
                catch { return; }
                ThreadPool.QueueUserWorkItem(_ => Serve(client));
            }
        }

        private static void Serve(TcpClient client)
        {
            try
            {
                using (client)
                {
                    client.ReceiveTimeout = 10000;
                    NetworkStream stream = client.GetStream();
                    string[] head = ReadHead(stream).Split(new[] { "\r\n" }, StringSplitOptions.None);
                    string[] request = head[0].Split(' ');
                    if (request.Length < 2) return;
                    var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    foreach (string h in head.Skip(1))
                    {
                        int colon = h.IndexOf(':');
                        if (colon > 0) headers[h.Substring(0, colon).Trim()] = h.Substring(colon + 1).Trim();
                    }
                    string value;
                    if (headers.TryGetValue("Expect", out value) && value.Equals("100-continue", StringComparison.OrdinalIgnoreCase))
                        Write(stream, "HTTP/1.1 100 Continue\r\n\r\n");
                    string body = Encoding.UTF8.GetString(ReadBody(stream, headers));
                    int status;
                    string json = Handle(request[0], request[1], body, out status);
                    byte[] bytes = Encoding.UTF8.GetBytes(json);
                    Write(stream, "HTTP/1.1 " + status + (status == 200 ? " OK" : status == 404 ? " Not Found" : " Error")
                        + "\r\nContent-Type: application/json\r\nContent-Length: " + bytes.Length + "\r\nConnection: close\r\n\r\n");
                    stream.Write(bytes, 0, bytes.Length);
                }
            }
            catch (Exception e)
            {
                ServerHost.Log("http error: " + e.Message);
            }
        }

        private static void Write(Stream stream, string text)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(text);
            stream.Write(bytes, 0, bytes.Length);
        }

        private static string ReadHead(Stream stream)
        {
            var head = new List<byte>();
            while (head.Count < 65536)
            {
                int b = stream.ReadByte();
                if (b < 0) break;
                head.Add((byte)b);
                int n = head.Count;
                if (n >= 4 && head[n - 4] == 13 && head[n - 3] == 10 && head[n - 2] == 13 && head[n - 1] == 10)
                    return Encoding.UTF8.GetString(head.ToArray(), 0, n - 4);
            }
            return Encoding.UTF8.GetString(head.ToArray());
        }

        private static byte[] ReadBody(Stream stream, Dictionary<string, string> headers)
        {
            string value;
            var body = new MemoryStream();
            if (headers.TryGetValue("Transfer-Encoding", out value) && value.ToLowerInvariant().Contains("chunked"))
            {
                while (true)
                {
                    string size = ReadLine(stream).Split(';')[0].Trim();
                    int n = size.Length == 0 ? 0 : Convert.ToInt32(size, 16);
                    if (n == 0) { while (ReadLine(stream).Length > 0) { } break; }
                    Copy(stream, body, n);
                    ReadLine(stream);
                }
            }
            else if (headers.TryGetValue("Content-Length", out value))
                Copy(stream, body, int.Parse(value));
            return body.ToArray();
        }

        private static string ReadLine(Stream stream)
        {
            var line = new StringBuilder();
            int b;
            while ((b = stream.ReadByte()) >= 0 && b != 10)
                if (b != 13) line.Append((char)b);
            return line.ToString();
        }

        private static void Copy(Stream from, Stream to, int count)
        {
            byte[] buffer = new byte[4096];
            while (count > 0)
            {
                int n = from.Read(buffer, 0, Math.Min(buffer.Length, count));
                if (n <= 0) throw new IOException("body cut short");
                to.Write(buffer, 0, n);
                count -= n;
            }
        }

        /// <summary>Answers one request with JSON.</summary>
        private static string Handle(string method, string target, string body, out int status)
        {
            status = 200;
            Dictionary<string, object> answer;
            ServerHost.Log("http " + method + " " + target + (body.Length > 0 ? " " + body : string.Empty));
            // An absolute target (http://host:port/path) keeps only its path and query.
            if (target.StartsWith("http", StringComparison.OrdinalIgnoreCase))
            {
                int slash = target.IndexOf('/', target.IndexOf("//", StringComparison.Ordinal) + 2);
                target = slash < 0 ? "/" : target.Substring(slash);
            }
            int q = target.IndexOf('?');
            string path = (q < 0 ? target : target.Substring(0, q)).TrimEnd('/') + "/";
            string query = q < 0 ? string.Empty : target.Substring(q + 1);
            try
            {
                lock (ServerHost.Sync)
                {
                    if (path == "/lb/sevens/")
                        answer = Score(ParseQuery(query));
                    else if (path.StartsWith("/store/", StringComparison.Ordinal))
                        answer = Store(path.Substring(7).TrimEnd('/'), body);
                    else
                    {
                        status = 404;
                        answer = new Dictionary<string, object> { { "error", "not_found" } };
                    }
                }
            }
            catch (Exception e)
            {
                ServerHost.Log("http error: " + e.Message);
                status = 500;
                answer = new Dictionary<string, object> { { "error", "server_error" } };
            }
            return JsonSerializer.Serialize(answer);
        }

        private static Dictionary<string, string> ParseQuery(string query)
        {
            var result = new Dictionary<string, string>();
            foreach (string pair in query.TrimStart('?').Split('&'))
            {
                if (pair.Length == 0) continue;
                int eq = pair.IndexOf('=');
                string key = eq < 0 ? pair : pair.Substring(0, eq);
                string value = eq < 0 ? string.Empty : pair.Substring(eq + 1);
                result[Uri.UnescapeDataString(key)] = Uri.UnescapeDataString(value.Replace('+', ' '));
            }
            return result;
        }

        private static int ToInt(string text)
        {
            int n;
            return int.TryParse(text, out n) ? n : 0;
        }

        // ---- score API ----

        private static Dictionary<string, object> Score(Dictionary<string, string> q)
        {
            string cmd, uid;
            q.TryGetValue("cmd", out cmd);
            q.TryGetValue("uuid", out uid);
            Func<string, string> arg = name => { string v; return q.TryGetValue(name, out v) ? v : string.Empty; };
            var a = new Dictionary<string, object> { { "status", "OK" }, { "cmd", cmd ?? string.Empty } };
            if (string.IsNullOrEmpty(uid))
            {
                a["status"] = "ERROR_NO_UUID";
                return a;
            }
            Account acc = ServerHost.Get(uid);
            switch (cmd)
            {
                case "init":
                    acc.Score = Math.Max(acc.Score, ToInt(arg("score")));
                    if (arg("username").Trim().Length > 0) acc.Username = arg("username").Trim();
                    if (arg("acc_type").Length > 0) acc.AccType = arg("acc_type");
                    if (arg("acc_id").Length > 0) acc.AccId = arg("acc_id");
                    a["username"] = acc.Username;
                    a["score"] = acc.Score;
                    break;
                case "set_username":
                    if (arg("username").Trim().Length == 0)
                    {
                        a["status"] = "ERROR_EMPTY_NAME";
                        break;
                    }
                    acc.Username = arg("username").Trim();
                    a["username"] = acc.Username;
                    break;
                case "set_score":
                    acc.Score = ToInt(arg("score"));
                    a["score"] = acc.Score;
                    break;
                case "get_score":
                    a["score"] = acc.Score;
                    break;
                case "get_top":
                    List<Account> order = ServerHost.Accounts.Values.Where(x => x.Username.Length > 0)
                        .OrderByDescending(x => x.Score).ThenBy(x => x.Username, StringComparer.Ordinal).ToList();
                    int count = q.ContainsKey("count") ? ToInt(arg("count")) : 10;
                    a["top"] = order.Take(Math.Max(0, count)).Select((x, i) => Entry(i + 1, x)).ToList();
                    a["player"] = Entry(order.IndexOf(acc) + 1, acc);
                    break;
                case "set_statistic":
                    foreach (string part in arg("values").Split(','))
                    {
                        string[] kv = part.Split(':');
                        if (kv.Length != 2) continue;
                        if (kv[0] == "win") acc.StatWin = ToInt(kv[1]);
                        else if (kv[0] == "game") acc.StatGame = ToInt(kv[1]);
                        else if (kv[0] == "score") acc.StatScore = ToInt(kv[1]);
                    }
                    a["statistic"] = Statistic(acc);
                    break;
                case "get_statistic":
                    a["statistic"] = Statistic(acc);
                    break;
                case "bind":
                    acc.AccType = arg("acc_type");
                    acc.AccId = arg("acc_id");
                    if (arg("username").Trim().Length > 0) acc.Username = arg("username").Trim();
                    a["username"] = acc.Username;
                    a["acc_type"] = acc.AccType;
                    a["acc_id"] = acc.AccId;
                    break;
                default:
                    a["status"] = "ERROR_UNKNOWN_CMD";
                    break;
            }
            return a;
        }

        private static Dictionary<string, object> Entry(int rank, Account acc)
        {
            return new Dictionary<string, object> { { "rank", rank }, { "username", acc.Username }, { "score", acc.Score } };
        }

        private static Dictionary<string, object> Statistic(Account acc)
        {
            return new Dictionary<string, object> { { "win", acc.StatWin }, { "game", acc.StatGame }, { "score", acc.StatScore } };
        }

        // ---- store ----

        private static Dictionary<string, object> Store(string method, string body)
        {
            JsonElement root;
            try { root = JsonDocument.Parse(body).RootElement; }
            catch { return new Dictionary<string, object> { { "id", 0 }, { "error", "bad_request" } }; }
            if (root.ValueKind != JsonValueKind.Object)
                return new Dictionary<string, object> { { "id", 0 }, { "error", "bad_request" } };

            var a = new Dictionary<string, object> { { "id", ToInt(Field(root, "id")) } };
            string uid = Field(root, "uuid");
            if (uid.Length == 0)
            {
                a["error"] = "no_uuid";
                return a;
            }
            Account acc = ServerHost.Get(uid);
            string item = Field(root, "item");
            switch (method)
            {
                case "buy":
                    int price = ToInt(Field(root, "price"));
                    if (item.Length == 0 || price < 0)
                        a["error"] = "bad_request";
                    else if (acc.Balance < price)
                    {
                        a["error"] = "not_enough_money";
                        a["balance"] = acc.Balance;
                    }
                    else
                    {
                        acc.Balance -= price;
                        if (!acc.Items.Contains(item)) acc.Items.Add(item);
                        a["item"] = item;
                        a["balance"] = acc.Balance;
                        a["items"] = acc.Items.ToList();
                    }
                    break;
                case "restore":
                    a["balance"] = acc.Balance;
                    a["items"] = acc.Items.ToList();
                    break;
                case "receipt":
                    if (item.Length == 0)
                        a["error"] = "bad_request";
                    else if (Field(root, "receipt").Trim().Length == 0)
                        a["error"] = "empty_receipt";
                    else
                    {
                        acc.Receipts.Add(item);
                        a["item"] = item;
                    }
                    break;
                case "restore_receipts":
                    a["items"] = acc.Receipts.ToList();
                    break;
                default:
                    a["error"] = "unknown_method";
                    break;
            }
            return a;
        }

        /// <summary>A field as text: strings as they are, numbers as written, anything else empty.</summary>
        private static string Field(JsonElement root, string name)
        {
            JsonElement v;
            if (!root.TryGetProperty(name, out v)) return string.Empty;
            if (v.ValueKind == JsonValueKind.String) return v.GetString();
            if (v.ValueKind == JsonValueKind.Number) return v.GetRawText();
            return string.Empty;
        }
    }
}
