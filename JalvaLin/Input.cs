/*
 * Polls the keyboard and up to four gamepads once per update into static previous and current
 * snapshots, then turns the difference between the two into tap checks and maps those to menu,
 * pause, movement and fire actions for one primary player. Load must run before any static query,
 * because it allocates the pad arrays and seeds both snapshots; Update then shifts current into
 * previous and polls again. Checks without "Responsive" in the name fire when a button is
 * released, and the Responsive ones fire when it is pressed. FindPrimaryPlayer or
 * AssignPrimaryPlayer picks the device that the Controls_ methods read, and most keyboard branches
 * report nothing while the debug console is open.
 */
namespace JalvaLin
{
	using System;
	using System.Collections.Generic;

	using Microsoft.Xna.Framework;
	using Microsoft.Xna.Framework.Input;
	using Microsoft.Xna.Framework.Graphics;
	using Microsoft.Xna.Framework.Content;

	using JalvaLin.Helpers;

	/// <summary>
	/// Tracks the keyboard and gamepad states between updates.
	/// </summary>
	public class Input : ServicesComponent
	{
		/// <summary>
		/// Per-pad snapshots indexed by the PlayerIndex value 0 to 3, sized by the Keyboard enum
		/// value, which is 4.
		/// </summary>
		private static GamePadState[] gs_Previous;
		private static GamePadState[] gs_Current;

		/// <summary>
		/// Keyboard readings from the previous and current update; every keyboard tap check
		/// compares these two.
		/// </summary>
		private static KeyboardState ks_Previous;
		private static KeyboardState ks_Current;

		/// <summary>
		/// Raw current keyboard state, for callers that need held keys rather than taps.
		/// </summary>
		public static KeyboardState Keyboard { get { return Input.ks_Current; } }

		private static Input.PlayerType pt_PrimaryPlayer;
		public static Input.PlayerType PrimaryPlayer { get { return pt_PrimaryPlayer; } private set { pt_PrimaryPlayer = value; } }

		/// <summary>
		/// Letters that KeyboardGetNextLetter can append; Keys.ToString gives the enum name, so
		/// each key adds one uppercase letter.
		/// </summary>
		private static Keys[] AllowedTextInputKeys =
		{
			Keys.A, Keys.B, Keys.C, Keys.D, Keys.E, Keys.F, Keys.G, Keys.H, Keys.I,
			Keys.J, Keys.K, Keys.L, Keys.M, Keys.N, Keys.O, Keys.P, Keys.Q, Keys.R,
			Keys.S, Keys.T, Keys.U, Keys.V, Keys.W, Keys.X, Keys.Y, Keys.Z
		};
		/// <summary>
		/// Order matters: each key's index equals its digit, and KeyboardGetNextLetter appends that
		/// index directly.
		/// </summary>
		private static Keys[] AllowedNumberInputKeys =
		{
			Keys.D0, Keys.D1, Keys.D2, Keys.D3, Keys.D4, Keys.D5, Keys.D6, Keys.D7, Keys.D8, Keys.D9
		};

		public Input()
			: base()
		{
			this.b_RequireUpdate = true;
			// Static state is reset on every construction; while it is Unset, the PlayerType
			// overloads of the button checks return false.
			PrimaryPlayer = Input.PlayerType.Unset;
		}

		public override void Load(ContentManager content, GraphicsDeviceManager devicemanager)
		{
			// Both snapshots start equal, so nothing counts as tapped until a later poll differs
			// from this one.
			Input.ks_Current = Microsoft.Xna.Framework.Input.Keyboard.GetState();
			Input.ks_Previous = Microsoft.Xna.Framework.Input.Keyboard.GetState();
			// Until this runs the pad arrays are null, so any static pad query made before Load
			// throws.
			Input.gs_Previous = new GamePadState[(int)Input.PlayerType.Keyboard];
			Input.gs_Current = new GamePadState[(int)Input.PlayerType.Keyboard];

			for (int n = 0; n < (int)PlayerType.Keyboard; ++n)
			{
				Input.gs_Previous[n] = GamePad.GetState((PlayerIndex)n);
				Input.gs_Current[n] = GamePad.GetState((PlayerIndex)n);
			}

			base.Load(content, devicemanager);
		}

