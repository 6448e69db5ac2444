using System;

namespace Example
{
    /// <summary>
    /// The start: boots the game (scene 0) and reads one command a line from standard input,
    /// echoing each as "> command". Blank lines and lines starting with # are skipped.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            string prefs = Environment.GetEnvironmentVariable("PLAYERPREFS");
            Boot.Start(string.IsNullOrEmpty(prefs) ? "playerprefs.txt" : prefs);
            var commands = new Commands(Console.Out);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                Console.WriteLine("> " + line);
                if (!commands.Execute(line)) break;
            }
            Console.Out.Flush();
        }
    }
}
