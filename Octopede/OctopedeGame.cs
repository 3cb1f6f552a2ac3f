/*
 * Runs one play session of a grid game and draws it into an off-screen scene that is later scaled
 * onto the screen. Load builds textures, the render target, the object pools and the enemy spawner
 * prototypes, then calls StartNewGame. Each Update goes through one of three phases: tutorial
 * pages while b_TutOn is set, live play until GameOver sets b_GameOver, and then an end sequence
 * that drains the tail, asks for a name and sets GameEnded so the game-over page takes over. Live
 * play advances the shared OctoObject.TimeSinceStep clock, which is reset at the end of the frame.
 * Transient objects are fetched from pools and returned to them in a separate pass after each
 * update loop.
 */
using System;
using System.Collections.Generic;
using JalvaLin;
using JalvaLin.States;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;
using Octopede.Menu;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;

namespace Octopede
{
    /// <summary>
    /// The constructor stores itself in both GameBase.Instance and the static Instance, which other
    /// objects use to call back into this session, for example AteFood, CreateProjectile and
    /// UpdateStat.
    /// </summary>
    public sealed class OctopedeGame : GameBase
    {
        #region Tutorial Page Object
        /// <summary>
        /// A named set of screens loaded under the "tutorial/tutorial_" prefix. CurrentScreen must
        /// stay between 0 and Screens.Length - 1, or GetCurrentScreen throws
        /// IndexOutOfRangeException.
        /// </summary>
        public class Tutorial
        {
            /// <summary>
            /// Loads one texture per entry, so screenFiles {"a", "b"} loads "tutorial/tutorial_a"
            /// and "tutorial/tutorial_b" into Screens[0] and Screens[1].
            /// </summary>
            public Tutorial(string name, string[] screenFiles)
            {
                Name = name;
                Screens = new Texture2D[screenFiles.Length];
                for (int i = 0; i < screenFiles.Length; i++)
                {
                    Screens[i] = Loader.LoadTexture2D("tutorial/tutorial_" + screenFiles[i]);
                }
            }

            public string Name;
            public Texture2D[] Screens;
            public int CurrentScreen = 0;
            public bool Done = false;

            internal Texture2D GetCurrentScreen()
            {
                return Screens[CurrentScreen];
            }
        }
        #endregion

        /// <summary>
        /// Countdown in milliseconds, set to 1000 by StartNewGame and GameOver. The end sequence
        /// removes tail pieces and finishes only once it has reached zero or below.
        /// </summary>
        private float f_EndWait = 0;
        /// <summary>
        /// 30 * 1000 = 30000 ms. If that much time passes without CheckEnemySpawns running (eating
        /// food also resets the timer), the spawners are checked anyway.
        /// </summary>
        private const float f_AutoSpawnGap = 30 * 1000;

        /// <summary>
        /// Five full-screen tutorial pages loaded by LoadTutorials and indexed by i_ActiveTutorial.
        /// </summary>
        private Texture2D[] t_XboxTutorials;

        /// <summary>
        /// Counts food eaten since the last bonus food. AteFood compares it with i_FoodIncrementer.
        /// </summary>
        private int i_FoodCounter = 0;
        /// <summary>
        /// Gap between bonus foods. It grows by one after each bonus, so bonuses come after 7
        /// foods, then 8 more, then 9 more.
        /// </summary>
        private int i_FoodIncrementer = 7;

        /// <summary>
        /// Trial play length in milliseconds: 480000 ms is eight minutes, after which Update forces
        /// GameOver.
        /// </summary>
        private const float f_DemoDuration = 480000;

        /// <summary>
        /// Default text for the keyboard prompt and the name passed to MergeStats. It keeps its
        /// value from one game to the next.
        /// </summary>
        private string s_LastUsedName = "";

        private bool b_GotName = false;

        public static OctopedeGame Instance { get; private set; }
        /// <summary>
        /// Set by GameOver. It switches Update from live play to the end sequence, while GameEnded
        /// marks the later hand-off to the game-over page.
        /// </summary>
        private bool b_GameOver;
        /// <summary>
        /// Keeps only the part of a second not yet credited. Update moves whole seconds into the
        /// "game_totaltime" stat.
        /// </summary>
        private float f_GameDurationMS;

        /// <summary>
        /// Cleared at the start of every Update and set by GetPlayerName, so it is true only on
        /// frames where a name was requested.
        /// </summary>
        private bool b_ShowNameInput = false;

        public Pede Player { get; private set; }

        /// <summary>
        /// Milliseconds since spawners were last checked. Compared against f_AutoSpawnGap.
        /// </summary>
        private float f_AutoSpawnTime = 0;
        /// <summary>
        /// Trial play time in milliseconds. It is never reset during play, only by StartNewGame.
        /// </summary>
        private float f_DemoTime = 0;

        /// <summary>
        /// Prototype enemies created once in Load. They are not in Enemies; they are asked to
        /// CheckSpawn whenever spawns are checked and are Reset for each new game.
        /// </summary>
        public List<Enemy> EnemySpawners { get; private set; }
        /// <summary>
        /// Live enemies, food pickups included. They are updated, collision-tested and drawn in
        /// list order.
        /// </summary>
        public List<Enemy> Enemies {get; private set; }

        public int Wave { get; private set; }

        /// <summary>
        /// Score earned but not yet shown. UpdateScore moves it into CurrentScore in chunks, and
        /// GameOver flushes the remainder.
        /// </summary>
        float f_ScoreToAdd = 0;
        public List<OctoStat> CurrentStats { get; private set; }
        public float CurrentScore { get; private set; }

        private Texture2D t_Background;
        private Texture2D t_UI;
        private Texture2D t_TutBG;

        private Vector2 v2_TutBGCentre;

