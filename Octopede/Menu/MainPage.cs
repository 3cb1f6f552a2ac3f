using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using JalvaLin;
using JalvaLin.Menu;

namespace Octopede.Menu
{
	/// <summary>
	/// The main/title page of the menu, containing the top-level items
	/// </summary>
	public class MainPage : MenuPage
	{
		#region Fields
		private RenderTarget2D rt_Scene;
		private Texture2D t_Background;
		private MI_OTips mi_Tips;
		private bool b_ItemsAdded = false;
		#endregion

		#region Constructor
		public MainPage(MenuPage owner)
			: base(owner)
		{
			PresentationParameters pp = Graphics.Device.PresentationParameters;
			SurfaceFormat format = pp.BackBufferFormat;
			// Fixed 1024x768 target using the back buffer's formats. With DiscardContents, its
			// contents must be redrawn every time it is set again.
			rt_Scene = new RenderTarget2D(
				Graphics.Device,
				1024, 768,
				false, format, pp.DepthStencilFormat, pp.MultiSampleCount,
				RenderTargetUsage.DiscardContents);
			t_Background = Loader.LoadTexture2D("menu//menu_bgA");
		}
		#endregion

		/// <summary>
		/// Adds the Buy Now!/Exit menu items to the end of the list.
		/// </summary>
		private void CheckTrialItems()
		{
			if (b_ItemsAdded)
				return;

			// Pick up where we left off in ItemOffsets
			Vector2 vPosition = list_Items[list_Items.Count - 1].Position;

			// Add Buy Now and Exit depending upon trial or full version
			if (Guide.IsTrialMode)
				list_Items.Add(new MI_OBuyNow(this, vPosition += ItemOffset));

			// Add Exit button
			list_Items.Add(new MI_Exit(this, vPosition += ItemOffset));

			b_ItemsAdded = true;
		}

		#region Loading
		private bool b_Ready = false;
		private float notReadyTime = 5000;

		/// <summary>
		/// A lazy-run load method for when we have something to draw on the screen
		/// </summary>
		public void LoadPages()
		{
			if (b_Ready)
				return;

			AlwaysDrawSelf = true;

			v2_MenuPosition = new Vector2(90f, 165f);
			SubMenuPosition = new Vector2(440f, 135f);
			ItemOffset = new Vector2(0f, 30f);

			// Build the menu structure
			Vector2 vPosition = v2_MenuPosition;
			ItemColour = Color.Green;
			ItemSelectedColour = Color.Yellow;
			ItemThickness = 1f;

			list_Items.Add(new MI_StartGame(this, vPosition));
			list_Items.Add(new MI_Instructions(this, vPosition += ItemOffset));
			
			List<string> names = new List<string>();
			List<string> values = new List<string>();
			for (int i = 0; i < OctopedeSkeleton.Stats.Count; i++)
			{
				if (OctopedeSkeleton.Stats[i].Category == "High Scores")
				{
					names.Add(OctopedeSkeleton.Stats[i].Name);
					// Raw values are store for the high scores and converted to a string here
					values.Add(
						Score.ScoreValueAsBytes(
							(float)OctopedeSkeleton.Stats[i].Value,
							false));
				}
			}
			list_Items.Add(new MI_OScores(
				this,
				vPosition += ItemOffset,
				"Statistics", 
				names,
				null, // no tags, inline displays don't need it
				values));
			
			list_Items.Add(new MI_Options(this, vPosition += ItemOffset));
			list_Items.Add(new MI_OCredits(this, vPosition += ItemOffset));

			mi_Tips = new MI_OTips(this);

			b_Ready = true;
		}
		#endregion

		#region Update and Draw
		/// <summary>
		/// Basic update - also updates our menu extras
		/// </summary>
		/// <param name="gameTime"></param>
		public override void Update(GameTime gameTime)
		{
			if (!b_Ready)
				notReadyTime -= gameTime.ElapsedGameTime.Milliseconds;
			else
			{
				// Runs only after LoadPages has filled the list, because it reads the last item's
				// position. It adds the items once.
				CheckTrialItems();
				base.Update(gameTime);
				if (mi_Tips != null)
					mi_Tips.Update(gameTime);

				// Set the outline as it would be during that menu
				switch (i_Selection)
				{
					case 0: // Start game
						OctopedeBorder.ConstantLights(LightColour.Green);
						break;
					case 1: // Instructions
						OctopedeBorder.ConstantLights(LightColour.Yellow);
						break;
					case 2: // Statistics
						OctopedeBorder.ConstantLights(LightColour.Cyan);
						break;
					case 3: // Options
						OctopedeBorder.ConstantLights(LightColour.Yellow);
						break;
					case 4: // Credits
						OctopedeBorder.ConstantLights(LightColour.Green);
						break;
					case 5: // Exit
						OctopedeBorder.ConstantLights(LightColour.Red);
						break;
				}

				// Fix for trial mode abnormalities
				if (Guide.IsTrialMode)
				{
					// In trial mode Buy Now sits at index 5 and Exit at 6, so these override the
					// colours set by the switch above.
					if (i_Selection == 5)
						OctopedeBorder.ConstantLights(LightColour.Cyan);
					else if (i_Selection == 6)
						OctopedeBorder.ConstantLights(LightColour.Red);
				}
				else
				{
					// In the full version, seven items means Buy Now was added while in trial
					// mode. Removing index 5 drops it and leaves Exit at index 5.
					if (list_Items.Count == 7)
					{
						list_Items.RemoveAt(5);
					}
				}

				OctopedeBorder.Update(gameTime);

				// Skip straight into the game when fast loading
				if (Settings.FastLoad)
					list_Items[0].Execute(gameTime);
			}
		}

