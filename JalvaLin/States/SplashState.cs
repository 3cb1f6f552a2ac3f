/*
 * Shows a splash screen until a primary player is chosen and a storage device has been selected.
 * The first PrepareForPreBloom clears b_DeviceReady. After that, Update waits for a player, opens
 * the storage selector once, and exits the state when DeviceSelected marks the device ready.
 * DeviceSelected also loads settings and stats.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;

namespace JalvaLin.States
{
    public class SplashState : State
    {
        Texture2D t_Background;
        Vector2 v2_BackGroundPosition;
        Vector2 v2_BackGroundCentre;

        string[] s_Text = { "PRESS A or start to pick controller" };

        object stateobject;

        bool b_GuideOnce = false;
        bool b_PlayerSelected = false;
        /// <summary>
        /// Starts true but is cleared on the first PrepareForPreBloom, before the device is
        /// requested.
        /// </summary>
        bool b_DeviceReady = true;

        Vector2 v2_TitlePosition = new Vector2(380, 420);
        Vector2 v2_SubTitlePosition = new Vector2(200, 550);

        bool b_Skip = false;
        bool b_DidFirstFrame = false;

        public SplashState()
        {
            t_Background = Loader.LoadTexture2D("ui//ui_splash");
            v2_BackGroundCentre = new Vector2(t_Background.Width / 2, t_Background.Height / 2);
            v2_BackGroundPosition = new Vector2(Settings.ScreenWidth / 2, Settings.ScreenHeight / 2);

            v2_TitlePosition -= new Vector2(65, 0);
            b_Skip = Settings.FastLoad;
            // With FastLoad the keyboard becomes the primary player straight away.
            if (b_Skip) Input.AssignPrimaryPlayer(Input.PlayerType.Keyboard);
        }

        public override void Update(GameTime gameTime)
        {
            Engine.State = Engine.GameState.Splash;

            // Requiring b_DidFirstFrame stops Update from running before the first draw and
            // exiting at once, while b_DeviceReady still holds its initial true.
            if ((!b_PlayerSelected && b_DidFirstFrame) && (b_Skip || Input.FindPrimaryPlayer()))
            {
                b_PlayerSelected = true;
            }

            if (b_PlayerSelected && !b_DeviceReady)
            {
                int numGamers = SignedInGamer.SignedInGamers.Count;
                // b_GuideOnce makes the selector open only once. While the Guide is visible the
                // flag stays false, so the request is retried on the next update.
                if (!b_GuideOnce) {
                    Loader.Device = null;
                    stateobject = "GetDevice for Player One";
                    if (!Guide.IsVisible) {
                        // The selector completes asynchronously and calls DeviceSelected. Until
                        // then b_DeviceReady stays false and the state keeps running.
                        StorageDevice.BeginShowSelector((PlayerIndex)Input.PrimaryPlayer, DeviceSelected, stateobject); 
                        b_GuideOnce = true; }
                }
            }

            if (b_PlayerSelected && b_DeviceReady)
            {
                Engine.Instance.TopStateExited();
            }
        }

        void DeviceSelected(IAsyncResult result)
        {
            Loader.Device = StorageDevice.EndShowSelector(result);
            b_DeviceReady = true;

            // Settings and stats are loaded whether or not a connected device was chosen.
            if (Loader.Device != null && Loader.Device.IsConnected) {
                Settings.Load();
                if (Engine.GameSkeleton != null) Engine.GameSkeleton.LoadStats();
            }
            else {
                Settings.Load();
                if (Engine.GameSkeleton != null) Engine.GameSkeleton.LoadStats();
            }
        }

        public override void PrepareForPreBloom()
        {
            if (!b_DidFirstFrame) {
                // This runs only on the first frame. It forces device selection even though the
                // field starts true.
                b_DeviceReady = false;
            }

            b_DidFirstFrame = true;

            Graphics.PreferBloom = false;
        }

        public override void DrawBloom(GameTime gameTime)
        {
            Graphics.DrawSprite(t_Background, v2_BackGroundPosition, Color.White, v2_BackGroundCentre, 1f, 0, 1f);
            Vector2 pos = v2_TitlePosition;
            for (int i = 0; i < s_Text.Length; i++)
            {
                Graphics.DrawEmbossString(Loader.Fonts["Digitek"], s_Text[i], pos, Color.Yellow, Color.Black, 2f);
                // Each following line of text moves 10 pixels right and 30 down from the one
                // before.
                pos += new Vector2(10, 30);
            }
        }
    }
}
