/*
 * Runs the in-game developer overlay: a frame-rate counter, a drop-down text console with command
 * history and a registry of debug commands, a build watermark, a title-safe overlay and a list of
 * monitored values. Nearly all of its state is static, so any code can write console messages,
 * monitor values or add commands without holding the instance. The instance's Load sizes the
 * console and registers the built-in commands. Update counts time and toggles and edits the
 * console, Draw counts frames, and the static DrawDebug renders everything. Messages written
 * before Load are kept but not trimmed until the console knows how many lines fit.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using JalvaLin.DebugCommands;

namespace JalvaLin
{
    public class Debug : JalvaLin.Helpers.ServicesComponent
    {
        #region *** STATICS *** //

        /// <summary>
        /// Top-right anchor for the FPS text, computed in Load.
        /// </summary>
        static Vector2 v2_FPSPosition;

        /// <summary>
        /// Semi-transparent strip covering the top third of the screen, built in Load.
        /// </summary>
        static Texture2D t_ConsoleBackground;
        /// <summary>
        /// Position of the input line; message lines are drawn upward from here.
        /// </summary>
        static Vector2 v2_ConsoleTextPosition;
        /// <summary>
        /// Vertical step between console lines, equal to the adjusted font line height.
        /// </summary>
        static Vector2 v2_ConsoleTextGap;

        /// <summary>
        /// Drawn at the screen origin whenever ShowTitleSafe is true.
        /// </summary>
        static Texture2D t_TitleSafeArea;
        #endregion

        #region *** FIELDS *** //

        /// <summary>
        /// Stays false until Load has set i_MaxConsoleMessages. While false, WriteConsoleMessage
        /// skips trimming, because with a limit of 0 its loop would delete every message, including
        /// the one just written.
        /// </summary>
        static bool b_ReadyForMessages = false;

        /// <summary>
        /// Frames counted in the last completed one-second window; this is the number DrawDebug
        /// shows.
        /// </summary>
        static int i_FPS = 0;
        /// <summary>
        /// Draw calls since the current window began; Draw increments it and Update resets it.
        /// </summary>
        static int i_FrameCount = 0;
        /// <summary>
        /// Game time accumulated toward the next one-second window; any excess over a second
        /// carries forward.
        /// </summary>
        static TimeSpan ts_ElapsedTime = TimeSpan.Zero;

        #endregion
        #region *** ACCESSORS *** //

        /// <summary>
        /// Toggled by Update. While true, keyboard input feeds the command line and DrawDebug draws
        /// the console.
        /// </summary>
        public static bool ConsoleOn { get; private set; }
        /// <summary>
        /// Load sets this to false for Gold builds and true otherwise; the public setter lets other
        /// code change it afterwards.
        /// </summary>
        public static bool ShowWaterMark { get; set; }
        #endregion

        #region *** CONSTRUCTORS *** //

        /// <summary>
        /// Flags the component to receive both Update and Draw calls from its host.
        /// </summary>
        public Debug()
        {
            b_RequireDraw = true;
            b_RequireUpdate = true;
        }
        #endregion


        #region *** COMPONENT METHODS *** //

        public override void Load(ContentManager content, GraphicsDeviceManager devicemanager)
        {
            // The watermark is shown in every build mode except Gold.
            ShowWaterMark = (Engine.Build == Engine.BuildMode.Gold) ? false : true;
            
            t_TitleSafeArea = Loader.LoadTexture2D("safearea");

            #region *** WATERMARK *** //

            // The watermark sits one Debug-font text height above the bottom edge, five pixels in
            // from the left.
            v2_Watermark = new Vector2(5, Settings.ScreenHeight - Loader.Fonts["Debug"].MeasureString("666").Y);

            // The monitor list starts two text heights above the bottom, directly above the
            // watermark, and DrawDebug stacks its entries upward by v2_MonitorGap.
            v2_Monitor = new Vector2(5, Settings.ScreenHeight - (Loader.Fonts["Debug"].MeasureString("666").Y * 2));
            v2_MonitorGap = new Vector2(0, Loader.Fonts["Debug"].MeasureString("666").Y);
            #endregion

            #region *** FPS COUNTER *** //

            // Placed so that the measured width of the text in the DebugTitle font ends at the
            // right edge, five pixels down.
            v2_FPSPosition = new Vector2(Settings.ScreenWidth - Loader.Fonts["DebugTitle"].MeasureString("666").X, 5);
            #endregion

            #region *** CONSOLE *** //

            //Create the background
            int i = Settings.ScreenHeight / 3;
            // Gray with alpha 124 of 255 gives a roughly half-transparent backdrop.
            Color c = Color.Gray;
            c.A = 124;

            // The console height i is a third of the screen height, for example 240 on a 720-pixel
            // screen.
            t_ConsoleBackground = Graphics.CreateTexture(Settings.ScreenWidth, i, c);

            //Figure out how many messages will fit in the console
            Vector2 s = Loader.Fonts["Debug"].MeasureString("Sample string");
            // Shortens the line step by three pixels so lines pack tighter than the font's
            // measured height.
            s.Y -= 3;

            // Integer division floors the count. For example, with i = 240 and a measured height
            // of 19, s.Y = 16 and 240 / 16 gives 15 lines.
            i_MaxConsoleMessages = (int)(i / s.Y);

            //Figure out the start position of the text (and the gap between messages)
            v2_ConsoleTextPosition = new Vector2(15, (i_MaxConsoleMessages - 1) * s.Y);

            // The input line sits on the last of those rows, at y = (15 - 1) * 16 = 224 in the
            // example, and each message is drawn one 16-pixel step above the previous one.
            v2_ConsoleTextGap = new Vector2(0, s.Y);

            //Start writing messages...
            b_ReadyForMessages = true;

            //Load commands
            LoadDebugCommands();

            #endregion
            

            base.Load(content, devicemanager);
        }

        /// <summary>
        /// Fills list_Commands with the built-ins. SearchAndRunCommand takes the first command
        /// whose Name matches, and AddConsoleCommands rejects later additions whose names repeat
        /// these.
        /// </summary>
        void LoadDebugCommands()
        {
            list_Commands.Add(new DC_Show());
            list_Commands.Add(new DC_Set());
            list_Commands.Add(new DC_Game());
            list_Commands.Add(new DC_SaveSettings());
            list_Commands.Add(new DC_ApplyGraphics());
            list_Commands.Add(new DC_PlaySound());
            list_Commands.Add(new DC_SpitCommands());
            list_Commands.Add(new DC_Clear());
            list_Commands.Add(new DC_Exit());
            list_Commands.Add(new DC_Play());
            list_Commands.Add(new DC_FOAD());
            list_Commands.Add(new DC_PIMA());
            list_Commands.Add(new DC_Hello());
            list_Commands.Add(new DC_Charlie());
            list_Commands.Add(new DC_Velbeno());
            list_Commands.Add(new DC_Velnefen());
            list_Commands.Add(new DC_Velravio());
            list_Commands.Add(new DC_Trippy());
            list_Commands.Add(new DC_HideWatermark());
        }

        public override void Update(GameTime gameTime)
        {
            #region *** CORE *** //

            //Handle the framerate counter
            ts_ElapsedTime += gameTime.ElapsedGameTime;

            // The test is strictly greater than one second. Subtracting rather than zeroing keeps
            // the leftover, so 1.02 s becomes 0.02 s and the windows stay aligned to game time.
            if (ts_ElapsedTime > TimeSpan.FromSeconds(1))
            {
                ts_ElapsedTime -= TimeSpan.FromSeconds(1);
                i_FPS = i_FrameCount;
                i_FrameCount = 0;
            }

            #endregion

            #region *** RAISE CONSOLE *** //

            //The console can be raised by pressing F1
            if ((Engine.Build == Engine.BuildMode.Gold)
                || (Engine.Build == Engine.BuildMode.Developer)
                || (Engine.Build == Engine.BuildMode.Press))
            {
                // F1 toggles the console in Gold, Developer and Press builds; other build modes
                // have no keyboard toggle here.
                if (Input.KeyTapped(Keys.F1)) ConsoleOn = !ConsoleOn;
            }

            //If it's a Gold build, it can also be raised by pressing back
            if (Engine.Build == Engine.BuildMode.Gold)
            {
                // Gold builds also toggle on player one's Back button, which lets a gamepad open
                // the console.
                if (Input.ButtonTapped(Buttons.Back, PlayerIndex.One)) ConsoleOn = !ConsoleOn;
            }
            #endregion

            #region *** UPDATE CONSOLE COMMAND *** //
            if (ConsoleOn)
            {
                // The command line is edited only while the console is open, so typing during play
                // is not captured.
                UpdateConsoleCommand(gameTime);
            }
            #endregion
        }

        /// <summary>
        /// Up and Down browse the console messages and copy the chosen one into the command line.
        /// Typed keys are then applied, and a completed line runs the command and ends browsing.
        /// The history is the whole message list, so output lines can be recalled too.
        /// </summary>
        void UpdateConsoleCommand(GameTime gameTime)
        {
            //Allow for arrow keys up and down
            bool complete = false;

            if (Input.KeyTapped(Keys.Down) && list_ConsoleMessages.Count > 0)
            {
                if (i_PreviousCommandSelection == -1)
                {
                    // From no selection, Down jumps to the oldest message at the end of the list;
                    // later presses move toward newer ones, clamped at index 0.
                    i_PreviousCommandSelection = list_ConsoleMessages.Count -1;
                }
                else
                {
                    i_PreviousCommandSelection--;
                }

                if (i_PreviousCommandSelection < 0) i_PreviousCommandSelection = 0;
                s_ConsoleCommand = list_ConsoleMessages[i_PreviousCommandSelection].Message;
            }
            else if(Input.KeyTapped(Keys.Up) && list_ConsoleMessages.Count > 0)
            {
                if (i_PreviousCommandSelection == -1)
                {
                    // From no selection, Up picks the newest message at index 0; later presses
                    // move toward older ones. For example, with 3 messages, four Up presses give
                    // 0, 1, 2, 2.
                    i_PreviousCommandSelection = 0;
                }
                else
                {
                    i_PreviousCommandSelection++;
                }

                if (i_PreviousCommandSelection > list_ConsoleMessages.Count - 1) i_PreviousCommandSelection = list_ConsoleMessages.Count - 1;
                s_ConsoleCommand = list_ConsoleMessages[i_PreviousCommandSelection].Message;
            }

            //Fill the s_ConsoleCommand string with the next letter if needed
            s_ConsoleCommand = Input.KeyboardGetNextLetter(s_ConsoleCommand, out complete, true);

            // complete is set by the input helper once the line is finished.
            if (complete)
            {
                SearchAndRunCommand();
                // Resets browsing, so the next Up or Down starts again from an end of the list.
                i_PreviousCommandSelection = -1;
            }
        }

        /// <summary>
        /// Only counts frames. The overlay itself is drawn by the static DrawDebug, which has to be
        /// called separately.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            i_FrameCount++;

        }

        /// <summary>
        /// Draws in a fixed order: title-safe overlay, FPS, console, watermark, then monitors.
        /// Later items paint over earlier ones.
        /// </summary>
        public static void DrawDebug(GameTime gameTime)
        {
            #region *** TITLE SAFE AREA *** //
            if (ShowTitleSafe) Graphics.DrawSprite(t_TitleSafeArea, Vector2.Zero, Color.White);
            #endregion

            #region *** DRAW FPS *** //

            if (Settings.ShowFPS)
            {
                // Shows the count from the last completed second, not the current frame.
                Graphics.DrawEmbossString(Loader.Fonts["Title"], i_FPS.ToString(), v2_FPSPosition, Color.White, Color.Black, 1);
            }
            #endregion

            #region *** DRAW THE CONSOLE *** //
            if (ConsoleOn)
            {
                // The background covers the top third of the screen, starting at the origin.
                Graphics.DrawSprite(t_ConsoleBackground, Vector2.Zero, Color.White);

                Vector2 start = v2_ConsoleTextPosition;

                for (int i = 0; i < list_ConsoleMessages.Count; i++)
                {
                    // `start -= gap` subtracts before drawing, so the newest message lands one
                    // step above the input line and older ones climb. In the example, the 14
                    // messages kept fill y = 208 up to 0.
                    Graphics.DrawEmbossString(Loader.Fonts["Debug"], list_ConsoleMessages[i].Message, start -= v2_ConsoleTextGap, ConsoleColourFromType(list_ConsoleMessages[i].Type), Color.Black, 0.5f);
                }

                // The prompt is drawn five pixels left of the input text.
                Graphics.DrawEmbossString(Loader.Fonts["Debug"], ">", v2_ConsoleTextPosition - new Vector2(5, 0), Color.White, Color.Black, 0.5f);

                Graphics.DrawEmbossString(Loader.Fonts["Debug"], s_ConsoleCommand, v2_ConsoleTextPosition, Color.White, Color.Black, 0.5f);
            }
            #endregion

            #region *** DRAW WATERMARK *** //

            // The watermark needs both the flag and a non-null text from GameSkeleton.
            if (ShowWaterMark && GameSkeleton.DemoWatermark != null)
            {
                Graphics.DrawEmbossString(Loader.Fonts["Debug"], GameSkeleton.DemoWatermark, v2_Watermark, Color.White, Color.Black, 1);
            }
            #endregion

            if (Engine.Build == Engine.BuildMode.Debug)
            {
                #region *** DRAW MONITOR LIST *** //

                Vector2 vpos = v2_Monitor;

                // Entries stack upward from v2_Monitor, one line each, in dictionary enumeration
                // order; only Debug builds draw them.
                foreach (KeyValuePair<string, object> kvp in dict_Monitor)
                {
                    Graphics.DrawEmbossString(Loader.Fonts["Debug"], (kvp.Key + ": " + kvp.Value), vpos, Color.White, Color.Black, 1);

                    vpos -= v2_MonitorGap;
                }
                #endregion
            }
        }

        #endregion

        #region *** STATIC METHODS *** //


        /// <summary>
        /// Stores a named value, replacing the value of an existing name, and DrawDebug prints it
        /// as "name: value". Returning right after the assignment leaves the enumeration before it
        /// can observe the change.
        /// </summary>
        public static void MonitorVariable(string name, object value)
        {
            foreach (KeyValuePair<string, object> kvp in dict_Monitor)
            {
                if (kvp.Key == name)
                {
                    dict_Monitor[name] = value;
                    return;
                }
            }

            // A new name adds a new monitor line.
            dict_Monitor.Add(name, value);
        }

        /// <summary>
        /// Maps a message type to its draw colour; Message and any unlisted value fall through to
        /// white.
        /// </summary>
        static Color ConsoleColourFromType(ConsoleMessageType type)
        {
            switch (type)
            {
                case ConsoleMessageType.Warning:
                    {
                        return Color.Yellow;
                    }
                case ConsoleMessageType.Success:
                    {
                        return Color.Green;
                    }
                case ConsoleMessageType.Error:
                    {
                        return Color.Red;
                    }
                case ConsoleMessageType.SuccessfulCommand:
                    {
                        return Color.LightBlue;
                    }
                case ConsoleMessageType.FailedCommand:
                    {
                        return Color.Purple;
                    }
                default:
                    {
                        return Color.White;
                    }
            }
        }



        /// <summary>
        /// Merges externally supplied commands and targets into the registry, writing an error per
        /// rejected item and a totals line. Commands are processed before targets, so a target can
        /// attach to a command added in the same call. Both ref lists are only read.
        /// </summary>
        public static void AddConsoleCommands(ref List<DebugCommand> commands, ref List<DebugCommandTarget> targets)
        {
            int commandcount = commands.Count;
            int targetcount = targets.Count;

            int commandsadded = 0;
            int commandsskipped = 0;
            int targetsadded = 0;
            int targetsskipped = 0;

            // With nothing to add, the method returns without writing any message.
            if (commandcount + targetcount == 0) return;

            WriteConsoleMessage("Trying to add " + commandcount + " commands and " + targetcount + " targets...", ConsoleMessageType.Message);

            for (int i = 0; i < commandcount; i++)
            {
                // An object of the target type is refused as a top-level command and counted as
                // skipped.
                if (commands[i] is DebugCommandTarget)
                {
                    WriteConsoleMessage(commands[i].Name + " is a target and can't be added to the command list", ConsoleMessageType.Error);

                    commandsskipped++;
                    continue;
                }

                else
                {
                    //Make sure the command has not already been added
                    bool skip = false;

                    // Names are compared exactly and case-sensitively against the built-ins and
                    // against earlier additions, including those from this same loop.
                    for (int ii = 0; ii < list_Commands.Count; ii++)
                    {
                        if (list_Commands[ii].Name == commands[i].Name)
                        {
                            skip = true;

                            WriteConsoleMessage(commands[i].Name + " already exists in the command list", ConsoleMessageType.Error);

                            commandsskipped++;
                            break;
                        }
                    }

                    if (!skip)
                    {
                        //Add the command
                        list_Commands.Add(commands[i]);
                        commandsadded++;
                    }
                }
            }

            for (int i = 0; i < targetcount; i++)
            {
                bool added = false;

                for (int ii = 0; ii < list_Commands.Count; ii++)
                {
                    //Find the respective command and add the target
                    if (list_Commands[ii].Name == targets[i].DebugCommand)
                    {
                        // The target attaches to the first command whose Name equals its
                        // DebugCommand. AddTarget decides acceptance, and a refusal counts as
                        // skipped.
                        if (!list_Commands[ii].AddTarget(targets[i]))
                        {
                            WriteConsoleMessage(targets[i].Name + " was not added to the target list of " + targets[i].DebugCommand, ConsoleMessageType.Error);

                            targetsskipped++;
                        }
                        else
                        {
                            targetsadded++;
                        }



                        // A matching command was found, whether or not it accepted the target, so
                        // the "not found" error is not written.
                        added = true;
                        break;
                    }
                }

                //If the target wasn't added, display a warning
                if (!added)
                {
                    // No command has that name: the target counts as skipped and gets its own
                    // error.
                    targetsskipped++;
                    WriteConsoleMessage(targets[i].DebugCommand + " not found in the command list for target " + targets[i].Name, ConsoleMessageType.Error);
                }
            }

            // The totals line reads, for example, "3 commands added, 1 skipped. 2 targets added, 0
            // skipped."
            WriteConsoleMessage(commandsadded + " commands added, " + commandsskipped + " skipped. " + targetsadded + " targets added, " + targetsskipped + " skipped.", ConsoleMessageType.Message);
        }

        /// <summary>
        /// Empties the console of its messages
        /// </summary>
        public static void ClearConsole()
        {
            list_ConsoleMessages.Clear();
        }

        /// <summary>
        /// Inserting at index 0 keeps the list newest first. After Load, the oldest entries are
        /// dropped until fewer than i_MaxConsoleMessages remain.
        /// </summary>
        public static void WriteConsoleMessage(string message, ConsoleMessageType type)
        {
            ConsoleMessage m = new ConsoleMessage(message, type);
            list_ConsoleMessages.Insert(0, m);

            if (b_ReadyForMessages)
            {

              
                // `>=` keeps one row free for the input line. With a limit of 15, at most 14
                // messages survive.
                while (list_ConsoleMessages.Count >= i_MaxConsoleMessages)
                {
                    //Remove the oldest message
                    list_ConsoleMessages.RemoveAt(list_ConsoleMessages.Count - 1);
                }
            }
        }

        /// <summary>
        /// Parses s_ConsoleCommand as [COMMAND] [TARGET] [VALUE], runs the first matching command
        /// and handles HELP itself. It then echoes the line in a colour chosen by the outcome and
        /// clears the input.
        /// </summary>
        void SearchAndRunCommand()
        {
            string s_Message = "";

            bool b_CommandRan = false;
            bool b_CommandFound = false;

            string Command = "";
            string Target = "";
            string Value = "";

            // RemoveEmptyEntries makes repeated spaces harmless. Tokens after the third are
            // ignored and missing ones stay empty; "SET  MUSIC 0.5 x" gives SET, MUSIC, 0.5.
            string[] parts = s_ConsoleCommand.Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);

            if (parts.Length > 0)
                Command = parts[0];

            if (parts.Length > 1)
                Target = parts[1];

            if (parts.Length > 2)
                Value = parts[2];

            //Search for the command
            foreach (DebugCommand v in list_Commands)
            {
                // Matching is case-sensitive, so lower-case input finds no command.
                if (v.Name == Command)
                {
                    // The command fills s_Message, which is shown only if it reports failure.
                    b_CommandRan = v.Run(Target, Value, ref s_Message);
                    b_CommandFound = true;
                    break;
                }
            }

            // HELP is answered here rather than from the registry, and its list leaves out
            // commands flagged HiddenCommand.
            if (Command == "HELP")
            {
                b_CommandFound = true;
                b_CommandRan = true;

                WriteConsoleMessage("Console Commands HELP", Debug.ConsoleMessageType.Message);
                WriteConsoleMessage("Console Commands are formatted as follows: [COMMAND] [TARGET] [VALUE]", Debug.ConsoleMessageType.Message);
                WriteConsoleMessage("You can type [COMMAND] HELP for more help on a specific command", Debug.ConsoleMessageType.Message);
                WriteConsoleMessage("There might be some hidden commands... try entering common words (bet you can't find them all)", Debug.ConsoleMessageType.Message);
                
                foreach (DebugCommand v in list_Commands)
                {
                    if (!v.HiddenCommand)
                    {
                        WriteConsoleMessage(v.Name + " - " + v.Help, ConsoleMessageType.Message);
                    }
                }
            }

            if (!b_CommandFound)
            {
                // Empty input also lands here, producing "Command  not found".
                s_Message = "Command " + Command + " not found";
            }

            if (!b_CommandRan)
            {
                // On failure the line is echoed in the FailedCommand colour, then the reason is
                // written as a warning, so the reason ends up as the newest line.
                WriteConsoleMessage(s_ConsoleCommand, Debug.ConsoleMessageType.FailedCommand);
                WriteConsoleMessage(s_Message, Debug.ConsoleMessageType.Warning);
            }
            else
            {
                // On success the line is echoed in the Success colour, green.
                WriteConsoleMessage(s_ConsoleCommand, Debug.ConsoleMessageType.Success);
            }

            // Cleared on every path, so the next input starts empty.
            s_ConsoleCommand = "";
        }

        /// <summary>
        /// Writes the non-hidden commands and their non-hidden targets to DebugCommands.txt in the
        /// working directory, replacing any existing file. Lines read like "SET - help" then "SET
        /// MUSIC - help", with a blank line after each command.
        /// </summary>
        public static void SpitCommands()
        {
            System.IO.StreamWriter sw = new System.IO.StreamWriter("DebugCommands.txt");

            foreach (DebugCommand dc in list_Commands)
            {
                if (dc.HiddenCommand) continue;

                sw.WriteLine(dc.Name + " - " + dc.Help);

                foreach (DebugCommandTarget dct in dc.TargetList)
                {
                    if (dct.HiddenCommand) continue;
                    sw.WriteLine(dc.Name + " " + dct.Name + " - " + dct.Help);
                }

                sw.WriteLine();
            }

            sw.Close();
        }
        #endregion

        #region *** STRUCTURED TYPES *** //

        /// <summary>
        /// Newest-first console lines, capped by WriteConsoleMessage once Load has run.
        /// </summary>
        static List<ConsoleMessage> list_ConsoleMessages = new List<ConsoleMessage>();
        /// <summary>
        /// Zero until Load computes the console capacity.
        /// </summary>
        static int i_MaxConsoleMessages = 0;
        /// <summary>
        /// Text of the input line, shared by editing, history browsing and SearchAndRunCommand.
        /// </summary>
        static string s_ConsoleCommand = "";
        /// <summary>
        /// Index in list_ConsoleMessages recalled by Up and Down; -1 means none. Unlike the rest of
        /// the console state, it belongs to the instance.
        /// </summary>
        int i_PreviousCommandSelection = -1;

        /// <summary>
        /// One console line: its text plus a type that picks its colour.
        /// </summary>
        public struct ConsoleMessage
        {
            public string Message;
            public ConsoleMessageType Type;

            public ConsoleMessage(string text, ConsoleMessageType type)
            {
                this.Message = text;
                this.Type = type;
            }
        }

        public enum ConsoleMessageType
        {
            Message,
            Warning,
            Error,
            Success,
            SuccessfulCommand,
            FailedCommand
        }
        #endregion



        #region *** ENGINE DEBUG COMMANDS *** //
        /// <summary>
        /// Searched by SearchAndRunCommand, listed by HELP and SpitCommands, and extended by
        /// AddConsoleCommands, which keeps names unique.
        /// </summary>
        static List<DebugCommand> list_Commands = new List<DebugCommand>();
        #endregion

        /// <summary>
        /// Name to value pairs shown in the monitor list.
        /// </summary>
        static Dictionary<string, object> dict_Monitor = new Dictionary<string, object>();

        #region *** WATERMARK *** //
        static Vector2 v2_Watermark;
        #endregion

        #region *** MONITOR *** //
        static Vector2 v2_Monitor;
        static Vector2 v2_MonitorGap;
        #endregion

       
        /// <summary>
        /// Set by SHOW TITLESAFE and read by DrawDebug.
        /// </summary>
        public static bool ShowTitleSafe { get; set; }
    }
}
