/*
 * Loads the world's ground, torii area, flower and sky dome models with their textures, builds
 * ground triangles for collision, and draws the scene each frame. The constructor loads content
 * and then calls initialize_platforms, so the collision queries depend on construction having
 * finished. Item-ground and wall queries first test a point against each triangle with same-side
 * cross-product checks, then intersect a ray or box with that triangle's plane. Results come back
 * through ref parameters, a returned bool, or the public fields platformReturn and
 * wallVectorRotation. Update advances the sky dome angle, and Draw uses that angle to spin the
 * dome around the hero position.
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
    class World
    {
        /// <summary>
        /// Scratch buffer that every draw helper reuses for absolute bone transforms; it holds 59
        /// matrices, so a model with more bones than that would not fit into
        /// CopyAbsoluteBoneTransformsTo.
        /// </summary>
        private Matrix[] gRender_transforms = new Matrix[59];
        /// <summary>
        /// Consumed by load_setupAnimationPlayer, which sets it back to null, so each assigned
        /// skinning data builds at most one player.
        /// </summary>
        private SkinningData skinningData;
        private Platform_Ground Platform_ground_lastTouched;
        private GraphicsDevice x_graphicsDevice;
        private bool x_isPaused;
        private Model m_ground;
        private Model m_toriiArea;
        private Model m_flowers;
        private Model m_skyDome;
        private Texture2D t_ground;
        private Texture2D t_toriiArea;
        private Texture2D t_flowers;
        private Texture2D t_skyDome;
        private Platform_Wall[] Walls = new Platform_Wall[0];
        private Platform_Ground[] Platforms = new Platform_Ground[2];
        /// <summary>
        /// Points straight up; each query moves its Position to the tested point, so a hit is only
        /// found on planes at or above that point.
        /// </summary>
        private Ray ray_collisionChecker = new Ray(new Vector3(0,0,0), Vector3.Up);
        private Plane thisPlane = new Plane();
        /// <summary>
        /// Written by CollisionDetect_PositionToPlatformGround; callers read didDetectColission and
        /// snapPOS_Y after that call returns.
        /// </summary>
        public Platform_ReturnVal platformReturn;
        private Vector3 ItemMovement_possiblePOS = new Vector3(0,0,0);
        /// <summary>
        /// Set only when a wall hit is found; on a miss it keeps the angle from the last hit.
        /// </summary>
        public float wallVectorRotation;
        private int generalCounter = 0;
        /// <summary>
        /// Sky dome angle in radians about Y; starts at 2.2 and grows by 0.0006 on each Update.
        /// </summary>
        private float skyDomeROT = 2.2f;
        public World(ContentManager Content, GraphicsDevice gd)
        {
            this.x_graphicsDevice = gd;
            m_ground = Content.Load<Model>("Models/World/m_ground");
            m_toriiArea = Content.Load<Model>("Models/World/m_toriiArea");
            m_flowers = Content.Load<Model>("Models/World/m_flowers");
            m_skyDome = Content.Load<Model>("Models/World/m_skyDome");
            t_ground = Content.Load<Texture2D>("Images/Textures/t_ground");
            t_toriiArea = Content.Load<Texture2D>("Images/Textures/t_toriiArea");
            t_flowers = Content.Load<Texture2D>("Images/Textures/t_red");
            t_skyDome = Content.Load<Texture2D>("Images/Textures/t_skyDome");
            // Must run before any collision query, because those methods write platformReturn and
            // read Platforms.
            initialize_platforms();

        }
        /// <summary>
        /// Replaces the caller's player only when skinningData is set, starting the clip keyed
        /// "Take 001" with the given loop flag; otherwise the ref'd player is left untouched.
        /// </summary>
        void load_setupAnimationPlayer(ref AnimationPlayer this_ap, bool loopable)
        {
            if (skinningData != null)
            {
                this_ap = new AnimationPlayer(skinningData);
                this_ap.shouldLoopAnimation = loopable;
                this_ap.StartClip(skinningData.AnimationClips["Take 001"]);
                skinningData = null;
            }
        }
        void initialize_platforms(){
            platformReturn = new Platform_ReturnVal();
            // A tiny triangle near (1000,1000,1000), far away from the ground triangles, which all
            // lie on Y=0.
            Platform_ground_lastTouched = new Platform_Ground(new Vector3(1000,1000,1000), new Vector3(1000,999,1000), new Vector3(1000,999,999));
            GC.Collect();
            platformSetup_ground();
            platformSetup_walls();
            GC.Collect();
        }
        void initialize_instancedGeo(){
        }
        void initialize_instancedGeo_points(){
        }
        void platformSetup_ground()
        {
            // Two triangles on plane Y=0 covering the square from -151159 to 151159 in X and Z;
            // they share the diagonal from (-151159,0,151159) to (151159,0,-151159), so every XZ
            // point in the square falls in at least one of them.
            Platforms[0] = new Platform_Ground(new Vector3(-151159, 0, -151159), new Vector3(-151159, 0, 151159), new Vector3(151159, 0, -151159));
            Platforms[1] = new Platform_Ground(new Vector3(151159, 0, 151159), new Vector3(151159, 0, -151159), new Vector3(-151159, 0, 151159));
        }

        void platformSetup_walls()
        {
        }
        /// <summary>
        /// Copies the bool's current value; later changes to the caller's variable are not seen
        /// here.
        /// </summary>
        public void Share_PauseState(ref bool isPaused)
        {
            x_isPaused = isPaused; 
        }
        public void Override_PauseState()
        {
            x_isPaused = true;
        }
        /// <summary>
        /// Clears platformReturn, then reports a hit snapped to height 0 whenever the position is
        /// below Y=0; for example Y=-3 gives didDetectColission true and snapPOS_Y 0, while Y=5
        /// leaves it false.
        /// </summary>
        public void CollisionDetect_PositionToPlatformGround(ref Vector3 thisPOS, float thisHeight_primary, float thisHeight_secondary)
        {
            platformReturn.didDetectColission = false;
            platformReturn.snapPOS_Y = 0;
            ray_collisionChecker.Position = thisPOS;

  
            //// fake ground....///
            if (thisPOS.Y < 0){
                platformReturn.didDetectColission  = true;
                platformReturn.snapPOS_Y = 0;
            }
        }
        /// <summary>
        /// Walks the triangles in order and stops at the first one whose XZ footprint contains the
        /// point and whose plane lies above it within thisHeight_primary + 9.342; the point is then
        /// lifted onto the plane. Example: a point at Y=-4 over the ground with height 2 gives
        /// distance 4, which is at most 11.342, so Y becomes -4 + 4 = 0. A point already above the
        /// plane gives no ray hit and returns false.
        /// </summary>
        public bool CollisionDetect_PositionToPlatformGround_Item(ref Vector3 thisPOS, float thisHeight_primary)
        {
            bool itemWasDetected = false;
            ray_collisionChecker.Position = thisPOS;
            for (int i = 0; i < Platforms.Length; i++)
            {
                if ((Platforms[i] != null))
                {
                    // The Platform vertices are passed by ref, so the helper's temporary Y
                    // flattening also touches the stored triangle until it restores them.
                    if (help_check_isPointInTriangle(ref thisPOS, ref Platforms[i].aVector, ref Platforms[i].bVector, ref Platforms[i].cVector))
                    {
                        thisPlane = new Plane(Platforms[i].aVector, Platforms[i].bVector, Platforms[i].cVector);
                        float viewDistanceNeeded;
                        float viewPOSDistanceNeeded;
                        float? hitDistance = ray_collisionChecker.Intersects(thisPlane);
                        if (hitDistance.HasValue)
                        {
                            viewDistanceNeeded = (float)ray_collisionChecker.Intersects(thisPlane);
                            viewPOSDistanceNeeded = ray_collisionChecker.Position.Y;
                            if (viewDistanceNeeded <= thisHeight_primary + 9.342f)
                            {
                                itemWasDetected = true;
                                thisPOS.Y = viewPOSDistanceNeeded + viewDistanceNeeded;
                                break;
                            }
                        }
                    }
                }
            }
            return itemWasDetected;

        }
        /// <summary>
        /// A wall counts when either point, raised 10 units, passes the triangle side test and the
        /// box spanned by the two points intersects the wall's plane. The box is tried with both
        /// corner orders. The first matching wall wins.
        /// </summary>
        public bool CollisionDetect_PositionToPlatformWall(ref Vector3 position_A, ref Vector3 position_B)
        {
            bool wallColissionDetect = false;
            if (Walls.Length > 0)
            {
                for (int i = 0; i < Walls.Length; i++)
                {
                    if ((help_check_isPointInTriangle_wall(new Vector3(position_A.X, position_A.Y + 10, position_A.Z), ref Walls[i].aVector, ref Walls[i].bVector, ref Walls[i].cVector)) || (help_check_isPointInTriangle_wall(new Vector3(position_B.X, position_B.Y + 10, position_B.Z), ref Walls[i].aVector, ref Walls[i].bVector, ref Walls[i].cVector)))
                    {
                        Plane collissionPlane = new Plane(Walls[i].aVector, Walls[i].bVector, Walls[i].cVector);
                        if ((collissionPlane.Intersects(new BoundingBox(position_A, position_B)) == PlaneIntersectionType.Intersecting) || (collissionPlane.Intersects(new BoundingBox(position_B, position_A)) == PlaneIntersectionType.Intersecting))
                        { 
                            wallColissionDetect = true;
                            // Turns the wall normal into a yaw angle: for normal (0,0,1) this
                            // gives π, for (0,0,-1) it gives 0, and for (1,0,0) it gives π/2 + π =
                            // 3π/2.
                            if (collissionPlane.Normal.Z >= 0)
                                wallVectorRotation = (float)(Math.Asin(collissionPlane.Normal.X) + Math.PI);
                            else
                                wallVectorRotation = (float)(-Math.Asin(collissionPlane.Normal.X));
                            break;
                        }
                    }
                }
            }
            return wallColissionDetect;
        }
        /// <summary>
        /// Unlike the ground test it keeps all three coordinates, so a point off the wall's plane
        /// can still pass if it lies within the triangle's edge prism.
        /// </summary>
        private bool help_check_isPointInTriangle_wall(Vector3 pointOne, ref Vector3 pointTwo, ref Vector3 pointThree, ref Vector3 pointFour)
        {
            if 
            (
                (help_check_vectorSide(ref pointOne, ref pointTwo, ref pointThree, ref pointFour))
            &&  (help_check_vectorSide(ref pointOne, ref pointThree, ref pointTwo, ref pointFour))
            &&  (help_check_vectorSide(ref pointOne, ref pointFour, ref pointTwo, ref pointThree))
            )
            {
                return true;
            }
            return false;

        }
        /// <summary>
        /// Sets every Y to 0 so the test works on the XZ footprint only. Both return paths restore
        /// all four Y values, because the arguments are refs to the caller's and the platforms'
        /// vectors.
        /// </summary>
        bool help_check_isPointInTriangle(ref Vector3 pointOne, ref Vector3 pointTwo, ref Vector3 pointThree, ref Vector3 pointFour)
        {
        float pointOne_Y_cache = pointOne.Y;
        float pointTwo_Y_cache = pointTwo.Y;
        float pointThree_Y_cache = pointThree.Y;
        float pointFour_Y_cache = pointFour.Y;

        pointOne.Y = 0;
        pointTwo.Y = 0;
        pointThree.Y = 0;
        pointFour.Y = 0;
            if 
            (
                (help_check_vectorSide(ref pointOne, ref pointTwo, ref pointThree, ref pointFour))
            &&  (help_check_vectorSide(ref pointOne, ref pointThree, ref pointTwo, ref pointFour))
            &&  (help_check_vectorSide(ref pointOne, ref pointFour, ref pointTwo, ref pointThree))
            )
            {
            
            pointOne.Y = pointOne_Y_cache;
            pointTwo.Y = pointTwo_Y_cache;
            pointThree.Y = pointThree_Y_cache;
            pointFour.Y = pointFour_Y_cache;
                return true; }
            pointOne.Y = pointOne_Y_cache;
            pointTwo.Y = pointTwo_Y_cache;
            pointThree.Y = pointThree_Y_cache;
            pointFour.Y = pointFour_Y_cache;
            return false;
        }
        /// <summary>
        /// Returns true when pointOne and pointTwo lie on the same side of the line from pointThree
        /// to pointFour, or on that line, since the dot product of the two cross products is then
        /// at least zero. Calling it once per edge, with the opposite vertex as pointTwo, makes an
        /// inside-or-on-edge triangle test. For triangle (0,0,0),(10,0,0),(0,0,10), the point
        /// (20,0,20) fails on the edge from (10,0,0) to (0,0,10).
        /// </summary>
        private bool help_check_vectorSide(ref Vector3 pointOne, ref Vector3 pointTwo, ref Vector3 pointThree, ref Vector3 pointFour)
        {
            if (Vector3.Dot(Vector3.Cross(pointFour - pointThree, pointOne - pointThree), Vector3.Cross(pointFour - pointThree, pointTwo - pointThree)) >= 0)
            { return true; }
            return false;
        }

        /// <summary>
        /// Steps are per call, not scaled by gameTime; at 60 calls a second the dome turns about
        /// 0.036 radians per second.
        /// </summary>
        public void Update(ref GameTime gameTime)
        {
            generalCounter++;
            skyDomeROT += .0006f;
        }
        /// <summary>
        /// Each model is paired with its own texture and one of the three shaders; the sky dome is
        /// drawn last, centred on the hero.
        /// </summary>
        public void Draw(ref Vector3 heroPOS, ref Effect thisShader_exact, ref Effect thisShader_object_dynamic, ref Effect thisShader_traversable_noLoop)
        {
            draw_static_mesh(ref m_ground, ref t_ground, ref thisShader_traversable_noLoop);
            draw_static_mesh(ref m_toriiArea, ref t_toriiArea, ref thisShader_object_dynamic);
            draw_static_mesh(ref m_flowers, ref t_flowers, ref thisShader_exact);
            draw_static_meshRotatable(ref heroPOS, ref m_skyDome, ref t_skyDome, ref skyDomeROT, ref thisShader_exact);
        }
        /// <summary>
        /// Draws only the first part of the first mesh. The effect is assigned and its World and
        /// Texture parameters are set right before each Draw, because one shader instance can be
        /// shared by several models.
        /// </summary>
        void draw_static_mesh(ref Model thisModel, ref Texture2D thisTexture, ref Effect thisShader)
        {
            if (thisModel == null)
                return;

            thisModel.CopyAbsoluteBoneTransformsTo(gRender_transforms); 
            
            thisModel.Meshes[0].MeshParts[0].Effect = thisShader; 
            thisShader.Parameters["World"].SetValue(gRender_transforms[thisModel.Meshes[0].ParentBone.Index]); 
            thisShader.Parameters["Texture"].SetValue(thisTexture); 

            
            thisModel.Meshes[0].Draw();
        }
        void draw_static_mesh_atPOS(ref Model thisModel, ref Texture2D thisTexture, ref Vector3 thisPOS, ref Effect thisShader)
        {
            if (thisModel == null)
                return;

            thisModel.CopyAbsoluteBoneTransformsTo(gRender_transforms);
            thisModel.Meshes[0].MeshParts[0].Effect = thisShader;
            // The bone transform is applied first and the translation last, so the model keeps its
            // own orientation and is moved to thisPOS.
            thisShader.Parameters["World"].SetValue(gRender_transforms[thisModel.Meshes[0].ParentBone.Index] * Matrix.CreateTranslation(thisPOS));
            thisShader.Parameters["Texture"].SetValue(thisTexture);
            thisModel.Meshes[0].Draw();
        }
        void draw_static_meshRotatable(ref Vector3 thisPOS, ref Model thisModel, ref Texture2D thisTexture, ref float ROT, ref Effect thisShader)
        {
            if (thisModel == null)
                return;

            thisModel.CopyAbsoluteBoneTransformsTo(gRender_transforms);
            thisModel.Meshes[0].MeshParts[0].Effect = thisShader;
            // Rotates about Y around the model's origin before translating, so the dome spins in
            // place while following thisPOS.
            thisShader.Parameters["World"].SetValue(gRender_transforms[thisModel.Meshes[0].ParentBone.Index] * Matrix.CreateRotationY(ROT) * Matrix.CreateTranslation(thisPOS));
            thisShader.Parameters["Texture"].SetValue(thisTexture);
            thisModel.Meshes[0].Draw();
        }
    }
}
