/*
 * Shows the stats for a finished round and scrolls each played flag across the page, marked by
 * whether it was answered correctly. Page calls reset and then add_results, which fills in the
 * text and works out the end score. After that, update runs every frame. It starts the next flag
 * once the newest one has reached X 600, moves every flag and drops those past X -200. It returns
 * 1 when Escape is pressed. A valid name is sent through highscoredata, whose sending flag shows
 * or hides the sending text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Text.RegularExpressions;


namespace WhichFlag
{
    public partial class Results : UserControl
    {
        int score = 0;
        List<int> usedFlags = new List<int>();
        WhichFlag.highscores.highscoredata hsd = new WhichFlag.highscores.highscoredata();
        List<int> failedFlags = new List<int>();

        List<ResultsFlag> displayResults = new List<ResultsFlag>();
        Flags flags = new Flags();
        int curLoc = 0;
        public Results()
        {
            InitializeComponent();
        }

        public void add_results(short nScore, short pospoints, short seconds, List<int> nUsedFlags, List<int> nFailedFlags)
        {
            usedFlags = nUsedFlags;
            failedFlags = nFailedFlags;

            if (pospoints > 0)
            {
                // The percentage is 100 divided by the number of flags, times the number correct.
                // For example, 7 of 10 gives 10 × 7 = 70%.
                float viewpoints = 100.0f / pospoints;
                // This local variable hides the score field and holds only the percentage. The
                // field is assigned further down.
                double score = viewpoints * nScore;
                percentageResults.Text = Math.Round((decimal)score) + "%";

            }
            else
            {
                // With no flags played, the percentage is set to 0 directly, which avoids dividing
                // by zero.
                percentageResults.Text = "0%";

            }

            countResults.Text = "You scored " + nScore + "/" + pospoints;
            timeResults.Text = "It took you " + seconds + " seconds";

            // The end score is 10 per correct flag, minus 5 per wrong flag, plus 3 per second
            // left. For example, 7 of 10 in 45 seconds gives 70 − 15 + 45 = 100. The result can be
            // negative.
            score = (nScore * 10) - ((pospoints - nScore) * 5) + ((60 - seconds) * 3);
            scoreResults.Text = "End Score " + score;
            errorText.Visibility = Visibility.Collapsed;
            textboxName.Visibility = Visibility.Visible;
            submitHighscore.Visibility = Visibility.Visible;

            // Clearing the flag hides the sending text until a new submission starts.
            hsd.sending = false;
        }

        public void reset()
        {
            countResults.Text = "You scored 0/0";
            timeResults.Text = "It took you 0 seconds";
            percentageResults.Text = "0%";
            scoreResults.Text = "End Score 0";
            usedFlags = new List<int>();
            failedFlags = new List<int>();
            // Takes the previous round's flag controls off the page before the list is replaced.
            // Otherwise they would remain on the page.
            for (int i = 0; i < displayResults.Count(); i++)
            {
                resultsPage.Children.Remove(displayResults[i]);
            }
            displayResults = new List<WhichFlag.ResultsFlag>();
            curLoc = 0;
            score = 0;
        }
        public int update(Keyboard.KeyHandler keyHandler)
        {
            if (hsd.sending)
            {
                sendingtext.Opacity = 1.0;
            }
            else
            {
                sendingtext.Opacity = 0;
            }
            if (keyHandler.IsKeyPressed(Key.Escape))
            {
                return 1;
            }
            // With no flags there is nothing to scroll. Escape, checked above, still works.
            if (usedFlags.Count() == 0) return 0;
            WhichFlag.ResultsFlag rf = new WhichFlag.ResultsFlag();

            Boolean correct = true;
            // The first flag is added at once, and setup receives the start point (810, 300) and
            // the vector (-1, 0).
            if (displayResults.Count() == 0)
            {
                curLoc = 0;
                if (failedFlags.Contains(usedFlags[0])) correct = false;
                rf.setup(usedFlags[0], flags.flags[usedFlags[0]], correct, new Point(810, 300), new Point(-1, 0));
                displayResults.Add(rf);
                resultsPage.Children.Add(displayResults[displayResults.Count() - 1]);
            }
            else
            {
                // A new flag starts only after the newest one has reached X 600 or less, which
                // spaces the flags out. Adding stops once the newest flag's id equals the last
                // used id.
                if (displayResults[displayResults.Count() - 1].location.X <= 600 && displayResults[displayResults.Count() - 1].flagId != usedFlags[usedFlags.Count() - 1])
                {
                    curLoc++;
                    // A flag is marked incorrect when its id appears in failedFlags.
                    if (failedFlags.Contains(usedFlags[curLoc])) correct = false;
                    rf.setup(usedFlags[curLoc], flags.flags[usedFlags[curLoc]], correct, new Point(810, 300), new Point(-1, 0));
                    displayResults.Add(rf);
                    resultsPage.Children.Add(displayResults[displayResults.Count() - 1]);
                }
            }
            for (int i = 0; i < displayResults.Count(); i++)
            {
                displayResults[i].update();
                // Flags that have moved past X -200 are taken off both the page and the list.
                if (displayResults[i].location.X < -200)
                {
                    resultsPage.Children.Remove(displayResults[i]);
                    displayResults.Remove(displayResults[i]);
                }
            }
            return 0;
        }

        private void submitHighscore_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // A name must be 1 to 20 ASCII letters or digits. Anything else shows the error text
            // and sends nothing.
            Regex regex = new Regex(@"^[a-zA-Z0-9]{1,20}$");
            if (regex.IsMatch(textboxName.Text) && textboxName.Text.Length <= 20 && textboxName.Text.Length >= 1)
            {
                errorText.Visibility = Visibility.Collapsed;
                textboxName.Visibility = Visibility.Collapsed;
                submitHighscore.Visibility = Visibility.Collapsed;
                // The score is sent with game id 3. The input stays hidden until add_results shows
                // it again, which prevents a second submission for the same result.
                hsd.send_data(3, textboxName.Text, score);
            }
            else
            {
                errorText.Visibility = Visibility.Visible;
            }
        }
    }
}
