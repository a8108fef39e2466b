/*
 * Tracks which keys are held down on one element: KeyDown adds a key once, KeyUp removes it, and
 * IsKeyPressed answers from that list, so code can poll keys at any time instead of handling
 * events.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace WhichFlag.Keyboard
{
    public class KeyHandler
    {
        private List<Key> pressedKeys = new List<Key>();
        public KeyHandler(UIElement element)
        {
            element.KeyDown += element_KeyDown;
            element.KeyUp += element_KeyUp;
        }
        public bool IsKeyPressed(Key key)
        {
            return pressedKeys.Contains(key);
        }
        private void element_KeyDown(object sender, KeyEventArgs e)
        {
            if (!pressedKeys.Contains(e.Key)) pressedKeys.Add(e.Key);
        }
        private void element_KeyUp(object sender, KeyEventArgs e)
        {
            pressedKeys.Remove(e.Key);
        }
    }
}
