/*
 * Drives the plug-in without its Run loop. Do passes command lines to Execute, Show returns what
 * 'show' prints, and Until steps frames until a condition holds. The plug-in is started but its
 * clock is not, so Frame never sleeps and game time runs as fast as the test steps it. Port is
 * passed to the game through http_proxy and to the highscore server on its command line.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using Silverlight;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WhichFlag.Tests
{
    // Plays WhichFlag.App in the plug-in, as examples/Play does, with the frames stepped by the test.
    public class Player
    {
        // The highscore server's port: the game reaches it through http_proxy, read once by the process.
        public static readonly int Port = FreePort();

        private readonly StringWriter output = new StringWriter();
        public readonly Plugin Plugin;

        /// <summary>
        /// Field initializers run before this body, so Port is already set here, and http_proxy is
        /// in place before the first Player exists.
        /// </summary>
        static Player()
        {
            Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + Port);
        }

        public Player()
        {
            Plugin = new Plugin(new App(), output);
            Plugin.Start();
        }

        public void Do(params string[] lines)
        {
            foreach (string line in lines)
            {
                Plugin.Execute(line);
            }
        }

        public string[] Show()
        {
            // Clears what earlier commands printed, so only this 'show' output is returned.
            output.GetStringBuilder().Clear();
            Plugin.Execute("show");
            return output.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
        }

        // Steps frames until the screen is as the test waits for it, as an answer from the server may take a while.
        public string[] Until(Func<string[], bool> done)
        {
            // Makes up to 1000 tries with a 10 ms pause each, at least ten seconds, then fails
            // with the last screen.
            for (int tries = 0; tries < 1000; tries++)
            {
                string[] screen = Show();
                if (done(screen))
                {
                    return screen;
                }
                Plugin.Frame();
                Thread.Sleep(10);
            }
            throw new TimeoutException(string.Join(Environment.NewLine, Show()));
        }

        public void ToMenu()
        {
            Do("wait 820");
            Assert.Contains("Image content/buttons/play.png at 75,225", Show());
        }

        // Answers the question on the screen, on the named country's flag or on another one; returns the name.
        public string Answer(bool right)
        {
            string[] screen = Show();
            string name = screen.Select(line => Regex.Match(line, "^TextBlock \"(.*)\" at 300,100$")).Single(m => m.Success).Groups[1].Value;
            Match[] flags = screen.Select(line => Regex.Match(line, @"^Image content/flags/(.*)\.png at (\d+),(\d+)$")).Where(m => m.Success).ToArray();
            Assert.Equal(6, flags.Length);
            // A wrong answer takes the first flag that is not the named one; six flags are checked
            // above, so such a flag exists.
            Match flag = right ? flags.Single(m => m.Groups[1].Value == name) : flags.First(m => m.Groups[1].Value != name);
            // Clicks 100 right of and 50 below the flag's printed top-left corner, then lets one
            // frame pass.
            Do("click " + (int.Parse(flag.Groups[2].Value) + 100) + " " + (int.Parse(flag.Groups[3].Value) + 50), "wait 1");
            return name;
        }

        public static Process StartServer()
        {
            Process server = Process.Start(new ProcessStartInfo("dotnet", "HighscoreServer.dll " + Port) { WorkingDirectory = AppContext.BaseDirectory, RedirectStandardOutput = true });
            server.BeginOutputReadLine();
            // Polls up to 100 times, 100 ms apart, and returns the process whether or not it has
            // started listening.
            for (int tries = 0; tries < 100 && !Listening(); tries++)
            {
                Thread.Sleep(100);
            }
            return server;
        }

        private static bool Listening()
        {
            try
            {
                new TcpClient("127.0.0.1", Port).Dispose();
                return true;
            }
            catch (SocketException)
            {
                return false;
            }
        }

        private static int FreePort()
        {
            // Port 0 lets the system pick a free port. The listener is stopped so that the server
            // process can bind the port later.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
