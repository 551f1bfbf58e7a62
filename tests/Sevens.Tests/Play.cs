using System;
using System.IO;
using System.Threading;
using Server;
using Example;
using UnityEngine;
using Xunit;

namespace Sevens.Tests
{
    /// <summary>
    /// Runs the game's scene the way the example does, on a fresh save folder, and plays it by the
    /// player's commands.
    /// </summary>
    public class Play
    {
        /// <summary>
        /// The servers' stand-in answers from pool threads; the tests keep enough of them ready.
        /// </summary>
        static Play()
        {
            ThreadPool.SetMinThreads(32, 32);
        }

        public Play(string scene = "game", string dataPath = null)
        {
            DataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "sevens-test-" + Guid.NewGuid().ToString("N"));
            Engine.DataPath = DataPath;
            Host = new Host(scene, TextWriter.Null);
        }

        /// <summary>
        /// Starts the servers' stand-in on loopback, with no state and no pauses.
        /// </summary>
        public static void StartServer()
        {
            ServerHost.Start();
            ServerHost.Reset();
            ServerHost.JoinDelayMs = 0;
            ServerHost.MoveDelayMs = 0;
        }

        public string DataPath { get; private set; }

        public Host Host { get; private set; }

        public string Look()
        {
            return Host.Look();
        }

        public void Do(string command)
        {
            Host.Command(command);
        }

        public void Click(string button)
        {
            Assert.True(Host.Click(button), "no button " + button + " in:\n" + Look());
        }

        /// <summary>
        /// Runs frames until the look contains the text, or fails after that much game time.
        /// </summary>
        public string WaitFor(string text, float seconds = 10f)
        {
            for (float time = 0f; time < seconds; time += 0.1f)
            {
                var look = Look();
                if (look.Contains(text))
                {
                    return look;
                }
                Host.Wait(0.1f);
            }
            Assert.Fail("no \"" + text + "\" in:\n" + Look());
            return null;
        }

        /// <summary>
        /// Ends the program as a player would, and starts it again on the same saved data.
        /// </summary>
        public Play Restart()
        {
            Host.End();
            return new Play("game", DataPath);
        }
    }
}
