/*
 * Splash screen shown while the game loads. It draws the logo centred on screen with a "Loading"
 * label below it, blinking between yellow and green, and turns bloom off.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace JalvaLin.States
{
    public class LoadingState : State
    {
        Texture2D t_Logo;
        Vector2 v2_LogoPosition;
        Vector2 v2_LogoCentre;
        float f_Timer = 0f;

        public LoadingState()
        {
            t_Logo = Loader.LoadTexture2D("ui//ui_splash");
            v2_LogoCentre = new Vector2(t_Logo.Width / 2, t_Logo.Height / 2);
            v2_LogoPosition = new Vector2(Settings.ScreenWidth / 2, Settings.ScreenHeight / 2);
        }

        public override void PrepareForPreBloom()
        {
            Graphics.PreferBloom = false;
        }

        public override void DrawBloom(GameTime gameTime)
        {
            Graphics.DrawSprite(t_Logo, v2_LogoPosition, Color.White, v2_LogoCentre, 1f, 0f, 0.8f);
            Color colour = Color.Yellow;
            // The timer runs from -200 to 200 ms; at or below 0 the label is yellow and above 0 it
            // is green, so each colour lasts about 200 ms. For example, 190 plus 16 gives 206,
            // which resets to -200.
            f_Timer += gameTime.ElapsedGameTime.Milliseconds;
            if (f_Timer > 200)
            {
                f_Timer = -200;
            }
            if (f_Timer > 0)
                colour = Color.Green;

            Graphics.DrawEmbossString(Loader.Fonts["Digitek"], "Loading", v2_LogoPosition + new Vector2(-85, 70), colour, Color.Black, 1f);
        }
    }
}