        /// <summary>
        /// Pixel positions inside the 1024x768 scene target, not on the final screen.
        /// </summary>
        private Vector2 v2_UI_Position = new Vector2(511, 35);
        private Vector2 v2_UI_PowerPosition = new Vector2(830, 67);
        /// <summary>
        /// In DrawUI, indices 0 to 3 hold the gun, quickstep, trap and power ammo counts.
        /// </summary>
        private Vector2[] v2_UI_TextPosition = 
        {
            new Vector2(568, 60),
            new Vector2(650, 60),
            new Vector2(730, 60),
            new Vector2(850, 60)
        };

        private Vector2 v2_UI_Score = new Vector2(80, 730);
        private Vector2 v2_UI_Tail = new Vector2(390, 730);
        private Vector2 v2_UI_Cache = new Vector2(550, 730);
        private Vector2 v2_UI_Multiplier = new Vector2(750, 730);
        private Vector2 v2_TutPos = new Vector2(512, 384);

        /// <summary>
        /// Off-screen scene that DrawPreBloom fills and DrawBloom scales onto the back buffer.
        /// </summary>
        private RenderTarget2D rt_Scene;

        /// <summary>
        /// While set, Update runs only UpdateTutorial, DrawPreBloom draws the tutorial page, and
        /// CanPause refuses to pause.
        /// </summary>
        private bool b_TutOn = false;

        #region Tutorial Items

        private List<Tutorial> list_Tutorials = new List<Tutorial>();
        /// <summary>
        /// Index into t_XboxTutorials. It can end one past the last page when the tutorial closes;
        /// StartNewGame resets it to 0.
        /// </summary>
        private int i_ActiveTutorial = 0;
        #endregion

        //Enemy Removal
        private List<Enemy> list_EnemyRemoves = new List<Enemy>();

        #region Particle Items

        /// <summary>
        /// Each effect kind uses the same scheme: Fetch from the pool, Reset, add to the active
        /// list, then once Remove is set collect it in the remove list and Insert it back into the
        /// pool.
        /// </summary>
        private Pool<BitSpray> pool_Sprays;
        private List<BitSpray> list_Sprays = new List<BitSpray>();
        private List<BitSpray> list_SpraysRemove = new List<BitSpray>();

        private Pool<ScoreFloat> pool_Floats;
        private List<ScoreFloat> list_Floats = new List<ScoreFloat>();
        private List<ScoreFloat> list_FloatsRemove = new List<ScoreFloat>();

        private Pool<Projectile> pool_Projectiles;
        private List<Projectile> list_Projectiles = new List<Projectile>();
        private List<Projectile> list_ProjectilesRemove = new List<Projectile>();

        private Pool<Explosion> pool_Explosions;
        private List<Explosion> list_Explosions = new List<Explosion>();
        private List<Explosion> list_ExplosionsRemove = new List<Explosion>();
        #endregion


        /// <summary>
        /// Takes over Update and drawing once GameEnded is set.
        /// </summary>
        private GameOverPage mp_GameOver;

        /// <summary>
        /// Updated by UpdatePause and drawn over the scene while GameState.Paused is set.
        /// </summary>
        private PausePage mp_Pause;

        /// <summary>
        /// Cleared by StartNewGame and set after the first tutorial frame. UpdateTutorial returns
        /// early until then, so no tutorial input is read on the first frame after a new game
        /// starts.
        /// </summary>
        bool b_DoneAFrame = false;


        public OctopedeGame()
        {
            GameBase.Instance = this;
            OctopedeGame.Instance = this;
        }

        /// <summary>
        /// Order matters: Board, the pools and both enemy lists must exist before StartNewGame,
        /// which flags pooled objects, resets the spawners and places food.
        /// </summary>
        public override void Load()
        {
            // Board must be set before StartNewGame, since food placement picks coordinates from
            // Board.Width and Board.Height.
            Board = new GameBoard(41, 31, new Vector2(102, 96), new Vector2(20, 20));


            t_Background = Loader.LoadTexture2D("ui/game_grid");
            t_UI = Loader.LoadTexture2D("ui/ui_ammo");

            // The scene target copies the back buffer's format, depth and multisample settings at
            // a fixed 1024x768. With DiscardContents its contents are not kept between frames, so
            // DrawPreBloom redraws the background every frame.
            PresentationParameters pp = Graphics.Device.PresentationParameters;
            SurfaceFormat format = pp.BackBufferFormat;
            rt_Scene = new RenderTarget2D(
                    Graphics.Device,
                    1024,
                    768,
                    false,
                    format,
                    pp.DepthStencilFormat,
                    pp.MultiSampleCount,
                    RenderTargetUsage.DiscardContents);

            // BitSpray.Load runs before the spray pool is built. The numbers are the pools'
            // initial sizes.
            BitSpray.Load();
            pool_Sprays = new Pool<BitSpray>(50);
            pool_Floats = new Pool<ScoreFloat>(20);
            pool_Projectiles = new Pool<Projectile>(100);
            pool_Explosions = new Pool<Explosion>(20);

            Enemies = new List<Enemy>();
            EnemySpawners = new List<Enemy>();
            // One prototype per enemy kind. They are only polled through CheckSpawn and Reset,
            // never updated or drawn directly.
            EnemySpawners.Add(new E_Pickup(0, 0, false));
            EnemySpawners.Add(new E_QuadGuard(0, 0, -1));
            EnemySpawners.Add(new E_Firewall(0, 0));
           
            EnemySpawners.Add(new E_Sweeper(0, 0));
            EnemySpawners.Add(new E_Stalker(0, 0));
            EnemySpawners.Add(new E_Replicator(0, 0));
            EnemySpawners.Add(new E_Injector(-1, 0));
            EnemySpawners.Add(new E_TailEater(0, 0));
            #region Menu Loading

            mp_GameOver = new GameOverPage(null);
            mp_Pause = new PausePage();
            #endregion

            // Tutorial pages are loaded before the first game, because StartNewGame can switch
            // tutorial mode on immediately.
            LoadTutorials();
            StartNewGame();

            Sound.StopMusic();
        }
        /// <summary>
        /// Loads pages "tutorialx_0" to "tutorialx_4". LENGTH also bounds page navigation through
        /// t_XboxTutorials.Length.
        /// </summary>
        private void LoadTutorials()
        {
            const int LENGTH = 5;
            t_XboxTutorials = new Texture2D[LENGTH];
            for (int i = 0; i < LENGTH; i++)
                t_XboxTutorials[i] = Loader.LoadTexture2D("xtut//tutorialx_" + i);
        }

