/*
 * Defines the SET and SHOW console commands and the targets each one exposes. A command's
 * constructor fills list_Targets with its target instances. Each target names its parent through
 * DebugCommand and its own keyword through Name, matching the console's [COMMAND] [TARGET] form.
 * Each target's Run receives the value text, parses it and writes the result straight into a
 * global setting, returning true. Otherwise it fills message with a format hint and returns false.
 * Keyword values such as ON and OFF must match exactly in upper case.
 */
using System;

namespace JalvaLin.DebugCommands
{
    /// <summary>
    /// Groups the value-setting targets; all ten are created here, once per command instance.
    /// </summary>
    public class DC_Set : DebugCommand
    {
        public DC_Set()
        {
            // The keyword the console matches, case-sensitively, against the first input token.
            Name = "SET";
            HiddenCommand = false;

            Help = "is used to set variables to a given value";

            // The first six targets tune fields of the bloom profile; the rest cover colour,
            // resolution and volumes.
            list_Targets.Add(new DCT_Set_BSThreshhold());
            list_Targets.Add(new DCT_Set_BSBlur());
            list_Targets.Add(new DCT_Set_BSBloomIntensity());
            list_Targets.Add(new DCT_Set_BSBloomSaturation());
            list_Targets.Add(new DCT_Set_BSBaseIntensity());
            list_Targets.Add(new DCT_Set_BSBaseSaturation());
            list_Targets.Add(new DCT_Set_Background());
            list_Targets.Add(new DCT_Set_Resolution());
            list_Targets.Add(new DCT_Set_EffectVolume());
            list_Targets.Add(new DCT_Set_MusicVolume());
        }
    }

    /// <summary>
    /// Changes Graphics.ClearColour from text such as "255,128,0".
    /// </summary>
    public class DCT_Set_Background : DebugCommandTarget
    {
        public DCT_Set_Background()
        {
            DebugCommand = "SET";
            Name = "BACKGROUND";
            Help = "Sets the background colour [R],[G],[B]";
            HiddenCommand = false;
        }

