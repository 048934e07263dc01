// Stand-in for the game's missing art: a ContentManager that loads a real built asset
// (Content/NAME.xnb) where one exists and otherwise hands back a blank of the asked type, made in
// memory and cached like any asset: a 1x1 transparent texture, a model that draws nothing (with
// a skinned "Take 001" clip of 2 seconds in its Tag), or the blank effect.
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using SkinnedModelXbox;

namespace Hypotenuse
{
    class PlaceholderContent : ContentManager
    {
        /// <summary>The rate the game's clips are sampled at (see SkinnedModelXbox.AnimationPlayer).</summary>
        const int clipFramesPerSecond = 30;
        static readonly TimeSpan clipDuration = TimeSpan.FromSeconds(2);

        Dictionary<string, object> blanks = new Dictionary<string, object>();

        public PlaceholderContent(IServiceProvider serviceProvider, string rootDirectory)
            : base(serviceProvider, rootDirectory)
        {
        }

        public override T Load<T>(string assetName)
        {
            if (File.Exists(Path.Combine(AppContext.BaseDirectory, RootDirectory, assetName + ".xnb")))
                return base.Load<T>(assetName);

            object blank;
            if (!blanks.TryGetValue(assetName, out blank))
            {
                blank = makeBlank(typeof(T));
                blanks[assetName] = blank;
            }
            return (T)blank;
        }

        object makeBlank(Type type)
        {
            GraphicsDevice device = ((IGraphicsDeviceService)ServiceProvider.GetService(typeof(IGraphicsDeviceService))).GraphicsDevice;
            if (type == typeof(Texture2D))
            {
                Texture2D texture = new Texture2D(device, 1, 1);
                texture.SetData(new[] { Color.Transparent });
                return texture;
            }
            if (type == typeof(Effect))
                return BlankEffect.Create(device);
            if (type == typeof(Model))
                return blankModel(device);
            throw new ContentLoadException("No placeholder for " + type.Name);
        }

        static Model blankModel(GraphicsDevice device)
        {
            ModelBone bone = new ModelBone();
            bone.Transform = Matrix.Identity;
            ModelMeshPart part = new ModelMeshPart();
            ModelMesh mesh = new ModelMesh(device, new List<ModelMeshPart> { part });
            mesh.ParentBone = bone;
            bone.AddMesh(mesh);
            part.Effect = BlankEffect.Create(device);

            List<Keyframe> keyframes = new List<Keyframe>();
            for (long frame = 0; frame <= clipDuration.Ticks * clipFramesPerSecond / TimeSpan.TicksPerSecond; frame++)
                keyframes.Add(new Keyframe(0, TimeSpan.FromTicks(frame * TimeSpan.TicksPerSecond / clipFramesPerSecond), Matrix.Identity));
            Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
            clips["Take 001"] = new AnimationClip(clipDuration, keyframes);

            Model model = new Model(device, new List<ModelBone> { bone }, new List<ModelMesh> { mesh });
            model.Tag = new SkinningData(clips, new List<Matrix> { Matrix.Identity },
                new List<Matrix> { Matrix.Identity }, new List<int> { -1 });
            return model;
        }
    }
}
