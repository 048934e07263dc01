/*
 * Holds three XNA Vector3 points set at construction in public fields; it has no behaviour, so
 * callers read or change the points directly.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
namespace Hypotenuse
{
    class Platform_Wall
    {
        public Vector3 aVector;
        public Vector3 bVector;
        public Vector3 cVector;


        
        /// <summary>
        /// Stores the arguments in order without checks; Vector3 is a struct, so later changes to
        /// the caller's variables don't affect these fields.
        /// </summary>
        public Platform_Wall(Vector3 aV, Vector3 bV, Vector3 cV)
        {
            aVector = aV;
            bVector = bV;
            cVector = cV;
        }
    }
}
