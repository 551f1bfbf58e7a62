// The game's server stand-in: `dotnet run --project stubs/Server` serves until killed.
using System.Threading;

namespace Server
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            ServerHost.Start();
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