		/// <summary>
		/// Creates our world scene for use later
		/// </summary>
		public override void PrepareForPreBloom()
		{
			Graphics.PreferBloom = true;
			// Everything drawn until PrepareForBloom goes into rt_Scene. DrawBloom then draws it
			// to the back buffer, scaled to the game board.
			Graphics.Device.SetRenderTarget(rt_Scene);
		}

		/// <summary>
		/// Draws the background, the preview for the selected item and the tips
		/// </summary>
		/// <param name="gameTime"></param>
		public override void DrawPreBloom(GameTime gameTime)
		{
			base.DrawPreBloom(gameTime);
			Graphics.DrawSprite(t_Background, Vector2.Zero, Color.White);

			// Until LoadPages runs, only the background is drawn and mi_Tips is still null.
			if (!b_Ready)
				return;

			base.DrawBloom(gameTime);

			// Previews are drawn only while no sub page is open. Statistics (index 2) and Credits
			// (index 4) have none.
			if (stack_SubPages.Count == 0)
				switch (i_Selection)
				{
					case 0:
						Graphics.DrawSprite(
							  Loader.LoadTexture2D("ui//gameplay//gameplay01"),
							  MenuPage.SubMenuPosition + new Vector2(0, 30),
							  Color.White, 0.1f);
						break;
					case 1:
						Graphics.DrawSprite(
							  Loader.LoadTexture2D("ui//gameplay//gameplay02"),
							  MenuPage.SubMenuPosition + new Vector2(0, 30),
							  Color.White, 0.1f);
						break;
					case 3:
						Graphics.DrawSprite(
							  Loader.LoadTexture2D("ui//gameplay//gameplay03"),
							  MenuPage.SubMenuPosition + new Vector2(0, 30),
							  Color.White, 0.1f);
						break;
					// Index 5 is Buy Now in trial mode and Exit otherwise. Index 6 is Exit, which
					// only sits there in trial mode.
					case 5:
						if (Guide.IsTrialMode)
							Graphics.DrawSprite(
								  Loader.LoadTexture2D("ui//gameplay//gameplay05"),
								  MenuPage.SubMenuPosition + new Vector2(0, 30),
								  Color.White, 0.1f);
						else
							Graphics.DrawSprite(
								  Loader.LoadTexture2D("ui//gameplay//gameplay04"),
								  MenuPage.SubMenuPosition + new Vector2(0, 30),
								  Color.White, 0.1f);
						break;
					case 6:
						Graphics.DrawSprite(
							  Loader.LoadTexture2D("ui//gameplay//gameplay04"),
							  MenuPage.SubMenuPosition + new Vector2(0, 30),
							  Color.White, 0.1f);
						break;
				}

			if (mi_Tips != null)
				mi_Tips.Draw(gameTime);
		}

		/// <summary>
		/// Sets the render target to the default screen ready to compose the blur effect
		/// </summary>
		public override void PrepareForBloom()
		{
			base.PrepareForBloom();
			Graphics.Device.SetRenderTarget(null);
		}

		/// <summary>
		/// Draws the scene to the default buffer ready for blurring
		/// </summary>
		/// <param name="gameTime"></param>
		public override void DrawBloom(GameTime gameTime)
		{
			OctopedeBorder.Draw(gameTime);
			Graphics.DrawSprite(rt_Scene, Helper.ScreenSizeHalf, Color.White, OctopedeSkeleton.HalfGameBoardSize, OctopedeSkeleton.GameBoardScale, 0f, 1f);
		}

		#endregion // Update and Draw

		#region Helpers
		/// <summary>
		/// Removes an item from this page
		/// </summary>
		public void RemoveItem(MenuItem itemToRemove)
		{
			list_Items.Remove(itemToRemove);
		}
		#endregion
	}
}
