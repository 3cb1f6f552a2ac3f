// Stand-in for XNA 4.0's Microsoft.Xna.Framework.GamerServices.SignedInGamer (MonoGame has no GamerServices namespace).
// There are no gamer profiles here, so nobody is ever signed in.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Microsoft.Xna.Framework.GamerServices
{
    public class SignedInGamer
    {
        private SignedInGamer()
        {
        }

        /// <summary>
        ///   The gamers signed in: none
        /// </summary>
        public static ReadOnlyCollection<SignedInGamer> SignedInGamers { get; } = new List<SignedInGamer>().AsReadOnly();
    }
}
