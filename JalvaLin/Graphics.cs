using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using JalvaLin.Helpers;
using JalvaLin.DebugCommands;

namespace JalvaLin
{
    /// <summary>
    /// Static drawing service that owns the one SpriteBatch, the render targets and the bloom
    /// effects. The device, batch and targets are set only in Load, so nothing here can draw before
    /// the engine loads its components.
    /// </summary>
    public class Graphics : ServicesComponent
    {
        // SpriteBatch (used everywhere)
        private static SpriteBatch spriteBatch;

        // RenderTargets
        private static RenderTarget2D rt_Scene;
        private static RenderTarget2D rt_Bloom1;
        private static RenderTarget2D rt_Bloom2;
        // Effects
        private static Effect fx_BloomCombine;
        private static Effect fx_BloomExtract;
        private static Effect fx_GaussianBlur;

        // Device/DeviceManager
        static GraphicsDevice device;
        public static GraphicsDevice Device { get { return device; } private set { device = value; } }
        static GraphicsDeviceManager graphicsDeviceManager;
        public static GraphicsDeviceManager DeviceManager { get { return graphicsDeviceManager; } private set { graphicsDeviceManager = value; } }

        

        // Clear Colour
        static Color c_ClearColour;
        public static Color ClearColour { get { return c_ClearColour; } set { c_ClearColour = value; } }

        // Bloom
        public enum Preference { None, On, Off };
        /// <summary>
        /// ForceBloom overrides PreferBloom. Only None lets the preference decide.
        /// </summary>
        public static bool UseBloom { get { switch (ForceBloom) {
                                                case Preference.None: return PreferBloom;
                                                case Preference.Off: return false;
                                                case Preference.On: return true;
                                            } return false; } } // Use This
        static bool b_Bloom; public static bool PreferBloom { get { return b_Bloom; } set { b_Bloom = value; } } // Sets this if Prefere Bloom
        static Preference forcebloom; public static Preference ForceBloom { get { return forcebloom; } set { forcebloom = value; } } // Sets this to none (PreferBloom), on (ForceBloom) or off (NoBloom)
        static BloomSettings bloomprofile; public static BloomSettings BloomProfile { get { return bloomprofile; } set { bloomprofile = value; } }

        public Graphics() {
            ForceBloom = Preference.None;
            // Making a Graphics resets these statics: bloom is no longer forced, and the first
            // preset is used.
            BloomProfile = BloomSettings.PresetSettings[0]; // Default Bloom
        }

        /// <summary>
        /// Loads content required by the Graphics Engine
        /// </summary>
        /// <param name="content"></param>
        public override void Load(ContentManager content, GraphicsDeviceManager devicemanager)
        {
            spriteBatch = new SpriteBatch(devicemanager.GraphicsDevice);
            // Device must be set before LoadRenderTargetsAndEffects, which reads its
            // PresentationParameters.
            Device = devicemanager.GraphicsDevice;
            DeviceManager = devicemanager;
            LoadRenderTargetsAndEffects();
            base.Load(content, devicemanager);
        }

        private void LoadRenderTargetsAndEffects()
        {
            // These need Loader to be loaded already, which the engine's component order gives.
            fx_BloomCombine = Loader.LoadEffect("shaders//BloomCombine");
            fx_BloomExtract = Loader.LoadEffect("shaders//BloomExtract");
            fx_GaussianBlur = Loader.LoadEffect("shaders//GaussianBlur");

            // Create the scene render target, matching the back buffer format and multisampling settings.
            PresentationParameters pp = Device.PresentationParameters;

            int width = Settings.ScreenWidth;
            int height = Settings.ScreenHeight;

            SurfaceFormat format = pp.BackBufferFormat;

            // Format and multisampling match the back buffer, so copying the scene back does not
            // change them. DiscardContents is enough because the target is cleared and redrawn
            // every frame.
            rt_Scene = new RenderTarget2D(Device, width, height, false, format, pp.DepthStencilFormat, pp.MultiSampleCount, RenderTargetUsage.DiscardContents);

            // Now create two smaller off-screen render targets, for bloom processing
            width = width / 2;
            // Integer halves, e.g. 1280x720 gives 640x360, and odd sizes round down. The blur
            // passes then work on a quarter of the pixels.
            height = height / 2;

            // There is no depth buffer, because these targets only ever receive full-screen quads.
            rt_Bloom1 = new RenderTarget2D(Device, width, height, false, format, DepthFormat.None);
            rt_Bloom2 = new RenderTarget2D(Device, width, height, false, format, DepthFormat.None);
        }

