/*
 * Plays the intro as a chain of opacity fades, one step per update call. The logo fades in, then
 * fades out while the presents text fades in. The presents text then fades out while the title
 * fades in, and finally the title fades out. Each step is 0.005, so a fade from 0 to 1 takes 200
 * calls. update returns true only at stage 5, and reset sets everything back to stage 1 with all
 * images hidden.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace WhichFlag
{
    public partial class Start : UserControl
    {
        /// <summary>
        /// The current fade stage, from 1 to 5. Stage 5 means the intro has finished.
        /// </summary>
        int currentPosition = 1;
        int finalTimer = 0;
        public Start()
        {
            InitializeComponent();
        }
        public void reset()
        {
            currentPosition = 1;
            finalTimer = 0;
            logo.Opacity = 0;
            presents.Opacity = 0;
            whichflagImg.Opacity = 0;
        }
        public Boolean update()
        {
            switch (currentPosition)
            {
                case 1:
                    // Values are clamped at the ends so that small floating-point rounding can't
                    // carry an opacity past 0 or 1.
                    logo.Opacity += 0.005;
                    if (logo.Opacity >= 1)
                    {
                        logo.Opacity = 1;
                        currentPosition = 2;
                    }
                    break;
                case 2:
                    logo.Opacity -= 0.005;
                    presents.Opacity += 0.005;
                    // The two fades in this stage move in lockstep, but the stage ends when
                    // presents reaches 1, not when the logo reaches 0.
                    if (logo.Opacity <= 0)
                    {
                        logo.Opacity = 0;
                    }
                    if (presents.Opacity >= 1)
                    {
                        presents.Opacity = 1;
                        currentPosition = 3;
                    }
                    break;
                case 3:
                    presents.Opacity -= 0.005;
                    whichflagImg.Opacity += 0.005;
                    if (presents.Opacity <= 0)
                    {
                        presents.Opacity = 0;
                    }
                    if (whichflagImg.Opacity >= 1)
                    {
                        whichflagImg.Opacity = 1;
                        currentPosition = 4;
                    }
                    break;
                case 4:
                    whichflagImg.Opacity -= 0.005;
                    if (whichflagImg.Opacity <= 0)
                    {
                        whichflagImg.Opacity = 0;
                        currentPosition = 5;
                    }

                    break;
                case 5:
                    // Keeps returning true on every later call until reset.
                    return true;
            }
            return false;
        }
    }
}