        /// <summary>
        /// While paused, only the border and pause page advance. If the game is already over, the
        /// pause is cleared at once so the end sequence keeps running.
        /// </summary>
        public override void UpdatePause(GameTime gametime)
        {
            if (b_GameOver)
                GameState.Paused = false;

            
            OctopedeBorder.Update(gametime);

            mp_Pause.Update(gametime);
        }
        /// <summary>
        /// The frame's phase is chosen from GameEnded, then b_TutOn, then b_GameOver. The step
        /// clock advances in every non-tutorial frame, including the end sequence, because tail
        /// draining depends on it.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            OctopedeBorder.Update(gameTime);
             
            b_ShowNameInput = false;
            if (!GameEnded)
            {
                if (!b_TutOn)
                {

                    //Timing
                    f_GameDurationMS += gameTime.ElapsedGameTime.Milliseconds;


                    // Paired with FinalizeTime at the end of the frame, so every object updated in
                    // between sees the same TimeSinceStep value.
                    UpdateTime(gameTime);




                    Debug.MonitorVariable("DurationMS", f_GameDurationMS);
                    Debug.MonitorVariable("TotalTime", GetStat("game_totaltime"));

                    // Live play: spawn timers, trial limit, score trickle, seconds bookkeeping,
                    // then movement and collisions.
                    if (!b_GameOver)
                    {
                        f_AutoSpawnTime += gameTime.ElapsedGameTime.Milliseconds;
                        // Checks spawners once more than 30000 ms have passed. CheckEnemySpawns
                        // zeroes the timer.
                        if (f_AutoSpawnTime > f_AutoSpawnGap)
                            CheckEnemySpawns();

                        // Trial time counts only during live play. Once GameOver sets b_GameOver
                        // this branch stops, so GameOver runs once.
                        if (Guide.IsTrialMode)
                        {
                            f_DemoTime += gameTime.ElapsedGameTime.Milliseconds;
                            if (f_DemoTime >= f_DemoDuration)
                            {
                                GameOver();
                            }
                        }
                        UpdateScore();

                        // A loop rather than one subtraction, so a 2300 ms backlog adds two
                        // seconds to "game_totaltime" and keeps 300.
                        while (f_GameDurationMS >= 1000)
                        {
                            f_GameDurationMS -= 1000;
                            UpdateStat("game_totaltime", 1);
                        }

                        //Spawner Spawn Logic
                        UpdateEnemies(gameTime);
                        // Collisions are checked after enemies move and again after projectiles
                        // move, so a meeting caused by either movement is caught in the same
                        // frame.
                        CheckCollision(gameTime);

                        //Bullets
                        UpdateProjectiles(gameTime);
                        CheckCollision(gameTime);
                        // The player moves after both collision passes. Its own collisions are
                        // left to CheckHeadCollision and projectile checks on later calls.
                        Player.Update(gameTime);
                    }
                    else
                    {
                        // End sequence: the tail is removed piece by piece, then a name is taken,
                        // then the session ends.
                        f_EndWait -= gameTime.ElapsedGameTime.Milliseconds;

                        //this updates the borders to show red
                        OctopedeBorder.ConstantLights(LightColour.Red);

                        // At most one tail piece goes per frame, and only on frames where
                        // TimeSinceStep equals exactly 16 once the wait has run out.
                        if (OctoObject.TimeSinceStep == 16 && f_EndWait <= 0)
                        {
                            if (Player.Tail.Count > 0)
                            {
                                Player.RemoveBackTailPiece(false);
                                Sound.PlaySound("enemy_destroyed", null, false);
                            }
                        }

                        // Outside Xbox builds the keyboard prompt is requested only once the tail
                        // is empty and the wait is over. Xbox builds skip naming by marking the
                        // name as taken.
                        if (!b_GotName && Player.Tail.Count == 0 && f_EndWait <= 0 && Engine.Build != Engine.BuildMode.Xbox)
                        {
                            GetPlayerName();
                        }
                        else if (Engine.Build == Engine.BuildMode.Xbox)
                        {
                            b_GotName = true;
                        }

                        // Once this runs, GameEnded routes every later Update to UpdateGameOver,
                        // so this block runs once per game.
                        if (b_GotName && f_EndWait <= 0)
                        {
                            bool breakout = true;
                            if (breakout)
                            {
                                GameEnded = true;
                                // Stats are merged under the last entered name only outside Xbox
                                // builds and outside trial mode.
                                if (Engine.Build != Engine.BuildMode.Xbox && !Guide.IsTrialMode)
                                    OctopedeSkeleton.MergeStats(CurrentStats, s_LastUsedName);
                                mp_GameOver.AddItems();
                                Sound.Fade(true, 1f);
                                Sound.StopMusic();
                            }
                        }


                        
                    }

                    // Ends the frame's use of the step clock; see FinalizeTime.
                    FinalizeTime(gameTime);

                    // Sprays and score floats keep animating during the end sequence. Explosions
                    // and projectiles advance only in live play, through UpdateProjectiles.
                    UpdateParticles(gameTime);
                }
                else
                {
                    //tutorial logic

                    UpdateTutorial(gameTime);
                    b_DoneAFrame = true;
                }
            }
            else
            {
                // Once GameEnded is set, the scene and effects are no longer updated here; only
                // the game-over page runs.
                UpdateGameOver(gameTime);
            }
        }

