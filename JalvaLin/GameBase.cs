namespace JalvaLin
{
	using Microsoft.Xna.Framework;
	using Microsoft.Xna.Framework.Input;
	using Microsoft.Xna.Framework.Content;
	using Microsoft.Xna.Framework.GamerServices;
	using Microsoft.Xna.Framework.Graphics;

	using JalvaLin.Helpers;
	using JalvaLin.States;

	/// <summary>
	/// A game is itself a State, so it goes on the engine's stack like any other screen.
	/// </summary>
	public abstract class GameBase : State
	{
		/// <summary>
		/// The GameBoard. 
		/// </summary>
		public GameBoard Board { get; protected set; }

		/// <summary>
		/// The current running instance. There can only be one.
		/// </summary>
		public static GameBase Instance { get; protected set; }

		/// <summary>
		/// Initializes a game.
		/// </summary>
		public GameBase()
			: base()
		{

		}

		public abstract void Load();

		/// <summary>
		/// Starts a new game.
		/// </summary>
		public virtual void StartNewGame()
		{

		}

		public abstract void UpdatePause(GameTime gametime);

		public virtual bool CanPause()
		{
			return true;
		}

		public bool GameEnded { get; protected set; }

		public virtual void GameOver()
		{
			// This only sets the flag, and nothing in this class clears it. Overrides should call
			// this so GameEnded becomes true.
			this.GameEnded = true;
		}
	}
}
