/*
 * Runs a round-based flag quiz: six distinct flag indices are drawn, one of them is named as the
 * target, and the player picks its picture. A caller drives it by calling update each frame with
 * the mouse position and button state. checkClick turns a button release over one of six screen
 * boxes into flagClicked, which scores the answer and draws the next round through assignflags.
 * flagInfo, trueflag, usedflags and failedFlags carry state between these calls, and reset must
 * run before a new game so that they start empty. The game ends when every flag has been a target
 * or the clock reaches zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace WhichFlag
{
    public partial class Game : UserControl
    {
        public Clock clock = new Clock();
        private Flags flags = new Flags();
        /// <summary>
        /// Indices into flags.flags for the six on-screen slots, in order flag1 to flag6; -1 marks
        /// an empty slot because no random index can equal it.
        /// </summary>
        private int[] flagInfo = new int[6];
        /// <summary>
        /// Slot number 0 to 5 within flagInfo whose flag is the one named in countryName.
        /// </summary>
        private int trueflag = 0;
        /// <summary>
        /// Indices already used as targets; assignflags never picks a target that is listed here,
        /// so the entries stay distinct.
        /// </summary>
        public List<int> usedflags = new List<int>();
        /// <summary>
        /// Targets the player answered wrongly, a subset of usedflags in answer order.
        /// </summary>
        public List<int> failedFlags = new List<int>();

        private bool gameOver = false;
        /// <summary>
        /// True while the button was down on the previous update, so a click registers only on
        /// release.
        /// </summary>
        private bool click = false;
        public int score = 0;

        public Game()
        {
            InitializeComponent();
            GameCanvas.Children.Add(clock);
        }
        public void reset()
        {
            clock.reset();

            flag1.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("content/flags/flag.png", UriKind.Relative));
            flag2.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("content/flags/flag.png", UriKind.Relative));
            flag3.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("content/flags/flag.png", UriKind.Relative));
            flag4.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("content/flags/flag.png", UriKind.Relative));
            flag5.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("content/flags/flag.png", UriKind.Relative));
            flag6.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("content/flags/flag.png", UriKind.Relative));

            countryName.Text = "Loading";
            // Clearing to -1 matters because assignflags rejects any draw already in flagInfo,
            // including leftovers from the last game.
            for (int i = 0; i < 6; i++)
            {
                flagInfo[i] = -1;
            }
            trueflag = 0;
            usedflags.Clear();
            failedFlags.Clear();
            gameOver = false;
            assignflags();
            score = 0;
            click = false;
        }
        public void assignflags()
        {

            // Once every flag index has been a target, no unused target remains, so the game is
            // marked over instead of drawing a new round.
            if (usedflags.Count() < flags.flags.Count())
            {
                Random rndGen = new Random();
                bool cont = false;
                while (!cont)
                {
                    for (int i = 0; i < 6; i++)
                    {
                        bool set = false;
                   
                        // Redraws until x differs from every entry in flagInfo, including slots
                        // after i that still hold the previous round's picks, so no flag repeats
                        // within a round.
                        while (!set)
                        {
                        
                            int x = rndGen.Next(flags.flags.Count());
                            set = true;
                         
                            for (int j = 0; j < 6; j++)
                            {
                                if (flagInfo[j] == x) { set = false; }
                            }

                            if (set)
                            {
                                flagInfo[i] = x;
                            }
                        }
                    }

                    // The whole draw repeats if the chosen target was already asked; countryName
                    // is set on each pass, so it ends on the accepted target.
                    trueflag = rndGen.Next(6);

                    countryName.Text = flags.flags[flagInfo[trueflag]];

                    if (!usedflags.Contains(flagInfo[trueflag])) cont = true;
                }

                // Image files are found by flag name, so a flag named N loads content/flags/N.png.
                flag1.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("content/flags/" + flags.flags[flagInfo[0]] + ".png",UriKind.Relative));
                flag2.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("content/flags/" + flags.flags[flagInfo[1]] + ".png", UriKind.Relative));
                flag3.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("content/flags/" + flags.flags[flagInfo[2]] + ".png", UriKind.Relative));
                flag4.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("content/flags/" + flags.flags[flagInfo[3]] + ".png", UriKind.Relative));
                flag5.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("content/flags/" + flags.flags[flagInfo[4]] + ".png", UriKind.Relative));
                flag6.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("content/flags/" + flags.flags[flagInfo[5]] + ".png", UriKind.Relative));
            }
            else
            {
                gameOver = true;
            }
        }

        private void flagClicked(int flagClicked)
        {
            // The target counts as used whether the answer is right or wrong, which is what brings
            // the game to its end.
            usedflags.Add(flagInfo[trueflag]);
            if (trueflag == flagClicked)
            {
                score++;
            }
            else
            {
                failedFlags.Add(flagInfo[trueflag]);
            }
            assignflags();
        }

        /// <summary>
        /// Acts only on the update where the button goes from down to up. Boxes are 200 by 100,
        /// with columns starting at x 50, 300 and 550 and rows at y 200 and 350; a release at (400,
        /// 400) falls in the middle column of the second row, so slot 4 is chosen. Edges are
        /// inclusive and boxes do not overlap, so one release answers at most once. Always returns
        /// false.
        /// </summary>
        private bool checkClick(Point mousePoint, bool mouseDown)
        {
            if (mouseDown) click = true;

            if (click && !mouseDown)
            {
                if (mousePoint.X >= 50 && mousePoint.X <= 250 && mousePoint.Y >= 200 && mousePoint.Y <= 300)
                {
                    flagClicked(0);
                }
                if (mousePoint.X >= 300 && mousePoint.X <= 500 && mousePoint.Y >= 200 && mousePoint.Y <= 300)
                {
                    flagClicked(1);
                }
                if (mousePoint.X >= 550 && mousePoint.X <= 750 && mousePoint.Y >= 200 && mousePoint.Y <= 300)
                {
                   flagClicked(2);
                }
                if (mousePoint.X >= 50 && mousePoint.X <= 250 && mousePoint.Y >= 350 && mousePoint.Y <= 450)
                {
                    flagClicked(3);
                }
                if (mousePoint.X >= 300 && mousePoint.X <= 500 && mousePoint.Y >= 350 && mousePoint.Y <= 450)
                {
                    flagClicked(4);
                }
                if (mousePoint.X >= 550 && mousePoint.X <= 750 && mousePoint.Y >= 350 && mousePoint.Y <= 450)
                {
                    flagClicked(5);
                }
            }
            // Storing the current state means the next release check needs a fresh press.
            click = mouseDown;
            return false;
        }

        /// <summary>
        /// Returns 1 once the game is over, either through assignflags or the clock reaching zero,
        /// and 0 otherwise; the clock only advances while the game runs.
        /// </summary>
        public int update(Point mousePoint, bool mouseDown)
        {
            checkClick(mousePoint, mouseDown);
            if (gameOver || clock.timeleft==0){ gameOver = true; return 1;}
            else
            {
                clock.update(); return 0;
            }
        }

       
    }

      

}
