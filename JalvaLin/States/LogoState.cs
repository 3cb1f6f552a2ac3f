/*
 * Shows the logo centred on screen until the elapsed time reaches f_Duration or a skip is
 * requested, then exits itself from the engine's state stack. FastLoad makes every frame a skip.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace JalvaLin.States
{
    public class LogoState : State
    {
        Texture2D t_Logo;
        Vector2 v2_LogoPosition;
        Vector2 v2_LogoCentre;

        float f_Timer = 0f;
        /// <summary>
        /// Measured in milliseconds, which is the unit added to f_Timer on each update.
        /// </summary>
        public const float f_Duration = 10000f;

        bool b_Skip = false;

        public LogoState()
        {
            t_Logo = Loader.LoadTexture2D("logo");
            v2_LogoCentre = new Vector2(t_Logo.Width / 2, t_Logo.Height / 2);
            v2_LogoPosition = new Vector2(Settings.ScreenWidth / 2, Settings.ScreenHeight / 2);
            b_Skip = Settings.FastLoad;
        }

        public override void Update(GameTime gameTime)
        {
            Engine.State = Engine.GameState.Logo;
            // ElapsedGameTime.Milliseconds is a whole number. At 60 fps each frame adds 16, so the
            // logo lasts about 625 frames.
            f_Timer += gameTime.ElapsedGameTime.Milliseconds;
            HandleInput(gameTime);

            if ((f_Timer >= f_Duration) || b_Skip) {
                Engine.Instance.TopStateExited();
            }
        }

        public override void HandleInput(GameTime gameTime)
        {
            // The flag is overwritten every frame, so it reflects only the current frame's press.
            // FastLoad then forces it back to true.
            b_Skip = Input.SkipPressed();
            if (Settings.FastLoad) b_Skip = true;
        }

        public override void PrepareForPreBloom()
        {
            Graphics.PreferBloom = false;
        }

        public override void DrawBloom(GameTime gameTime)
        {
            Graphics.DrawSprite(t_Logo, v2_LogoPosition, Color.White, v2_LogoCentre, 1f, 0, 1f);
        }
    }
}
