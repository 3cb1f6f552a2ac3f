/*
 * Drives the game through the shared GameFixture. Each test first reaches a known point with
 * MainMenu or NewGame. It then acts either by real key presses sent to the window or by calling
 * the game's own methods on the engine's thread through game.Run. Results are read back from
 * public members, from private fields read by reflection, from the console lines, or from the
 * files written under the test data folder. All tests share one engine, so each one resets through
 * the fixture, and Dispose brings the engine back to the menu. Tests that change settings the
 * fixture doesn't reset put them back in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using JalvaLin;
using JalvaLin.DebugCommands;
using JalvaLin.Menu;
using JalvaLin.States;
using Octopede.Menu;
using Xunit;

namespace Octopede.Tests
{
    /// <summary>
    /// One test per thing the game does as a player plays it (the start is in StartTests), each run through the real engine.
    /// </summary>
    [Collection("Game")]
    public class PlayTests : IDisposable
    {
        /// <summary>
        /// The one fixture xUnit hands every class in the "Game" collection; all tests here share
        /// its engine, its thread and its data folder.
        /// </summary>
        private readonly GameFixture game;

        public PlayTests(GameFixture game)
        {
            // Kept for the whole test; every call on it blocks until the engine's thread has done
            // the work or the engine has stopped.
            this.game = game;
        }

        /// <summary>Each test leaves the engine at the main menu.</summary>
        public void Dispose()
        {
            // xUnit calls this after each test, passed or failed. MainMenu closes the console,
            // answers a pending name prompt, leaves a running game and closes sub-pages, so the
            // next test starts from the menu. It throws if the engine has stopped.
            game.MainMenu();
        }

        private MenuPage TopPage(MenuPage page)
        {
            // The sub-page stack is changed by the engine's Update, so it is read inside Run; null
            // means the page itself is showing with nothing opened on it.
            return game.Run(() => GameFixture.SubPages(page).Count == 0 ? null : GameFixture.SubPages(page).Peek());
        }

        private static List<Projectile> Projectiles(OctopedeGame g)
        {
            // Returns the game's own list, not a copy made here, so counts taken before and after
            // a call show how many projectiles that call added.
            return GameFixture.Get<List<Projectile>>(g, "list_Projectiles");
        }

        private static List<Explosion> Explosions(OctopedeGame g)
        {
            // Read the same way as Projectiles; Use and Eat subtract a count taken just before the
            // call to get the explosions that call made.
            return GameFixture.Get<List<Explosion>>(g, "list_Explosions");
        }

        [Fact]
        public void MenuMovesOpensAndClosesSubPages_ByKeys()
        {
            MainPage main = game.MainMenu();
            // MainMenu sets the selection to the first item, so one Down reaches the second item,
            // which Return opens as the instructions page.
            game.Key("Down");
            game.Key("Return");
            Assert.IsType<InstructionsPage>(TopPage(main));
            game.Key("Escape");
            Assert.Null(TopPage(main));
            // Closing the page leaves the selection where it was, so one more Down lands on the
            // third item, which opens the scores page.
            game.Key("Down");
            game.Key("Return");
            Assert.IsType<ScoresPage>(TopPage(main));
            game.Key("Up"); // from the first item round to the last, Back
            game.Key("Return");
            Assert.Null(TopPage(main));
        }

        [Fact]
        public void OptionsAreSavedAndReadBack_ByKeys()
        {
            MainPage main = game.MainMenu();
            // Known starting values make the key results exact: volume 1 shows as 10, so one Left
            // gives 0.9, and Return on the tutorial item turns it from true to false.
            game.Run(() => { Settings.MusicVolume = 1f; Settings.ShowTutorial = true; });
            try
            {
                game.Key("Down");
                game.Key("Down");
                game.Key("Down");
                game.Key("Return");
                Assert.IsType<OptionsPage>(TopPage(main));
                game.Key("Left"); // music volume 10 -> 9
                game.Key("Down");
                game.Key("Down");
                game.Key("Return"); // show tutorial off
                game.Key("Escape"); // leaving the page saves
                Assert.Null(TopPage(main));

                // Save writes through StorageContainer into the Octopede folder under the
                // fixture's data home, which DataFile points to.
                string xml = File.ReadAllText(GameFixture.DataFile("Settings.xml"));
                Assert.Contains("<MusicVolume>0.9</MusicVolume>", xml);
                Assert.Contains("<ShowTutorial>false</ShowTutorial>", xml);
                // The in-memory values are changed first, so the asserts that follow can only pass
                // if Load really reads them back from the file.
                game.Run(() => { Settings.MusicVolume = 0f; Settings.ShowTutorial = true; Settings.Load(); });
                Assert.Equal(0.9f, game.Run(() => Settings.MusicVolume));
                Assert.False(game.Run(() => Settings.ShowTutorial));
            }
            finally
            {
                // Puts the volume back and saves, so later tests and the file see 1. ShowTutorial
                // needs no restore, since NewGame sets it itself.
                game.Run(() => { Settings.MusicVolume = 1f; Settings.Save(); });
            }
        }

        [Fact]
        public void StatsAreCreatedBlankAndShownByCategory_ByExecute()
        {
            MainPage main = game.MainMenu();
            // With the file gone, LoadStats has no stats to read; the test expects it to create
            // the blank set and write it, and then reads that file with XmlSerializer.
            File.Delete(GameFixture.DataFile("OctoStats.xml"));
            game.Run(() => Engine.GameSkeleton.LoadStats());

            List<OctoStat> saved;
            using (FileStream file = File.OpenRead(GameFixture.DataFile("OctoStats.xml")))
                saved = (List<OctoStat>)new XmlSerializer(typeof(List<OctoStat>)).Deserialize(file);
            List<OctoStat> scores = saved.Where(s => s.Category == "High Scores").ToList();
            // The expected scores fall by 4194304 from 41943040: the first is 41943040, the tenth
            // 41943040 − 9 × 4194304 = 4194304.
            Assert.Equal(Enumerable.Range(0, 10).Select(i => 41943040 - i * 4194304), scores.Select(s => s.Value));
            Assert.Equal("1. Robin", scores[0].Name);
            Assert.All(saved.Except(scores), s => Assert.Equal(0, s.Value));

            // Executes the third item directly, without keys, to open the statistics page.
            game.Run(() => GameFixture.Items(main)[2].Execute(GameFixture.Time)); // Statistics
            MenuPage page = TopPage(main);
            Assert.IsType<ScoresPage>(page);
            List<MenuItem> items = game.Run(() => GameFixture.Items(page));
            Assert.Equal(new[] { "High Scores", "Octopede", "Abilities", "Powers", "Enemy Kills", "Back" }, items.Select(i => i.Text));
            // The page's best values are shown as text: the top score of 41943040 bytes reads "40
            // MB".
            Assert.Equal("40 MB", GameFixture.Get<List<string>>(items[0], "s_BestVals")[0]);
            game.Run(() => items[5].Execute(GameFixture.Time));
            Assert.Null(TopPage(main));
        }

        [Fact]
        public void GameLoadsAndRunsWithFoodOnTheBoard_ByFastLoad()
        {
            OctopedeGame g = game.NewGame();
            Assert.IsType<GameState>(game.Run(() => Engine.Instance.ActiveState));
            Assert.Contains(game.ConsoleLines(), l => l.StartsWith("Load complete"));
            // Counts only those enemies that are pickups also held in Foods, so any other pickup
            // on the board doesn't count as food.
            Assert.Equal(3, game.Run(() => g.Enemies.Count(e => e is E_Pickup && E_Pickup.Foods.Contains((E_Pickup)e))));
            int y = game.Run(() => g.Player.Pawn.YCoord);
            game.Frames(30);
            // The player starts heading down, so after 30 frames the Y coordinate must have grown.
            Assert.True(game.Run(() => g.Player.Pawn.YCoord) > y, "the player moves down");
        }

        [Fact]
        public void EatingFoodGrowsTailScoreBonusAndWave_ByHeadOnFood()
        {
            OctopedeGame g = game.NewGame();
            // Starts each count from zero: no tail, and food kept away from the head.
            game.ParkFood();
            for (int n = 1; n <= 2; n++)
            {
                // Puts the first food under the head; the 20 frames that follow give the game a
                // step in which the head meets it.
                game.Run(() => E_Pickup.Foods[0].Pawn.SetPosition(g.Player.Pawn.XCoord, g.Player.Pawn.YCoord));
                game.Frames(20);
                // tail, wave, food eaten, food on the board (one new for the one eaten)
                Assert.Equal((n, n, n, 3), game.Run(() => (g.Player.TailLength, g.Wave, g.GetStat("octo_food").Value, E_Pickup.Foods.Count)));
            }
            Assert.Equal(16, game.Run(() => g.CalculateScoreMultiplier())); // 2 tail pieces x 8
            Assert.Equal(64f + 128f, game.Run(() => g.CurrentScore)); // 8 bytes x bonus 8, then x bonus 16
        }

        [Fact]
        public void AbilitiesSpendAmmoOrTailAndFire_ByTryAbilityAndKeyR()
        {
            OctopedeGame g = game.NewGame();
            game.ParkFood();
            Pede p = game.Run(() => g.Player);
            // ParkFood left the tail empty, so twenty AteFood calls give exactly 20 tail pieces,
            // enough for every ability below.
            game.Run(() => { for (int i = 0; i < 20; i++) p.AteFood(); });

            // A real key press through the window, unlike the direct TryAbility calls below: 8 of
            // the 20 pieces go into the cache, leaving 12.
            game.Key("r"); // cache: 8 tail pieces into the cache
            Assert.Equal((8, 12, 1), game.Run(() => (p.CacheLength, p.TailLength, g.GetStat("octo_cache").Value)));

            // tail, that ability's ammo, the kinds of the new projectiles and the count of new explosions, right after a use
            (int, int, string, int) Use(AbilityType a)
            {
                game.Frames(10); // one step between uses
                return game.Run(() =>
                {
                    // Counts are taken inside the same Run as TryAbility, so no frame can add or
                    // remove projectiles in between.
                    int shots = Projectiles(g).Count, blasts = Explosions(g).Count;
                    p.TryAbility(GameFixture.Time, a);
                    return (p.TailLength, p.AbilityAmmo[a], string.Join(",", Projectiles(g).Skip(shots).Select(s => s.Type)),
                        Explosions(g).Count - blasts);
                });
            }

            Assert.Equal((11, 1, "Bullet", 0), Use(AbilityType.Gun)); // no ammo: a tail piece buys 5 (halved in the trial), one fired
            Assert.Equal((11, 0, "Bullet", 0), Use(AbilityType.Gun)); // ammo spent
            Assert.Equal((10, 0, "Trap", 0), Use(AbilityType.Trap));
            // Quickstep takes a tail piece and makes one explosion but fires no projectile.
            Assert.Equal((9, 0, "", 1), Use(AbilityType.Quickstep));
            Assert.Equal((9, 0, "", 0), Use(AbilityType.Power)); // no power: nothing, and no tail spent
            game.Run(() => p.AddAmmo(PickupType.Missile));
            Assert.Equal((9, 0, "Penetration,Penetration,Penetration", 0), Use(AbilityType.Power));
            // The single Power use is expected to leave the player with no power.
            Assert.Equal(PowerType.None, game.Run(() => p.Power));
        }

        [Fact]
        public void EachPickupKindTakesEffect_ByHeadCollision()
        {
            OctopedeGame g = game.NewGame();
            game.ParkFood();
            Pede p = game.Run(() => g.Player);

            // a pickup of that kind under the head, checked as each frame does; answers (tail, gun, quickstep, trap, power ammo,
            // power, new explosions)
            (int, int, int, int, int, PowerType, int) Eat(PickupType kind)
            {
                return game.Run(() =>
                {
                    // The pickup is built at the head's cell. Its Type is then overwritten by
                    // reflection, so whatever kind the constructor chose doesn't matter.
                    // CheckHeadCollision is called at once instead of waiting for a frame.
                    E_Pickup e = new E_Pickup(p.Pawn.XCoord, p.Pawn.YCoord, false);
                    GameFixture.Set(e, "Type", kind);
                    g.Enemies.Add(e);
                    int blasts = Explosions(g).Count;
                    e.CheckHeadCollision();
                    return (p.TailLength, p.AbilityAmmo[AbilityType.Gun], p.AbilityAmmo[AbilityType.Quickstep],
                        p.AbilityAmmo[AbilityType.Trap], p.AbilityAmmo[AbilityType.Power], p.Power, Explosions(g).Count - blasts);
                });
            }

            Assert.Equal((0, 5, 0, 0, 0, PowerType.None, 0), Eat(PickupType.Gun)); // trial: half of 10
            Assert.Equal((0, 5, 1, 0, 0, PowerType.None, 0), Eat(PickupType.Quickstep));
            Assert.Equal((0, 5, 1, 1, 0, PowerType.None, 0), Eat(PickupType.Trap));
            // Health gives three tail pieces; the other counts stay as they were.
            Assert.Equal((3, 5, 1, 1, 0, PowerType.None, 0), Eat(PickupType.Health));
            Assert.Equal((3, 5, 1, 1, 0, PowerType.None, 1), Eat(PickupType.Bomb));
            Assert.Equal((3, 5, 1, 1, 1, PowerType.Shredder, 0), Eat(PickupType.Shredder));
            // A second Shredder only raises the power ammo; the power stays Shredder.
            Assert.Equal((3, 5, 1, 1, 2, PowerType.Shredder, 0), Eat(PickupType.Shredder));
            // A different power replaces the Shredder, and its ammo starts again at 1.
            Assert.Equal((3, 5, 1, 1, 1, PowerType.Missile, 0), Eat(PickupType.Missile));
            Assert.Equal((3, 5, 1, 1, 1, PowerType.Nuke, 0), Eat(PickupType.Nuke));
            Assert.Equal((3, 5, 1, 1, 1, PowerType.Nuke, 1), Eat(PickupType.Glitch)); // teleported, with a blast
        }

        [Fact]
        public void EnemyKilledByTheGunCountsInItsStat_ByTryAbility()
        {
            OctopedeGame g = game.NewGame();
            game.ParkFood();
            E_Stalker stalker = game.Run(() =>
            {
                E_Stalker s = new E_Stalker(g.Player.Pawn.XCoord, g.Player.Pawn.YCoord + 4); // ahead of the player, who goes down
                g.Enemies.Add(s);
                // With gun ammo given first, TryAbility fires without spending any of the empty
                // tail.
                g.Player.AddAmmo(PickupType.Gun);
                g.Player.TryAbility(GameFixture.Time, AbilityType.Gun);
                return s;
            });
            // The bullet needs frames to reach the stalker four cells ahead, so the test waits for
            // its removal rather than checking at once.
            game.Until(() => !g.Enemies.Contains(stalker), 120);
            Assert.Equal((1, 1), game.Run(() => (g.GetStat("enemy_stalker").Value, g.GetStat("ability_killsgun").Value)));
            // The score is awaited separately, since it is only expected to rise some frames after
            // the kill.
            game.Until(() => g.CurrentScore > 0, 60);
        }

        [Fact]
        public void DamageCostsTailThenTheGameIsOver_ByEnemyBullets()
        {
            OctopedeGame g = game.NewGame();
            game.ParkFood();
            // Calls the game directly, so it is only used inside game.Run, on the engine's thread.
            void Shoot() => g.CreateProjectile(g.Player.Pawn.XCoord, g.Player.Pawn.YCoord, Direction.Top, ProjectileType.Bullet, false);

            // Four tail pieces and one bullet at the head, in the same frame; after two frames the
            // whole tail is expected gone while the game goes on.
            game.Run(() => { for (int i = 0; i < 4; i++) g.Player.AteFood(); Shoot(); });
            game.Frames(2);
            Assert.Equal(0, game.Run(() => g.Player.TailLength)); // 4 pieces lost, still playing
            Assert.False(game.Run(() => GameFixture.Get<bool>(g, "b_GameOver")));
            game.Frames(200); // 20 steps without harm
            // This hit finds no tail left, so the game is expected to end.
            game.Run(() => Shoot());
            game.Frames(2);
            Assert.True(game.Run(() => GameFixture.Get<bool>(g, "b_GameOver")));
            game.Until(() => Guide.IsVisible, 300); // the name is asked
        }

        [Fact]
        public void GameOverPageAndHighScoresMergedWithTheName_ByTypedName()
        {
            OctopedeGame g = game.NewGame();
            try
            {
                game.Run(() =>
                {
                    // Full mode, since the trial test shows that the trial keeps the stats file
                    // unmerged.
                    Guide.IsTrialMode = false;
                    // Blank stats make the table known: the ninth score is 8388608 and the tenth
                    // 4194304.
                    OctopedeSkeleton.Stats = OctopedeSkeleton.CreateBlankStats();
                    GameFixture.Set(g, "f_ScoreToAdd", 8389632f); // 8 MB and 1 KB still to count
                    // With the tail empty, one point of damage ends the game and brings up the
                    // name prompt.
                    g.Player.DoDamage(1);
                });
                game.Until(() => Guide.IsVisible, 300);
                // TypeLine sends the whole text to the prompt as window text input, so the space
                // between the two words survives.
                game.TypeLine("Tess Ter"); // a name of two words
                game.Until(() => !Guide.IsVisible, 60);
                game.Frames(3);

                List<OctoStat> stats = game.Run(() => OctopedeSkeleton.Stats);
                // 8389632 beats the blank ninth score of 8388608 by 1024, so it takes ninth place;
                // that score drops to tenth, renamed "10. Robin", and the old tenth falls off the
                // table.
                Assert.Equal(("9. Tess Ter", 8389632), (stats[8].Name, stats[8].Value));
                Assert.Equal(("10. Robin", 8388608), (stats[9].Name, stats[9].Value));
                Assert.Equal(1, stats.Single(s => s.Reference == "game_number").Value);
                Assert.Contains("9. Tess Ter", File.ReadAllText(GameFixture.DataFile("OctoStats.xml")));

                Assert.True(game.Run(() => g.GameEnded), "the game over page stays once the name is entered");
                MenuPage page = GameFixture.Get<MenuPage>(g, "mp_GameOver");
                List<MenuItem> items = game.Run(() => GameFixture.Items(page));
                Assert.Equal(new[] { "Play again", "High Scores", "Octopede", "Abilities", "Powers", "Enemy Kills", "Main Menu" },
                    items.Select(i => i.Text));
                // The score is shown in whole megabytes, so the extra kilobyte doesn't show.
                Assert.Contains("Your score:       8 MB", GameFixture.Get<string[]>(items[0], "s_Text"));
                Assert.Equal("You", GameFixture.Get<List<string>>(items[1], "s_ThisVals")[8]);
            }
            finally
            {
                // Trial mode goes back on even on failure, as every later test expects it.
                game.Run(() => Guide.IsTrialMode = true);
            }
        }

        [Fact]
        public void PauseResumeAndBackToTheMenu_ByKeys()
        {
            game.NewGame();
            game.Key("Escape");
            Assert.True(game.Run(() => GameState.Paused));
            float t = game.Run(() => OctoObject.TimeSinceStep);
            game.Frames(5);
            // While paused the step timer must not move across five frames.
            Assert.Equal(t, game.Run(() => OctoObject.TimeSinceStep));
            game.Key("Return"); // Resume
            Assert.False(game.Run(() => GameState.Paused));
            game.Key("Escape");
            game.Key("Left"); // Main Menu
            game.Key("Return");
            game.Until(() => Engine.Instance.ActiveState is MenuState, 10);
            // Leaving through the pause menu must unload the game.
            Assert.False(game.Run(() => GameState.Loaded));
        }

        [Fact]
        public void ConsoleRunsTargetsBadTargetsHelpHiddenWordsAndClear_ByKeys()
        {
            OctopedeGame g = game.NewGame();
            game.Key("F1");
            Assert.True(game.Run(() => Debug.ConsoleOn));

            // Type sends each key in lower case, yet the console records the command in capitals.
            game.Type("OCTO GUN\n");
            Assert.Equal(5, game.Run(() => g.Player.AbilityAmmo[AbilityType.Gun])); // half of 10 in the trial
            Assert.Equal("OCTO GUN", game.ConsoleLines()[0]);

            game.Type("OCTO BAD\n");
            // Newest first: the error line sits above the command that caused it.
            Assert.Equal(new[] { "Target BAD is not valid for the OCTO command", "OCTO BAD" }, game.ConsoleLines().Take(2));

            game.Type("HELP\n");
            List<string> help = game.ConsoleLines();
            Assert.Contains("OCTO - is used to access Octopede related commands", help);
            // HELLO answers when typed, but help doesn't list it.
            Assert.DoesNotContain(help, l => l.StartsWith("HELLO"));

            game.Type("HELLO\n");
            Assert.Equal(new[] { "HELLO", "Why are you trying to talk to a computer?" }, game.ConsoleLines().Take(2));

            // Two commands run, yet only one juggernaught may be on the board.
            game.Type("OCTO JUG\nOCTO JUG\n"); // one juggernaught at a time
            Assert.Equal(1, game.Run(() => g.Enemies.OfType<E_Juggernaught>().Count()));

            game.Type("CLEAR\n");
            // After CLEAR only the CLEAR command's own line is left.
            Assert.Equal(new[] { "CLEAR" }, game.ConsoleLines());
            game.Key("F1");
            Assert.False(game.Run(() => Debug.ConsoleOn));
        }

        [Fact]
        public void TrialRules_NoNukeHalfAmmoDemoTimeAndNoMerge()
        {
            OctopedeGame g = game.NewGame();
            Assert.True(game.Run(() => Guide.IsTrialMode));
            // The file as it stands before this game; it is compared again after the demo ends.
            string stats = File.ReadAllText(GameFixture.DataFile("OctoStats.xml"));

            int trial = game.Run(() => { g.Player.AddAmmo(PickupType.Gun); return g.Player.AbilityAmmo[AbilityType.Gun]; });
            int full = game.Run(() =>
            {
                Guide.IsTrialMode = false;
                g.Player.AddAmmo(PickupType.Gun);
                Guide.IsTrialMode = true;
                return g.Player.AbilityAmmo[AbilityType.Gun];
            });
            // The same pickup, once in trial and once in full mode: 5, then 5 + 10 = 15.
            Assert.Equal((5, 15), (trial, full)); // half of 10, then all of it
            List<PickupType> kinds = game.Run(() =>
            {
                // Wave 30 is set through its backing field; the test relies on every pickup kind
                // being possible from that wave on.
                GameFixture.Set(g, "<Wave>k__BackingField", 30); // every kind can come
                return Enumerable.Range(0, 100).Select(i =>
                {
                    E_Pickup e = new E_Pickup(0, 0, false);
                    // The Type is read after Destroy. Over 100 such pickups, Nuke must never
                    // appear in the trial, while Gun must appear at least once.
                    e.Destroy();
                    return GameFixture.Get<PickupType>(e, "Type");
                }).ToList();
            });
            Assert.DoesNotContain(PickupType.Nuke, kinds);
            Assert.Contains(PickupType.Gun, kinds);

            // 479990 ms is 10 ms short of 480000 ms, which is 8 minutes, so the demo runs out
            // within a frame or two.
            game.Run(() => GameFixture.Set(g, "f_DemoTime", 479990f)); // 8 minutes all but 10 ms
            game.Until(() => g.DemoExpired() && Guide.IsVisible, 300); // over, the name is asked
            game.TypeLine("Tester");
            game.Until(() => !Guide.IsVisible, 60);
            game.Frames(3);
            Assert.Equal(stats, File.ReadAllText(GameFixture.DataFile("OctoStats.xml"))); // not merged
        }

        [Fact]
        public void BloomChangesTheFrame_ByShowBloomRun()
        {
            game.MainMenu();
            string message = "";
            game.Draws(3);
            // Two shots with bloom on measure how much the frame changes by itself between draws.
            byte[] bloom = game.Screenshot();
            game.Draws(2);
            byte[] bloomAgain = game.Screenshot();
            try
            {
                game.Run(() => new DC_Show().Run("BLOOM", "OFF", ref message));
                game.Draws(2);
                byte[] plain = game.Screenshot();
                // Despite its name, same counts the bytes that differ between the two bloom-on
                // shots; changed counts those that differ between on and off.
                int same = bloom.Where((b, i) => b != bloomAgain[i]).Count();
                int changed = bloomAgain.Where((b, i) => b != plain[i]).Count();
                // Turning bloom off must change far more than the frame's own drift: over ten
                // times that drift plus 10000 bytes.
                Assert.True(changed > 10 * same + 10000, "bloom on/on differ in " + same + " bytes, on/off in " + changed);
            }
            finally
            {
                // Runs in finally, so the show command runs again with NONE even when the assert
                // fails.
                game.Run(() => new DC_Show().Run("BLOOM", "NONE", ref message));
            }
        }

        [Fact]
        public void SoundBanksLoadAndTheMenuMusicCuePlays()
        {
            game.MainMenu();
            Assert.True(game.Run(() => Sound.Loaded));
            // The music cue is a static field read by reflection; ?. covers the frames before it
            // is set, and Until allows 120 of them.
            game.Until(() => GameFixture.Get<Cue>(typeof(Sound), "c_Music")?.IsPlaying == true, 120);
        }
    }
}
