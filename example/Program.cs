using System;

namespace Example
{
    /// <summary>
    /// Starts the game and reads commands from standard input, one a line, until it ends.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            Game.Boot();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (line.Trim().Length > 0)
                {
                    Console.WriteLine("> " + line.Trim());
                    Console.Write(Game.Command(line));
                }
            }
        }
    }
}
