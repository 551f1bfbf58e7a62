using System;

namespace Example
{
    /// <summary>
    /// Builds the scene the arguments name, then runs the typed commands, one a line.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            var host = new Host(args.Length > 0 ? args[0] : "game", Console.Out);
            string line;
            while (!host.Ended && (line = Console.ReadLine()) != null)
            {
                host.Command(line);
            }
            host.End();
            return 0;
        }
    }
}
