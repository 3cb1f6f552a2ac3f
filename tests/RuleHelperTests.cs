using JalvaLin;
using Xunit;

namespace Octopede.Tests
{
    /// <summary>
    /// Helper.SecondsToTime (the game over page and the statistics show play time with it) and Helper.Wrap (the firewall patterns).
    /// </summary>
    public class RuleHelperTests
    {
        /// <summary>
        /// Seconds are always two digits, and minutes only after an hour: 3725 = 1 h 2 min 5 s
        /// gives "1:02:05".
        /// </summary>
        [Theory]
        [InlineData(5, "0:05")]
        [InlineData(65, "1:05")]
        [InlineData(3600, "1:00:00")]
        [InlineData(3725, "1:02:05")]
        public void SecondsToTime_ShowsMinutesAndSeconds_WithHoursWhenThereAreAny(int seconds, string shown)
        {
            Assert.Equal(shown, Helper.SecondsToTime(seconds));
        }

        /// <summary>
        /// Negative values come back from the top (-3+8 = 5), and a whole number of cycles gives 0.
        /// </summary>
        [Theory]
        [InlineData(13, 8, 5)]
        [InlineData(-3, 8, 5)]
        [InlineData(4, 8, 4)]
        [InlineData(16, 8, 0)]
        public void Wrap_BringsAValueIntoTheRange_KeepingItsPlaceInTheCycle(int value, int range, int wrapped)
        {
            Assert.Equal(wrapped, Helper.Wrap(value, range));
        }
    }
}
