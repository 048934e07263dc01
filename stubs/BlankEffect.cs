// Stand-in for the game's missing compiled shaders: an effect with the parameters the game sets,
// one technique with one pass, and no shaders, built in memory in MonoGame's MGFX format.
using System.IO;
using Microsoft.Xna.Framework.Graphics;

namespace Hypotenuse
{
    static class BlankEffect
    {
        // MGFX version 10 (MonoGame 3.8.x), profile 0 (OpenGL); the key names this effect in the device's effect cache.
        const byte Version = 10;
        const byte OpenGLProfile = 0;
        const int EffectKey = 0x6B6E6C42;

        internal static Effect Create(GraphicsDevice device)
        {
            var stream = new MemoryStream();
            var w = new BinaryWriter(stream);
            w.Write("MGFX".ToCharArray());
            w.Write(Version);
            w.Write(OpenGLProfile);
            w.Write(EffectKey);

            w.Write(0); // constant buffers
            w.Write(0); // shaders

            w.Write(8); // parameters
            Matrix(w, "World", 0);
            Matrix(w, "View", 0);
            Matrix(w, "Projection", 0);
            Parameter(w, EffectParameterClass.Object, EffectParameterType.Texture2D, "Texture", 0, 0, 0);
            Matrix(w, "Bones", 72);
            Vector3(w, "cameraPosition", 0);
            Vector3(w, "heroBasePOS", 0);
            Vector3(w, "basePOSs", 50);

            w.Write(1); // techniques
            w.Write("Blank");
            w.Write(0); // annotations
            w.Write(1); // passes
            w.Write("P0");
            w.Write(0); // annotations
            w.Write(-1); // vertex shader: none
            w.Write(-1); // pixel shader: none
            w.Write(false); // no blend state
            w.Write(false); // no depth-stencil state
            w.Write(false); // no rasterizer state

            w.Write("MGFX".ToCharArray()); // trailing signature, checked after reading
            return new Effect(device, stream.ToArray());
        }

        static void Matrix(BinaryWriter w, string name, int elements)
        {
            Parameter(w, EffectParameterClass.Matrix, EffectParameterType.Single, name, 4, 4, elements);
        }

        static void Vector3(BinaryWriter w, string name, int elements)
        {
            Parameter(w, EffectParameterClass.Vector, EffectParameterType.Single, name, 1, 3, elements);
        }

        // An array is written as a parameter with no data whose elements each carry their own.
        static void Parameter(BinaryWriter w, EffectParameterClass cls, EffectParameterType type, string name,
            int rows, int columns, int elements)
        {
            w.Write((byte)cls);
            w.Write((byte)type);
            w.Write(name);
            w.Write(""); // semantic
            w.Write(0); // annotations
            w.Write((byte)rows);
            w.Write((byte)columns);
            w.Write(elements);
            for (int i = 0; i < elements; i++)
                Parameter(w, cls, type, "", rows, columns, 0);
            w.Write(0); // structure members
            if (elements == 0 && type == EffectParameterType.Single)
                w.Write(new byte[rows * columns * 4]); // initial values, all zero
        }
    }
}
