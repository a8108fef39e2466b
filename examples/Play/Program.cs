// The page that hosts the plug-in: it hands WhichFlag.App to the plug-in, which reads the user's input from standard input.
using System;

namespace Play
{
    public class Program
    {
        public static void Main()
        {
            new Silverlight.Plugin(new WhichFlag.App(), Console.Out).Run(Console.In);
        }
    }
}
