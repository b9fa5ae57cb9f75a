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

        #region Machine 49

        [Fact]
        public void Machine49SixSSStartTheHoldSpinThatPaysTheirValues()
        {
            using (var server = new Server())
            {
                Func<string, long> coins = name => server.Accounts.Find(name).Coins;
                var played = (long[])Isolated.Run(typeof(SlotMachines35To43Tests), nameof(SlotMachines35To43Tests.Feature), 49, "2,2,2,4,5,2,2,2,6,7,8,9,10,11,12", false, coins);
                // six held SS at least, worth fixed 1200 ~ 1211 (x1 to x250 the total bet) each, less the bet; the board pays no line
                Assert.InRange(played[1] - played[0], 6 * played[3] - played[3], 15 * 250 * played[3]);
            }
        }

        [Fact]
        public void Machine49ThreeBonusSymbolsGiveFreeSpinsWhoseSixSSHoldForAHoldSpinBeforeTheyPlayOut()
        {
            // the main board's 3 Bonus give free spins, the first free spin's board (the symbols beyond the main board) 6 SS
            var coins = Play(49, "1,4,1,5,1,6,7,8,9,10,11,12,13,4,5,2,2,2,4,5,2,2,2,6,7,8,9,10,11,12");
            Assert.True(coins[1] - coins[0] >= 6 * coins[3] - coins[3]);
        }

        #endregion
    }
}