		public override void Update(GameTime gameTime)
		{
			// Shift before polling; doing it the other way round would make previous equal
			// current, and every tap check would be false.
			Input.ks_Previous = Input.ks_Current;
			Input.ks_Current = Microsoft.Xna.Framework.Input.Keyboard.GetState();

			for (int n = 0; n < (int)PlayerType.Keyboard; ++n)
			{
				Input.gs_Previous[n] = Input.gs_Current[n];
				Input.gs_Current[n] = GamePad.GetState((PlayerIndex)n);
			}
		}

		/// <summary>
		/// Checks to see if a button was pressed and has just been released.
		/// The button needs to be released and pushed again to register here.
		/// </summary>
		/// <param name="button">The button to check against.</param>
		/// <param name="player">The player index to check.</param>
		/// <returns>True if the button is tapped.</returns>
		public static bool ButtonTapped(Buttons button, PlayerIndex player)
		{
			// True only on the update when the button goes from down on the last poll to up on
			// this one; holding it never fires.
			return Input.gs_Current[(int)player].IsButtonUp(button) && Input.gs_Previous[(int)player].IsButtonDown(button);
		}

		/// <summary>
		/// Checks to see if a button was not pressed before and is pressed now.
		/// Registers as soon as the button goes down.
		/// </summary>
		/// <param name="button">The button to check against.</param>
		/// <param name="player">The player index to check.</param>
		/// <returns>True if the player has just pressed the button.</returns>
		public static bool ButtonTappedResponsive(Buttons button, PlayerIndex player)
		{
			// True only on the update when the button goes down, so a held button fires once.
			return Input.gs_Current[(int)player].IsButtonDown(button) && Input.gs_Previous[(int)player].IsButtonUp(button);
		}

		/// <summary>
		/// ButtonTapped for a player type; a player that is not on a gamepad taps no button.
		/// </summary>
		public static bool ButtonTapped(Buttons button, Input.PlayerType player)
		{
			// Keyboard (4) and Unset (5) fail the bound check, and the short-circuit keeps the
			// cast from indexing past the four pads.
			return player < PlayerType.Keyboard && ButtonTapped(button, (PlayerIndex)player);
		}

		/// <summary>
		/// ButtonTappedResponsive for a player type; a player that is not on a gamepad taps no button.
		/// </summary>
		public static bool ButtonTappedResponsive(Buttons button, Input.PlayerType player)
		{
			return player < PlayerType.Keyboard && ButtonTappedResponsive(button, (PlayerIndex)player);
		}

		/// <summary>
		/// Checks to see if a key was pressed and has just been released.
		/// The key needs to be released and pushed again to register here.
		/// </summary>
		/// <param name="key">The key to check against.</param>
		/// <returns>True if the key is tapped.</returns>
		public static bool KeyTapped(Microsoft.Xna.Framework.Input.Keys key)
		{
			// Release-based like ButtonTapped; there is no press-based keyboard variant.
			return Input.ks_Current.IsKeyUp(key) && Input.ks_Previous.IsKeyDown(key);
		}

		/// <summary>
		/// Checks to see if anyone pressed A or start on a gamepad, or space or enter on the keyboard,
		/// and makes that player the primary player.
		/// </summary>
		public static bool FindPrimaryPlayer()
		{
			// While the console is open, no device can claim the primary slot.
			if (Debug.ConsoleOn)
				return false;

			// Pads are checked in index order, so if two tap on the same update the lower-numbered
			// pad wins; the keyboard is tried only after all pads.
			for (int n = 0; n < (int)PlayerType.Keyboard; ++n)
			{
				if (ButtonTapped(Buttons.A, (PlayerIndex)n) || ButtonTapped(Buttons.Start, (PlayerIndex)n))
				{
					// Overwrites any earlier choice, unlike AssignPrimaryPlayer.
					PrimaryPlayer = (PlayerType)n;
					return true;
				}
			}

			if (KeyTapped(Microsoft.Xna.Framework.Input.Keys.Space) || KeyTapped(Microsoft.Xna.Framework.Input.Keys.Enter))
			{
				PrimaryPlayer = Input.PlayerType.Keyboard;
				return true;
			}

			return false;
		}