        /// <summary>
        /// Keyboard Space or pad A moves to the next page, and Keyboard Enter or pad B turns
        /// tutorials off for good. Pad Y steps back a page whichever input the player uses.
        /// Keyboard commands are ignored while the debug console is open.
        /// </summary>
        private void UpdateTutorial(GameTime gameTime)
        {
            if (!b_DoneAFrame)
                return;

            bool next = false;
            bool prev = false;

            if (Input.PrimaryPlayer == Input.PlayerType.Keyboard)
            {
                if (!Debug.ConsoleOn)
                {
                    if (Input.KeyTapped(Keys.Space))
                    {
                        next = true;
                    }
                    else
                    if (Input.KeyTapped(Keys.Enter))
                    {
                        prev = true;
                    }
                }
            }
            else
            {
                if (Input.ButtonTapped(Buttons.A, Input.PrimaryPlayer))
                    next = true;
                else
                if (Input.ButtonTapped(Buttons.B, Input.PrimaryPlayer))
                    prev = true;
            }

            // Step back; page 0 stays at 0.
            if (Input.ButtonTappedResponsive(Buttons.Y, Input.PrimaryPlayer))
            {
                if (i_ActiveTutorial > 0)
                {
                    i_ActiveTutorial--;
                    Sound.PlaySound("selection_down", null, false);
                }
            }

            if (next)
            {
                Sound.PlaySound("selection_up", null, false);
                i_ActiveTutorial++;
                // Moving past the last page, index 5 against Length 5, ends the tutorial. The
                // index is left at 5, which is never drawn because b_TutOn is now false.
                if (i_ActiveTutorial >= t_XboxTutorials.Length)
                {
                    b_TutOn = false;
                }
            }
            else
                if (prev)
                {
                    Sound.PlaySound("selection_off", null, false);
                    // Turns tutorials off in the saved settings and saves them, so StartNewGame
                    // will not show them again.
                    Settings.ShowTutorial = false;
                    Settings.Save();
                    b_TutOn = false;
                }
        }

        /// <summary>
        /// Two passes per list: update and collect finished items, then remove them. Projectiles
        /// get Destroy before being pooled; explosions are pooled directly.
        /// </summary>
        private void UpdateProjectiles(GameTime gameTime)
        {
            for (int i = 0; i < list_Projectiles.Count; i++)
            {
                list_Projectiles[i].Update(gameTime);
                if (list_Projectiles[i].Remove)
                    list_ProjectilesRemove.Add(list_Projectiles[i]);
            }
            for (int i = 0; i < list_ProjectilesRemove.Count; i++)
            {
                list_Projectiles.Remove(list_ProjectilesRemove[i]);
                list_ProjectilesRemove[i].Destroy();
                pool_Projectiles.Insert(list_ProjectilesRemove[i]);
            }
            list_ProjectilesRemove.Clear();

            //Explosions
            for (int i = 0; i < list_Explosions.Count; i++)
            {
                list_Explosions[i].Update(gameTime);
                if (list_Explosions[i].Remove)
                    list_ExplosionsRemove.Add(list_Explosions[i]);
            }
            for (int i = 0; i < list_ExplosionsRemove.Count; i++)
            {
                list_Explosions.Remove(list_ExplosionsRemove[i]);
                pool_Explosions.Insert(list_ExplosionsRemove[i]);
            }
            list_ExplosionsRemove.Clear();
        }

        /// <summary>
        /// Resets the clock once it reaches the step gap divided by difficulty; for example a gap
        /// of 200 at difficulty 2 resets at 100 ms. The reset goes to zero, so any overshoot is
        /// dropped rather than carried over.
        /// </summary>
        private void FinalizeTime(GameTime gameTime)
        {
            if (OctoObject.TimeSinceStep >= OctoObject.TimeStepGap / OctopedeSkeleton.GameDifficulty)
            {
                OctoObject.TimeSinceStep = 0;
            }
        }
        private void UpdateTime(GameTime gameTime)
        {
            OctoObject.TimeSinceStep += gameTime.ElapsedGameTime.Milliseconds;
        }

        /// <summary>
        /// Moves one chunk per frame, sized by how much is pending. 1000 pending adds 400, 200,
        /// 200, 80, 80, then five chunks of 8. A remainder below 8 is added whole.
        /// </summary>
        private void UpdateScore()
        {
            if (f_ScoreToAdd > 0)
            {
                    if (f_ScoreToAdd > 8000)
                    {
                        CurrentScore += 4000;
                        f_ScoreToAdd -= 4000;
                    }
                    else
                    if (f_ScoreToAdd > 800)
                    {
                        CurrentScore += 400;
                        f_ScoreToAdd -= 400;
                    }
                    else
                    if (f_ScoreToAdd > 200)
                    {
                        CurrentScore += 200;
                        f_ScoreToAdd -= 200;
                    }
                    else
                    if (f_ScoreToAdd > 80)
                    {
                        CurrentScore += 80;
                        f_ScoreToAdd -= 80;
                    }
                    else
                    if (f_ScoreToAdd >= 8)
                    {
                        CurrentScore += 8;
                        f_ScoreToAdd-= 8;
                    }
                    else
                    {
                        CurrentScore += f_ScoreToAdd;
                        f_ScoreToAdd = 0;
                    }
            }
        }

        /// <summary>
        /// Pooled objects go back to their pool before leaving the active list. Both lists only
        /// hold references, so this order has no effect on what is drawn.
        /// </summary>
        private void UpdateParticles(GameTime gameTime)
        {
            // BitSprays
            for (int i = 0; i < list_Sprays.Count; i++)
            {
                list_Sprays[i].Update(gameTime);
                if (list_Sprays[i].Remove)
                    list_SpraysRemove.Add(list_Sprays[i]);
            }
            for (int i = 0; i < list_SpraysRemove.Count; i++)
            {
                pool_Sprays.Insert(list_SpraysRemove[i]);
                list_Sprays.Remove(list_SpraysRemove[i]);
            }
            list_SpraysRemove.Clear();

            // ScoreFloats
            for (int i = 0; i < list_Floats.Count; i++)
            {
                list_Floats[i].Update(gameTime);
                if (list_Floats[i].Remove)
                    list_FloatsRemove.Add(list_Floats[i]);
            }
            for (int i = 0; i < list_FloatsRemove.Count; i++)
            {
                pool_Floats.Insert(list_FloatsRemove[i]);
                list_Floats.Remove(list_FloatsRemove[i]);
            }
            list_FloatsRemove.Clear();
        }

