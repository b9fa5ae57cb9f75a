using System;
using Xunit;

namespace Casino.Tests
{
    /// <summary>Machines 52 to 58: each entered from the lobby, its main feature reached by a GM board and played out, then left.</summary>
    public class SlotMachines52To58Tests
    {
        /// <summary>SlotMachines35To43Tests.Feature in a start of its own against a server stand-in: the coins before and
        /// after the GM spin, the win shown and the bet.</summary>
        static long[] Play(int machine, string board, bool feature)
        {
            using (var server = new Server())
            {
                Func<string, long> coins = name => server.Accounts.Find(name).Coins;
                return (long[])Isolated.Run(typeof(SlotMachines35To43Tests), nameof(SlotMachines35To43Tests.Feature), machine, board, feature, coins);
            }
        }

        [Fact]
        public void Machine52AFullBoardOfOneSymbolWinsTheFullBoardPayOnTopOfItsLines()
        {
            var c = Play(52, "2,2,2,2,2,2,2,1,2,2,2,2,2,2,2", false);
            Assert.Equal(c[1] - c[0], c[2] - c[3]);
            Assert.True(c[2] >= 50 * c[3]);
        }
    
        [Fact]
        public void Machine52WildsAlongALineStartLittleMaryWhoseRoundsJoinTheSpinsWin()
        {
            var c = Play(52, "1,1,1,2,3,4,5,6,7,8,9,2,3,4,5", true);
            Assert.Equal(c[1] - c[0], c[2] - c[3]);
        }

        [Fact]
        public void Machine54PaysTheWaysOfASymbolOnItsFourRowBoard()
        {
            var c = Play(54, "4,4,4,4,4", false);
            Assert.Equal(c[1] - c[0], c[2] - c[3]);
            Assert.True(c[2] > 0);
        }

        [Fact]
        public void Machine54ThreeBonusSymbolsGiveFreeSpinsAfterAPickThatPlayOut()
        {
            var c = Play(54, "1,1,1,9,10", true);
            Assert.Equal(c[1] - c[0], c[2] - c[3]);
        }

        [Fact]
        public void Machine55PaysTheWaysOfASymbolOnFiveReels()
        {
            var c = Play(55, "2,2,2,2,2", false);
            Assert.Equal(c[1] - c[0], c[2] - c[3]);
            Assert.True(c[2] > 0);
        }
    
        [Fact]
        public void Machine55ThreeScattersSpinTheRouletteWheelWhoseMoneyJoinsTheSpinsWin()
        {
            var c = Play(55, "1,3,1,4,1", true);
            Assert.Equal(c[1] - c[0], c[2] - c[3]);
            Assert.True(c[2] >= 5 * c[3]);
        }

        [Fact]
        public void Machine58ThreeScattersSpinThePhoenixWheelForFreeSpinsThatPlayOut()
        {
            var c = Play(58, "14,3,14,4,14", true);
            Assert.Equal(c[1] - c[0], c[2] - c[3]);
        }
    }
}
