/*
 * Hidden TRIPPY command that toggles a shared, publicly readable SpriteEffects value between a
 * horizontal flip and none, ignoring its arguments.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace JalvaLin.DebugCommands
{
    public class DC_Trippy : DebugCommand
    {
        public static SpriteEffects SpriteEffects { get; private set; }

        public DC_Trippy()
        {
            Name = "TRIPPY";
            HiddenCommand = true;
        }

        public override bool  Run(string s2, string s3, ref string message)
        {
 	         // The property starts at None, the enum default, so the first run turns the flip on
 	         // and the next turns it off.
 	         if (SpriteEffects == SpriteEffects.FlipHorizontally)
             {
                 SpriteEffects = SpriteEffects.None;
             }
             else
             { 
                 SpriteEffects = SpriteEffects.FlipHorizontally;
             }

            return true;
        }
    }
}
