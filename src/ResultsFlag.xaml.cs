/*
 * Displays one flag with its name and a YES or X image chosen by correct, and moves it across a
 * Canvas. setup loads the images and places the control; each update call adds speed to location
 * and writes the new Canvas.Left and Canvas.Top.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace WhichFlag
{
    public partial class ResultsFlag : UserControl
    {
        public Point location = new Point(0,0);
        /// <summary>
        /// Distance moved on each update call, in x and y.
        /// </summary>
        public Point speed = new Point(0, 0);
        public int flagId = 0;
        public ResultsFlag()
        {
            InitializeComponent();
        }
        public void setup(int nFlagId, string FlagName, bool correct, Point nLocation, Point nSpeed)
        {
            flagId = nFlagId;
            flag.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("content/flags/" + FlagName + ".png", UriKind.Relative));
            name.Text = FlagName;
            location = nLocation;
            speed = nSpeed;

            if (correct)
            {
                result.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("content/buttons/YES_small.png", UriKind.Relative));
            }
            else
            {
                result.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("content/buttons/X_small.png", UriKind.Relative));
            }

            // These attached positions only take effect when the control's parent is a Canvas.
            this.SetValue(Canvas.TopProperty, location.Y);
            this.SetValue(Canvas.LeftProperty, location.X);
        }
        public void update()
        {
            location.X += speed.X;
            location.Y += speed.Y;

            this.SetValue(Canvas.TopProperty, location.Y);
            this.SetValue(Canvas.LeftProperty, location.X);
        }
    }
}
