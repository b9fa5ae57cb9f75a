using System;
using Xunit;

namespace Casino.Tests
{
    /// <summary>Machines 17 to 25: each entered from the lobby, its main feature reached by a GM board and played out, then left.</summary>
    public class SlotMachines17To25Tests
    {
        /// <summary>Runs SlotMachines10To16Tests.Feature (enter, spin, GM board, feature to its end with the server's coins, leave) in a start of its own.</summary>
        static void Play(int machine, string board)
        {
            using (var server = new Server())
            {
                Func<string, long> coins = name => server.Accounts.Find(name).Coins;
                Isolated.Run(typeof(SlotMachines10To16Tests), nameof(SlotMachines10To16Tests.Feature), machine, board, coins);
            }
        }

        [Fact]
        public void Machine20ThreeScattersStartTheBirdHuntThatPlaysOutToItsBomb() =>
            Play(20, "1,5,1,6,1");
    }
}
