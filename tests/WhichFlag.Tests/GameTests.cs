/*
 * Plays WhichFlag through Player, which feeds the plug-in the commands a user would type, and
 * checks the printed screen lines of the intro, menu, round, results and highscores. Frames stand
 * for time at 60 to a second, so 'wait 3600' is one minute of game time. Tests that capture
 * standard error depend on Console.SetError being process-wide; Player's assembly attribute runs
 * the tests one at a time so that this works.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Windows;
using Xunit;

namespace WhichFlag.Tests
{
    public class GameTests
    {
        [Fact]
        public void StartFadesTheIntroInAndOutThenShowsTheMenu()
        {
            Player player = new Player();
            // 100 frames are about 1.7 seconds; by then the logo is half faded in and is the only
            // thing printed.
            player.Do("wait 100");
            Assert.Equal(new[] { "Image content/logo.png at 200,200 opacity 0.5" }, player.Show());
            player.Do("wait 200");
            Assert.Contains("TextBlock \"presents\" at 360,290 opacity 0.5", player.Show());
            player.Do("wait 200");
            Assert.Contains("Image content/whichflag.png at 200,200 opacity 0.5", player.Show());
            player.ToMenu();
            Assert.Equal(2, player.Show().Length);
        }

        [Fact]
        public void MenuOpensTheHighscoresWhichStayEmptyWithTheServerDownAndStartsARound()
        {
            Player player = new Player();
            player.ToMenu();
            player.Do("click 40 300", "wait 1", "click 400 300", "wait 1");
            Assert.Contains("Image content/buttons/play.png at 75,225", player.Show());

            // HitTest counts an element's top-left edge as inside it, so a click exactly at
            // 450,225 lands on the highscores button there.
            player.Do("click 450 225", "wait 1");
            Assert.Equal(new[] { "TextBlock \"Loading the highscores\" at 300,50" }, player.Show());
            // No server runs in this test, and http_proxy points at Player.Port, where nothing
            // listens. The loading text goes away and no rows appear, while Until steps frames
            // until the request fails.
            Assert.Empty(player.Until(screen => screen.Length == 0));
            player.Do("key Escape", "wait 1");
            Assert.Contains("Image content/buttons/highscores.png at 450,225", player.Show());

            player.Do("click 375 425", "wait 1");
            string[] round = player.Show();
            Assert.Equal(6, round.Count(line => line.StartsWith("Image content/flags/")));
            Assert.Contains("Image content/clockhand.png at 690,10", round);
        }

        [Fact]
        public void RoundScoresARightClickRecordsAWrongOneAndTheClockEndsItAfterSixtySeconds()
        {
            Player player = new Player();
            player.ToMenu();
            player.Do("click 200 300", "wait 1");
            // Each Answer clicks a flag and lets one frame pass, which takes two frames in all.
            // The two questions name different countries.
            string first = player.Answer(true);
            string second = player.Answer(false);
            Assert.NotEqual(first, second);
            // The asserted angles move 6 degrees a second, 360 over the 60-second round: 56 more
            // frames show 6, and 3480 frames (58 seconds) later the angle is 354.
            player.Do("wait 56");
            Assert.Contains("Image content/clockhand.png at 690,10 angle 6", player.Show());
            player.Do("wait 3480");
            Assert.Contains("Image content/clockhand.png at 690,10 angle 354", player.Show());
            player.Do("wait 61");
            string[] results = player.Show();
            Assert.Contains("TextBlock \"You scored 1/2\" at 50,40", results);
            Assert.Contains("TextBlock \"It took you 60 seconds\" at 50,70", results);
        }

        [Fact]
        public void ResultsOfARoundThatAskedEveryFlagScoreItAndScrollTheFlagsPastUntilEscape()
        {
            Player player = new Player();
            player.ToMenu();
            player.Do("click 200 300", "wait 1");
            string missed = player.Answer(false);
            // One wrong answer and 61 right ones make 62 questions, and the round ends before the
            // clock runs out.
            string[] right = Enumerable.Range(0, 61).Select(i => player.Answer(true)).ToArray();
            string[] results = player.Show();
            Assert.Contains("TextBlock \"You scored 61/62\" at 50,40", results);
            // The start takes 2 frames and 62 answers take 124 more, so 126 frames at 60 a second
            // print as 2 seconds. 61/62 is 98.4%, shown as 98%.
            Assert.Contains("TextBlock \"It took you 2 seconds\" at 50,70", results);
            Assert.Contains("TextBlock \"98%\" at 50,100", results);
            Assert.Contains("TextBlock \"End Score 779\" at 50,130", results);

            player.Do("wait 300");
            results = player.Show();
            // After 300 frames the answered flags scroll past: the missed one with an X, and the
            // first right one with a YES 210 pixels further on.
            Assert.Contains("TextBlock \"" + missed + "\" at 510,380", results);
            Assert.Contains("Image content/buttons/X_small.png at 670,300", results);
            Assert.Contains("TextBlock \"" + right[0] + "\" at 720,380", results);
            Assert.Contains("Image content/buttons/YES_small.png at 880,300", results);
            Assert.DoesNotContain(results, line => line.EndsWith("(missing)"));
            player.Do("key Escape", "wait 1");
            Assert.Contains("Image content/buttons/play.png at 75,225", player.Show());
        }

        [Fact]
        public void ResultsOfARoundWithNoAnswerShowNoneAndRaiseNoError()
        {
            StringWriter console = new StringWriter();
            Console.SetError(console);
            Player player = new Player();
            player.ToMenu();
            player.Do("click 200 300", "wait 3610");
            string[] results = player.Show();
            Assert.Contains("TextBlock \"You scored 0/0\" at 50,40", results);
            Assert.Contains("TextBlock \"0%\" at 50,100", results);
            Assert.Contains("TextBlock \"End Score 0\" at 50,130", results);
            // HtmlWindow.Eval writes each script to standard error, so an empty capture means no
            // script ran. That includes the error report the next test expects.
            Assert.Equal("", console.ToString());
        }

        [Fact]
        public void AnExceptionThatEscapesACallbackReachesTheScriptConsoleAndTheFramesGoOn()
        {
            StringWriter console = new StringWriter();
            Console.SetError(console);
            Player player = new Player();
            Deployment.Current.Dispatcher.BeginInvoke(() => throw new InvalidOperationException("no such flag"));
            player.Do("wait 100");
            Assert.StartsWith("throw new Error(\"Unhandled Error in Silverlight 2 Application no such flag", console.ToString());
            // The screen matches the first test's after 100 frames. So the thrown exception was
            // marked handled, because Guard rethrows one that is not, and that would fail the
            // test.
            Assert.Equal(new[] { "Image content/logo.png at 200,200 opacity 0.5" }, player.Show());
        }

        [Fact]
        public void SubmittedNameReachesTheServerAndTheHighscoresRankItAmongTheOthers()
        {
            using (System.Diagnostics.Process server = Player.StartServer())
            {
                try
                {
                    using (HttpClient client = new HttpClient())
                    {
                        // Seeds two scores for game 3 and one for game 2. The table read back
                        // leaves out Eve, so it lists game 3.
                        foreach (string seed in new[] { "game=3&name=Carol&score=900", "game=3&name=Dave&score=5", "game=2&name=Eve&score=20" })
                        {
                            client.Send(new HttpRequestMessage(HttpMethod.Post, "http://127.0.0.1:" + Player.Port + "/games/silverlightgamesubmit89382.php?" + seed)).EnsureSuccessStatusCode();
                        }
                    }
                    Player player = new Player();
                    player.ToMenu();
                    player.Do("click 200 300", "wait 1");
                    player.Answer(true);
                    player.Do("wait 3600");

                    player.Do("click 300 215", "wait 1");
                    string[] refused = player.Show();
                    Assert.Contains("TextBlock \"Enter a name of 1 to 20 letters or digits\" at 50,240", refused);
                    Assert.DoesNotContain("TextBlock \"Sending your score\" at 50,240", refused);

                    // Clicking 100,215 gives the name box focus, so 'type' fills it in.
                    player.Do("click 100 215", "type Alice", "click 300 215", "wait 1");
                    string[] sending = player.Show();
                    Assert.Contains("TextBlock \"Sending your score\" at 50,240", sending);
                    Assert.DoesNotContain(sending, line => line.StartsWith("TextBox") || line.Contains("submit.png") || line.Contains("Enter a name"));
                    player.Until(screen => !screen.Contains("TextBlock \"Sending your score\" at 50,240"));
                    player.Do("key Escape", "wait 1", "click 600 300", "wait 1");
                    string[] table = player.Until(screen => !screen.Any(line => line.Contains("Loading")));
                    // The server returns a game's ten best, highest first, so Alice's 10 sits
                    // between Carol's 900 and Dave's 5, with rows 40 pixels apart.
                    Assert.Equal(new[] { "TextBlock \"Carol\" at 250,100", "TextBlock \"Alice\" at 250,140", "TextBlock \"Dave\" at 250,180" },
                        table.Where(line => line.Contains(" at 250,")));
                    Assert.Equal(new[] { "TextBlock \"900\" at 500,100", "TextBlock \"10\" at 500,140", "TextBlock \"5\" at 500,180" },
                        table.Where(line => line.Contains(" at 500,")));
                }
                finally
                {
                    server.Kill();
                }
            }
        }
    }
}
