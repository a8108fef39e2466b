/*
 * Shows a ten-row high score table filled from a highscoredata object. reset starts a fetch
 * through get_highscores and blanks all twenty text fields. Each later update call either shows
 * the loading text while gettingHighscores is true, or hides it and copies the ten names and
 * scores into the table. update returns 1 when Escape is pressed and 0 otherwise, leaving the
 * caller to act on that.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using WhichFlag.Keyboard;
using WhichFlag.highscores;

namespace WhichFlag
{
    public partial class highscoresD : UserControl
    {
        private highscoredata levelBased = new highscoredata();
        public highscoresD()
        {
            InitializeComponent();

        }
        public void reset()
        {
            // The fetch starts here, so the table only fills once update sees gettingHighscores
            // false.
            levelBased.get_highscores(3);
            levelScoresName1.Text = "";
            levelScoresName2.Text = "";
            levelScoresName3.Text = "";
            levelScoresName4.Text = "";
            levelScoresName5.Text = "";
            levelScoresName6.Text = "";
            levelScoresName7.Text = "";
            levelScoresName8.Text = "";
            levelScoresName9.Text = "";
            levelScoresName10.Text = "";
            levelScoresScore1.Text = "";
            levelScoresScore2.Text = "";
            levelScoresScore3.Text = "";
            levelScoresScore4.Text = "";
            levelScoresScore5.Text = "";
            levelScoresScore6.Text = "";
            levelScoresScore7.Text = "";
            levelScoresScore8.Text = "";
            levelScoresScore9.Text = "";
            levelScoresScore10.Text = "";
        }


        public short update(KeyHandler keyHandler)
        {
            // Escape is checked first, so on that call it returns 1 before the table is touched.
            if (keyHandler.IsKeyPressed(Key.Escape))
            {
                return 1;
            }
            if (levelBased.gettingHighscores)
            {
                levelLoadingText.Opacity = 1;
            }
            else
            {
                levelLoadingText.Opacity = 0;
                // Runs on every call once loading ends, rewriting all twenty fields each time;
                // Names and Score must each hold at least ten entries, and Score entries go
                // straight into Text.
                levelScoresName1.Text = levelBased.Names[0];
                levelScoresName2.Text = levelBased.Names[1];
                levelScoresName3.Text = levelBased.Names[2];
                levelScoresName4.Text = levelBased.Names[3];
                levelScoresName5.Text = levelBased.Names[4];
                levelScoresName6.Text = levelBased.Names[5];
                levelScoresName7.Text = levelBased.Names[6];
                levelScoresName8.Text = levelBased.Names[7];
                levelScoresName9.Text = levelBased.Names[8];
                levelScoresName10.Text = levelBased.Names[9];

                levelScoresScore1.Text = levelBased.Score[0];
                levelScoresScore2.Text = levelBased.Score[1];
                levelScoresScore3.Text = levelBased.Score[2];
                levelScoresScore4.Text = levelBased.Score[3];
                levelScoresScore5.Text = levelBased.Score[4];
                levelScoresScore6.Text = levelBased.Score[5];
                levelScoresScore7.Text = levelBased.Score[6];
                levelScoresScore8.Text = levelBased.Score[7];
                levelScoresScore9.Text = levelBased.Score[8];
                levelScoresScore10.Text = levelBased.Score[9];
            }

            return 0;
        }
    }

}
