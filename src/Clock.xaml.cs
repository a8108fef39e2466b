/*
 * A 60-second countdown that is advanced by frames, not by wall-clock time. Each update call
 * counts one frame, and every 60th call removes a second and turns the hand 6 degrees, so the hand
 * makes one full turn by zero. The constructor places the control at Canvas position (690, 10).
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace WhichFlag
{
    public partial class Clock : UserControl
    {
        public int timeleft = 60;
        private int curLoop = 0;
        public Clock()
        {
            InitializeComponent();
            this.SetValue(Canvas.TopProperty, 10.0);
            this.SetValue(Canvas.LeftProperty, 690.0);
        }
        public void reset()
        {
            timeleft = 60;
            curLoop = 0;
            handRotate.Angle = 0;
        }
        public void update()
        {
            if (timeleft > 0)
            {
                curLoop++;
                // One second here means 60 update calls, so the real duration depends on how often
                // the caller's loop runs.
                if (curLoop >= 60)
                {
                    curLoop = 0;
                    timeleft--;
                    // The angle comes from elapsed seconds. With timeleft 45 it is 6 × 15 = 90
                    // degrees, and at zero it is 360.
                    handRotate.Angle = 6 * (60 - timeleft);
                }
            }
        }
    }
}
