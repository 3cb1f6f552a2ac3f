/*
 * Merges one played game's stats into a known saved set on the game thread, with the storage
 * device nulled, then restores the real stats and device. The asserts show three rules. Counters
 * such as game_number and game_totaltime add. Record values keep the larger one, so
 * game_longesttime takes 150 over 100 and octo_taillength keeps 10 over 7. The game's data is
 * ranked into the first ten entries, the high score table.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Storage;
using JalvaLin;
using Xunit;

namespace Octopede.Tests
{
    /// <summary>
    /// OctopedeSkeleton.MergeStats: a finished game's stats go into the saved ones, and its data joins the ten high scores.
    /// </summary>
    [Collection("Game")]
    public class RuleStatsTests
    {
        private const int MB = 1048576;
        private readonly GameFixture game;

        public RuleStatsTests(GameFixture game)
        {
            this.game = game;
        }

        [Fact]
        public void MergeStats_AddsCounters_KeepsRecords_AndRanksTheScoreBelowAnEqualOne()
        {
            // Stats and Loader.Device are static game state, so they are changed and read inside
            // game.Run.
            List<OctoStat> merged = game.Run(() =>
            {
                List<OctoStat> saved = OctopedeSkeleton.Stats;
                StorageDevice device = Loader.Device;
                try
                {
                    Loader.Device = null; // no file written
                    // A blank set gives the default high scores 40, 36, and so on down to 4 MB, so
                    // the ranking below is predictable.
                    OctopedeSkeleton.Stats = OctopedeSkeleton.CreateBlankStats();
                    Stat(OctopedeSkeleton.Stats, "game_number").Value = 2;
                    Stat(OctopedeSkeleton.Stats, "game_totaltime").Value = 100;
                    Stat(OctopedeSkeleton.Stats, "game_longesttime").Value = 100;
                    Stat(OctopedeSkeleton.Stats, "octo_taillength").Value = 10;

                    List<OctoStat> played = OctopedeSkeleton.CreateBlankStats();
                    Stat(played, "game_number").Value = 1;
                    Stat(played, "game_totaltime").Value = 150;
                    Stat(played, "game_longesttime").Value = 150; // as GameOver sets it
                    Stat(played, "octo_taillength").Value = 7;
                    Stat(played, "octo_data").Value = 20 * MB; // as much as the 6th score

                    OctopedeSkeleton.MergeStats(played, "Tester");
                    return OctopedeSkeleton.Stats;
                }
                finally
                {
                    OctopedeSkeleton.Stats = saved;
                    Loader.Device = device;
                }
            });

            Assert.Equal(3, Stat(merged, "game_number").Value);
            Assert.Equal(250, Stat(merged, "game_totaltime").Value);
            Assert.Equal(150, Stat(merged, "game_longesttime").Value);
            Assert.Equal(10, Stat(merged, "octo_taillength").Value);
            Assert.Equal(20 * MB, Stat(merged, "octo_data").Value);

            // The list length is unchanged, so the inserted score pushes the lowest default, 4 MB,
            // off the table.
            Assert.Equal(OctopedeSkeleton.CreateBlankStats().Count, merged.Count);
            // Tester lands seventh, after the existing 20 MB entry, so an equal score ranks below
            // the one already there.
            Assert.Equal(
                new[] { "1. Robin", "2. Sam", "3. Jo", "4. Kim", "5. Robin", "6. Sam", "7. Tester", "8. Jo", "9. Kim", "10. Robin" },
                merged.Take(10).Select(s => s.Name));
            Assert.Equal(new[] { 40, 36, 32, 28, 24, 20, 20, 16, 12, 8 }, merged.Take(10).Select(s => s.Value / MB));
            // References stay score_0 to score_9 in rank order, so a reference names a place in
            // the table, not an entry.
            Assert.Equal(Enumerable.Range(0, 10).Select(i => "score_" + i), merged.Take(10).Select(s => s.Reference));
        }

        /// <summary>
        /// Single throws when a reference is missing or repeated.
        /// </summary>
        private static OctoStat Stat(List<OctoStat> stats, string reference)
        {
            return stats.Single(s => s.Reference == reference);
        }
    }
}
