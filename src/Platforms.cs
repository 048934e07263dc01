/*
 * Plain data holders for platform collision, with no logic of their own: one carries a hit flag
 * and a Y position to snap to, and two others each keep the three Vector3 corners of a triangle.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
#endregion

namespace Hypotenuse
{
class Platform_ReturnVal
{
    public bool didDetectColission;
    public float snapPOS_Y;
}
class Tri
{
	public Vector3 vectorA;
    public Vector3 vectorB;
    public Vector3 vectorC;
    /// <summary>
    /// Stores the three corners exactly as given and in the same order, so any winding order is
    /// whatever the caller passes in.
    /// </summary>
    public Tri(Vector3 vA, Vector3 vB, Vector3 vC)
    {
		vectorA = vA;
		vectorB = vB;
		vectorC = vC;
	}
}

class Platform_Ground
{
/// <summary> /// Variables for holding floor mesh vertex coordinates. /// </summary>
public Vector3 aVector;
public Vector3 bVector;
public Vector3 cVector;
    public Platform_Ground(Vector3 aV, Vector3 bV, Vector3 cV)
    {
        aVector = aV;
        bVector = bV;
        cVector = cV;
    }
}
}
