/*
 * Turns polled mouse state into button clicks. A release counts as a click when the button was
 * down on the previous call and is up now. A release inside the left rectangle returns 1 and one
 * inside the right rectangle returns 2; everything else returns 0.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace WhichFlag
{
    public partial class StartMenu : UserControl
    {
        /// <summary>
        /// Button state from the previous update call, needed to detect the moment of release.
        /// </summary>
        Boolean pMouseDown = false;
        public StartMenu()
        {
            InitializeComponent();
        }
        public void reset()
        {
            pMouseDown = false;
        }
        public int update(Point mousePoint, Boolean mouseDown)
        {
            if (pMouseDown && !mouseDown)
            {
                // Left area: x 75–375 and y 225–425. Right area: x 450–750 with the same y range.
                // A release outside both areas returns 0.
                if (mousePoint.X >= 75 && mousePoint.X <= 375 && mousePoint.Y >= 225 && mousePoint.Y <= 425)
                {
                    pMouseDown = mouseDown;
                    return 1;
                }
                else if (mousePoint.X >= 450 && mousePoint.X <= 750 && mousePoint.Y >= 225 && mousePoint.Y <= 425)
                {
                    pMouseDown = mouseDown;
                    return 2;
                }
            }
            pMouseDown = mouseDown;
            return 0;
        }
    }
}
