using System;
using Xunit;

namespace Casino.Tests
{
    /// <summary>Machines 47 to 51: each entered from the lobby, its main feature reached by a GM board and played out, then left.</summary>
    public class SlotMachines47To51Tests
    {
        /// <summary>Runs SlotMachines35To43Tests.Feature in a start of its own against a server stand-in: the coins before and after the GM spin, the win shown, the bet.</summary>
        static long[] Play(int machine, string board)
        {
            using (var server = new Server())
            {
                Func<string, long> coins = name => server.Accounts.Find(name).Coins;
                return (long[])Isolated.Run(typeof(SlotMachines35To43Tests), nameof(SlotMachines35To43Tests.Feature), machine, board, true, coins);
            }
        }

        [Fact]
        public void Machine47ThreeBonusSymbolsOpenTheChoicePageWhosePickedFreeGamePlaysOut()
        {
            var coins = Play(47, "1,3,1,4,1");
            Assert.True(coins[1] > coins[0] - coins[3]);
        }

        [Fact]
        public void Machine48ThreeScattersOpenTheDragonsPageWhosePickedFreeGamePlaysOut()
        {
            var coins = Play(48, "1,1,1");
            Assert.True(coins[1] > coins[0] - coins[3]);
        }

        [Fact]
        public void Machine51ThreeBonusSymbolsOpenTheChoicePageWhosePickedFreeGamePlaysOut()
        {
            var coins = Play(51, "1,3,1,4,1");
            Assert.True(coins[1] > coins[0] - coins[3]);
        }
    }
}