        public override bool Run(string param3, ref string message)
        {
            try
            {
                // Empty pieces are dropped, so "255,,0" yields two parts and is rejected.
                string[] rgb = param3.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);

                if (rgb.Length == 3)
                {
                    // byte.Parse throws on non-numbers and on values outside 0 to 255, such as
                    // "256". Every throw, including the one below, ends in the catch.
                    byte r = byte.Parse(rgb[0]);
                    byte g = byte.Parse(rgb[1]);
                    byte b = byte.Parse(rgb[2]);

                    Graphics.ClearColour = new Microsoft.Xna.Framework.Color(r, g, b);

                    return true;
                }
                else
                {
                    // A wrong part count is sent through the same catch, so all failures produce
                    // one message.
                    throw (new Exception());
                }
            }
            catch
            {
                message = "Error Parsing " + param3 + " into RGB. Format is [R],[G],[B] - eg 255,255,255";
                return false;
            }
        }
    }

    /// <summary>
    /// Only stores width and height in Settings; its help text names APPLYGRAPHICS as the step that
    /// applies them.
    /// </summary>
    public class DCT_Set_Resolution : DebugCommandTarget
    {
        public DCT_Set_Resolution()
        {
            DebugCommand = "SET";
            Name = "RESOLUTION";
            Help = "Sets the screen resolution [W],[H], use APPLYGRAPHICS to commit changes";
            HiddenCommand = false;
        }

        public override bool Run(string param3, ref string message)
        {
            try
            {
                string[] res = param3.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);

                if (res.Length == 2)
                {
                    int w; int h;

                    // Both parts must parse as int; "1280,720" stores 1280 and 720 as parsed.
                    if (int.TryParse(res[0], out w) && int.TryParse(res[1], out h))
                    {
                        Settings.ScreenWidth = w;
                        Settings.ScreenHeight = h;

                        return true;
                    }
                    else
                    {
                        throw (new Exception());
                    }
                }
                else
                {
                    throw (new Exception());
                }
            }
            catch
            {
                message = "Error Parsing " + param3 + " into resolution. Format is [WIDTH],[HEIGHT] - eg 1280,720";
                return false;
            }
        }
    }

    public class DCT_Set_EffectVolume : DebugCommandTarget
    {
        public DCT_Set_EffectVolume()
        {
            DebugCommand = "SET";
            Name = "SOUND";
            Help = "Sets the effects volume";
            HiddenCommand = false;
        }

        /// <summary>
        /// Accepts only numbers in the inclusive range 0 to 1.
        /// </summary>
        public override bool Run(string param3, ref string message)
        {
            try
            {
                float r;

                // TryParse does not throw, so failures fall through past the try/catch rather than
                // into the catch.
                if (float.TryParse(param3, out r))
                {
                    // For example, "0.5" is stored, while "1.5" fails the range check and reaches
                    // the message below.
                    if (r >= 0 && r <= 1)
                    {
                        Settings.EffectsVolume = r;
                        return true;
                    }
                }
            }
            catch
            {
            }

            {
                // This bare block runs on every path that did not return true.
                message = "Error Parsing " + param3 + " into volume. Format is [VOLUME] - eg 0.5";
                return false;
            }
        }
    }

    public class DCT_Set_MusicVolume : DebugCommandTarget
    {
        public DCT_Set_MusicVolume()
        {
            DebugCommand = "SET";
            Name = "MUSIC";
            Help = "Sets the music volume";
            HiddenCommand = false;
        }

        /// <summary>
        /// Same parsing and 0 to 1 rule as the effects volume, written to Settings.MusicVolume.
        /// </summary>
        public override bool Run(string param3, ref string message)
        {
            try
            {
                float r;

                if (float.TryParse(param3, out r))
                {
                    if (r >= 0 && r <= 1)
                    {
                        Settings.MusicVolume = r;
                        return true;
                    }
                }
            }
            catch
            {
            }

            {
                message = "Error Parsing " + param3 + " into volume. Format is [VOLUME] - eg 0.5";
                return false;
            }
        }
    }

    /// <summary>
    /// Each of the bloom targets parses one float and writes one BloomProfile field, with no range
    /// check.
    /// </summary>
    public class DCT_Set_BSThreshhold : DebugCommandTarget
    {
        public DCT_Set_BSThreshhold()
        {
            DebugCommand = "SET";
            Name = "BSTHRESHHOLD";
            Help = "Sets the bloom threshhold for the bloom effect";
            HiddenCommand = false;
        }

        public override bool Run(string param3, ref string message)
        {
            try
            {
                float i = 0;

                // Any parseable float, including a negative one, is accepted.
                if (float.TryParse(param3, out i))
                {
                    // The change lands immediately on the shared Graphics.BloomProfile.
                    Graphics.BloomProfile.BloomThreshold = i;
                    return true;
                }
                else
                {
                    throw (new Exception());
                }
            }
            catch
            {
                message = "Error Parsing " + param3 + " into a number";
                return false;
            }
        }
    }

    public class DCT_Set_BSBlur : DebugCommandTarget
    {
        public DCT_Set_BSBlur()
        {
            DebugCommand = "SET";
            Name = "BSBLUR";
            Help = "Sets the blur amount for the bloom effect";
            HiddenCommand = false;
        }

        public override bool Run(string param3, ref string message)
        {
            try
            {
                float i = 0;

                if (float.TryParse(param3, out i))
                {
                    // Writes the blur amount; parsing as for BSTHRESHHOLD.
                    Graphics.BloomProfile.BlurAmount = i;
                    return true;
                }
                else
                {
                    throw (new Exception());
                }
            }
            catch
            {
                message = "Error Parsing " + param3 + " into a number";
                return false;
            }
        }
    }

    public class DCT_Set_BSBloomIntensity : DebugCommandTarget
    {
        public DCT_Set_BSBloomIntensity()
        {
            DebugCommand = "SET";
            Name = "BSBLINT";
            Help = "Sets the bloom intensity for the bloom effect";
            HiddenCommand = false;
        }

        public override bool Run(string param3, ref string message)
        {
            try
            {
                float i = 0;

                if (float.TryParse(param3, out i))
                {
                    // Writes the bloom intensity; parsing as for BSTHRESHHOLD.
                    Graphics.BloomProfile.BloomIntensity = i;
                    return true;
                }
                else
                {
                    throw (new Exception());
                }
            }
            catch
            {
                message = "Error Parsing " + param3 + " into a number";
                return false;
            }
        }
    }

    public class DCT_Set_BSBloomSaturation : DebugCommandTarget
    {
        public DCT_Set_BSBloomSaturation()
        {
            DebugCommand = "SET";
            Name = "BSBLSAT";
            Help = "Sets the bloom saturation for the bloom effect";
            HiddenCommand = false;
        }

        public override bool Run(string param3, ref string message)
        {
            try
            {
                float i = 0;

                if (float.TryParse(param3, out i))
                {
                    // Writes the bloom saturation; parsing as for BSTHRESHHOLD.
                    Graphics.BloomProfile.BloomSaturation = i;
                    return true;
                }
                else
                {
                    throw (new Exception());
                }
            }
            catch
            {
                message = "Error Parsing " + param3 + " into a number";
                return false;
            }
        }
    }

    public class DCT_Set_BSBaseIntensity : DebugCommandTarget
    {
        public DCT_Set_BSBaseIntensity()
        {
            DebugCommand = "SET";
            Name = "BSBAINT";
            Help = "Sets the base intensity for the bloom effect";
            HiddenCommand = false;
        }

        public override bool Run(string param3, ref string message)
        {
            try
            {
                float i = 0;

                if (float.TryParse(param3, out i))
                {
                    // Writes the base intensity; parsing as for BSTHRESHHOLD.
                    Graphics.BloomProfile.BaseIntensity = i;
                    return true;
                }
                else
                {
                    throw (new Exception());
                }
            }
            catch
            {
                message = "Error Parsing " + param3 + " into a number";
                return false;
            }
        }
    }

    public class DCT_Set_BSBaseSaturation : DebugCommandTarget
    {
        public DCT_Set_BSBaseSaturation()
        {
            DebugCommand = "SET";
            Name = "BSBASAT";
            Help = "Sets the base saturation for the bloom effect";
            HiddenCommand = false;
        }

        public override bool Run(string param3, ref string message)
        {
            try
            {
                float i = 0;

                if (float.TryParse(param3, out i))
                {
                    // Writes the base saturation; parsing as for BSTHRESHHOLD.
                    Graphics.BloomProfile.BaseSaturation = i;
                    return true;
                }
                else
                {
                    throw (new Exception());
                }
            }
            catch
            {
                message = "Error Parsing " + param3 + " into a number";
                return false;
            }
        }
    }

    /// <summary>
    /// Groups the display toggles: frame rate, title-safe area and bloom.
    /// </summary>
    public class DC_Show : DebugCommand
    {
        public DC_Show()
        {
            Name = "SHOW";
            HiddenCommand = false;

            Help = "is used to show or hide debug displays";

            list_Targets.Add(new DCT_Show_FPS());
            list_Targets.Add(new DCT_Show_TitleSafe());
            list_Targets.Add(new DCT_Show_Bloom());
        }
    }

    public class DCT_Show_FPS : DebugCommandTarget
    {
        public DCT_Show_FPS()
        {
            DebugCommand = "SHOW";
            Name = "FPS";
            Help = "Shows or hides the frame rate counter [ON] or [OFF]";
            HiddenCommand = false;
        }

        public override bool Run(string param3, ref string message)
        {
            // Only exact "ON" or "OFF" is accepted; "on" or an empty value fails.
            if (param3 == "ON" || param3 == "OFF")
            {
                // Debug.DrawDebug reads Settings.ShowFPS to decide whether to draw the counter.
                Settings.ShowFPS = (param3 == "ON");
                return true;
            }

            message = "Error Parsing " + param3 + " into a display setting. Format is [ON] or [OFF]";
            return false;
        }
    }

    public class DCT_Show_TitleSafe : DebugCommandTarget
    {
        public DCT_Show_TitleSafe()
        {
            DebugCommand = "SHOW";
            Name = "TITLESAFE";
            Help = "Shows or hides the title safe area [ON] or [OFF]";
            HiddenCommand = false;
        }

        public override bool Run(string param3, ref string message)
        {
            if (param3 == "ON" || param3 == "OFF")
            {
                // Debug.DrawDebug reads this flag to draw the title-safe texture.
                Debug.ShowTitleSafe = (param3 == "ON");
                return true;
            }

            message = "Error Parsing " + param3 + " into a display setting. Format is [ON] or [OFF]";
            return false;
        }
    }

    public class DCT_Show_Bloom : DebugCommandTarget
    {
        public DCT_Show_Bloom()
        {
            DebugCommand = "SHOW";
            Name = "BLOOM";
            Help = "Forces bloom [ON] or [OFF], or leaves it to each screen with [NONE]";
            HiddenCommand = false;
        }

        public override bool Run(string param3, ref string message)
        {
            // ON and OFF force bloom, while NONE removes the override. Unknown text or wrong case
            // falls out of the switch to the error.
            switch (param3)
            {
                case "ON":
                    Graphics.ForceBloom = Graphics.Preference.On;
                    return true;
                case "OFF":
                    Graphics.ForceBloom = Graphics.Preference.Off;
                    return true;
                case "NONE":
                    Graphics.ForceBloom = Graphics.Preference.None;
                    return true;
            }

            message = "Error Parsing " + param3 + " into a bloom setting. Format is [ON], [OFF] or [NONE]";
            return false;
        }
    }
}
