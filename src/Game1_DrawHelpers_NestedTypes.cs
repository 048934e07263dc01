/*
 * Per-frame rendering helpers for Game1, plus small data holders for thrown stars and death
 * effects. refresh_shaderVars pushes the shared camera matrix and positions into each shader, and
 * refresh_graphicData sets 3D depth and solid rasterizer state. The draw methods then set
 * per-object World, Texture or Bones parameters and draw only the first mesh of a model. The
 * animation refresh methods advance an AnimationPlayer by elapsed time unless paused, so the
 * skinTransforms read by drawModel_animatedChar come from the last unpaused update. The nested
 * classes only hold state set in their constructors.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using SkinnedModelXbox;

namespace Hypotenuse
{
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        void draw_static_mesh_atPOSROT_Y(ref Model thisModel, ref Texture2D thisTexture, ref Vector3 thisPOS, ref float thisROT_Y, ref Effect thisShader)
        {
            if (thisModel == null)
                return;

            // gRender_transforms must hold at least one matrix per bone of the model, since the
            // absolute transform of every bone is written into it.
            thisModel.CopyAbsoluteBoneTransformsTo(gRender_transforms);
            // Only the first part of the first mesh gets this shader; any other parts keep their
            // own effects.
            thisModel.Meshes[0].MeshParts[0].Effect = thisShader;

            // Bone transform, then Y rotation, then translation: the mesh is turned about its own
            // origin before being moved to thisPOS.
            thisShader.Parameters["World"].SetValue(gRender_transforms[thisModel.Meshes[0].ParentBone.Index] * Matrix.CreateRotationY(thisROT_Y) * Matrix.CreateTranslation(thisPOS));
            thisShader.Parameters["Texture"].SetValue(thisTexture);

            thisModel.Meshes[0].Draw();
        }


        void refresh_shaderVars()
        {
            shader_object_dynamic.Parameters["View"].SetValue(cameraRenderMatrix);
            // This shader gets the hero position as cameraPosition, while the others below get
            // cameraPOS.
            shader_object_dynamic.Parameters["cameraPosition"].SetValue(hero.POS);

            shader_exactTexture.Parameters["View"].SetValue(cameraRenderMatrix);

            shader_traversable_noLoop.Parameters["View"].SetValue(cameraRenderMatrix);
            shader_traversable_noLoop.Parameters["cameraPosition"].SetValue(cameraPOS);

            shader_animated.Parameters["View"].SetValue(cameraRenderMatrix);
            shader_animated.Parameters["cameraPosition"].SetValue(cameraPOS);
        }

        void refresh_graphicData()
        {
            graphics.GraphicsDevice.Viewport.Project(cameraPOS, projectionMatrix, cameraRenderMatrix, Matrix.Identity);

            // Depth and rasterizer states are applied here so that model drawing that follows uses
            // depth testing and solid fill.
            graphics.GraphicsDevice.DepthStencilState = depthStencilState_3d;
            graphics.GraphicsDevice.RasterizerState = rasterizer_solid;
        }

        void refreshAnimationData(ref AnimationPlayer thisAP, ref Vector3 POS, ref float ROT, ref GameTime gameTime)
        {
            // While paused the player is not advanced, so the pose stays at its last update. The
            // root transform uses the same rotation-then-translation order as the static mesh
            // draw.
            if(!PauseState_isPaused)
                if (thisAP != null)
                    thisAP.Update(gameTime.ElapsedGameTime, true, Matrix.CreateRotationY(ROT) * Matrix.CreateTranslation(POS));
        }

        /// <summary>
        /// The body is identical to refreshAnimationData.
        /// </summary>
        void refreshAnimationData_Death(ref AnimationPlayer thisAP, ref Vector3 POS, ref float ROT, ref GameTime gameTime)
        {
            if(!PauseState_isPaused)
                if (thisAP != null)
                    thisAP.Update(gameTime.ElapsedGameTime, true, Matrix.CreateRotationY(ROT) * Matrix.CreateTranslation(POS));
        }

        void drawModel_animatedChar(ref Model thisModel, ref Texture2D thisTexture, ref AnimationPlayer thisAnimationPlayer
        , ref Vector3 lightDir_blue, ref Vector3 lightDir_peach
        , ref Effect thisShader)
        {

            // With no animation player nothing is drawn, and the light direction arguments are not
            // read in either case.
            if (thisAnimationPlayer != null)
            {
                // Because thisShader is passed by ref, the caller's variable is replaced with the
                // model's own first effect, and the effect passed in is not used.
                thisShader = thisModel.Meshes[0].Effects[0];
                thisShader.CurrentTechnique = thisShader.Techniques[0];

                thisShader.Parameters["Bones"].SetValue(thisAnimationPlayer.skinTransforms);
                thisShader.Parameters["View"].SetValue(cameraRenderMatrix);
                // Uses cameraPOS_forRendering, not the cameraPOS set in refresh_shaderVars.
                thisShader.Parameters["cameraPosition"].SetValue(cameraPOS_forRendering);
                thisShader.Parameters["Texture"].SetValue(thisTexture);

                thisModel.Meshes[0].Draw();
            }
        }
        private class NinjaStar
        {
            public Vector3 POS;
            public float ROT, ROT_spin;
            public float speedY;
            /// <summary>
            /// Defaults apply to every new star: speed 30 and fallingRate 0.025.
            /// </summary>
            public float speed = 30f, fallingRate = 0.025f;
            public float bounceUpToY;
            public bool isFalling, hasBeenBlocked, hasSettled;


            public NinjaStar(Vector3 thisPOS, ref float thisROT)
            {
                POS = thisPOS;
                ROT = thisROT;

                // The spawn point is pushed 100 units along the facing direction. ROT 0 gives X
                // unchanged and Z minus 100, while ROT π/2 gives X minus 100 and Z about 0.
                float dist = 100f;
                POS.X += dist * -(float)System.Math.Sin(ROT);
                POS.Z += dist * -(float)System.Math.Cos(ROT);
            }
        }


        /// <summary>
        /// The three constructors differ only in how many animation players they store, from one to
        /// three.
        /// </summary>
        private class DeathAni
        {
            public Vector3 POS, lightDirBlue, lightDirPeach;
            public float ROT;
            public AnimationPlayer ap, ap_secondary, ap_tertiary;
            public bool hasCollectedPoint, isHero;

            public int aniType, charType;
            public DeathAni(int AnimationType, bool IsThisTheHero, ref AnimationPlayer thisAP, ref Vector3 thisPOS, ref float thisROT
            , ref Vector3 lDirBlue, ref Vector3 lDirPeach)
            {
                aniType = AnimationType;
                isHero = IsThisTheHero;
                ap = thisAP;
                POS = thisPOS;
                ROT = thisROT;
                lightDirBlue = lDirBlue;
                lightDirPeach = lDirPeach;
            }
            public DeathAni(int AnimationType, bool IsThisTheHero, ref AnimationPlayer thisAP, ref AnimationPlayer thisAP2, ref Vector3 thisPOS, ref float thisROT
            , ref Vector3 lDirBlue, ref Vector3 lDirPeach)
            {
                aniType = AnimationType;
                isHero = IsThisTheHero;
                ap = thisAP;
                // The null check leaves ap_secondary at its default null either way.
                if (thisAP2 != null)
                    ap_secondary = thisAP2;
                POS = thisPOS;
                ROT = thisROT;
                lightDirBlue = lDirBlue;
                lightDirPeach = lDirPeach;
            }
            public DeathAni(int AnimationType, bool IsThisTheHero, ref AnimationPlayer thisAP, ref AnimationPlayer thisAP2, ref AnimationPlayer thisAP3, ref Vector3 thisPOS, ref float thisROT
            , ref Vector3 lDirBlue, ref Vector3 lDirPeach)
            {
                aniType = AnimationType;
                isHero = IsThisTheHero;
                ap = thisAP;
                if (thisAP2 != null)
                    ap_secondary = thisAP2;
                if (thisAP3 != null)
                    ap_tertiary = thisAP3;
                POS = thisPOS;
                ROT = thisROT;
                lightDirBlue = lDirBlue;
                lightDirPeach = lDirPeach;
            }
        }

        /// <summary>
        /// Holds a death effect drawn as a plain model, chosen by modelType, at a fixed position
        /// and Y rotation.
        /// </summary>
        private class DeathModel
        {
            public Vector3 POS;
            public float ROT;
            public int modelType;
            public DeathModel(int thisModelType, ref Vector3 thisPOS, ref float thisROT)
            {
                modelType = thisModelType;
                POS = thisPOS;
                ROT = thisROT;
            }
        }
    }
}