        /// <summary>
        /// Destroy runs on each removed enemy before it leaves Enemies. Enemies are not pooled.
        /// </summary>
        private void UpdateEnemies(GameTime gameTime)
        {
            for (int i = 0; i < Enemies.Count; i++)
            {
                //  Spawner Spawn Logic
                Enemies[i].Update(gameTime);
                if (Enemies[i].Remove)
                    list_EnemyRemoves.Add(Enemies[i]);
            }
            for (int i = 0; i < list_EnemyRemoves.Count; i++)
            {
                list_EnemyRemoves[i].Destroy();
                Enemies.Remove(list_EnemyRemoves[i]);
            }
            list_EnemyRemoves.Clear();
        }

        /// <summary>
        /// Enemies first test their own contact with the player. Then each projectile not yet
        /// flagged is compared cell by cell with enemies, or, for enemy shots, with firewalls and
        /// the player.
        /// </summary>
        private void CheckCollision(GameTime gameTime)
        {
            //Attempt to collide enemies with player and Tail
            for (int i = 0; i < Enemies.Count; i++)
                Enemies[i].CheckHeadCollision();

            //Attempt to collide Enemies with projectiles
            for (int i = 0; i < list_Projectiles.Count; i++)
            {
                // Skips projectiles already spent earlier in this pass or in the previous
                // collision pass.
                if (list_Projectiles[i].Remove) continue;

                //triumphant player projectile
                if (list_Projectiles[i].IsPlayers)
                {

                    for (int j = 0; j < Enemies.Count; j++)
                    {
                        // Player shots pass over food pickups.
                        if (Enemies[j] is E_Pickup)
                            continue;
                        
                        if (Enemies[j].Pawn.XCoord == list_Projectiles[i].Pawn.XCoord && Enemies[j].Pawn.YCoord == list_Projectiles[i].Pawn.YCoord)
                        {

                            // Blockers take damage but award no score. Every other enemy hit calls
                            // AddToScore at its position.
                            if (!(Enemies[j] is E_Blocker))
                                AddToScore(Enemies[j].Pawn.Position);

                            Enemies[j].DoDamage(1);
                            Enemies[j].KilledByPlayer();

                            // Kill stats per projectile type: Penetration is counted under
                            // "power_killsmissile", and other types record none.
                            switch (list_Projectiles[i].Type)
                            {
                                case ProjectileType.Nuke:
                                    UpdateStat("power_killsnuke", 1);
                                    break;
                                case ProjectileType.Shredder:
                                    UpdateStat("power_killsshredder", 1);
                                    break;
                                case ProjectileType.Penetration:
                                    UpdateStat("power_killsmissile", 1);
                                    break;

                                case ProjectileType.Bullet:
                                    UpdateStat("ability_killsgun", 1);
                                    break;
                                   
                                case ProjectileType.Trap:
                                    UpdateStat("ability_killstrap", 1);
                                    break;
                            }

                            // The projectile takes one damage for each enemy sharing its cell, so
                            // two enemies on one cell cost it two.
                            list_Projectiles[i].DoDamage(1);
                        }
                    }
                }
                else
                //enemy projectile
                {

                    for (int j = 0; j < Enemies.Count; j++)
                    {
                        // Only firewalls block enemy shots. A Penetration shot also damages the
                        // firewall it hits.
                        if (Enemies[j] is E_Firewall)
                        {
                            if (Enemies[j].Pawn.XCoord == list_Projectiles[i].Pawn.XCoord && Enemies[j].Pawn.YCoord == list_Projectiles[i].Pawn.YCoord)
                            {
                                list_Projectiles[i].DoDamage(1);
                                if (list_Projectiles[i].Type == ProjectileType.Penetration)
                                    Enemies[j].DoDamage(1);
                            }
                        }
                    }


                    // An enemy shot on the player's head cell damages both the shot and the
                    // player.
                    if (Player.Pawn.XCoord == list_Projectiles[i].Pawn.XCoord && Player.Pawn.YCoord == list_Projectiles[i].Pawn.YCoord)
                    {
                        list_Projectiles[i].DoDamage(1);
                        Player.DoDamage(1);
                    }
                }
            }


        }

        private void UpdateGameOver(GameTime gameTime)
        {
            mp_GameOver.Update(gameTime);
        }

        /// <summary>
        /// Redirects drawing into rt_Scene. PrepareForBloom later switches back to the back buffer,
        /// so DrawPreBloom's output ends up in the scene target.
        /// </summary>
        public override void PrepareForPreBloom()
        {
            Graphics.PreferBloom = true;
            Graphics.Device.SetRenderTarget(rt_Scene);
        }
        /// <summary>
        /// During play, the calls run in this order: background, UI, tail, enemies, explosions,
        /// projectiles, sprays, score floats, and the player head last. Tutorial, pause and name
        /// overlays follow.
        /// </summary>
        public override void DrawPreBloom(GameTime gameTime)
        {



            if (!GameEnded)
            {
                //Background
                Graphics.DrawSprite(t_Background, Vector2.Zero, Color.White);

                if (!b_TutOn)
                {
                    DrawUI();
                    Player.DrawTail(gameTime);

                    for (int i = 0; i < Enemies.Count; i++)
                        Enemies[i].Draw(gameTime);

                    //Explosions
                    for (int i = 0; i < list_Explosions.Count; i++)
                        list_Explosions[i].Draw(gameTime);

                    //Bullets
                    for (int i = 0; i < list_Projectiles.Count; i++)
                        list_Projectiles[i].Draw(gameTime);

                    //BitSprays
                    for (int i = 0; i < list_Sprays.Count; i++)
                        list_Sprays[i].Draw(gameTime);

                    //ScoreFloats
                    for (int i = 0; i < list_Floats.Count; i++)
                        list_Floats[i].Draw(gameTime);

                    Player.Draw(gameTime);

                }
                if (b_TutOn)
                    DrawTutorial(gameTime);

                if (GameState.Paused)
                    mp_Pause.Draw(gameTime);

                if (b_ShowNameInput)
                    DrawNameInput(gameTime);
            }
            else
            {
                DrawGameOver(gameTime);
            }
        }

