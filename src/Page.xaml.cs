/*
 * Switches between five screens: intro, menu, game, results and high scores. Each rendered frame,
 * GameLoop calls the current screen's update method, and the returned value decides whether to
 * move on. updatePosition takes the old screen out of gameCanvas and adds the new one. Mouse
 * position and button state are only stored by the event handlers; the menu and game read them
 * each frame. Results and high scores read keys through a shared KeyHandler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace WhichFlag
{
    public partial class Page : UserControl
    {
        /// <summary>
        /// Screen index: 0 is start, 1 is startMenu, 2 is game, 3 is results and 4 is hsd. Both
        /// switches below rely on this mapping.
        /// </summary>
        int currentPosition = 0;
        Start start = new Start();
        StartMenu startMenu = new StartMenu();
        Game game = new Game();
        Results results = new Results();
        highscoresD hsd = new highscoresD();
        
        //Mouse
        Point mousePoint;
        Boolean mouseDown = false;

        Keyboard.KeyHandler keyHandler;
        public Page()
        {
            InitializeComponent();

            // Opens on the intro screen with its fades reset.
            updatePosition(0, true);

            // Rendering fires once per drawn frame, and this one handler drives all timing,
            // including the frame-counted Clock.
            CompositionTarget.Rendering += GameLoop;
            MouseMove += Page_MouseMove;

            keyHandler = new Keyboard.KeyHandler(this);
        }

        /// <summary>
        /// The old screen, chosen by currentPosition, is removed before the new one is added. reset
        /// decides whether the new screen is cleared first, and every current caller passes true.
        /// </summary>
        private void updatePosition(int newPosition, Boolean reset)
        {
            switch (currentPosition)
            {
                case 0:
                    gameCanvas.Children.Remove(start);
                    break;
                case 1:
                    gameCanvas.Children.Remove(startMenu);
                    break;
                case 2:
                    gameCanvas.Children.Remove(game);
                    break;
                case 3:
                    gameCanvas.Children.Remove(results);
                    break;
                case 4:
                    gameCanvas.Children.Remove(hsd);
                    break;
            }
            switch (newPosition)
            {
                case 0:
                    if (reset) start.reset();
                    gameCanvas.Children.Add(start);
                    break;
                case 1:
                    gameCanvas.Children.Add(startMenu);
                    break;
                case 2:
                    if (reset) game.reset();
                    gameCanvas.Children.Add(game);
                    break;
                case 3:
                    if (reset) results.reset();
                    // Reads the game's state right after the round ends. The game is only reset on
                    // entering screen 2, so this state is still intact here. Seconds are 60 minus
                    // the time left: with timeleft 15, that gives 45.
                    results.add_results((short)game.score, (short)game.usedflags.Count(), (short)(60 - game.clock.timeleft), game.usedflags,game.failedFlags);
                    gameCanvas.Children.Add(results);
                    break;
                case 4:
                    if(reset) hsd.reset();
                    gameCanvas.Children.Add(hsd);
                    break;
            }
            // Updated last, so the first switch above removes the screen that was actually
            // showing.
            currentPosition = newPosition;
        }
        private void GameLoop(object sender, EventArgs e)
        {
            switch (currentPosition)
            {
                case 0:
                    if (start.update())
                        updatePosition(1, true);
                    break;
                case 1:
                    // The menu returns 1 to start a game and 2 to open high scores. Any other
                    // value keeps the menu showing.
                    switch(startMenu.update(mousePoint,mouseDown))
                    {
                        case 1:
                            updatePosition(2, true);
                            break;
                        case 2:
                            updatePosition(4, true);
                            break;
                    }
                    break;
                case 2:
                    // The game returning 1 ends the round and shows its results.
                    switch (game.update(mousePoint, mouseDown))
                    {
                        case 1:
                            updatePosition(3, true);
                            break;
                    }
                    break;
                case 3:
                    if (results.update(keyHandler) == 1)
                    {
                        updatePosition(1, true);
                    }
                    break;
                case 4:
                    if(hsd.update(keyHandler) == 1)
                        updatePosition(1, true);
                    break;
            }
        }
        private void Page_MouseMove(object sender, MouseEventArgs e)
        {
            // GetPosition(null) gives coordinates relative to the root. StartMenu compares these
            // against fixed rectangles.
            mousePoint = e.GetPosition(null);
        }

        private void gameCanvas_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The menu sees a click only when this flag goes from true to false between two
            // frames, so both handlers are needed.
            mouseDown = true;
        }

        private void gameCanvas_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            mouseDown = false;
        }
    }
}
