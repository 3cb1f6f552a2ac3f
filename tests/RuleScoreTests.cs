using Xunit;

namespace Octopede.Tests
{
    /// <summary>
    /// Scores are amounts of data: whole bytes, KB, MB or GB (1024 apart). The default high scores run from 40 MB down to 4 MB.
    /// </summary>
    public class RuleScoreTests
    {
        /// <summary>
        /// Units are 1024 apart and the value is cut to whole units (1536 bytes shows "1 KB"). GB
        /// is the largest unit, so 5120 GB.
        /// </summary>
        [Theory]
        [InlineData(1023f, "1023 bytes")]
        [InlineData(1024f, "1 KB")]
        [InlineData(1536f, "1 KB")]
        [InlineData(41943040f, "40 MB")]
        [InlineData(5497558138880f, "5120 GB")]
        public void Score_ShowsWholeUnitsOfData(float bytes, string shown)
        {
            Assert.Equal(shown, Score.ScoreValueAsBytes(bytes, false));
        }
    }
}