        private void DrawNameInput(GameTime gameTime)
        {
        }

        private void DrawGameOver(GameTime gameTime)
        {
            mp_GameOver.DrawBloom(gameTime);
        }

        /// <summary>
        /// Needs i_ActiveTutorial within the five pages; it is only called while b_TutOn is set.
        /// </summary>
        private void DrawTutorial(GameTime gameTime)
        {
            Graphics.DrawSprite(t_XboxTutorials[i_ActiveTutorial], Vector2.Zero, Color.White, 0f);
        }

        public override void PrepareForBloom()
        {
            Graphics.Device.SetRenderTarget(null);
        }


        /// <summary>
        /// Draws the border, then the whole scene, centred on screen around its HalfGameBoardSize
        /// origin and scaled by GameBoardScale. The trial message shows from the forced game over
        /// until f_EndWait has counted down to zero.
        /// </summary>
        public override void DrawBloom(GameTime gameTime)
        {

            OctopedeBorder.Draw(gameTime);

            Graphics.DrawSprite(rt_Scene, Helper.ScreenSizeHalf, Color.White, OctopedeSkeleton.HalfGameBoardSize, OctopedeSkeleton.GameBoardScale, 0, 1f);

            if (f_DemoTime >= f_DemoDuration && f_EndWait > 0)
            {
                Graphics.DrawEmbossString(Loader.Fonts["Digitek"], "Demo time over", Helper.ScreenSizeHalf, Color.Yellow, Color.Black, 2, 0.1f, true);
            }
        }

        /// <summary>
        /// Ammo counts for gun, quickstep and trap always show. The power count and icon show only
        /// while a power is held.
        /// </summary>
        private void DrawUI()
        {
            Graphics.DrawSprite(t_UI, v2_UI_Position, Color.White, 0.99f);
            Graphics.DrawEmbossString(Loader.Fonts["UI"], Player.AbilityAmmo[AbilityType.Gun].ToString(), v2_UI_TextPosition[0], Color.Yellow, Color.Black, 1);
            Graphics.DrawEmbossString(Loader.Fonts["UI"], Player.AbilityAmmo[AbilityType.Quickstep].ToString(), v2_UI_TextPosition[1], Color.Yellow, Color.Black, 1);
            Graphics.DrawEmbossString(Loader.Fonts["UI"], Player.AbilityAmmo[AbilityType.Trap].ToString(), v2_UI_TextPosition[2], Color.Yellow, Color.Black, 1);

            if (Player.Power != PowerType.None)
            {
                Graphics.DrawEmbossString(Loader.Fonts["UI"], Player.AbilityAmmo[AbilityType.Power].ToString(), v2_UI_TextPosition[3], Color.Cyan, Color.Black, 1);
                switch (Player.Power)
                {
                    case PowerType.Missile:
                        Graphics.DrawSprite(Loader.LoadTexture2D("sprites//power_missile"), v2_UI_PowerPosition, Color.White, Board.CellSize, 0.5f, 0, 0.1f);
                        break;
                    case PowerType.Nuke:
                        Graphics.DrawSprite(Loader.LoadTexture2D("sprites//power_nuke"), v2_UI_PowerPosition, Color.White, Board.CellSize, 0.5f, 0, 0.1f);
                        break;
                    case PowerType.Shredder:
                        Graphics.DrawSprite(Loader.LoadTexture2D("sprites//power_shredder"), v2_UI_PowerPosition, Color.White, Board.CellSize, 0.5f, 0, 0.1f);
                        break;
                }
            }

            //Score
            Graphics.DrawEmbossString(Loader.Fonts["Digitek"], "Score: " + Score.ScoreValueAsBytes(CurrentScore, false), v2_UI_Score, Color.Green, Color.Black, 2);
            Graphics.DrawEmbossString(Loader.Fonts["Digitek"], "Tail: " + Player.TailLength, v2_UI_Tail, Color.Green, Color.Black, 2);
            Graphics.DrawEmbossString(Loader.Fonts["Digitek"], "Cache: " + (Player.CacheLength + Player.CacheSaved), v2_UI_Cache, Color.Green, Color.Black, 2);
            // Shows the same multiplier AddToScore applies, for example "Bonus: 40x" with a tail
            // of 3 and cache 1.
            Graphics.DrawEmbossString(Loader.Fonts["Digitek"], "Bonus: " + CalculateScoreMultiplier() + "x", v2_UI_Multiplier, Color.Green, Color.Black, 2);
        }

        /// <summary>
        /// Gets the OctoStat object associated with <paramref name="reference"/>
        /// </summary>
        /// <param name="reference">The reference ID string.</param>
        /// <returns>The requested stat.</returns>
        public OctoStat GetStat(string reference)
        {
            // Linear search by reference, returning null if none matches. GameOver reads .Value
            // from the "game_totaltime" result directly, so that stat must be among the blank
            // stats.
            for (int i = 0; i < CurrentStats.Count; i++)
            {
                if (CurrentStats[i].Reference == reference)
                    return CurrentStats[i];
            }
            return null;
        }
        /// <summary>
        /// Updates a stat with identifier <paramref name="reference"/>. Success is determined based on the stat type.
        /// </summary>
        /// <param name="reference">The identifier for the stat.</param>
        /// <param name="value">The incremental value or comparative value for the stat.</param>
        public void UpdateStat(string reference, int value)
        {
            // Counters add the value. Records keep the maximum, so a record at 120 stays at 120
            // when updated with 90. A reference missing from CurrentStats throws.
            for (int i = 0; i < CurrentStats.Count; i++)
            {
                //we only have one reference point in the stat, so...
                if (CurrentStats[i].Reference == reference)
                {
                    //counters just add to the value
                    if (CurrentStats[i].Type == OctoStat.OctoStatType.Counter)
                        CurrentStats[i].Value+= value;
                    //records only set if higher than the recorded value
                    if (CurrentStats[i].Type == OctoStat.OctoStatType.Record)
                    {
                        if (CurrentStats[i].Value < value)
                            CurrentStats[i].Value = value;
                    }
                    return;
                }
            }

            throw new Exception("Aww hell no where is the " + reference);
        }
        /// <summary>
        /// Requests a tutorial. Does nothing if the player has
        /// turned tutorials off in the options.
        /// </summary>
        /// <param name="tutorial">The identifier for the tutorial</param>
        public void ShowTutorial(string tutorial)
        {
            if (!Settings.ShowTutorial)
                return;
        }