        public static void DrawFrame(GameTime gameTime)
        {
            // This runs every frame, so bloom happens only when ForceBloom is On. A PreferBloom
            // set elsewhere is overwritten here.
            PreferBloom = false;

            // The order sets the layering: pre-bloom first, then the bloomed scene, then
            // post-bloom on top.
            DrawPreBloom(gameTime);
            DrawBloom(gameTime);
            DrawPostBloom(gameTime);
        }

        /// <summary>
        /// Draws Pre-Bloom content - never effected by Bloom Extraction
        /// </summary>
        /// <param name="gameTime"></param>
        private static void DrawPreBloom(GameTime gameTime)
        {
            // This layer draws to the current target, before any render target is set this frame.
            Engine.Instance.ActiveState.PrepareForPreBloom();

            Device.Clear(ClearColour);

            // BackToFront sorts by depth, so larger depths such as DrawSprite's default of 0.9999
            // end up furthest back.
            spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend);
            Engine.Instance.ActiveState.DrawPreBloom(gameTime);
            Engine.Instance.DrawPreBloom(gameTime);
            spriteBatch.End();


        }

        /// <summary>
        /// Draws bloom content, and any other graphics to be rendered to the RT and bloom extracted
        /// </summary>
        /// <param name="gameTime"></param>
        private static void DrawBloom(GameTime gameTime)
        {
            Engine.Instance.ActiveState.PrepareForBloom();

            // The bloom layer goes to rt_Scene, so the same image can be both extracted for bloom
            // and used as the base of the combine.
            Device.SetRenderTarget(rt_Scene);
            Device.Clear(ClearColour);

            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend);
            Engine.Instance.ActiveState.DrawBloom(gameTime);
            Engine.Instance.DrawBloom(gameTime);
            spriteBatch.End();

            // Switch back to the back buffer before the scene is copied or combined onto it.
            Device.SetRenderTarget(null);