		public static void AssignPrimaryPlayer(Input.PlayerType type)
		{
			// Only the first assignment sticks; later calls are ignored until the constructor
			// resets the value to Unset.
			if (Input.PrimaryPlayer == Input.PlayerType.Unset)
				Input.PrimaryPlayer = type;
		}

		public static bool SkipPressed()
		{
			// Accepts input from every device, not just the primary player, and does not check the
			// debug console.
			if (KeyTapped(Microsoft.Xna.Framework.Input.Keys.Enter) || KeyTapped(Microsoft.Xna.Framework.Input.Keys.Space) || KeyTapped(Microsoft.Xna.Framework.Input.Keys.Escape))
				return true;

			for (int n = 0; n < (int)PlayerType.Keyboard; ++n)
			{
				if (ButtonTapped(Buttons.A, (PlayerIndex)n) || ButtonTapped(Buttons.Start, (PlayerIndex)n) || ButtonTapped(Buttons.B, (PlayerIndex)n))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Applies this update's tapped keys to s and returns the new string, which the caller must
		/// keep. Edits run in a fixed order: backspace, then space, comma and period, then digits,
		/// then letters. For example, "AB" with Back and C tapped together becomes "AC". Enter adds
		/// no text and only sets the enter flag.
		/// </summary>
		public static string KeyboardGetNextLetter(string s, out bool enter, bool allowNonLetters)
		{
			enter = false;

			if (KeyTapped(Microsoft.Xna.Framework.Input.Keys.Back))
			{
				// Backspace on an empty string is ignored.
				if (s.Length > 0)
					s = s.Remove(s.Length - 1);
			}

			if (allowNonLetters)
			{
				if (KeyTapped(Microsoft.Xna.Framework.Input.Keys.Space))
					s += " ";

				if (KeyTapped(Microsoft.Xna.Framework.Input.Keys.OemComma))
					s += ",";

				if (KeyTapped(Microsoft.Xna.Framework.Input.Keys.OemPeriod))
					s += ".";
			}

			for (int n = 0; n < Input.AllowedNumberInputKeys.Length; ++n)
			{
				// Appends the index, so D7, at index 7, appends "7".
				if (KeyTapped(Input.AllowedNumberInputKeys[n]))
					s += n;
			}

			for (int n = 0; n < Input.AllowedTextInputKeys.Length; ++n)
			{
				if (KeyTapped(Input.AllowedTextInputKeys[n]))
					s += Input.AllowedTextInputKeys[n].ToString();
			}

			if (KeyTapped(Microsoft.Xna.Framework.Input.Keys.Enter))
				enter = true;

			return s;
		}

		public static bool Controls_MenuOff()
		{
			// The keyboard uses release-based KeyTapped and pads use press-based checks, so each
			// device responds at a different moment of a press.
			if (PrimaryPlayer == PlayerType.Keyboard)
			{
				if (Debug.ConsoleOn)
					return false;
				else
					return Input.KeyTapped(Microsoft.Xna.Framework.Input.Keys.Escape);
			}
			else
				return Input.ButtonTappedResponsive(Microsoft.Xna.Framework.Input.Buttons.B, Input.PrimaryPlayer);
		}

		public static bool Controls_MenuOn()
		{
			if (PrimaryPlayer == PlayerType.Keyboard)
			{
				if (Debug.ConsoleOn)
					return false;
				else
					return Input.KeyTapped(Microsoft.Xna.Framework.Input.Keys.Enter);
			}
			else
				return Input.ButtonTappedResponsive(Microsoft.Xna.Framework.Input.Buttons.A, Input.PrimaryPlayer);
		}

		/// <summary>
		/// In pad mode either the d-pad or a deflection of the left stick counts, each only as a
		/// fresh press.
		/// </summary>
		public static bool Controls_MenuDown()
		{
			if (PrimaryPlayer == PlayerType.Keyboard)
			{
				if (Debug.ConsoleOn)
					return false;
				else
					return Input.KeyTapped(Microsoft.Xna.Framework.Input.Keys.Down);
			}
			else
				return Input.ButtonTappedResponsive(Microsoft.Xna.Framework.Input.Buttons.DPadDown, Input.PrimaryPlayer) || Input.ButtonTappedResponsive(Microsoft.Xna.Framework.Input.Buttons.LeftThumbstickDown, Input.PrimaryPlayer);
		}

		public static bool Controls_MenuUp()
		{
			if (PrimaryPlayer == PlayerType.Keyboard)
			{
				if (Debug.ConsoleOn)
					return false;
				else
					return Input.KeyTapped(Microsoft.Xna.Framework.Input.Keys.Up);
			}
			else
				return Input.ButtonTappedResponsive(Microsoft.Xna.Framework.Input.Buttons.DPadUp, Input.PrimaryPlayer) || Input.ButtonTappedResponsive(Microsoft.Xna.Framework.Input.Buttons.LeftThumbstickUp, Input.PrimaryPlayer);
		}

		public static bool Controls_MenuLeft()
		{
			if (PrimaryPlayer == PlayerType.Keyboard)
			{
				if (Debug.ConsoleOn)
					return false;
				else
					return Input.KeyTapped(Microsoft.Xna.Framework.Input.Keys.Left);
			}
			else
				return Input.ButtonTappedResponsive(Microsoft.Xna.Framework.Input.Buttons.DPadLeft, Input.PrimaryPlayer) || Input.ButtonTappedResponsive(Microsoft.Xna.Framework.Input.Buttons.LeftThumbstickLeft, Input.PrimaryPlayer);
		}

		public static bool Controls_MenuRight()
		{
			if (PrimaryPlayer == PlayerType.Keyboard)
			{
				if (Debug.ConsoleOn)
					return false;
				else
					return Input.KeyTapped(Microsoft.Xna.Framework.Input.Keys.Right);
			}
			else
				return Input.ButtonTappedResponsive(Microsoft.Xna.Framework.Input.Buttons.DPadRight, Input.PrimaryPlayer) || Input.ButtonTappedResponsive(Microsoft.Xna.Framework.Input.Buttons.LeftThumbstickRight, Input.PrimaryPlayer);
		}

		public static bool Controls_Pause()
		{
			// There is no console check here, so Escape pauses even while the console is open.
			if (PrimaryPlayer == PlayerType.Keyboard)
				return Input.KeyTapped(Microsoft.Xna.Framework.Input.Keys.Escape);
			else
				return Input.ButtonTappedResponsive(Microsoft.Xna.Framework.Input.Buttons.Start, Input.PrimaryPlayer);
		}

		/// <summary>
		/// Returns the passed direction unless an input replaces it, so callers pass the current
		/// heading to keep it. When several inputs occur on the same update, later checks override
		/// earlier ones.
		/// </summary>
		public static Direction Controls_Movement(Direction direction)
		{
			if (PrimaryPlayer == PlayerType.Keyboard)
			{
				if (Debug.ConsoleOn)
					return direction;

				// Keys are tap-based, so each release changes direction once; W, D, S and A select
				// diagonals, not cardinals.
				if (Input.KeyTapped(Microsoft.Xna.Framework.Input.Keys.Up) || Input.KeyTapped(Microsoft.Xna.Framework.Input.Keys.NumPad8))
				{
					direction = Direction.Top;
				}
				if (Input.KeyTapped(Microsoft.Xna.Framework.Input.Keys.Down) || Input.KeyTapped(Microsoft.Xna.Framework.Input.Keys.NumPad2))
				{
					direction = Direction.Bottom;
				}
				if (Input.KeyTapped(Microsoft.Xna.Framework.Input.Keys.Left) || Input.KeyTapped(Microsoft.Xna.Framework.Input.Keys.NumPad4))
				{
					direction = Direction.Left;
				}
				if (Input.KeyTapped(Microsoft.Xna.Framework.Input.Keys.Right) || Input.KeyTapped(Microsoft.Xna.Framework.Input.Keys.NumPad6))
				{
					direction = Direction.Right;
				}
				if (Input.KeyTapped(Microsoft.Xna.Framework.Input.Keys.W) || Input.KeyTapped(Microsoft.Xna.Framework.Input.Keys.NumPad9))
				{
					direction = Direction.TopRight;
				}
				if (Input.KeyTapped(Microsoft.Xna.Framework.Input.Keys.D) || Input.KeyTapped(Microsoft.Xna.Framework.Input.Keys.NumPad3))
				{
					direction = Direction.BottomRight;
				}
				if (Input.KeyTapped(Microsoft.Xna.Framework.Input.Keys.S) || Input.KeyTapped(Microsoft.Xna.Framework.Input.Keys.NumPad1))
				{
					direction = Direction.BottomLeft;
				}
				if (Input.KeyTapped(Microsoft.Xna.Framework.Input.Keys.A) || Input.KeyTapped(Microsoft.Xna.Framework.Input.Keys.NumPad7))
				{
					direction = Direction.TopLeft;
				}
			}
			else if (!Settings.LeftStick8Dir)
			{
				// This branch indexes the pad arrays with PrimaryPlayer, so it expects one of the
				// four pads to be primary.
				Vector2 RightStick = Input.gs_Current[(int)Input.PrimaryPlayer].ThumbSticks.Right;
				Vector2 LeftStick = Input.gs_Current[(int)Input.PrimaryPlayer].ThumbSticks.Left;

				// Sticks are read from the current state, not as taps, so a held stick returns its
				// direction on every update. The Y tests run after the X tests, so any vertical
				// component wins: (0.5, 0.3) sets Right, then Top.
				if (LeftStick.Length() > 0.2f)
				{
					if (LeftStick.X > 0)
						direction = Direction.Right;
					if (LeftStick.X < 0)
						direction = Direction.Left;
					if (LeftStick.Y > 0)
						direction = Direction.Top;
					if (LeftStick.Y < 0)
						direction = Direction.Bottom;
				}

				// The right stick, past the same 0.2 dead zone, overrides the left stick with the
				// diagonal of its quadrant; a reading exactly on an axis changes nothing.
				if (RightStick.Length() > 0.2f)
				{
					if (RightStick.X > 0 && RightStick.Y > 0)
						direction = Direction.TopRight;
					if (RightStick.X > 0 && RightStick.Y < 0)
						direction = Direction.BottomRight;
					if (RightStick.X < 0 && RightStick.Y < 0)
						direction = Direction.BottomLeft;
					if (RightStick.X < 0 && RightStick.Y > 0)
						direction = Direction.TopLeft;
				}
				else
				{
					// The d-pad is consulted only while the right stick is idle; it overrides the
					// left stick, and simultaneous presses rank Left, Right, Up, Down.
					if (Input.ButtonTappedResponsive(Buttons.DPadLeft, (PlayerIndex)Input.PrimaryPlayer))
						direction = Direction.Left;
					else if (Input.ButtonTappedResponsive(Buttons.DPadRight, (PlayerIndex)Input.PrimaryPlayer))
						direction = Direction.Right;
					else if (Input.ButtonTappedResponsive(Buttons.DPadUp, (PlayerIndex)Input.PrimaryPlayer))
						direction = Direction.Top;
					else if (Input.ButtonTappedResponsive(Buttons.DPadDown, (PlayerIndex)Input.PrimaryPlayer))
						direction = Direction.Bottom;
				}
			}
			else
			{
				// Eight-direction mode reads only the left stick and ignores the d-pad and the
				// right stick.
				Vector2 LeftStick = Input.gs_Current[(int)Input.PrimaryPlayer].ThumbSticks.Left;

				if (LeftStick.Length() > 0.2f)
				{
					// Within 0.2 of an axis the stick maps to a cardinal, otherwise to its
					// quadrant's diagonal: (0.1, 0.9) gives Top and (0.7, -0.7) gives BottomRight.
					if (Math.Abs(LeftStick.X) < 0.2f)
					{
						if (LeftStick.Y > 0)
							direction = Direction.Top;
						else if (LeftStick.Y < 0)
							direction = Direction.Bottom;
					}
					else if (Math.Abs(LeftStick.Y) < 0.2f)
					{
						if (LeftStick.X > 0)
							direction = Direction.Right;
						else if (LeftStick.X < 0)
							direction = Direction.Left;
					}

					else if (LeftStick.X > 0 && LeftStick.Y > 0)
						direction = Direction.TopRight;
					else if (LeftStick.X > 0 && LeftStick.Y < 0)
						direction = Direction.BottomRight;
					else if (LeftStick.X < 0 && LeftStick.Y > 0)
						direction = Direction.TopLeft;
					else if (LeftStick.X < 0 && LeftStick.Y < 0)
						direction = Direction.BottomLeft;

				}
			}

			return direction;
		}

		/// <summary>
		/// The keyboard fires on release of Space or NumPad0, and a pad fires on press of the right
		/// trigger.
		/// </summary>
		public static bool Controls_FireA()
		{
			if (PrimaryPlayer == PlayerType.Keyboard)
			{
				if (Debug.ConsoleOn)
					return false;

				if (Input.KeyTapped(Microsoft.Xna.Framework.Input.Keys.Space) || Input.KeyTapped(Microsoft.Xna.Framework.Input.Keys.NumPad0))
					return true;
				else
					return false;
			}
			else
				return Input.ButtonTappedResponsive(Microsoft.Xna.Framework.Input.Buttons.RightTrigger, (PlayerIndex)Input.PrimaryPlayer);
		}

		public static bool Controls_FireB()
		{
			if (PrimaryPlayer == PlayerType.Keyboard)
			{
				if (Debug.ConsoleOn)
					return false;

				if (Input.KeyTapped(Microsoft.Xna.Framework.Input.Keys.Q) || Input.KeyTapped(Microsoft.Xna.Framework.Input.Keys.NumPad5))
					return true;
				else
					return false;
			}
			else
				return Input.ButtonTappedResponsive(Microsoft.Xna.Framework.Input.Buttons.LeftTrigger, (PlayerIndex)Input.PrimaryPlayer);
		}

		public static bool Controls_FireC()
		{
			if (PrimaryPlayer == PlayerType.Keyboard)
			{
				if (Debug.ConsoleOn)
					return false;

				if (Input.KeyTapped(Microsoft.Xna.Framework.Input.Keys.E) || Input.KeyTapped(Microsoft.Xna.Framework.Input.Keys.PageDown))
					return true;
				else
					return false;
			}
			else
				return Input.ButtonTappedResponsive(Microsoft.Xna.Framework.Input.Buttons.RightShoulder, (PlayerIndex)Input.PrimaryPlayer);
		}

		public static bool Controls_FireD()
		{
			if (PrimaryPlayer == PlayerType.Keyboard)
			{
				if (Debug.ConsoleOn)
					return false;

				if (Input.KeyTapped(Microsoft.Xna.Framework.Input.Keys.T) || Input.KeyTapped(Microsoft.Xna.Framework.Input.Keys.Decimal))
					return true;
				else
					return false;
			}
			else
				return Input.ButtonTappedResponsive(Microsoft.Xna.Framework.Input.Buttons.LeftShoulder, (PlayerIndex)Input.PrimaryPlayer);
		}

		public static bool Controls_FireE()
		{
			if (PrimaryPlayer == PlayerType.Keyboard)
			{
				if (Debug.ConsoleOn)
					return false;

				// Enter and pad A are also the Controls_MenuOn inputs, so one press satisfies both
				// if both are checked on the same update.
				if (Input.KeyTapped(Microsoft.Xna.Framework.Input.Keys.R) || Input.KeyTapped(Microsoft.Xna.Framework.Input.Keys.Enter))
					return true;
				else
					return false;
			}
			else
				return Input.ButtonTappedResponsive(Microsoft.Xna.Framework.Input.Buttons.A, (PlayerIndex)Input.PrimaryPlayer);
		}

		/// <summary>
		/// Pad1 to Pad4 are 0 to 3, matching the PlayerIndex values used in the casts. Keyboard, at
		/// 4, doubles as the pad count for array sizes and loops, and Unset follows it, so it fails
		/// every player &lt; Keyboard check.
		/// </summary>
		public enum PlayerType
		{
			Pad1,
			Pad2,
			Pad3,
			Pad4,
			Keyboard,
			Unset
		}
	}
}