        /// <summary>
        /// True if any trap projectile sits on cell (x, y).
        /// </summary>
        public bool IsTrap(int x, int y)
        {
            for (int i = 0; i < list_Projectiles.Count; i++)
            {
                if (list_Projectiles[i].Type == ProjectileType.Trap)
                    if (list_Projectiles[i].Pawn.XCoord == x && list_Projectiles[i].Pawn.YCoord == y)
                        return true;
            }
            return false;
        }

        /// <summary>
        /// The wave factor m is 1, rising by one past waves 20, 40, 60, 80 and 100, then by one per
        /// full 50 waves beyond 100. At wave 205 m is 7, so with multiplier 40 the value is 8 * 7 *
        /// 40 = 2240.
        /// </summary>
        public void AddToScore(Vector2 position)
        {
            const int FOOD_BASE = 8;
            int m = 1;

            if (Wave > 20) m++;
            if (Wave > 40) m++;
            if (Wave > 60) m++;
            if (Wave > 80) m++;
            if (Wave > 100) { int w = Wave - 100; while (w >= 50) { w -= 50; m++; } }

            int value = FOOD_BASE * m * CalculateScoreMultiplier();
            f_ScoreToAdd += value;
            CreateScoreFloat(position, Score.ScoreValueAsBytes(value, false), Color.Green, true);
        }

        /// <summary>
        /// Tail length plus twice the total cache, floored at 1, then times 8. Tail 3 with cache 1
        /// gives (3 + 2) * 8 = 40; an empty pede gives 8.
        /// </summary>
        public int CalculateScoreMultiplier()
        {
            int extrasize = Player.TailLength + ((Player.CacheLength + Player.CacheSaved) * 2);
            if (extrasize < 1) extrasize = 1;

            return (extrasize * 8);
        }

        /// <summary>
        /// Active list order sets update and draw order. The same fetch, Reset and add pattern is
        /// used by the other Create methods below.
        /// </summary>
        public void CreateScoreFloat(Vector2 position, string text, Color colour, bool down)
        {
            ScoreFloat sf = pool_Floats.Fetch();
            sf.Reset(position, text, colour, down);
            list_Floats.Add(sf);
        }
        public void CreateBitSpray(int x, int y, Color colour, GameObject owner = null)
        {
            BitSpray bs = pool_Sprays.Fetch();
            bs.Reset(x, y, colour, owner);
            list_Sprays.Add(bs);
        }
        public void CreateExplosion(int x, int y, int size, bool isPlayer, ExplosionSource source)
        {
            Explosion e = pool_Explosions.Fetch();

            // Only explosion sizes 1 and 2 play the nuke sound.
            if (size == 2 || size == 1)
                Sound.PlaySound("nuke", null, false);

            e.Reset(x, y, size, isPlayer, source);
            list_Explosions.Add(e);
        }
        public void CreateProjectile(int x, int y, Direction dir, ProjectileType type, bool isPlayer = false)
        {
            Projectile p = pool_Projectiles.Fetch();
            p.Reset(x, y, dir, type, isPlayer);
            list_Projectiles.Add(p);
        }

        /// <summary>
        /// Spawners are checked before Wave is incremented, so they see the wave before this food.
        /// The check also restarts the 30000 ms auto-spawn timer.
        /// </summary>
        public void AteFood()
        {
            CheckEnemySpawns();

            UpdateStat("octo_food", 1);

            Wave++;
            Player.AteFood();

            // The score float appears at the centre of the cell one to the right of the head.
            AddToScore(Board.CoordCentreScreenPosition(Player.Pawn.XCoord + 1, Player.Pawn.YCoord));
            SpawnFood();

            i_FoodCounter++;
            // For example, with the incrementer at 7 the seventh food spawns a bonus, the gap
            // becomes 8 and the counter restarts.
            if (i_FoodCounter % i_FoodIncrementer == 0)
            {
                SpawnFood();
                i_FoodIncrementer++;
                i_FoodCounter = 0;
            }
        }

        /// <summary>
        /// Zeroing the timer here makes both auto-spawns and food-triggered checks restart the
        /// 30000 ms wait.
        /// </summary>
        private void CheckEnemySpawns()
        {
            f_AutoSpawnTime = 0;
            for (int i = 0; i < EnemySpawners.Count; i++)
                EnemySpawners[i].CheckSpawn();
        }

        /// <summary>
        /// GetSafeSpawnCoordinates either returns true or throws, so a failure here surfaces as an
        /// exception.
        /// </summary>
        public void SpawnFood()
        {
            int x, y;
            if (GetSafeSpawnCoordinates(out x, out y))
            {
                Enemies.Add(new E_Pickup(x, y, true));
            }
        }