            if (UseBloom) {
                PostProcessBloom();
            }
            else {
                // With no bloom, the scene is copied as is, with opaque blending, at the render
                // target's size.
                DrawTextureToFullscreen(rt_Scene, rt_Scene.Width, rt_Scene.Height, null);
            }
        }

        /// <summary>
        /// Draws content which shouldnt suffer from Bloom Extracation
        /// </summary>
        /// <param name="gameTime"></param>
        private static void DrawPostBloom(GameTime gameTime)
        {
            Engine.Instance.ActiveState.PrepareForPostBloom();

            // This is drawn after the bloom output, so it lies on top and never goes through the
            // extract.
            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend);
            Engine.Instance.ActiveState.DrawPostBloom(gameTime);
            Engine.Instance.DrawPostBloom(gameTime);
            spriteBatch.End();
        }

        static void DrawIntoRenderTarget(Texture2D texture, RenderTarget2D renderTarget, Effect effect)
        {
            Device.SetRenderTarget(renderTarget);
            DrawTextureToFullscreen(texture, renderTarget.Width, renderTarget.Height, effect);
        }

        static void DrawTextureToFullscreen(Texture2D texture, int width, int height, Effect effect)
        {
            // Opaque blending means the texture replaces what is under it. The effect, when given,
            // acts as the pixel shader.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Opaque, null, null, null, effect);
            spriteBatch.Draw(texture, new Rectangle(0, 0, width, height), Color.White);
            spriteBatch.End();
        }

        /// <summary>
        /// Creates an Texture2D
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="colour"></param>
        /// <returns></returns>
        public static Texture2D CreateTexture(int width, int height, Color colour)
        {
            Texture2D texture = new Texture2D(Device, width, height);

            // One colour per texel in row order, e.g. 4x2 gives 8 entries.
            int len = (width * height);
            Color[] c_DataArray = new Color[len];

            for (int i = 0; i < len; i++)
            {
                c_DataArray[i] = colour;
            }

            texture.SetData<Color>(c_DataArray);
            return texture;
        }

        /// <summary>
        /// Post-Processes Bloom
        /// </summary>
        static void PostProcessBloom()
        {
            // Pass 1: draw the scene into rendertarget 1, using a
            // shader that extracts only the brightest parts of the image.
            Device.SamplerStates[1] = SamplerState.LinearClamp;
            fx_BloomExtract.Parameters["BloomThreshold"].SetValue(BloomProfile.BloomThreshold);

            DrawIntoRenderTarget(rt_Scene, rt_Bloom1, fx_BloomExtract);

            // Pass 2: draw from rendertarget 1 into rendertarget 2,
            // using a shader to apply a horizontal gaussian blur filter.
            SetBlurEffectParameters(1.0f / rt_Bloom1.Width, 0);

            DrawIntoRenderTarget(rt_Bloom1, rt_Bloom2, fx_GaussianBlur);

            // Pass 3: draw from rendertarget 2 back into rendertarget 1,
            // using a shader to apply a vertical gaussian blur filter.
            SetBlurEffectParameters(0, 1.0f / rt_Bloom1.Height);

            DrawIntoRenderTarget(rt_Bloom2, rt_Bloom1, fx_GaussianBlur);

            // Pass 4: draw both rendertarget 1 and the original scene
            // image back into the main backbuffer, using a shader that
            // combines them to produce the final bloomed result.
            Device.SetRenderTarget(null);

            EffectParameterCollection parameters = fx_BloomCombine.Parameters;

            parameters["BloomIntensity"].SetValue(BloomProfile.BloomIntensity);
            parameters["BaseIntensity"].SetValue(BloomProfile.BaseIntensity);
            parameters["BloomSaturation"].SetValue(BloomProfile.BloomSaturation);
            parameters["BaseSaturation"].SetValue(BloomProfile.BaseSaturation);

            // The scene is bound as a second texture, while the blurred bloom is the sprite's own
            // texture.
            parameters["BaseTexture"].SetValue(rt_Scene);

            // This draws at full screen size, so the half-size bloom is stretched back up.
            DrawTextureToFullscreen(rt_Bloom1, Settings.ScreenWidth, Settings.ScreenHeight, fx_BloomCombine);
        }

        static void SetBlurEffectParameters(float dx, float dy)
        {
            EffectParameter weightsParameter, offsetsParameter;

            weightsParameter = fx_GaussianBlur.Parameters["SampleWeights"];
            offsetsParameter = fx_GaussianBlur.Parameters["SampleOffsets"];

            // Look up how many samples our gaussian blur effect supports.
            int sampleCount = weightsParameter.Elements.Count;

            // Create temporary arrays for computing our filter settings.
            float[] sampleWeights = new float[sampleCount];
            Vector2[] sampleOffsets = new Vector2[sampleCount];

            // The first sample always has a zero offset.
            sampleWeights[0] = ComputeGaussian(0);
            sampleOffsets[0] = new Vector2(0);

            // Maintain a sum of all the weighting values.
            float totalWeights = sampleWeights[0];

            // Add pairs of additional sample taps, positioned
            // along a line in both directions from the center.
            for (int i = 0; i < sampleCount / 2; i++)
            {
                // Store weights for the positive and negative taps.
                float weight = ComputeGaussian(i + 1);

                // Odd slots hold the positive tap of each pair, and even slots hold the negative
                // tap.
                sampleWeights[i * 2 + 1] = weight;
                sampleWeights[i * 2 + 2] = weight;

                totalWeights += weight * 2;

                // To get the maximum amount of blurring from a limited number of
                // pixel shader samples, we take advantage of the bilinear filtering
                // hardware inside the texture fetch unit. If we position our texture
                // coordinates exactly halfway between two texels, the filtering unit
                // will average them for us, giving two samples for the price of one.
                // This allows us to step in units of two texels per sample, rather
                // than just one at a time. The 1.5 offset kicks things off by
                // positioning us nicely in between two texels.
                float sampleOffset = i * 2 + 1.5f;

                Vector2 delta = new Vector2(dx, dy) * sampleOffset;

                // Store texture coordinate offsets for the positive and negative taps.
                sampleOffsets[i * 2 + 1] = delta;
                sampleOffsets[i * 2 + 2] = -delta;
            }

            // Normalize the list of sample weightings, so they will always sum to one.
            for (int i = 0; i < sampleWeights.Length; i++)
            {
                // Dividing by the sum makes the weights add up to 1, e.g. raw weights 0.4, 0.2,
                // 0.2 become 0.5, 0.25, 0.25. This keeps brightness unchanged.
                sampleWeights[i] /= totalWeights;
            }

            // Tell the effect about our new filter settings.
            weightsParameter.SetValue(sampleWeights);
            offsetsParameter.SetValue(sampleOffsets);
        }

        static float ComputeGaussian(float n)
        {
            // The leading factor is the same for every tap and cancels in the normalisation, so
            // only the exponent shapes the weights. A larger BlurAmount moves more weight to the
            // outer taps.
            float theta = BloomProfile.BlurAmount;

            return (float)((1.0 / Math.Sqrt(2 * Math.PI * theta)) *
                            Math.Exp(-(n * n) / (2 * theta * theta)));
        }

        #region Draw Functions and Draw Extensions

        /// <summary>
        /// One pixel on each axis, scaled by thickness in DrawEmbossString.
        /// </summary>
        static Vector2 v2_TextOffset = new Vector2(1f, 1f);

        /// <summary>
        /// Draws a sprite wit hall required variables
        /// </summary>
        /// <param name="texture"></param>
        /// <param name="position"></param>
        /// <param name="colour"></param>
        /// <param name="centre"></param>
        /// <param name="scale"></param>
        public static void DrawSprite(Texture2D texture, Vector2 position, Color colour, Vector2 centre, float scale, float rotation, float depth)
        {
            // The flip comes from DC_Trippy.SpriteEffects rather than a parameter. The next
            // overload takes it explicitly.
            spriteBatch.Draw(texture, position, null, colour, rotation, centre, scale, DC_Trippy.SpriteEffects, depth);
        }

        public static void DrawSprite(Texture2D texture, Vector2 position, Color colour, Vector2 centre, float scale, float rotation, float depth, SpriteEffects spriteeffects)
        {
            spriteBatch.Draw(texture, position, null, colour, rotation, centre, scale, spriteeffects, depth);
        }

        public static void DrawSprite(Texture2D texture, Vector2 position, Color colour)
        {
            // This default depth puts the sprite almost at the back when the batch sorts
            // BackToFront.
            DrawSprite(texture, position, colour, Vector2.Zero, 1f, 0f, 0.9999f);
        }

        public static void DrawSprite(Texture2D texture, Vector2 position, Color colour, float depth)
        {
            DrawSprite(texture, position, colour, Vector2.Zero, 1f, 0, depth);
        }

        /// <summary>
        /// Draws an emboss string (omg!!!!!!!!)
        /// </summary>
        /// <param name="font"></param>
        /// <param name="text"></param>
        /// <param name="position"></param>
        /// <param name="colourA"></param>
        /// <param name="colourB"></param>
        /// <param name="thickness"></param>
        public static void DrawEmbossString(SpriteFont font, string text, Vector2 position, Color colourA, Color colourB, float thickness)
        {
            DrawEmbossString(font, text, position, colourA, colourB, thickness, 0f);
        }

        public static void DrawEmbossString(SpriteFont font, string text, Vector2 position, Color colourA, Color colourB, float thickness, float depth)
        {
            DrawEmbossString(font, text, position, colourA, colourB, thickness, depth, false);
        }

        public static void DrawEmbossString(SpriteFont font, string text, Vector2 position, Color colourA, Color colourB, float thickness, float depth, bool centred)
        {
            Vector2 offset = v2_TextOffset;
            offset *= thickness;

            if (centred) {
                // Moves the position from the text's centre to its top-left, by half its measured
                // size.
                position -= (font.MeasureString(text) / 2);
            }

            // Two copies in colourB are drawn at -offset and +offset, e.g. (-2,-2) and (2,2) for
            // thickness 2. Their larger depths and earlier draw order put them under the main text
            // whether the batch sorts BackToFront or draws immediately.
            spriteBatch.DrawString(font, text, position - offset, colourB, 0f, Vector2.Zero, 1f, SpriteEffects.None, depth + 0.003f);
            spriteBatch.DrawString(font, text, position + offset, colourB, 0f, Vector2.Zero, 1f, SpriteEffects.None, depth + 0.002f);
            spriteBatch.DrawString(font, text, position, colourA, 0f, Vector2.Zero, 1f, SpriteEffects.None, depth + 0.001f);
        }

        #endregion
    }
}
