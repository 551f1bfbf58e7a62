/*
 * Do turns each command into one text line and writes it through the current connection's writer,
 * holding it in an outbox while no writer exists. Connect opens the TCP connection on the calling
 * thread and starts a background thread that reads the server's lines into a concurrent queue.
 * Update, on the main thread, drains that queue and raises OnResult. The client and writer fields
 * are shared: Connect sets them, and the reader thread clears them when its connection ends unless
 * Close has already done so.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;

namespace Logic.Sevens.Connections
{
    /// <summary>
    /// The client of the game server's socket: sends the logic's commands as
    /// "command|device uid|args" lines and reports each line the server sends as a result named by
    /// the line's first field (a game message's number is turned into its name). While hard_bit is
    /// on it keeps a connection, retrying every second and reporting internet_error_count with the
    /// failed tries; a connection lost meanwhile is internet_close, and a command that cannot be
    /// sent is internet_error. Network reads run off the main thread; results are raised in Update.
    /// </summary>
    public class SocketClient : GameComponent
    {
        /// <summary>
        /// Only the listed numeric first fields are renamed; any other first field passes through
        /// as the result name, so "31|..." reports place_ok and "chat|..." reports chat.
        /// </summary>
        private static readonly Dictionary<string, string> MessageNames = new Dictionary<string, string>
        {
            { "30", "multiplayer_initialization_ok" },
            { "31", "place_ok" },
            { "32", "defense_ok" },
            { "33", "turn_ok" },
            { "34", "end_run_ok" },
            { "50", "game_over_ok" },
            { "51", "game_over_win_ok" },
            { "54", "tournament_over_ok" },
        };

        /// <summary>
        /// After a failed connect, retryLeft is set to this many seconds; Update counts it down
        /// before trying again.
        /// </summary>
        public float retryTime = 1f;

        /// <summary>
        /// Both the reader thread and the main thread add to this queue, so it must be concurrent;
        /// only Update takes from it.
        /// </summary>
        private readonly ConcurrentQueue<LogicEventArgs> results = new ConcurrentQueue<LogicEventArgs>();
        /// <summary>
        /// Lines wait here while hard_bit is on and no writer exists; a later Do call sends them
        /// once a connection is up.
        /// </summary>
        private readonly Queue<string> outbox = new Queue<string>();
        private TcpClient client;
        private StreamWriter writer;
        private bool hardBit;
        private int errorCount;
        private float retryLeft;

        public override event DLogicEvent OnResult;

        public void Do(params object[] args)
        {
            string command = (string)args[0];
            // Turning hard_bit on connects at once, without waiting for retryLeft.
            if (command == "hard_bit")
            {
                hardBit = (bool)args[1];
                if (!hardBit)
                {
                    Close();
                }
                else if (client == null)
                {
                    Connect();
                }
                return;
            }
            // For example, Do("turn", 3, "5H") queues "turn|<uid>|3|5H"; for init, the name, auth
            // type and user id are inserted after the uid.
            var line = new StringBuilder(command + "|" + AFJsonRpc.DeviceUID);
            if (command == "init")
            {
                line.Append("|" + PlayerPrefs.GetString("my_name", string.Empty) + "|" + PlayerPrefs.GetInt("auth_type", 0)
                    + "|" + PlayerPrefs.GetString("user_id", string.Empty));
            }
            for (int i = 1; i < args.Length; i++)
            {
                line.Append("|" + args[i]);
            }
            outbox.Enqueue(line.ToString());
            // Without hard_bit and without a connection, the command is dropped and internet_error
            // is reported.
            if (writer == null && !hardBit)
            {
                outbox.Clear();
                results.Enqueue(new LogicEventArgs("internet_error"));
            }
            Flush();
        }

        void Update()
        {
            if (hardBit && client == null && (retryLeft -= Time.deltaTime) <= 0f)
            {
                Connect();
            }
            LogicEventArgs result;
            while (results.TryDequeue(out result))
            {
                // connect_failed is internal: it becomes internet_error_count with a running
                // count, or is dropped when hard_bit is off.
                if (result.EventName == "connect_failed")
                {
                    if (hardBit)
                    {
                        OnResult(this, new LogicEventArgs("internet_error_count", ++errorCount));
                    }
                }
                else if (OnResult != null)
                {
                    OnResult(this, result);
                }
            }
        }

        /// <summary>
        /// Connects at once (waiting at most two seconds); a failure is reported in Update.
        /// </summary>
        private void Connect()
        {
            var address = MainSettings.hostSocket.Split(':');
            var tcp = new TcpClient();
            try
            {
                // This blocks the calling thread for up to two seconds; a timeout takes the same
                // path as any other failure.
                if (!tcp.ConnectAsync(address[0], int.Parse(address[1])).Wait(2000))
                {
                    throw new TimeoutException();
                }
            }
            catch (Exception)
            {
                tcp.Dispose();
                retryLeft = retryTime;
                results.Enqueue(new LogicEventArgs("connect_failed"));
                return;
            }
            var stream = tcp.GetStream();
            client = tcp;
            // No byte-order mark is written, and AutoFlush sends each line as soon as it is
            // written.
            writer = new StreamWriter(stream, new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" };
            errorCount = 0;
            // The thread keeps its own tcp reference so it can later check whether its connection
            // is still the current one.
            new Thread(() => Read(tcp, new StreamReader(stream, Encoding.UTF8))) { IsBackground = true }.Start();
        }

        private void Read(TcpClient tcp, StreamReader reader)
        {
            try
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    string name = line.Split('|')[0];
                    results.Enqueue(new LogicEventArgs(MessageNames.ContainsKey(name) ? MessageNames[name] : name, line));
                }
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            // After Close or a newer Connect, client no longer matches tcp, so this thread clears
            // nothing and reports nothing.
            if (client == tcp)
            {
                client = null;
                writer = null;
                if (hardBit)
                {
                    results.Enqueue(new LogicEventArgs("internet_close"));
                }
            }
        }

        private void Flush()
        {
            while (writer != null && outbox.Count > 0)
            {
                try
                {
                    // The line is dequeued only after the write succeeds; on any failure the whole
                    // outbox is cleared.
                    writer.WriteLine(outbox.Peek());
                    outbox.Dequeue();
                }
                catch (Exception)
                {
                    outbox.Clear();
                    results.Enqueue(new LogicEventArgs("internet_error"));
                }
            }
        }

        private void Close()
        {
            outbox.Clear();
            var tcp = client;
            // Clearing client before closing makes the reader thread's ownership check fail, so a
            // deliberate close raises no internet_close.
            client = null;
            writer = null;
            if (tcp != null)
            {
                tcp.Close();
            }
        }
    }
}
