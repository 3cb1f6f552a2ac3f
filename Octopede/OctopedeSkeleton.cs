/*
 * Supplies Octopede's settings and content to the shared game framework. The constructor fixes the
 * name, storage container and resolutions. Load registers console commands, fonts, tips and the
 * border. The factory overrides build the root menu, the game and the options and instructions
 * pages. Statistics live in the static Stats list, which LoadStats reads from OctoStats.xml or
 * creates blank. MergeStats folds one game's stats into that list, rebuilds the top ten high
 * scores and saves. LoadMenus must run before LoadStats, because LoadStats casts the root page to
 * MainPage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using JalvaLin;
using Octopede;
using Octopede.DebugCommands;
using Octopede.Menu;
using JalvaLin.Menu;
using JalvaLin.DebugCommands;

namespace Octopede
{
    public class OctopedeSkeleton : GameSkeleton
    {
        /// <summary>
        /// This list is shared by LoadStats, SaveStats and MergeStats, and stays null until
        /// LoadStats assigns it.
        /// </summary>
        public static List<OctoStat> Stats;
        /// <summary>
        /// This default is kept unless the screen is exactly 1024x768, in which case Load sets it
        /// to 1.
        /// </summary>
        public static float GameBoardScale = 0.769f;
        public static Vector2 GameBoardSize = new Vector2(1024, 768);
        public static Vector2 HalfGameBoardSize = new Vector2(512, 384);
        /// <summary>
        /// Projectile pawn speed is TimeStepGap divided by this value.
        /// </summary>
        public static float GameDifficulty = 0.7f;

        public static List<string> Tips = new List<string>();

        MenuPage mp_Root;

        public MenuPage MenuRoot
        {
            get { return mp_Root; }
        }

        /// <summary>
        /// Override with game specific data, name and screen resolutions.
        /// </summary>
        public OctopedeSkeleton()
            : base()
        {
            Name = "Octopede";
            Version = "0.9.1.0";
            StorageContainerName = "Octopede";
            GameSkeleton.DemoWatermark = "Demo version of Octopede. Visit www.octopede.example for the full version." ;

            SupportedResolutions = new Vector2[2]{
                    new Vector2(1280,720),
                    new Vector2(1024,768)};

            // Runs as the last constructor step, so a shipping build overrides whatever Settings
            // held before.
            SetDebugVariables();
        }

        /// <summary>
        /// Set public debug variables for shipping game.
        /// </summary>
        private void SetDebugVariables()
        {
            //Turn off debug variables when making a shipping version.
            if (Engine.Build == Engine.BuildMode.Shipping)
            {
                // Non-shipping builds skip this block and keep the existing debug settings.
                Settings.PlayerInvinsible = false;
                Settings.FastLoad = false;
                Settings.ShowTutorial = false;
                Settings.MusicVolume = 0f;
                Input.AssignPrimaryPlayer(Input.PlayerType.Keyboard);
            }
        }

        public override void Load()
        {

            // Both dimensions must match; 1280x720 leaves the default scale.
            if (Settings.ScreenWidth == 1024 && Settings.ScreenHeight == 768)
                GameBoardScale = 1f;

            //Add console commands for Octopede
            List<DebugCommand> newCmds = new List<DebugCommand>();
            List<DebugCommandTarget> newTargets = new List<DebugCommandTarget>();
            newCmds.Add(new DC_Octopede());

            // Only the command list carries an entry; the target list is passed empty.
            Debug.AddConsoleCommands(ref newCmds, ref newTargets);

            // These keys are what the rest of the game looks up, such as MenuContent for the
            // instructions page and Digitek for floating scores.
            Loader.AddOrReplaceFont("MenuContent", "fonts//Digitek14");
            Loader.AddOrReplaceFont("Digitek", "fonts//Digitek18");
            Loader.AddOrReplaceFont("MenuSmall", "fonts//Digitek9");
            Loader.AddOrReplaceFont("UI", "fonts//Digitek10");

            // Tips is static and only appended to, so every call to Load adds the thirteen tips
            // again.
            LoadTips();

            OctopedeBorder.Load();
        }

        private void LoadTips()
        {
            Tips.Add("You can set the Left stick of an Xbox controller to move in all 8 Directions via the options menu.");
            Tips.Add("Tail pieces in your cache can't be used as health or ammo but will always count towards your multiplier.");
            Tips.Add("Food and pickups are green, ammo is yellow, special powers are blue and enemies are red and orange.");
            Tips.Add("The quickstep ability boosts you forward and creates an explosion when you land.");
            Tips.Add("Traps don't have a time limit. They are only destroyed when they touch an enemy.");
            Tips.Add("Juggernaughts are protected by strong security but their head is vulnerable to attack.");
            Tips.Add("The best way to get a high score it to keep a high multiplier for as long as possible.");
            Tips.Add("As you last longer in the system, you will be able to access more and more data and thus get a higher score.");
            Tips.Add("Glitches teleport you to a random area of the system. Very handy for a quick escape.");
            Tips.Add("Sweepers will keep scanning until you destroy the primary sweeper. The primary sweeper heads up the scan.");
            Tips.Add("If you manage to destroy the core, you will gain access to the thread where you can cash in your cache for many points.");
            Tips.Add("You can toggle the in-game tutorial from the options menu.");
            Tips.Add("Out of ammo? You can still use your abilities but it will cost you a piece of tail.");
        }
        /// <summary>
        /// Load game specific stats.
        /// </summary>
        public override void LoadStats()
        {
            List<OctoStat> stats = null;

            //Load stats, create blank if doesn't exist or valid.
            stats = JalvaLin.Loader.LoadFile("OctoStats.xml", typeof(List<OctoStat>)) as List<OctoStat>;

            if (stats == null)
            {
                stats = CreateBlankStats();

                // The blank list is written at once, so the next LoadStats finds a file.
                JalvaLin.Loader.SaveFile("OctoStats.xml", stats);
            }

            // Stats is assigned before the root page loads its pages, which follows; mp_Root is
            // null if LoadMenus has not run.
            Stats = stats;

            ((MainPage)mp_Root).LoadPages();
        }

        public override void SaveStats()
        {
            // This writes the whole shared list to the same file that LoadStats reads.
            JalvaLin.Loader.SaveFile("OctoStats.xml", Stats);
        }

        /// <summary>
        /// Adds stats to be displayed in the stats menu.
        /// </summary>
        public static List<OctoStat> CreateBlankStats()
        {
            // The order matters: the ten high-score entries must come first, which both the
            // seeding loop below and MergeStats rely on.
            List<OctoStat> stats = new List<OctoStat>();

            //High Scores
            stats.Add(new OctoStat("score_0", "1. Robin", "High Scores", OctoStat.OctoStatType.HighScore));
            stats.Add(new OctoStat("score_1", "2. Sam", "High Scores", OctoStat.OctoStatType.HighScore));
            stats.Add(new OctoStat("score_2", "3. Jo", "High Scores", OctoStat.OctoStatType.HighScore));
            stats.Add(new OctoStat("score_3", "4. Kim", "High Scores", OctoStat.OctoStatType.HighScore));
            stats.Add(new OctoStat("score_4", "5. Robin", "High Scores", OctoStat.OctoStatType.HighScore));
            stats.Add(new OctoStat("score_5", "6. Sam", "High Scores", OctoStat.OctoStatType.HighScore));
            stats.Add(new OctoStat("score_6", "7. Jo", "High Scores", OctoStat.OctoStatType.HighScore));
            stats.Add(new OctoStat("score_7", "8. Kim", "High Scores", OctoStat.OctoStatType.HighScore));
            stats.Add(new OctoStat("score_8", "9. Robin", "High Scores", OctoStat.OctoStatType.HighScore));
            stats.Add(new OctoStat("score_9", "10. Sam", "High Scores", OctoStat.OctoStatType.HighScore));
            
            
            //Game
            stats.Add(new OctoStat("game_number", "Games", "Octopede", OctoStat.OctoStatType.Counter));
            stats.Add(new OctoStat("game_longesttime", "Longest Game", "Octopede", OctoStat.OctoStatType.Record));
            stats.Add(new OctoStat("game_totaltime", "Play Time", "Octopede", OctoStat.OctoStatType.Counter));

            //Octopede
            stats.Add(new OctoStat("octo_data", "Total Data", "Octopede", OctoStat.OctoStatType.Counter));
            stats.Add(new OctoStat("octo_food", "Food Eaten", "Octopede", OctoStat.OctoStatType.Counter));
            stats.Add(new OctoStat("octo_taillength", "Longest Tail", "Octopede", OctoStat.OctoStatType.Record));
            stats.Add(new OctoStat("octo_cache", "Times Cached", "Octopede", OctoStat.OctoStatType.Counter));

            //Abilities
            stats.Add(new OctoStat("ability_usesgun", "Gun Uses", "Abilities", OctoStat.OctoStatType.Counter));
            stats.Add(new OctoStat("ability_killsgun", "Gun Kills", "Abilities", OctoStat.OctoStatType.Counter));

            stats.Add(new OctoStat("ability_usesquick", "Quickstep Uses", "Abilities", OctoStat.OctoStatType.Counter));
            stats.Add(new OctoStat("ability_killsquick", "Quickstep Kills", "Abilities", OctoStat.OctoStatType.Counter));

            stats.Add(new OctoStat("ability_usestrap", "Trap Uses", "Abilities", OctoStat.OctoStatType.Counter));
            stats.Add(new OctoStat("ability_killstrap", "Trap Kills", "Abilities", OctoStat.OctoStatType.Counter));

            //Powers
            stats.Add(new OctoStat("power_usesshredder", "Shredder Uses", "Powers", OctoStat.OctoStatType.Counter));
            stats.Add(new OctoStat("power_killsshredder", "Shredder Kills", "Powers", OctoStat.OctoStatType.Counter));

            stats.Add(new OctoStat("power_usesmissile", "Missile Uses", "Powers", OctoStat.OctoStatType.Counter));
            stats.Add(new OctoStat("power_killsmissile", "Missile Kills", "Powers", OctoStat.OctoStatType.Counter));

            stats.Add(new OctoStat("power_usesnuke", "Nuke Uses", "Powers", OctoStat.OctoStatType.Counter));
            stats.Add(new OctoStat("power_killsnuke", "Nuke Kills", "Powers", OctoStat.OctoStatType.Counter));

            //Enemies
            stats.Add(new OctoStat("enemy_taileater", "TailEaters", "Enemy Kills", OctoStat.OctoStatType.Counter));
            stats.Add(new OctoStat("enemy_firewall", "Firewalls", "Enemy Kills", OctoStat.OctoStatType.Counter));
            stats.Add(new OctoStat("enemy_quadguard", "QuadGuards", "Enemy Kills", OctoStat.OctoStatType.Counter));
            stats.Add(new OctoStat("enemy_stalker", "Stalkers", "Enemy Kills", OctoStat.OctoStatType.Counter));
            stats.Add(new OctoStat("enemy_injector", "Injectors", "Enemy Kills", OctoStat.OctoStatType.Counter));
            stats.Add(new OctoStat("enemy_sweeper", "Sweepers", "Enemy Kills", OctoStat.OctoStatType.Counter));
            stats.Add(new OctoStat("enemy_replicator", "Replicators", "Enemy Kills", OctoStat.OctoStatType.Counter));
            stats.Add(new OctoStat("enemy_juggernaught", "Juggernaughts", "Enemy Kills", OctoStat.OctoStatType.Counter));

            stats.Add(new OctoStat("enemy_core", "Cores", "Enemy Kills", OctoStat.OctoStatType.Counter));

            //Set off high scores
            int li_Score = 41943040;
            for (int i = 0; i < 10; i++)
            {
                if (stats[i].Category != "High Scores") break;
                stats[i].Value = li_Score - (i * 4194304);
            }

            return stats;
        }

        /// <summary>
        /// Override to set up the menu system.
        /// </summary>
        public override MenuPage LoadMenus()
        {
            // The root is kept so that LoadStats and MenuRoot can reach it.
            mp_Root = new MainPage(null);
            return mp_Root;
        }

        /// <summary>
        /// Override to return game object.
        /// </summary>
        public override GameBase LoadGame()
        {
            return new OctopedeGame();
        }

        /// <summary>
        /// Merges two sets of stat files together.
        /// </summary>
        /// <param name="stats"></param>
        public static void MergeStats(List<OctoStat> stats, string name)
        {
            // The entries set aside here are rebuilt from scratch after the merge. data becomes
            // the value of the new high-score entry.
            List<OctoStat> highscores = new List<OctoStat>();
            int data = 0;

            //Merge
            foreach (OctoStat s in Stats)
            {
                // High-score entries are not merged by value; they are collected for the re-sort
                // below.
                if (s.Category == "High Scores")
                {
                    highscores.Add(s);
                    continue;
                }

                foreach (OctoStat x in stats)
                {
                    // While the inner loop walks the incoming stats, it copies the value of any
                    // octo_data entry it passes over.
                    if (x.Reference == "octo_data")
                        data = x.Value;

                    if (s.Reference == "game_longesttime" && x.Reference == "game_totaltime")
                    {
                        if (s.Value < x.Value) s.Value = x.Value;
                        break;
                    }

                    // Every other stat is paired with the first incoming stat that has the same
                    // Reference; if no entry matches, the value is left unchanged.
                    if (s.Reference != x.Reference) continue;

                    // A Counter adds (12 + 3 = 15), and a Record keeps the larger value (40
                    // against 55 gives 55). Any other type is matched but left unchanged.
                    if (s.Type == OctoStat.OctoStatType.Counter)
                    {
                        s.Value += x.Value;
                    }
                    else if (s.Type == OctoStat.OctoStatType.Record)
                    {
                        if (s.Value < x.Value)
                        {
                            s.Value = x.Value;
                        }
                    }
                    break;

                }
            }

            // The old entries are taken out of Stats so the rebuilt ones can be inserted at the
            // front.
            foreach (OctoStat remove in highscores)
            {
                Stats.Remove(remove);
            }


            // The name carries a number prefix like the existing entries, so the rename below
            // strips it the same way. Its reference is replaced during the rebuild.
            OctoStat hs = new OctoStat("score_1", "11. " + name, "High Scores", OctoStat.OctoStatType.HighScore);
            hs.Value = data;
            highscores.Add(hs);

            //Sort
            List<OctoStat> hsSorted = new List<OctoStat>();
            // This is an insertion sort into descending order. Because the comparison is strict, a
            // new score equal to an old one lands after it.
            for (int i = 0; i < highscores.Count; i++)
            {
                if (hsSorted.Count == 0)
                {
                    hsSorted.Add(highscores[i]);
                }
                else
                {
                    bool found = false;
                    for (int j = 0; j < hsSorted.Count; j++)
                    {
                        if (highscores[i].Value > hsSorted[j].Value)
                        {
                            hsSorted.Insert(j, highscores[i]);
                            found = true;
                            break;
                        }
                    }
                    if (!found) hsSorted.Add(highscores[i]);
                }
            }

            // Only ten entries are kept. For example, a new score of 5000000 sorts between the
            // seeded 8388608 and 4194304, so the 4194304 entry is dropped.
            while (hsSorted.Count > 10)
                hsSorted.RemoveAt(hsSorted.Count - 1);

            for (int i = 0; i < hsSorted.Count; i++)
            {
                // The name is split only at its first space, so "3. " is separated from the rest,
                // and a player name containing spaces stays whole.
                string[] split = hsSorted[i].Name.Split(new char[1] { ' ' }, 2);

                // The surviving entries are renumbered by their new position: references score_0
                // upward and names "1. " upward.
                OctoStat replace = new OctoStat("score_" + i, (i + 1) + ". " + split[1], "High Scores", OctoStat.OctoStatType.HighScore);
                replace.Value = hsSorted[i].Value;
                // Inserting at index i places the high scores back at the front of Stats, in
                // order.
                Stats.Insert(i, replace);
            }

            // The merged list is saved immediately, independent of SaveStats.
            JalvaLin.Loader.SaveFile("OctoStats.xml", Stats);
        }

        public override MenuPage GetCreditsPage(MenuPage owner)
        {
            // No credits page object is supplied.
            return null;
        }

        public override MenuPage GetOptionsPage(MenuPage owner)
        {
            return new OptionsPage(owner);
        }

        public override MenuPage GetInstructionsPage(MenuPage owner)
        {
            return new InstructionsPage(owner);
        }
    }
}
