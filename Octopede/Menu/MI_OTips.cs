using Microsoft.Xna.Framework;
using JalvaLin;
using JalvaLin.Menu;

namespace Octopede.Menu
{
	/// <summary>
	/// A single page menu class that cycles through a number of helpful tips
	/// for Octopede.
	/// </summary>
	public class MI_OTips : MenuItem
	{
		private string[] s_CurrentTips;
		private float f_TimeSinceChange;
		private bool b_DoneFirstTip = false;

		/// <summary>
		/// Creates a tips menu item and sets the tip
		/// </summary>
		public MI_OTips(MenuPage owner)
			: base(owner, new Vector2(90, 475))
		{
			GetNewTip();
		}

		/// <summary>
		/// Updates the tip view
		/// </summary>
		/// <param name="gameTime"></param>
		public override void Update(GameTime gameTime)
		{
			// Counts down in milliseconds; GetNewTip resets it to 15000, so each tip stays on
			// screen for about fifteen seconds.
			f_TimeSinceChange -= gameTime.ElapsedGameTime.Milliseconds;
			if (f_TimeSinceChange < 0)
				GetNewTip();
		}

		/// <summary>
		/// Draws the tips
		/// </summary>
		/// <param name="gameTime"></param>
		public override void Draw(GameTime gameTime)
		{
			Vector2 p = Position;
			
			for (int i = 0; i < s_CurrentTips.Length; i++)
			{
				Graphics.DrawEmbossString(
					Loader.Fonts["UI"],
					s_CurrentTips[i],
					p,
					Color.Green,
					Color.Black,
					1.5f);
				p += new Vector2(0, 30);
			}
		}

		/// <summary>
		/// Picks a tip to get
		/// </summary>
		private void GetNewTip()
		{
			string sTip;
			
			// The first tip shown is always Tips[0]; every later one is picked at random.
			if (!b_DoneFirstTip)
			{
				b_DoneFirstTip = true;
				sTip = OctopedeSkeleton.Tips[0];
			}
			else
			{
				sTip = OctopedeSkeleton.Tips[Helper.GetRandomInt(0, OctopedeSkeleton.Tips.Count)];
			}

			s_CurrentTips = Helper.StringAsArrayOfMeasuredLines(sTip, Loader.Fonts["UI"], 235);
			f_TimeSinceChange = 15000;
		}
	}
}