        /// <summary>
        /// Prepares the game for a fresh play through.
        /// </summary>
        public override void StartNewGame()
        {
            // Resets every per-game field, stat, effect and enemy, then places three foods. Load
            // calls it, and the game-over flow can call it again through the GameBase override.
            b_DoneAFrame = false;

            GameState.Paused = false;

            f_DemoTime = 0;

            f_AutoSpawnTime = 0;

            b_GotName = false;

            GameEnded = false;
            f_EndWait = 1000;

#region Game Timing
            f_GameDurationMS = 0;
#endregion

            b_GameOver = false;

            //Stats
            if (CurrentStats != null)
                CurrentStats.Clear();
            // A fresh blank stat list replaces the old one, and "game_number" is counted for the
            // new game at once.
            CurrentStats = OctopedeSkeleton.CreateBlankStats();
            UpdateStat("game_number", 1);

            //Scoring
            CurrentScore = 0;
            f_ScoreToAdd = 0;

            //Enemy Generation
            i_FoodCounter = 0;
            i_FoodIncrementer = 7;

            Player = new Pede();

            //Wave 0
            Wave = 0;

            //Tutorial stuff
            i_ActiveTutorial = 0;
            // Tutorial mode starts only if the saved setting allows it. Until the tutorial ends,
            // live play does not advance.
            if (Settings.ShowTutorial)
                b_TutOn = true;

            //Other koko
            for (int i = 0; i < list_Sprays.Count; i++) list_Sprays[i].Remove = true;
            // Pooled effects are only flagged, not cleared. The next update passes return them to
            // their pools; projectiles use ForceRemove for the same purpose.
            for (int i = 0; i < list_Floats.Count; i++) list_Floats[i].Remove = true;
            for (int i = 0; i < list_Explosions.Count; i++) list_Explosions[i].Remove = true;
            for (int i = 0; i < list_Projectiles.Count; i++) list_Projectiles[i].ForceRemove();

            // Enemies are not pooled, so they are destroyed and the list is cleared at once.
            for (int i = 0; i < Enemies.Count; i++) Enemies[i].Destroy();

            Enemies.Clear();

            // Static state shared by enemy classes carries over between games unless cleared here.
            E_Pickup.Foods.Clear();

            E_Juggernaught.SpawnedAndActive = false;

            E_Core.SpawnedAndActive = false;

            for (int i = 0; i < EnemySpawners.Count; i++) EnemySpawners[i].Reset();
            
            SpawnFood();
            SpawnFood();
            SpawnFood();

            OctopedeBorder.ConstantLights(LightColour.Green);
            OctopedeBorder.ActivateLights(LightColour.Green, 1);

            ShowTutorial("controls");
        }

        /// <summary>
        /// Tries up to 200 random cells, rejecting cells a firewall obstructs and cells that
        /// already hold a pickup. Other enemies and the player are not checked. Throws if all 200
        /// tries fail.
        /// </summary>
        public bool GetSafeSpawnCoordinates(out int x, out int y)
        {
            x = -1;
            y = -1;

            bool complete = false;

            int tries = 0;
            while (!complete && tries < 200)
            {
                tries++;

                complete = true;

                x = Helper.GetRandomInt(0, Board.Width);
                y = Helper.GetRandomInt(0, Board.Height);

                if (E_Firewall.Obstructed(x, y, false))
                {
                    complete = false;
                    continue;
                }

                else
                {
                    for (int i = 0; i < Enemies.Count; i++)
                    {
                        if (Enemies[i] is E_Pickup)
                        {
                            if (Enemies[i].Pawn.SamePositionAs(x, y))
                            {
                                complete = false;
                                break;
                            }
                            else
                                continue;
                        }
                        else
                            continue;
                    }
                }
            }

            if (complete)
                return true;
            else
                throw new Exception("HOLY MOSES COULDN'T FIND A SAFE SPAWN AFTER 200 TRIES!");
        }

        /// <summary>
        /// Flushes pending score so the "octo_data" record uses the full total. It stores the
        /// elapsed seconds as the longest-time record, starts the 1000 ms end wait and sets
        /// b_GameOver, which switches Update to the end sequence.
        /// </summary>
        public override void GameOver()
        {
            CurrentScore += f_ScoreToAdd;
            f_ScoreToAdd = 0f;

            UpdateStat("octo_data", (int)CurrentScore);

            Sound.PlaySound("player_dead", null, false);

            //Stat timey-wimeyness
            UpdateStat("game_longesttime", GetStat("game_totaltime").Value);

            //Make the ornamental octoborder look rough

            OctopedeBorder.ConstantLights(LightColour.Red);

            Sound.Fade(false, 1000);
            f_EndWait = 1000;
            b_GameOver = true;
        }


        /// <summary>
        /// Completion callback for the keyboard prompt. A null result keeps the previous name. An
        /// empty name leaves b_GotName false, so the next end-sequence frame opens the prompt
        /// again.
        /// </summary>
        private void GetPlayerName_XboxCallBack(IAsyncResult result)
        {
            s_LastUsedName = Guide.EndShowKeyboardInput(result) ?? s_LastUsedName;
            if (s_LastUsedName.Length > 0)
            {
                b_GotName = true;
                Debug.WriteConsoleMessage("name entered was " + s_LastUsedName, Debug.ConsoleMessageType.Success);
            }
        }

        /// <summary>
        /// Called every end-sequence frame until a name arrives. The Guide.IsVisible check stops a
        /// second prompt opening while one is already on screen.
        /// </summary>
        private void GetPlayerName()
        {
            b_ShowNameInput = true;
            
            if (!Guide.IsVisible)
                Guide.BeginShowKeyboardInput((PlayerIndex)Input.PrimaryPlayer, "Enter your name",
                    "Please enter your name for use on the scores screen", s_LastUsedName,
                    new AsyncCallback(GetPlayerName_XboxCallBack), null);
        }

        /// <summary>
        /// True once trial play time has reached f_DemoDuration.
        /// </summary>
        public bool DemoExpired()
        {
            return f_DemoDuration <= f_DemoTime;
        }



        /// <summary>
        /// Pausing is refused only while the tutorial is showing.
        /// </summary>
        public override bool CanPause()
        {
            if (b_TutOn)
                return false;

            return true;
        }

    }
}
