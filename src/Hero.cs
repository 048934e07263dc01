using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using SkinnedModelXbox;

namespace Hypotenuse
{
    /// <summary>
    /// The controller, content manager and Random come in through the constructor, and all other
    /// state is built and kept in instance fields. The Action switches in tryAction,
    /// update_attacking_hitTris and draw_hero use literal case numbers. Adding a state therefore
    /// means adding a matching case in each switch that should handle it.
    /// </summary>
    class Hero
    {
        // Main Variables
            ControlReader controller;
            /// <summary>
            /// Scratch slot for asset loading. Each step in load_assets_animations stores a model's
            /// SkinningData tag here, and load_setupAnimationPlayer reads it and then sets it to
            /// null. It is therefore only non-null between those two calls.
            /// </summary>
            SkinnedModelXbox.SkinningData skinningData;
            /// <summary>
            /// The ContentManager handed to the constructor. Every texture, the hero model and all
            /// sixteen animation models are loaded through it.
            /// </summary>
            ContentManager CM;
            /// <summary>
            /// Camera yaw in radians, copied in by Share_CameraROT. update_movement builds its
            /// forward and sideways movement axes from it, and update_rotation adds it to the stick
            /// angle. A stale value makes the stick steer relative to the old camera heading.
            /// </summary>
            float x_cameraROT;
            public Vector3 x_cameraPOS;
            /// <summary>
            /// View matrix copied in by Share_CameraMatrix and passed unchanged to the shader's
            /// "View" parameter in drawModel_hero.
            /// </summary>
            Matrix x_cameraRenderMatrix;
            /// <summary>
            /// Used only by help_createNewAttackID to draw a fresh attack id.
            /// </summary>
            Random x_rand;
            /// <summary>
            /// While true, refreshAnimationData skips advancing the current animation, so the pose
            /// freezes but the model is still drawn. It also stops end-of-clip transitions in
            /// draw_hero, because no clip can reach its end. Override_PauseState forces it on until
            /// the next Share_PauseState copies a new value.
            /// </summary>
            Boolean x_isPaused;

            /// <summary>
            /// Starts true. While set, update_movement zeroes the stick and asks only for idle,
            /// Update returns right after movement and rotation, and update_rotation ignores the
            /// stick. While set, draw_hero also launches the charge release by itself when a charge
            /// hold clip ends.
            /// </summary>
            public bool IsOverridingControls = true;
            /// <summary>
            /// Current state code. Most changes go through tryAction, but Start, Reset,
            /// ConfirmController and the charge-hold case in draw_hero assign it directly.
            /// draw_hero picks the animation to advance and draw by switching on it, and any value
            /// without a case there draws nothing.
            /// </summary>
            public int Action = 0;
            /// <summary>
            /// Replaced at the start of each attack by help_createNewAttackID with a random value
            /// that differs from the previous one, so every new swing carries a new id.
            /// </summary>
            public int attackingID = 0;
            /// <summary>
            /// The attack animation's keyframe as last read, paired with the keyframe the current
            /// triangles were built for. Hit triangles are rebuilt only when the two differ.
            /// </summary>
            private int attacking_current_aniFrame = 0;
            /// <summary>
            /// The value -1 differs from any keyframe of 0 or more, so the first
            /// update_attacking_hitTris call after help_createNewAttackID or the default branch
            /// rebuilds the triangles. This happens even when the new attack starts on the same
            /// keyframe number the last one ended on.
            /// </summary>
            private int attacking_last_aniFrame = -1;
            /// <summary>
            /// Set together with the triangles for each keyframe: 400 for lunge frames, 100 for the
            /// three combo attacks and the charge release, and 600 for air landing and spin. Frames
            /// without triangles set it to 0, and help_stopAttack and help_clearAttack zero it as
            /// well.
            /// </summary>
            public float attackStrength = 0f;
            /// <summary>
            /// World-space hit triangles for the current keyframe of the active attack. The list is
            /// cleared and refilled on each keyframe change and emptied when an attack ends or the
            /// hero is airborne without ground. Check_CollisionDetect_AttackList shows how a point
            /// is tested against a list of this kind.
            /// </summary>
            public List<Tri> L_attackingTris = new List<Tri>();
            /// <summary>
            /// Set to 1 when a block starts and incremented once per Update while B stays down in
            /// the block state. It is reset to 0 on any successful switch to idle.
            /// ExtAction_blockBroken needs 20 or more to break the block, and values under 10 let
            /// block or blockToIdle drop straight to idle.
            /// </summary>
            public int blockHoldCounter = 0;

            /// <summary>
            /// Latched true when Y reads exactly 1 while it is false. Nothing in this class lowers
            /// it again except Reset.
            /// </summary>
            public bool wantsToThrowNinjaStar = false;
            /// <summary>
            /// Both lock-on fields are set from outside. While locked, combo, lunge, air-landing
            /// and block starts turn ROT toward lockedOntoPOS, and the lunge sizes its thrust from
            /// the distance to it.
            /// </summary>
            public bool isLockedOn = false;
            public Vector3 lockedOntoPOS = new Vector3(0f, 0f, 0f);
            /// <summary>
            /// A five-update window opened when any of the eight stick-as-button directions reads
            /// 1. While it is above 0, an X press picks the lunge instead of the first, second or
            /// third combo attack.
            /// </summary>
            int lunge_forwardControllerCount = 0;
            /// <summary>
            /// Set by an X press during takeoff, rising or falling. On a landing from a fall under
            /// 500 it picks the air-landing attack over the plain landing. While it is set and the
            /// hero is locked on, update_rotation steers ROT toward the target. tryAction clears it
            /// when the air-landing attack starts, and Check_platformGround clears it on a failed
            /// landing or a new fall.
            /// </summary>
            bool hasTriggeredAttackAirLanding = false;
            /// <summary>
            /// Counts consecutive quarter turns of the stick. spinAttackControllerCornerNext holds
            /// the direction expected next (1 up, 2 right, 3 down, 4 left), and spinAttackCount is
            /// a five-update timeout that zeroes the count when it runs out. An X press from idle
            /// or run with three or more turns and a live timeout starts the spin attack.
            /// </summary>
            int spinAttackControllerCorners = 0;
            int spinAttackControllerCornerNext = 0;
            int spinAttackCount = 0;
            /// <summary>
            /// Starts true and is set false only when draw_hero launches the automatic charge
            /// release.
            /// </summary>
            public bool initialAttackWindPlayed = true;
            /// <summary>
            /// While true, update_attacking_hitTris empties the triangles on each keyframe change
            /// and builds no new ones for lunge, combo, air-landing and spin attacks.
            /// help_createNewAttackID and the default branch of update_attacking_hitTris reset it
            /// to false.
            /// </summary>
            public bool attackWasBlocked = false;
            /// <summary>
            /// Reset to false whenever help_createNewAttackID starts a new attack.
            /// </summary>
            public bool didPlayAudioCue = false;

            /// <summary>
            /// Raised in draw_hero each time the run clip ends and is restarted. Nothing in this
            /// class lowers it again.
            /// </summary>
            public bool needToPlayAudioFootstepCue = false;
            public bool isDead = false;
            /// <summary>
            /// Sprinting requires this to be above 0, as checked by check_ifAbleOrIs_toSprint.
            /// </summary>
            float sprint = 100f;

            /// <summary>
            /// While true, drawModel_hero flickers between the two hero textures, choosing by the
            /// value of scrollUseCount.
            /// </summary>
            public bool isUsingScroll = false;
            public int scrollUseCount = 0;

        // POS
            Matrix triROT_M;

            /// <summary>
            /// Accepted position. Movement, jumps, gravity and pushes write to POS_possible
            /// instead. X and Z reach POS only through the Ext_PlatformWallMovement methods or
            /// Override_allowMovement, and Y reaches it through Check_platformGround.
            /// </summary>
            public Vector3 POS = new Vector3(0f, 0f, 0f);
            /// <summary>
            /// Candidate position for this update. When a wall check rejects an axis, that axis is
            /// copied back from POS, which undoes the update's movement on it.
            /// </summary>
            public Vector3 POS_possible = new Vector3(0f, 0f, 0f);
            
            /// <summary>
            /// Stick-driven velocity added to POS_possible each update while no forced impulse is
            /// active. It eases toward the stick target while the stick is pushed and decays when
            /// it is released.
            /// </summary>
            Vector3 movementMomentum = new Vector3(0f, 0f, 0f);
            /// <summary>
            /// Impulse from attacks and pushes. While either horizontal component is at least 1 it
            /// moves the hero by 13% of itself per update and stops stick momentum from being
            /// applied. It also keeps tryAction from entering run.
            /// </summary>
            Vector3 forcedMomentum = new Vector3(0f, 0f, 0f);
            /// <summary>
            /// Yaw in radians. Facing and movement use the direction (-sin ROT, -cos ROT), so a ROT
            /// of 0 faces -Z. Update pulls values beyond plus or minus a full turn back by one
            /// turn.
            /// </summary>
            public float ROT = 0f;

            /// <summary>
            /// Scratch vectors reused across methods. velocityFront in particular is overwritten by
            /// the thrust helpers, help_getForceFromPOS and ExtAction_tooCloseToPOS, so it holds
            /// nothing between calls.
            /// </summary>
            Vector3 velocityFront = new Vector3(0f, 0f, 0f);
            Vector3 velocitySide = new Vector3(0f, 0f, 0f);
            Vector3 fullVelocity = new Vector3(0f, 0f, 0f);
            /// <summary>
            /// Scratch 2D vector: X holds an X difference and Y holds a Z difference, which are
            /// then fed to Math.Atan2 to get a yaw.
            /// </summary>
            Vector2 forceVDirection = new Vector2(0f, 0f);

            Vector3 POS_neck = new Vector3(0f, 0f, 0f);
            public Vector2 spawnRangeCenter = new Vector2(0f, 0f);
            public float spawnCenter_pushAmt = 1000f;
            /// <summary>
            /// Translation of the first bone's world transform, read after each model draw in
            /// drawModel_hero.
            /// </summary>
            public Vector3 POS_base = new Vector3(0f, 0f, 0f);
            /// <summary>
            /// Points straight up from POS. Check_CollisionDetect_AttackList moves its start to POS
            /// before each test.
            /// </summary>
            Ray ray_collisionChecker = new Ray(new Vector3(0f, 0f, 0f), Vector3.Up);

        // Movement
            float speedMultiplier = 2f;
            /// <summary>
            /// Target height for the rising phase, set at takeoff to POS.Y plus
            /// hero_stat_jumpHeight.
            /// </summary>
            float jumpToPoint;
            /// <summary>
            /// Stick direction captured when the hero leaves the ground. In-air facing uses it
            /// instead of the live stick, and help_cancelAllMomentum zeroes both axes.
            /// </summary>
            float momentumDir_X;
            float momentumDir_Y;
            /// <summary>
            /// Sum of fallingRate over the updates spent without ground under the hero. On landing,
            /// Check_platformGround uses it to choose between idle, landing, the air-landing attack
            /// or a pushback, and then sets it back to 0.
            /// </summary>
            float dist_fell;
            /// <summary>
            /// Per-update fall step. Implement_gravity grows it by gravityIncreasingRate up to
            /// gravityForce, and it is set back to 0.025 only when tryAction ends a rising phase.
            /// </summary>
            float fallingRate = 0.025f;
            /// <summary>
            /// Camera yaw captured when the hero leaves the ground. In-air facing adds this value
            /// instead of the live camera yaw, so turning the camera mid-jump does not turn the
            /// hero.
            /// </summary>
            float lastChecked_cameraROT;
            /// <summary>
            /// Set when Ext_PlatformWallMovement_X rejects X and cleared when it accepts X. It is
            /// also cleared when Z is then blocked while the hero can sprint.
            /// </summary>
            Boolean hasHitWall_X = false;

        // Models
            public Model m_hero;

        // Textures
            public Texture2D t_hero;
            /// <summary>
            /// Drawn in place of t_hero during the scroll flicker in drawModel_hero.
            /// </summary>
            public Texture2D t_hero_invincible;

        // Shaders
            public Vector3 lightDir_blue = Vector3.Zero;
            /// <summary>
            /// The two lighting vectors are written by update_shaderLighting, which rotates fixed
            /// offsets by ROT.
            /// </summary>
            public Vector3 lightDir_peach = Vector3.Zero;

        // Animation Players
            public SkinnedModelXbox.AnimationPlayer apF_idle;
            /// <summary>
            /// Every player field is built in load_assets_animations from its own animation model.
            /// Only apF_idle loops. draw_hero and tryAction check hasFinishedAnimating on the other
            /// players to move from one state to the next.
            /// </summary>
            public SkinnedModelXbox.AnimationPlayer apF_run;
            public SkinnedModelXbox.AnimationPlayer apF_jump_fromRun_takeOff;
            public SkinnedModelXbox.AnimationPlayer apF_jump_fromRun_inAir;
            public SkinnedModelXbox.AnimationPlayer apF_jump_fromRun_landing;
            public SkinnedModelXbox.AnimationPlayer apF_attack_combo01;
            public SkinnedModelXbox.AnimationPlayer apF_attack_combo02;
            public SkinnedModelXbox.AnimationPlayer apF_attack_combo03;
            public SkinnedModelXbox.AnimationPlayer apF_attack_lunge;
            public SkinnedModelXbox.AnimationPlayer apF_attack_airLanding;
            public SkinnedModelXbox.AnimationPlayer apF_attack_spin;
            public SkinnedModelXbox.AnimationPlayer apF_attack_chargeHold;
            public SkinnedModelXbox.AnimationPlayer apF_attack_chargeRelease;
            public SkinnedModelXbox.AnimationPlayer apF_block;
            public SkinnedModelXbox.AnimationPlayer apF_blockToIdle;
            public SkinnedModelXbox.AnimationPlayer apF_blockBroken;

        // Model Rendering
            Matrix[] gRender_transforms = new Matrix[59];
            Matrix[] apM = new Matrix[59];

        public string debugInfo = "";
        Vector2 dirV_reused = new Vector2(0f, 0f);

        // Debug
            Vector3 debug_POS_reset = new Vector3(0f, 0f, 0f);
        
        /// <summary>
        /// Loads every asset during construction, so all named content must exist. The hero is not
        /// placed and Action keeps its default of 0 until Start, Reset or ConfirmController runs.
        /// </summary>
        public Hero(ContentManager Content, ref ControlReader controlReader, ref Random thisRandom)
        {
            CM = Content;
            controller = controlReader;
            x_rand = thisRandom;

            // The main assets and the animations are loaded separately; the hero model used for
            // drawing comes from the first step.
            this.load_assets_main();
            this.load_assets_animations();
        }

        private void load_assets_main()
        {
            this.t_hero = CM.Load<Texture2D>("Images/Textures/t_hero");
            this.t_hero_invincible = CM.Load<Texture2D>("Images/Textures/t_hero_invincible");

            // The drawn mesh comes from the idle animation model. drawModel_hero later takes this
            // model's first effect as its shader.
            this.m_hero = CM.Load<Model>("Models/Characters/Animations/ap_char_idle");
        }

        public void load_assets_animations()
        {
            // The ContentManager hands back the already loaded Model for a repeated asset name, so
            // this step reads the Tag of the same idle model stored in m_hero.
            this.skinningData = (SkinningData)CM.Load<Model>("Models/Characters/Animations/ap_char_idle").Tag;
            // Idle is the only looping clip. Run is restarted by hand in draw_hero, and every
            // other clip ends with hasFinishedAnimating set, which drives the state transitions.
            this.load_setupAnimationPlayer(ref this.apF_idle, true);

            this.skinningData = (SkinningData)CM.Load<Model>("Models/Characters/Animations/ap_char_run").Tag;
            this.load_setupAnimationPlayer(ref this.apF_run, false);

            this.skinningData = (SkinningData)CM.Load<Model>("Models/Characters/Animations/ap_char_jumpTakeOff").Tag;
            this.load_setupAnimationPlayer(ref this.apF_jump_fromRun_takeOff, false);

            this.skinningData = (SkinningData)CM.Load<Model>("Models/Characters/Animations/ap_char_jumpInAir").Tag;
            this.load_setupAnimationPlayer(ref this.apF_jump_fromRun_inAir, false);

            this.skinningData = (SkinningData)CM.Load<Model>("Models/Characters/Animations/ap_char_jumpLanded").Tag;
            this.load_setupAnimationPlayer(ref this.apF_jump_fromRun_landing, false);

            this.skinningData = (SkinningData)CM.Load<Model>("Models/Characters/Animations/ap_char_blockFromIdle").Tag;
            this.load_setupAnimationPlayer(ref this.apF_block, false);

            this.skinningData = (SkinningData)CM.Load<Model>("Models/Characters/Animations/ap_char_blockToIdle").Tag;
            this.load_setupAnimationPlayer(ref this.apF_blockToIdle, false);

            this.skinningData = (SkinningData)CM.Load<Model>("Models/Characters/Animations/ap_char_blockBroken").Tag;
            this.load_setupAnimationPlayer(ref this.apF_blockBroken, false);

            this.skinningData = (SkinningData)CM.Load<Model>("Models/Characters/Animations/ap_char_attack01").Tag;
            this.load_setupAnimationPlayer(ref this.apF_attack_combo01, false);

            this.skinningData = (SkinningData)CM.Load<Model>("Models/Characters/Animations/ap_char_attack02").Tag;
            this.load_setupAnimationPlayer(ref this.apF_attack_combo02, false);

            this.skinningData = (SkinningData)CM.Load<Model>("Models/Characters/Animations/ap_char_attack03").Tag;
            this.load_setupAnimationPlayer(ref this.apF_attack_combo03, false);

            this.skinningData = (SkinningData)CM.Load<Model>("Models/Characters/Animations/ap_char_attackLunge").Tag;
            this.load_setupAnimationPlayer(ref this.apF_attack_lunge, false);

            this.skinningData = (SkinningData)CM.Load<Model>("Models/Characters/Animations/ap_char_attackAirLanding").Tag;
            this.load_setupAnimationPlayer(ref this.apF_attack_airLanding, false);

            this.skinningData = (SkinningData)CM.Load<Model>("Models/Characters/Animations/ap_char_attackSpin").Tag;
            this.load_setupAnimationPlayer(ref this.apF_attack_spin, false);

            this.skinningData = (SkinningData)CM.Load<Model>("Models/Characters/Animations/ap_char_attackChargeHold").Tag;
            this.load_setupAnimationPlayer(ref this.apF_attack_chargeHold, false);

            this.skinningData = (SkinningData)CM.Load<Model>("Models/Characters/Animations/ap_char_attackChargeRelease").Tag;
            this.load_setupAnimationPlayer(ref this.apF_attack_chargeRelease, false);
        }

        /// <summary>
        /// The player is passed by ref, so the new instance is stored straight into the field the
        /// caller named. Each animation model must hold a clip named "Take 001", or the dictionary
        /// lookup throws KeyNotFoundException.
        /// </summary>
        private void load_setupAnimationPlayer(ref SkinnedModelXbox.AnimationPlayer this_ap, Boolean loopable)
        {
            this_ap = new SkinnedModelXbox.AnimationPlayer(this.skinningData);

            this_ap.shouldLoopAnimation = loopable;
            // Starting the clip here means each player has a pose ready before its first
            // ResetClip.
            this_ap.StartClip(this.skinningData.AnimationClips["Take 001"]);

            this.skinningData = null; // so that garbage collector removes it without thinking twice
        }

        /// <summary>
        /// Places the hero at debug_POS_reset, which is the origin because nothing in this class
        /// changes it. Unlike Reset, Start leaves momentum, attack state and flags untouched.
        /// </summary>
        public void Start()
        {
            this.POS = this.POS_possible = this.debug_POS_reset;
            this.apF_idle.ResetClip();
            this.Action = CommonVars.Action_idle;
        }

        /// <summary>
        /// Clears attack, momentum, position and item state, then enters idle directly without
        /// passing through tryAction. forcedMomentum is zeroed here by the chained assignment,
        /// because help_cancelAllMomentum does not touch it.
        /// </summary>
        public void Reset()
        {
            this.help_stopAttack();
            this.help_clearAttack();
            this.help_cancelAllMomentum();
            // The chained assignment copies debug_POS_reset, which is the zero vector, into every
            // listed vector.
            this.movementMomentum = this.forcedMomentum = this.velocityFront = this.velocitySide = this.fullVelocity = this.POS_neck = this.POS_base = this.POS = this.POS_possible = this.debug_POS_reset;
            this.forceVDirection.X = 0f;
            this.forceVDirection.Y = 0f;
            this.spawnRangeCenter.X = 0f;
            this.spawnRangeCenter.Y = 0f;
            this.isUsingScroll = false;
            this.scrollUseCount = 0;
            this.wantsToThrowNinjaStar = false;
            this.isDead = false;
            this.apF_idle.ResetClip();
            this.Action = CommonVars.Action_idle;
        }

        /// <summary>
        /// Jumps straight into the charge hold without tryAction's checks. While
        /// IsOverridingControls is set, draw_hero launches the charge release automatically when
        /// this hold clip finishes.
        /// </summary>
        public void ConfirmController()
        {
            this.apF_attack_chargeHold.ResetClip();
            this.Action = CommonVars.Action_attack_chargeHold;
        }

        // External Functions
            public void Share_CameraPOS(ref Vector3 cPOS) { this.x_cameraPOS = cPOS; }
            /// <summary>
            /// Each Share_ method copies the value into a field. The ref parameter only avoids a
            /// copy at the call, so later changes by the caller are not seen until the next call.
            /// </summary>
            public void Share_CameraROT(ref float cROT) { this.x_cameraROT = cROT; }
            public void Share_CameraMatrix(ref Matrix cMatrix) { this.x_cameraRenderMatrix = cMatrix; }
            public void Share_PauseState(ref Boolean isPaused) { this.x_isPaused = isPaused; }
            /// <summary>
            /// Pauses animation playback until a later Share_PauseState copies a new value.
            /// </summary>
            public void Override_PauseState() { this.x_isPaused = true; }

            /// <summary>
            /// Pushes the candidate position sideways around tooCloseToPOS by distNeeded + 5 units,
            /// along the tangent on the side the candidate was already turning toward. Example:
            /// with the hero 100 units along +Z from the point and the candidate at X 10, the
            /// candidate's angle is larger, so the push is along +X. With distNeeded 20,
            /// POS_possible moves 25 units in X. POS is not changed here.
            /// </summary>
            public void ExtAction_tooCloseToPOS(ref Vector3 tooCloseToPOS, float distNeeded)
            {
                float tempX1 = this.POS.X;
                float tempZ1 = this.POS.Z;

                tempX1 -= tooCloseToPOS.X;
                tempZ1 -= tooCloseToPOS.Z;

                // Math.Atan2(dx, dz) gives the yaw of the hero seen from the point, the same angle
                // convention used for ROT.
                float heroRelativeToCenter = (float)Math.Atan2(tempX1, tempZ1);

                tempX1 = this.POS_possible.X;
                tempZ1 = this.POS_possible.Z;

                tempX1 -= tooCloseToPOS.X;
                tempZ1 -= tooCloseToPOS.Z;

                float canMoveRelativeToCenter = (float)Math.Atan2(tempX1, tempZ1);

                Boolean rotateRight = true;
                // A smaller candidate angle than the hero angle means the candidate moved the
                // other way around the point, so the push turns the other way.
                if (canMoveRelativeToCenter < heroRelativeToCenter) { rotateRight = false; }

                this.velocityFront = Vector3.Zero;
                // Adding plus or minus pi/2 turns the angle by a quarter turn, so the direction is
                // perpendicular to the line from the point to the hero.
                this.velocityFront.X = -(float)Math.Sin((heroRelativeToCenter + ((rotateRight ? ((Math.PI / 2)) : (-(Math.PI / 2))))));
                this.velocityFront.Z = -(float)Math.Cos((heroRelativeToCenter + ((rotateRight ? ((Math.PI / 2)) : (-(Math.PI / 2))))));

                // Negating undoes the minus signs above, so the push runs along (sin, cos) of the
                // turned angle at distNeeded + 5 units.
                this.velocityFront *= -(distNeeded + 5f);

                this.POS_possible += this.velocityFront;
            }

            /// <summary>
            /// A hit on a block held for under 20 updates does not break it. It only asks for idle,
            /// which tryAction grants from block only when B is up and the counter is below 10, or
            /// from blockToIdle. From 20 upward the block-broken state is entered without a check.
            /// </summary>
            public void ExtAction_blockBroken()
            {
                if (this.blockHoldCounter < 20)
                {
                    this.tryAction(CommonVars.Action_idle);
                    return;
                }

                this.tryAction(CommonVars.Action_blockBroken);
            }

            public void ExtAction_blockHit() { ; } // none currently

            /// <summary>
            /// Sets the facing directly, with no wrap or easing.
            /// </summary>
            public void Ext_SnapToPlatformWall(ref float rotationSnap)
            {
                this.ROT = rotationSnap;
            }

            /// <summary>
            /// Accepts or rolls back X and Z together. A rollback copies POS into POS_possible, so
            /// the update's stick, impulse and push movement on both axes is dropped.
            /// </summary>
            public void Ext_PlatformWallMovement(Boolean willAllowMovement)
            {
                if (willAllowMovement)
                {
                    this.POS.X = this.POS_possible.X;
                    this.POS.Z = this.POS_possible.Z;
                    return;
                }
                if (!willAllowMovement)
                {
                    this.POS_possible.X = this.POS.X;
                    this.POS_possible.Z = this.POS.Z;
                    return;
                }
            }

            /// <summary>
            /// Per-axis version for X. It also records in hasHitWall_X whether X was blocked.
            /// </summary>
            public void Ext_PlatformWallMovement_X(Boolean willAllowMovement)
            {
                if (willAllowMovement)
                {
                    this.POS.X = this.POS_possible.X;
                    this.hasHitWall_X = false;
                    return;
                }
                if (!willAllowMovement)
                {
                    this.POS_possible.X = this.POS.X;
                    this.hasHitWall_X = true;
                    return;
                }
            }

            /// <summary>
            /// Per-axis version for Z. When Z is blocked after X was blocked and the hero can
            /// sprint, the X wall flag is cleared.
            /// </summary>
            public void Ext_PlatformWallMovement_Z(Boolean willAllowMovement)
            {
                if (willAllowMovement)
                {
                    this.POS.Z = this.POS_possible.Z;
                    return;
                }
                if (!willAllowMovement)
                {
                    this.POS_possible.Z = this.POS.Z;
                    if ((this.hasHitWall_X) && this.check_ifAbleOrIs_toSprint()) { this.hasHitWall_X = false; }
                }
            }

            /// <summary>
            /// Does nothing while rising. Otherwise it lowers the candidate height by the current
            /// fall step and then grows the step, so the step used this update is the one from
            /// before the growth. The growth stops at gravityForce.
            /// </summary>
            public void Implement_gravity()
            {
                if (this.check_ifIgnoringGravity())
                {
                    return;
                }

                this.POS_possible.Y -= this.fallingRate;
                this.fallingRate *= CommonVars.gravityIncreasingRate;
                if (this.fallingRate > CommonVars.gravityForce) { this.fallingRate = CommonVars.gravityForce; }
            }

            /// <summary>
            /// Accepts the candidate X and Z without any check; Y is left to Check_platformGround.
            /// </summary>
            public void Override_allowMovement()
            {
                this.POS.X = this.POS_possible.X;
                this.POS.Z = this.POS_possible.Z;
            }

            /// <summary>
            /// Reports whether POS lies inside the X-Z outline of any triangle in the list and an
            /// upward ray from POS meets that triangle's plane. XNA's Ray.Intersects returns null
            /// for a plane behind the ray start or parallel to it, so the plane must be at or above
            /// the hero. An empty list returns false.
            /// </summary>
            public Boolean Check_CollisionDetect_AttackList(ref List<Tri> thisAttackList)
            {
                Boolean ret = false;

                if (thisAttackList.Count > 0)
                {
                    // The ray's direction is set to Vector3.Up at declaration, so only its start
                    // needs updating.
                    this.ray_collisionChecker.Position = this.POS;
                    Plane planeCheck = new Plane();
                
                    for (int p = 0; p < thisAttackList.Count; p++)
                    {
                        // The point-in-triangle test flattens and then restores the Y of POS and
                        // of all three vertices, so all four are passed by ref.
                        if (this.help_check_isPointInTriangle(ref this.POS, ref thisAttackList[p].vectorA, ref thisAttackList[p].vectorB, ref thisAttackList[p].vectorC))
                        {
                            planeCheck = new Plane(thisAttackList[p].vectorA, thisAttackList[p].vectorB, thisAttackList[p].vectorC);
                            // The first qualifying triangle ends the loop, so list order does not
                            // change the result.
                            if (ray_collisionChecker.Intersects(planeCheck) != null)
                            {
                                ret = true;
                                break;
                            }
                        }
                    }
                }

                return ret;
            }

            /// <summary>
            /// With ground detected and the hero not rising, both heights snap to the platform and
            /// the accumulated fall picks the landing. Example: a fall of 10 asks for idle, a fall
            /// of 100 asks for the landing or the air-landing attack, and a fall of 600 cancels
            /// stick momentum and pushes the hero. A rising hero goes to the airborne path below
            /// even over a platform.
            /// </summary>
            public void Check_platformGround(ref Platform_ReturnVal thisPlatformReturn)
            {
                if ((thisPlatformReturn.didDetectColission) && this.Action != CommonVars.Action_jump_fromRun_inAirUp)
                {
                    this.POS.Y = thisPlatformReturn.snapPOS_Y;
                    this.POS_possible.Y = thisPlatformReturn.snapPOS_Y;

                    // A fall of 0 means the hero was already on the ground, so no landing is
                    // triggered.
                    if (this.dist_fell != 0f)
                    {
                        // Short drops under 28 only ask for idle. tryAction grants that solely
                        // from the states its idle case lists.
                        if ((this.dist_fell > 0f) && (this.dist_fell < 28f))
                        {
                            this.tryAction(CommonVars.Action_idle);
                        }
                        else if (this.dist_fell < 500f)
                        {
                            // Falls from 28 up to 500 land normally unless X was pressed in the
                            // air, in which case the air-landing attack starts instead.
                            if (this.hasTriggeredAttackAirLanding == false)
                            {
                                this.tryAction(CommonVars.Action_jump_fromRun_landing);
                            }
                            else if (this.hasTriggeredAttackAirLanding == true)
                            {
                                // AttackAirLanding
                                this.tryAction(CommonVars.Action_attack_airLanding);
                            }
                            
                        }
                        else if (this.dist_fell >= 500f)
                        {
                            // FAIL
                            this.help_cancelAllMomentum();
                            // Pushes the hero 200 units away from the candidate position. When POS
                            // and POS_possible share X and Z, Math.Atan2(0, 0) is 0 and the force
                            // comes out as (0, 0, 200).
                            this.help_getForceFromPOS(ref this.POS_possible, 200f);
                            this.hasTriggeredAttackAirLanding = false;
                        }
                    }

                    // Cleared on every grounded update, so the next fall is measured from 0.
                    this.dist_fell = 0f;
                    return;
                }

                // Without ground the candidate height is accepted as is.
                this.POS.Y = this.POS_possible.Y;

                // Empties the hit triangles each airborne update; the next keyframe change can
                // rebuild them.
                this.help_stopAttack();

                // Walking off a ledge: once the drop passes 28 from idle, run or takeoff, the hero
                // switches to the falling state. That path keeps the accumulated fall and the
                // current fall step.
                if (this.dist_fell > 28f)
                {
                    if ((this.Action == CommonVars.Action_idle) || (this.Action == CommonVars.Action_run) || (this.Action == CommonVars.Action_jump_fromRun_takeOff))
                    {
                        this.hasTriggeredAttackAirLanding = false;

                        this.tryAction(CommonVars.Action_jump_fromRun_inAirDown); // start falling
                    }
                }

                // The fall step is added after the checks above, so a check sees the total from
                // before this update.
                this.dist_fell += this.fallingRate;
            }

            /// <summary>
            /// Only the block state itself counts; blockToIdle and blockBroken return false.
            /// </summary>
            public Boolean Check_BlockingStatus()
            {
                if (this.Action == CommonVars.Action_block) { return true; }
                return false;
            }

        // Internal Checks
            private Boolean check_ifAble_toMove()
            {
                // Being dead, or in any attack or block state, freezes stick movement and stick
                // facing. Jump, air and landing states still allow them.
                if ((this.isDead) || (this.Action == CommonVars.Action_attack_combo01) || (this.Action == CommonVars.Action_attack_combo02) || (this.Action == CommonVars.Action_attack_combo03) || (this.Action == CommonVars.Action_attack_lunge) || (this.Action == CommonVars.Action_attack_airLanding) || (this.Action == CommonVars.Action_attack_spin) || (this.Action == CommonVars.Action_attack_chargeHold) || (this.Action == CommonVars.Action_attack_chargeRelease) || (this.Action == CommonVars.Action_block) || (this.Action == CommonVars.Action_blockToIdle) || (this.Action == CommonVars.Action_blockBroken)) { return false; }
                return true;
            }

            private Boolean check_ifAbleOrIs_toSprint()
            {
                // Sprint needs the run state, sprint above 0 and the left shoulder above 0.1.
                if ((this.Action == CommonVars.Action_run) && (this.sprint > 0f) && (this.controller.buttonShoulderLeft > 0.1f)) { return true; }
                return false;
            }

            private Boolean check_ifAble_toJump()
            {
                // Jumps start only from idle or run, which keeps a second jump from starting in
                // the air.
                if((this.Action == CommonVars.Action_idle) || (this.Action == CommonVars.Action_run)) { return true; }
                return false;
            }

            private Boolean check_ifIgnoringGravity()
            {
                // Gravity is skipped only while rising, because update_jumping moves the height
                // itself then.
                if (this.Action == CommonVars.Action_jump_fromRun_inAirUp) { return true; }
                return false;
            }

        // Helpers
            public void help_getForceFromPOS(ref Vector3 forcePOS, float forceMagnitude)
            {
                // Sets forcedMomentum to forceMagnitude along the X-Z direction from forcePOS to
                // the hero, replacing any earlier impulse. Example: hero at the origin and
                // forcePOS at (100, 0, 0) give an angle of -pi/2, and a force of 200 becomes
                // (-200, 0, 0), pointing away from forcePOS. update_movement spends it at 13% per
                // update, so the hero travels almost the full magnitude.
                this.forceVDirection.X = this.POS.X;
                this.forceVDirection.Y = this.POS.Z;
                this.forceVDirection.X -= forcePOS.X;
                this.forceVDirection.Y -= forcePOS.Z;
                // Math.Atan2(dx, dz) puts the angle in the same convention as ROT.
                float thisROT = (float)Math.Atan2(this.forceVDirection.X, this.forceVDirection.Y);

                this.velocityFront = Vector3.Zero;
                this.velocityFront.X = -(float)Math.Sin(thisROT);
                this.velocityFront.Z = -(float)Math.Cos(thisROT);

                // The vector above points from the hero toward forcePOS, so the negative factor
                // turns it to point away.
                this.velocityFront *= -forceMagnitude;
                this.forcedMomentum = this.velocityFront;
            }

            /// <summary>
            /// Same computation as the ref overload, for callers that pass a value.
            /// </summary>
            public void help_getForceFromPOS(Vector3 forcePOS, float forceMagnitude)
            {
                this.forceVDirection.X = this.POS.X;
                this.forceVDirection.Y = this.POS.Z;
                this.forceVDirection.X -= forcePOS.X;
                this.forceVDirection.Y -= forcePOS.Z;
                float thisROT = (float)Math.Atan2(this.forceVDirection.X, this.forceVDirection.Y);

                this.velocityFront = Vector3.Zero;
                this.velocityFront.X = -(float)Math.Sin(thisROT);
                this.velocityFront.Z = -(float)Math.Cos(thisROT);

                this.velocityFront *= -forceMagnitude;
                this.forcedMomentum = this.velocityFront;
            }

            /// <summary>
            /// Starts a forward impulse of thrustDist units for combo attacks and the charge
            /// release. When locked on, the hero first turns to face lockedOntoPOS and the thrust
            /// goes straight at it. Otherwise it goes along the current ROT. Example: ROT 0,
            /// unlocked, thrust 100 gives forcedMomentum (0, 0, -100).
            /// </summary>
            private void help_attackThrust(float thrustDist)
            {
                float attackROT = 0f;
                if (this.isLockedOn)
                {
                    this.forceVDirection.X = this.POS.X;
                    this.forceVDirection.Y = this.POS.Z;
                    this.forceVDirection.X -= this.lockedOntoPOS.X;
                    this.forceVDirection.Y -= this.lockedOntoPOS.Z;
                    // The angle runs from the target to the hero, and the facing direction (-sin,
                    // -cos) of that angle therefore points from the hero toward the target.
                    attackROT = (float)Math.Atan2(this.forceVDirection.X, this.forceVDirection.Y);

                    this.ROT = attackROT;
                }

                // The impulse is rebuilt from zero, so it stays horizontal.
                this.velocityFront.X = this.velocityFront.Y = this.velocityFront.Z = 0f;
                if (this.isLockedOn == false)
                {
                    this.velocityFront.X = -(float)Math.Sin(this.ROT);
                    this.velocityFront.Z = -(float)Math.Cos(this.ROT);
                }
                else if (this.isLockedOn == true)
                {
                    this.velocityFront.X = -(float)Math.Sin(attackROT);
                    this.velocityFront.Z = -(float)Math.Cos(attackROT);
                }

                this.velocityFront *= thrustDist;

                this.forcedMomentum = this.velocityFront;
            }

            /// <summary>
            /// Like help_attackThrust, but the distance to the lock target changes the size of the
            /// lunge.
            /// </summary>
            private void help_attackThrust_lunge()
            {
                float attackROT = 0f;
                float distToTarget = 0f;

                // Vector3.Distance is measured in 3D, so a height difference to the target counts
                // toward the 400 and 200 limits. It is computed even when not locked, but only
                // used when locked.
                Vector3.Distance(ref this.POS, ref this.lockedOntoPOS, out distToTarget);

                if (this.isLockedOn)
                {
                    this.forceVDirection.X = this.POS.X;
                    this.forceVDirection.Y = this.POS.Z;
                    this.forceVDirection.X -= this.lockedOntoPOS.X;
                    this.forceVDirection.Y -= this.lockedOntoPOS.Z;
                    attackROT = (float)Math.Atan2(this.forceVDirection.X, this.forceVDirection.Y);

                    this.ROT = attackROT;
                }

                this.velocityFront.X = this.velocityFront.Y = this.velocityFront.Z = 0f;
                if (this.isLockedOn == false)
                {
                    this.velocityFront.X = -(float)Math.Sin(this.ROT);
                    this.velocityFront.Z = -(float)Math.Cos(this.ROT);
                }
                else if (this.isLockedOn == true)
                {
                    this.velocityFront.X = -(float)Math.Sin(attackROT);
                    this.velocityFront.Z = -(float)Math.Cos(attackROT);
                }

                // While locked on, the lunge thrust depends on the distance to the target. Under
                // 400 units it scales by distance minus 200, for example 300 away gives 100
                // forward and 150 away gives -50, which moves the hero back. From 400 up, or with
                // no lock, it is a fixed 300.
                if (this.isLockedOn && distToTarget < 400f) { this.velocityFront *= distToTarget - 200f; }
                else { this.velocityFront *= 300f; }

                this.forcedMomentum = this.velocityFront;
            }

            /// <summary>
            /// Only turns the hero toward the lock target. It adds no impulse, and tryAction
            /// cancels stick momentum right after it.
            /// </summary>
            private void help_attackThrust_airLanding()
            {
                float attackROT = 0f;
                if (this.isLockedOn)
                {
                    this.forceVDirection.X = this.POS.X;
                    this.forceVDirection.Y = this.POS.Z;
                    this.forceVDirection.X -= this.lockedOntoPOS.X;
                    this.forceVDirection.Y -= this.lockedOntoPOS.Z;
                    attackROT = (float)Math.Atan2(this.forceVDirection.X, this.forceVDirection.Y);

                    this.ROT = attackROT;
                }
            }

            /// <summary>
            /// Turns the hero to face the lock target when a block starts; unlocked blocks keep the
            /// current facing.
            /// </summary>
            private void help_blockROT()
            {
                if (this.isLockedOn)
                {
                    float attackROT = 0f;
                    this.forceVDirection.X = this.POS.X;
                    this.forceVDirection.Y = this.POS.Z;
                    this.forceVDirection.X -= this.lockedOntoPOS.X;
                    this.forceVDirection.Y -= this.lockedOntoPOS.Z;
                    attackROT = (float)Math.Atan2(this.forceVDirection.X, this.forceVDirection.Y);

                    this.ROT = attackROT;
                }
            }

            /// <summary>
            /// Clears stick momentum and the captured in-air stick direction but leaves
            /// forcedMomentum alone. This is why Check_platformGround can cancel and then push, and
            /// why the lunge end keeps any leftover impulse.
            /// </summary>
            public void help_cancelAllMomentum()
            {
                this.movementMomentum = Vector3.Zero;

                this.momentumDir_X = 0f;
                this.momentumDir_Y = 0f;
            }

            /// <summary>
            /// Gives the new attack an id different from the previous one and resets the per-attack
            /// flags.
            /// </summary>
            private void help_createNewAttackID()
            {
                // Random.Next returns a value from 0 up to but not including int.MaxValue, so
                // adding 1 below cannot overflow.
                int attackIDtemp = this.x_rand.Next();
                if (this.attackingID != attackIDtemp) { this.attackingID = attackIDtemp; }
                else { this.attackingID = attackIDtemp + 1; }

                // Forces update_attacking_hitTris to build triangles for the new attack's first
                // keyframe.
                this.attacking_last_aniFrame = -1;

                this.attackWasBlocked = false;
                
                this.didPlayAudioCue = false;
            }

            /// <summary>
            /// Turns a triangle given in hero-local space into world space: rotates it about Y by
            /// ROT, then offsets it by POS. Local -Z maps to the facing direction. Example: at ROT
            /// pi/2 the local point (0, 73, -100) becomes (-100, 73, 0) before the offset. The
            /// triangles keep the ROT and POS from the moment of building until the next keyframe
            /// change.
            /// </summary>
            private Tri help_createAttackTri(Tri thisTri)
            {
                this.triROT_M = Matrix.CreateRotationY(this.ROT);

                Vector3.Transform(ref thisTri.vectorA, ref this.triROT_M, out thisTri.vectorA);
                Vector3.Transform(ref thisTri.vectorB, ref this.triROT_M, out thisTri.vectorB);
                Vector3.Transform(ref thisTri.vectorC, ref this.triROT_M, out thisTri.vectorC);
                
                thisTri.vectorA += this.POS;
                thisTri.vectorB += this.POS;
                thisTri.vectorC += this.POS;

                return thisTri;
            }

            /// <summary>
            /// Same body as help_clearAttack. It is used when an attack ends, on Reset and while
            /// airborne.
            /// </summary>
            public void help_stopAttack()
            {
                this.L_attackingTris.Clear();
                this.attackStrength = 0f;
            }

            /// <summary>
            /// Same body as help_stopAttack. It is used on Reset and before each keyframe's
            /// triangles are rebuilt.
            /// </summary>
            public void help_clearAttack()
            {
                this.L_attackingTris.Clear();
                this.attackStrength = 0f;
            }

            /// <summary>
            /// pointOne is the tested point and the other three are the triangle's vertices.
            /// Heights are set to 0 so the test runs in the X-Z plane, and each original Y is
            /// written back on both return paths. The point counts as inside when, for each edge,
            /// it lies on the same side as the opposite vertex or on the edge itself.
            /// </summary>
            private Boolean help_check_isPointInTriangle(ref Vector3 pointOne, ref Vector3 pointTwo, ref Vector3 pointThree, ref Vector3 pointFour)
            {
                float tempY1 = pointOne.Y;
                float tempY2 = pointTwo.Y;
                float tempY3 = pointThree.Y;
                float tempY4 = pointFour.Y;
                // The writes go through the refs into the caller's vectors, which is why both
                // branches restore them.
                pointOne.Y = 0f;
                pointTwo.Y = 0f;
                pointThree.Y = 0f;
                pointFour.Y = 0f;

                // The three calls test edge B-C against A, edge A-C against B, and edge A-B
                // against C.
                if (this.help_check_vectorSide(ref pointOne, ref pointTwo, ref pointThree, ref pointFour) && this.help_check_vectorSide(ref pointOne, ref pointThree, ref pointTwo, ref pointFour) && this.help_check_vectorSide(ref pointOne, ref pointFour, ref pointTwo, ref pointThree))
                {
                    pointOne.Y = tempY1;
                    pointTwo.Y = tempY2;
                    pointThree.Y = tempY3;
                    pointFour.Y = tempY4;

                    return true;
                }
                else
                {
                    pointOne.Y = tempY1;
                    pointTwo.Y = tempY2;
                    pointThree.Y = tempY3;
                    pointFour.Y = tempY4;

                    return false;
                }
            }

            /// <summary>
            /// Tests edge pointThree to pointFour: the two cross products measure which side
            /// pointOne and pointTwo lie on. With all Y at 0, both products point along plus or
            /// minus Y, so a non-negative dot product means the same side. Example: edge (0,0,0) to
            /// (10,0,0), point (5,0,5), vertex (0,0,10) give (0,-50,0) and (0,-100,0), a dot of
            /// 5000, so it counts as a hit.
            /// </summary>
            private Boolean help_check_vectorSide(ref Vector3 pointOne, ref Vector3 pointTwo, ref Vector3 pointThree, ref Vector3 pointFour)
            {
                Vector3 v1 = Vector3.Cross(pointFour - pointThree, pointOne - pointThree);
                Vector3 v2 = Vector3.Cross(pointFour - pointThree, pointTwo - pointThree);

                // A point on the edge gives a zero product and passes. If the three vertices line
                // up in X-Z, the vertex product is zero for each edge, so every point passes.
                if (Vector3.Dot(v1, v2) >= 0)
                {
                    //hit
                    return true;
                }
                else
                {
                    return false;
                }
            }

        // Update Functions
            public void Update(ref GameTime gameTime)
            {
                // Movement and rotation run every update, even while controls are overridden or
                // the hero is dead. Movement runs first, so update_rotation sees any Action change
                // made by its idle or run request.
                update_movement();
                update_rotation();

                // Returning here also skips the ROT wrap below.
                if (this.IsOverridingControls) { return; }

                // A dead hero gets no attack, jump or block handling.
                if(this.isDead == false)
                {
                    // Attacking
                        this.update_attacking();
                        // Runs after update_attacking, so an attack started this update already
                        // has attacking_last_aniFrame at -1 and builds its triangles now.
                        this.update_attacking_hitTris();

                    this.update_jumping();
                    this.update_blocking();
                }

                // A single correction of one full turn. Example: a ROT of 7 becomes about 0.717;
                // values between minus and plus one turn are kept as they are.
                if (this.ROT > MathHelper.TwoPi)
                {
                    this.ROT -= MathHelper.TwoPi;
                }
                else if (this.ROT < -MathHelper.TwoPi)
                {
                    this.ROT += MathHelper.TwoPi;
                }
            }

            /// <summary>
            /// Builds a target velocity from the stick along camera-relative axes. It eases
            /// movementMomentum toward that target, applies either a forced impulse or the momentum
            /// to POS_possible, and then asks for idle or run.
            /// </summary>
            private void update_movement()
            {
                // Copied into locals so that zeroing them for a frozen hero does not touch the
                // controller.
                float thumbLeftControllerY = this.controller.thumbLeftY;
                float thumbLeftControllerX = this.controller.thumbLeftX;

                // With the stick zeroed, momentum still decays and a forced impulse still moves
                // the hero.
                if ((this.IsOverridingControls) || (this.check_ifAble_toMove() == false))
                {
                    thumbLeftControllerY = 0f;
                    thumbLeftControllerX = 0f;
                }

                // Setup Velo
                    this.velocityFront.X = this.velocityFront.Y = this.velocityFront.Z = this.velocitySide.X = this.velocitySide.Y = this.velocitySide.Z = 0f;
                    // Forward uses the same (-sin, -cos) convention as ROT, and the side axis is
                    // the forward axis turned a quarter turn.
                    this.velocityFront.X = -(float)Math.Sin(this.x_cameraROT);
                    this.velocityFront.Z = -(float)Math.Cos(this.x_cameraROT);

                    this.velocitySide.X = -(float)Math.Sin(this.x_cameraROT + (Math.PI / 2));
                    this.velocitySide.Z = -(float)Math.Cos(this.x_cameraROT + (Math.PI / 2));

                    float heroSpeed = 1f;
                    // Sprint speed is the left shoulder times speedMultiplier (2), never below 1.
                    // Example: a shoulder of 0.3 gives 0.6, raised to 1; a full shoulder gives 2.
                    if (this.check_ifAbleOrIs_toSprint()) { heroSpeed = this.controller.buttonShoulderLeft * this.speedMultiplier; if (heroSpeed <= 1f) { heroSpeed = 1f; } }

                    // In the air a fixed base speed of 9 replaces hero_stat_runSpeed. The stick's
                    // Y is negated on the forward axis in both branches.
                    if ((this.Action == CommonVars.Action_jump_fromRun_inAirUp) || (this.Action == CommonVars.Action_jump_fromRun_inAirDown))
                    {
                        this.velocityFront *= -thumbLeftControllerY * 9f * heroSpeed;
                        this.velocitySide *= thumbLeftControllerX * 9f * heroSpeed;
                    }
                    else
                    {
                        this.velocityFront *= -thumbLeftControllerY * CommonVars.hero_stat_runSpeed * heroSpeed;
                        this.velocitySide *= thumbLeftControllerX * CommonVars.hero_stat_runSpeed * heroSpeed;
                    }
                    // Target velocity for this update. It is not applied directly; momentum is
                    // eased toward it below.
                    this.fullVelocity = this.velocityFront + this.velocitySide;

                // Update POS
                    if ((Math.Abs(fullVelocity.X) < 0.1f) && (Math.Abs(fullVelocity.Z) < 0.1f))
                    {
                        // Release momentum buildup
                        if (movementMomentum.X > 0f) { this.movementMomentum.X -= Math.Abs(movementMomentum.X) * 0.13f; }
                        else if (movementMomentum.X < 0f) { this.movementMomentum.X += Math.Abs(movementMomentum.X) * 0.13f; }

                        // This is the decay branch for a target under 0.1 on both axes: each axis
                        // of momentum shrinks by 13% per update. Example: 10 becomes 8.7, then
                        // 7.57, and reaches under 1 after 17 updates.
                        if (movementMomentum.Z > 0f) { this.movementMomentum.Z -= Math.Abs(movementMomentum.Z) * 0.13f; }
                        else if (movementMomentum.Z < 0f) { this.movementMomentum.Z += Math.Abs(movementMomentum.Z) * 0.13f; }

                        // Once both axes are under 1 the momentum snaps to zero, so it does not
                        // shrink forever.
                        if ((Math.Abs(this.movementMomentum.X) < 1f) && (Math.Abs(this.movementMomentum.Z) < 1f)) { this.movementMomentum = Vector3.Zero; }
                    }
                    else
                    {
                        // Each axis moves toward the target by speedAccelerationRate times the
                        // current gap, so the approach slows as the gap closes.
                        // MathHelper.Distance is the absolute difference, and the branch picks the
                        // sign.
                        if (fullVelocity.X > movementMomentum.X) { this.movementMomentum.X += MathHelper.Distance(fullVelocity.X, movementMomentum.X) * CommonVars.speedAccelerationRate; }
                        else if (fullVelocity.X < movementMomentum.X) { this.movementMomentum.X -= MathHelper.Distance(fullVelocity.X, movementMomentum.X) * CommonVars.speedAccelerationRate; }

                        if (fullVelocity.Z > movementMomentum.Z) { this.movementMomentum.Z += MathHelper.Distance(fullVelocity.Z, movementMomentum.Z) * CommonVars.speedAccelerationRate; }
                        else if (fullVelocity.Z < movementMomentum.Z) { this.movementMomentum.Z -= MathHelper.Distance(fullVelocity.Z, movementMomentum.Z) * CommonVars.speedAccelerationRate; }
                    }

                    float forceMomt = 0f;
                    // An impulse of at least 1 on either axis takes over movement. Stick momentum
                    // is still updated above but not added.
                    if ((Math.Abs(this.forcedMomentum.X) >= 1f) || (Math.Abs(this.forcedMomentum.Z) >= 1f))
                    {
                        // 13% of the remaining impulse is spent each update. Example: 200 moves 26
                        // and leaves 174, then 22.6, and so on, dropping under 1 after 39 updates.
                        // The leftover under 1 is never applied, and the next impulse replaces it.
                        forceMomt = 0.13f;
                        this.POS_possible.X += this.forcedMomentum.X * forceMomt;
                        this.POS_possible.Z += this.forcedMomentum.Z * forceMomt;
                        this.forcedMomentum.X -= this.forcedMomentum.X * forceMomt;
                        this.forcedMomentum.Z -= this.forcedMomentum.Z * forceMomt;
                    }
                    else { this.POS_possible += this.movementMomentum; }

                // Update Actions
                    if (this.IsOverridingControls || this.controller.thumbLeftIsDead)
                    {
                        // While controls are overridden, or the stick is in its dead zone, idle is
                        // requested every update. tryAction grants it only from the states its
                        // idle case lists.
                        this.tryAction(CommonVars.Action_idle);
                        return;
                    }
                    // Any live stick asks for run, which tryAction grants only from idle or a
                    // released, unfinished charge hold, and only with no impulse active.
                    if (!this.controller.thumbLeftIsDead)
                    {
                        this.tryAction(CommonVars.Action_run);
                        return;
                    }
            }

            /// <summary>
            /// Sets the facing for this update. A pending air-landing attack with a lock eases
            /// toward the target. Otherwise, when the stick is live and the hero can move, the
            /// facing is taken from the stick (live on the ground, captured in the air) plus the
            /// camera yaw.
            /// </summary>
            private void update_rotation()
            {
                // This branch runs before the override and can-move checks, so it steers even
                // during attacks. It returns in every case, so the stick does not turn the hero
                // while it applies.
                if (this.hasTriggeredAttackAirLanding && this.isLockedOn)
                {
                    float attackROT = 0f;
                    float distToTarget = 0f;

                    Vector3.Distance(ref this.POS, ref this.lockedOntoPOS, out distToTarget);

                    if (this.isLockedOn)
                    {
                        this.forceVDirection.X = this.POS.X;
                        this.forceVDirection.Y = this.POS.Z;
                        this.forceVDirection.X -= this.lockedOntoPOS.X;
                        this.forceVDirection.Y -= this.lockedOntoPOS.Z;
                        // Same angle as the thrust helpers: the facing that points at the target.
                        attackROT = (float)Math.Atan2(this.forceVDirection.X, this.forceVDirection.Y);


                        if (attackROT > this.ROT)
                        {
                            // The gap closes by 3.7% per update. Example: ROT 0 and a target angle
                            // of 1 give 0.037 after one update. The raw angles are compared
                            // without wrapping.
                            this.ROT += MathHelper.Distance(this.ROT, attackROT) * 0.037f;
                            return;
                        }
                        else if (attackROT < this.ROT)
                        {
                            this.ROT -= MathHelper.Distance(this.ROT, attackROT) * 0.037f;
                            return;
                        }
                    }

                    return;
                }

                // Overridden controls, death, attacks and blocks keep the current facing.
                if ((this.IsOverridingControls) || (this.check_ifAble_toMove() == false)) { return; }

                if (!this.controller.thumbLeftIsDead)
                {
                    // Airborne facing uses the stick direction and camera yaw captured at takeoff,
                    // so the hero keeps facing the launch direction.
                    if ((this.Action == CommonVars.Action_jump_fromRun_inAirUp) || (this.Action == CommonVars.Action_jump_fromRun_inAirDown))
                    {
                        // The branches together give the angle Math.Atan2(x, -y) up to a full
                        // turn, plus the camera yaw. Example: stick (1, 0) gives pi/2, stick (0,
                        // -1) gives 0, and stick (0, 1) gives -pi. This matches the direction
                        // update_movement moves in for the same stick and camera.
                        if (this.momentumDir_X < 0f)
                        {
                            this.ROT = (float)(Math.Atan(this.momentumDir_Y / this.momentumDir_X) - (Math.PI / 2));
                            this.ROT += this.lastChecked_cameraROT;
                            return;
                        }
                        if (this.momentumDir_X > 0f)
                        {
                            this.ROT = (float)(Math.Atan(this.momentumDir_Y / this.momentumDir_X) + (Math.PI / 2));
                            this.ROT += this.lastChecked_cameraROT;
                            return;
                        }
                        // A zero X would divide by zero in Math.Atan, so straight up and straight
                        // down are handled by these constants. Atan(1) - pi/2 + pi/4 is 0, and
                        // Atan(-1) - pi + pi/4 is -pi.
                        if (this.momentumDir_X == 0f)
                        {
                            if (this.momentumDir_Y < 0f)
                            {
                                this.ROT = (float)(Math.Atan(1d) - (Math.PI / 2) + (Math.PI / 4));
                                this.ROT += this.lastChecked_cameraROT;
                                return;
                            }
                            if (this.momentumDir_Y > 0f)
                            {
                                this.ROT = (float)(Math.Atan(-1d) - Math.PI + (Math.PI / 4));
                                this.ROT += this.lastChecked_cameraROT;
                                return;
                            }
                        }
                        // A captured direction of (0, 0) leaves ROT unchanged.
                        return;
                    }
                    else
                    {
                        // Ground facing uses the same formula on the live stick and the current
                        // camera yaw.
                        if (this.controller.thumbLeftX < 0f)
                        {
                            this.ROT = (float)(Math.Atan(this.controller.thumbLeftY / this.controller.thumbLeftX) - (Math.PI / 2));
                            this.ROT += this.x_cameraROT;
                            return;
                        }
                        if (this.controller.thumbLeftX > 0f)
                        {
                            this.ROT = (float)(Math.Atan(this.controller.thumbLeftY / this.controller.thumbLeftX) + (Math.PI / 2));
                            this.ROT += this.x_cameraROT;
                            return;
                        }
                        if (this.controller.thumbLeftX == 0f)
                        {
                            if (this.controller.thumbLeftY < 0f)
                            {
                                this.ROT = (float)(Math.Atan(1d) - (Math.PI / 2) + (Math.PI / 4));
                                this.ROT += this.x_cameraROT;
                                return;
                            }
                            if (this.controller.thumbLeftY > 0f)
                            {
                                this.ROT = (float)(Math.Atan(-1d) - Math.PI + (Math.PI / 4));
                                this.ROT += this.x_cameraROT;
                                return;
                            }
                        }
                        return;
                    }
                }
            }

            /// <summary>
            /// Asks for a takeoff when A reads exactly 1. While rising, it lifts the candidate
            /// height by 37% of the remaining gap to jumpToPoint. Once the hero reaches the target
            /// or the gap falls under 5.2, it switches to falling.
            /// </summary>
            private void update_jumping()
            {
                if (this.controller.buttonA == 1) { this.tryAction(CommonVars.Action_jump_fromRun_takeOff); }
                if (this.Action == CommonVars.Action_jump_fromRun_inAirUp)
                {
                    // Example: a gap of 100 shrinks by a factor of 0.63 per update: 63, 39.7, 25,
                    // 15.8, 9.9, 6.3, then 3.9. So seven rises happen before the switch to
                    // falling.
                    float buildUpLimit = 5.2f;
                    float riseSpeedMult = 0.37f;
                    // The gap is measured from POS.Y, so it shrinks only as Check_platformGround
                    // copies the candidate height into POS each update.
                    float distToJumpToPoint = MathHelper.Distance(this.jumpToPoint, this.POS.Y);

                    if ((this.POS.Y < this.jumpToPoint) && (distToJumpToPoint >= buildUpLimit))
                    {
                        this.POS_possible.Y += distToJumpToPoint * riseSpeedMult;
                        return;
                    }
                    else
                    {
                        // tryAction's falling case resets the fall step and fall distance when it
                        // leaves the rising state, so the landing choice counts only the descent.
                        this.tryAction(CommonVars.Action_jump_fromRun_inAirDown);
                    }
                }
            }

            /// <summary>
            /// Reads the X, Y and stick inputs to start or chain attacks, and tracks the lunge
            /// window and the circular stick motion for the spin. Attack starts go through
            /// tryAction, which does the thrust, the new id and the clip reset.
            /// </summary>
            private void update_attacking()
            {
                // Failsafe
                    if ((this.apF_attack_combo01 == null) || (this.apF_attack_combo02 == null) || (this.apF_attack_combo03 == null) || (this.apF_attack_lunge == null) || (this.apF_attack_airLanding == null) || (this.apF_attack_spin == null) || (this.apF_attack_chargeHold == null) || (this.apF_attack_chargeRelease == null)) { return; }

                // When the count is above 0, new direction taps are not checked, so the window is
                // not extended. Example: taps arm 5 on update n; an X press on updates n through
                // n+4 picks the lunge, and on n+5 the count reaches 0 and X picks the combo.
                if (this.lunge_forwardControllerCount > 0)
                {
                    this.lunge_forwardControllerCount--;
                    if (this.lunge_forwardControllerCount < 0) { this.lunge_forwardControllerCount = 0; }
                }
                else if ((this.controller.thumbLeftAsButtonDown == 1) || (this.controller.thumbLeftAsButtonDownLeft == 1) || (this.controller.thumbLeftAsButtonLeft == 1) || (this.controller.thumbLeftAsButtonUpLeft == 1) || (this.controller.thumbLeftAsButtonUp == 1) || (this.controller.thumbLeftAsButtonUpRight == 1) || (this.controller.thumbLeftAsButtonRight == 1) || (this.controller.thumbLeftAsButtonDownRight == 1))
                {
                    // Any of the eight directions, diagonals included, opens the window.
                    this.lunge_forwardControllerCount = 5;
                }

                // An X value of exactly 1 starts or chains attacks. Values above 1 can turn
                // combo01 into a charge hold, and 0 can release a finished charge hold.
                if (this.controller.buttonX == 1)
                {
                    // attack combo

                    if ((this.Action == CommonVars.Action_idle) || (this.Action == CommonVars.Action_run))
                    {
                        // Three quarter turns within the five-update timeout turn an X press from
                        // idle or run into the spin attack.
                        if ((this.spinAttackCount > 0) && (this.spinAttackControllerCorners >= 3))
                        {
                            this.tryAction(CommonVars.Action_attack_spin);
                        }
                        else
                        {
                            // A recent stick tap makes the opening attack a lunge instead of
                            // combo01.
                            if (this.lunge_forwardControllerCount == 0)
                            {
                                this.tryAction(CommonVars.Action_attack_combo01);
                            }
                            else
                            {
                                this.tryAction(CommonVars.Action_attack_lunge); // Attack_lunge
                            }
                        }
                    }
                    else if (((this.Action == CommonVars.Action_attack_lunge) && (this.apF_attack_lunge.actualKeyframe > 5)))
                    {
                        // A lunge can chain into combo01 once its clip is past keyframe 5.
                        this.tryAction(CommonVars.Action_attack_combo01);
                    }
                    else if (((this.Action == CommonVars.Action_attack_combo01) && (this.apF_attack_combo01.actualKeyframe > 5)) || this.Action == CommonVars.Action_attack_chargeHold)
                    {
                        // Reached from combo01 past keyframe 5 or from a charge hold. A recent
                        // stick tap picks the lunge, and otherwise combo02 follows.
                        if (this.lunge_forwardControllerCount == 0)
                        {
                            this.tryAction(CommonVars.Action_attack_combo02);
                        }
                        else
                        {
                            this.tryAction(CommonVars.Action_attack_lunge); // Attack_lunge
                        }
                    }
                    else if ((this.Action == CommonVars.Action_attack_combo02) && (this.apF_attack_combo02.actualKeyframe > 5))
                    {
                        // combo02 past keyframe 5 chains into combo03 or, after a stick tap, a
                        // lunge. combo03 has no follow-up here.
                        if (this.lunge_forwardControllerCount == 0)
                        {
                            this.tryAction(CommonVars.Action_attack_combo03);
                        }
                        else
                        {
                            this.tryAction(CommonVars.Action_attack_lunge); // Attack_lunge
                        }
                    }
                    else if ((this.hasTriggeredAttackAirLanding == false) && ((this.Action == CommonVars.Action_jump_fromRun_takeOff) || (this.Action == CommonVars.Action_jump_fromRun_inAirUp) || (this.Action == CommonVars.Action_jump_fromRun_inAirDown)))
                    {
                        // X in the air marks the next landing, which Check_platformGround handles,
                        // as the air-landing attack. The flag is set once per airborne stretch.
                        this.hasTriggeredAttackAirLanding = true;
                    }
                }
                else if (this.controller.buttonX > 1)
                {
                    // 1st attack intro
                    if ((this.Action == CommonVars.Action_attack_combo01) && (this.apF_attack_combo01.actualKeyframe >= 5))
                    {
                        // Holding X while combo01 is at or past keyframe 5 switches to the charge
                        // hold. tryAction makes that switch without further checks.
                        this.tryAction(CommonVars.Action_attack_chargeHold);
                    }
                }
                else if (this.controller.buttonX == 0)
                {
                    // Letting go of X after the hold clip finished asks for the release. tryAction
                    // grants it only while the hero is in the hold. Letting go earlier lets the
                    // idle or run request in update_movement cancel the hold.
                    if (this.apF_attack_chargeHold.hasFinishedAnimating) { this.tryAction(CommonVars.Action_attack_chargeRelease); }
                }

                // throw ninja star
                if ((this.controller.buttonY == 1) && this.wantsToThrowNinjaStar == false) { this.wantsToThrowNinjaStar = true; }


                // The timeout ticks down before this update's direction is read. When it runs out,
                // the turn count is cleared.
                if (this.spinAttackCount > 0)
                {
                    this.spinAttackCount--;
                    // Zeroing the corner count here means a slow circle has to start again.
                    if (this.spinAttackCount <= 0) { this.spinAttackCount = 0; this.spinAttackControllerCorners = 0; }
                }
                // Each cardinal direction counts only if it is the one expected next, and any
                // out-of-order direction clears the count. A circle may start anywhere. Example:
                // right, down, left, up leaves a count of 3. The first direction of a circle
                // always resets, because nothing expected it.
                if (this.controller.thumbLeftAsButtonUp == 1)
                {
                    // A counted turn restarts the five-update timeout. Since the X check above ran
                    // before this, the spin can start from the next update on.
                    if (this.spinAttackControllerCornerNext == 1) { this.spinAttackControllerCorners++; this.spinAttackCount = 5; }
                    else { this.spinAttackControllerCorners = 0; this.spinAttackCount = 0; }

                    // Up expects right next; the sequence wraps from left back to up.
                    this.spinAttackControllerCornerNext = 2;
                }
                else if (this.controller.thumbLeftAsButtonRight == 1)
                {
                    if (this.spinAttackControllerCornerNext == 2) { this.spinAttackControllerCorners++; this.spinAttackCount = 5; }
                    else { this.spinAttackControllerCorners = 0; this.spinAttackCount = 0; }

                    this.spinAttackControllerCornerNext = 3;
                }
                else if (this.controller.thumbLeftAsButtonDown == 1)
                {
                    if (this.spinAttackControllerCornerNext == 3) { this.spinAttackControllerCorners++; this.spinAttackCount = 5; }
                    else { this.spinAttackControllerCorners = 0; this.spinAttackCount = 0; }

                    this.spinAttackControllerCornerNext = 4;
                }
                else if (this.controller.thumbLeftAsButtonLeft == 1)
                {
                    if (this.spinAttackControllerCornerNext == 4) { this.spinAttackControllerCorners++; this.spinAttackCount = 5; }
                    else { this.spinAttackControllerCorners = 0; this.spinAttackCount = 0; }

                    this.spinAttackControllerCornerNext = 1;
                }
            }

            /// <summary>
            /// Rebuilds L_attackingTris and attackStrength for the active attack each time its
            /// animation reaches a new keyframe, by switching on the literal Action number. Each
            /// triangle is given in hero-local space and placed by help_createAttackTri. Keyframes
            /// without a listed case set the strength to 0 and leave the list empty.
            /// </summary>
            private void update_attacking_hitTris()
            {
                switch (this.Action)
                {
                    case 104: // Attack_lunge
                        // The keyframe comes from the last Draw, since animation players only
                        // advance there.
                        this.attacking_current_aniFrame = this.apF_attack_lunge.actualKeyframe;
                        if ((this.attacking_last_aniFrame != this.attacking_current_aniFrame))
                        {
                            this.attacking_last_aniFrame = this.attacking_current_aniFrame;
                            // The old keyframe's triangles are dropped before any new ones are
                            // added.
                            this.help_clearAttack();
                            
                            // A blocked attack returns with an empty list, and each later keyframe
                            // change empties it again until a new attack id resets the flag.
                            if (this.attackWasBlocked) { return; }

                            switch (attacking_current_aniFrame)
                            {
                                case 0: // none

                                    this.attackStrength = 0;

                                    break;

                                case 1: // pathway
                                    
                                    // Each lunge keyframe from 1 to 5 holds two triangles at
                                    // strength 400, reaching farther ahead along local -Z as the
                                    // keyframes advance.
                                    this.attackStrength = 400f;

                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-16.0956f, 73.1772f, -122.832f), new Vector3(0.243701f, 73.1772f, 0f), new Vector3(55.5114f, 73.1772f, 0f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(55.5114f, 73.1772f, 0f), new Vector3(40.1047f, 73.1772f, -131.441f), new Vector3(-16.0956f, 73.1772f, -122.832f))));
                                    
                                    break;
                                case 2: // pathway

                                    this.attackStrength = 400f;

                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-11.171f, 73.1772f, -108.12f), new Vector3(0.243701f, 73.1772f, 0f), new Vector3(55.5114f, 73.1772f, 0f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(55.5114f, 73.1772f, 0f), new Vector3(33.9453f, 73.1772f, -163.06f), new Vector3(-11.171f, 73.1772f, -108.12f))));

                                    break;
                                case 3: // pathway

                                    this.attackStrength = 400f;

                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-11.171f, 73.1772f, -108.12f), new Vector3(0.243701f, 73.1772f, 0f), new Vector3(55.5114f, 73.1772f, 0f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(55.5114f, 73.1772f, 0f), new Vector3(24.1372f, 73.1772f, -181.152f), new Vector3(-11.171f, 73.1772f, -108.12f))));

                                    break;
                                case 4: // pathway

                                    this.attackStrength = 400f;

                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(52.6659f, 73.1772f, -223.771f), new Vector3(-6.85485E-06f, 73.1772f, -229.848f), new Vector3(1.93902E-05f, 73.1772f, 1.86656E-05f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-6.85485E-06f, 73.1772f, -229.848f), new Vector3(-52.6659f, 73.1772f, -223.771f), new Vector3(1.93902E-05f, 73.1772f, 1.86656E-05f))));
                                     
                                    break;
                                case 5: // pathway

                                    this.attackStrength = 400f;

                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(66.01f, 73.1772f, -280.469f), new Vector3(-1.30552E-05f, 73.1772f, -288.085f), new Vector3(2.43032E-05f,  73.1772f, 2.35785E-05f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-1.30552E-05f, 73.1772f, -288.085f), new Vector3(-66.0101f, 73.1772f, -280.469f), new Vector3(2.43032E-05f, 73.1772f, 2.35785E-05f))));
                                    
                                    break;
                                
                                // Keyframes 16 to 18 add fan-shaped pieces under the lunge case.
                                // They are built only while the Action is the lunge and its clip
                                // reports those keyframe numbers.
                                case 16: // spin attack
                                
                                    this.attackStrength = 400f;

                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(258.779f, 73.1772f, -126.63f), new Vector3(224.751f, 73.1772f, -180.122f), new Vector3(2.43032E-05f, 73.1772f, 2.35785E-05f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(224.751f, 73.1772f, -180.122f), new Vector3(180.122f, 73.1772f, -224.751f), new Vector3(2.43032E-05f, 73.1772f, 2.35785E-05f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(180.122f, 73.1772f, -224.751f), new Vector3(126.63f, 73.1772f, -258.779f), new Vector3(2.43032E-05f, 73.1772f, 2.35785E-05f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(126.63f, 73.1772f, -258.779f), new Vector3(66.01f, 73.1772f, -280.469f), new Vector3(2.43032E-05f, 73.1772f, 2.35785E-05f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(66.01f, 73.1772f, -280.469f), new Vector3(-1.30552E-05f, 73.1772f, -288.085f), new Vector3(2.43032E-05f, 73.1772f, 2.35785E-05f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-1.30552E-05f, 73.1772f, -288.085f), new Vector3(-66.0101f, 73.1772f, -280.469f), new Vector3(2.43032E-05f, 73.1772f, 2.35785E-05f))));

                                    break;

                                case 17: // spin attack
                                    
                                    this.attackStrength = 400f;

                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(288.085f, 73.1772f, -1.18727E-06f), new Vector3(280.469f, 73.1772f, -66.0101f), new Vector3(2.43032E-05f, 73.1772f, 2.35785E-05f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(280.469f, 73.1772f, -66.0101f), new Vector3(258.779f, 73.1772f, -126.63f), new Vector3(2.43032E-05f, 73.1772f, 2.35785E-05f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(258.779f, 73.1772f, -126.63f), new Vector3(224.751f, 73.1772f, -180.122f), new Vector3(2.43032E-05f, 73.1772f, 2.35785E-05f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(224.751f, 73.1772f, -180.122f), new Vector3(180.122f, 73.1772f, -224.751f), new Vector3(2.43032E-05f, 73.1772f, 2.35785E-05f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(180.122f, 73.1772f, -224.751f), new Vector3(126.63f, 73.1772f, -258.779f), new Vector3(2.43032E-05f, 73.1772f, 2.35785E-05f))));

                                    break;
                                    
                                case 18: // spin attack
                                    
                                    this.attackStrength = 400f;

                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(224.751f, 73.1772f, 180.122f), new Vector3(258.779f, 73.1772f, 126.63f), new Vector3(2.43032E-05f, 73.1772f, 2.35785E-05f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(258.779f, 73.1772f, 126.63f), new Vector3(280.469f, 73.1772f, 66.01f), new Vector3(2.43032E-05f, 73.1772f, 2.35785E-05f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(280.469f, 73.1772f, 66.01f), new Vector3(288.085f, 73.1772f, -1.18727E-06f), new Vector3(2.43032E-05f, 73.1772f, 2.35785E-05f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(288.085f, 73.1772f, -1.18727E-06f), new Vector3(280.469f, 73.1772f, -66.0101f), new Vector3(2.43032E-05f, 73.1772f, 2.35785E-05f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(280.469f, 73.1772f, -66.0101f), new Vector3(258.779f, 73.1772f, -126.63f), new Vector3(2.43032E-05f, 73.1772f, 2.35785E-05f))));

                                    break;
                                
                                // Any keyframe not listed above gives strength 0 and no triangles.
                                default:
                                    
                                    this.attackStrength = 0f;

                                    break;
                            }
                        }
                        break;

                    case 101: // Attack_combo01
                        this.attacking_current_aniFrame = this.apF_attack_combo01.actualKeyframe;
                        if ((this.attacking_last_aniFrame != this.attacking_current_aniFrame))
                        {
                            this.attacking_last_aniFrame = this.attacking_current_aniFrame;
                            this.help_clearAttack();
                            
                            if (this.attackWasBlocked) { return; }

                            switch (attacking_current_aniFrame)
                            {
                                case 0: // none

                                    this.attackStrength = 0;

                                    break;

                                case 1: // pathway

                                    // Each combo keyframe is a fan of triangles that share one
                                    // third vertex, at strength 100. Its outer edges trace the
                                    // swing in local space.
                                    this.attackStrength = 100f;

                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(216.045f, 142.436f, -48.16f), new Vector3(201.438f, 130.458f, -95.9287f), new Vector3(-1.59295f, 89.755f, 3.85632f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(201.438f, 130.458f, -95.9287f), new Vector3(177.114f, 116.671f, -138.081f), new Vector3(-1.59295f, 89.755f, 3.85632f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(177.114f, 116.671f, -138.081f), new Vector3(144.349f, 101.659f, -173.249f), new Vector3(-1.59295f, 89.755f, 3.85632f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(144.349f, 101.659f, -173.249f), new Vector3(104.418f, 86.0051f, -200.063f), new Vector3(-1.59295f, 89.755f, 3.85632f))));
                                    

                                    break;

                                case 2: // pathway

                                    this.attackStrength = 100f;

                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(177.114f, 116.671f, -138.081f), new Vector3(144.349f, 101.659f, -173.249f), new Vector3(-1.59295f, 89.755f, 3.85632f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(144.349f, 101.659f, -173.249f), new Vector3(104.418f, 86.0051f, -200.063f), new Vector3(-1.59295f, 89.755f, 3.85632f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(104.418f, 86.0051f, -200.063f), new Vector3(58.5951f, 70.2949f, -217.155f), new Vector3(-1.59295f, 89.755f, 3.85632f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(58.5951f, 70.2949f, -217.155f), new Vector3(8.15621f, 55.112f, -223.156f), new Vector3(-1.59295f, 89.755f, 3.85632f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(8.15621f, 55.112f, -223.156f), new Vector3(-42.7982f, 41.7609f, -217.155f), new Vector3(-1.59295f, 89.755f, 3.85632f))));
                                        
                                    break;

                                case 3: // pathway

                                    this.attackStrength = 100f;

                                    // A vertex pair here can appear in more than one keyframe, so
                                    // consecutive frames can cover overlapping areas.
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-168.109f, 19.5186f, -138.081f), new Vector3(-196.053f, 18.5966f, -95.9286f), new Vector3(-1.59295f, 89.755f, 3.85632f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-132.324f, 23.7976f, -173.249f), new Vector3(-168.109f, 19.5186f, -138.081f), new Vector3(-1.59295f, 89.755f, 3.85632f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(177.114f, 116.671f, -138.081f), new Vector3(144.349f, 101.659f, -173.249f), new Vector3(-1.59295f, 89.755f, 3.85632f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(144.349f, 101.659f, -173.249f), new Vector3(104.418f, 86.0051f, -200.063f), new Vector3(-1.59295f, 89.755f, 3.85632f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(104.418f, 86.0051f, -200.063f), new Vector3(58.5951f, 70.2949f, -217.155f), new Vector3(-1.59295f, 89.755f, 3.85632f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(58.5951f, 70.2949f, -217.155f), new Vector3(8.15621f, 55.112f, -223.156f), new Vector3(-1.59295f, 89.755f, 3.85632f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(8.15621f, 55.112f, -223.156f), new Vector3(-42.7982f, 41.7609f, -217.155f), new Vector3(-1.59295f, 89.755f, 3.85632f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-42.7982f, 41.7609f, -217.155f), new Vector3(-90.089f, 31.2672f, -200.063f), new Vector3(-1.59295f, 89.755f, 3.85632f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-90.089f, 31.2672f, -200.063f), new Vector3(-132.324f, 23.7976f, -173.249f), new Vector3(-1.59295f, 89.755f, 3.85632f))));

                                    break;

                                case 4: // pathway

                                    this.attackStrength = 100f;

                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-214.763f, 21.1983f, -48.16f), new Vector3(-222.846f, 27.4901f, 3.85634f), new Vector3(-1.59295f, 89.755f, 3.85632f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-222.846f, 27.4901f, 3.85634f), new Vector3(-219.231f, 37.074f, 55.8727f), new Vector3(-1.59295f, 89.755f, 3.85632f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-196.053f, 18.5966f, -95.9286f), new Vector3(-214.763f, 21.1983f, -48.16f), new Vector3(-1.59295f, 89.755f, 3.85632f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-219.231f, 37.074f, 55.8727f), new Vector3(-204.624f, 49.0517f, 103.641f), new Vector3(-1.59295f, 89.755f, 3.85632f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-168.109f, 19.5186f, -138.081f), new Vector3(-196.053f, 18.5966f, -95.9286f), new Vector3(-1.59295f, 89.755f, 3.85632f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-132.324f, 23.7976f, -173.249f), new Vector3(-168.109f, 19.5186f, -138.081f), new Vector3(-1.59295f, 89.755f, 3.85632f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(8.15621f, 55.112f, -223.156f), new Vector3(-42.7982f, 41.7609f, -217.155f), new Vector3(-1.59295f, 89.755f, 3.85632f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-42.7982f, 41.7609f, -217.155f), new Vector3(-90.089f, 31.2672f, -200.063f), new Vector3(-1.59295f, 89.755f, 3.85632f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-90.089f, 31.2672f, -200.063f), new Vector3(-132.324f, 23.7976f, -173.249f), new Vector3(-1.59295f, 89.755f, 3.85632f))));
                                        
                                    break;

                                case 5: // pathway

                                    this.attackStrength = 100f;

                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-214.763f, 21.1983f, -48.16f), new Vector3(-222.846f, 27.4901f, 3.85634f), new Vector3(-1.59295f, 89.755f, 3.85632f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-222.846f, 27.4901f, 3.85634f), new Vector3(-219.231f, 37.074f, 55.8727f), new Vector3(-1.59295f, 89.755f, 3.85632f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-196.053f, 18.5966f, -95.9286f), new Vector3(-214.763f, 21.1983f, -48.16f), new Vector3(-1.59295f, 89.755f, 3.85632f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-219.231f, 37.074f, 55.8727f), new Vector3(-204.624f, 49.0517f, 103.641f), new Vector3(-1.59295f, 89.755f, 3.85632f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-204.624f, 49.0517f, 103.641f), new Vector3(-180.3f, 62.8389f, 145.794f), new Vector3(-1.59295f, 89.755f, 3.85632f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-168.109f, 19.5186f, -138.081f), new Vector3(-196.053f, 18.5966f, -95.9286f), new Vector3(-1.59295f, 89.755f, 3.85632f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-180.3f, 62.8389f, 145.794f), new Vector3(-147.535f, 77.8513f, 180.961f), new Vector3(-1.59295f, 89.755f, 3.85632f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-147.535f, 77.8513f, 180.961f), new Vector3(-107.604f, 93.5048f, 207.775f), new Vector3(-1.59295f, 89.755f, 3.85632f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-107.604f, 93.5048f, 207.775f), new Vector3(-61.781f, 109.215f, 224.868f), new Vector3(-1.59295f, 89.755f, 3.85632f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-61.781f, 109.215f, 224.868f), new Vector3(-11.3421f, 124.398f, 230.869f), new Vector3(-1.59295f, 89.755f, 3.85632f))));

                                    break;

                                default:

                                    this.attackStrength = 0;

                                    break;
                            }
                        }
                        break;

                    case 102: // Attack_combo02
                        this.attacking_current_aniFrame = this.apF_attack_combo02.actualKeyframe;
                        if ((this.attacking_last_aniFrame != this.attacking_current_aniFrame))
                        {
                            this.attacking_last_aniFrame = this.attacking_current_aniFrame;
                            this.help_clearAttack();
                            
                            if (this.attackWasBlocked) { return; }

                            switch (attacking_current_aniFrame)
                            {
                                case 0: // none

                                    this.attackStrength = 0;

                                    break;

                                case 1: // pathway

                                    this.attackStrength = 100f;

                                    // combo02 uses the same fan layout with its own shared third
                                    // vertex and outer edge points.
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-142.184f, 251.089f, -80.1251f), new Vector3(-148.296f, 263.623f, -28.9768f), new Vector3(-1.59295f, 89.7549f, 3.85634f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-148.296f, 263.623f, -28.9768f), new Vector3(-146.651f, 266.965f, 23.9075f), new Vector3(-1.59295f, 89.7549f, 3.85634f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-146.651f, 266.965f, 23.9075f), new Vector3(-137.657f, 261.164f, 74.1482f), new Vector3(-1.59295f, 89.7549f, 3.85634f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-137.657f, 261.164f, 74.1482f), new Vector3(-122.139f, 247.059f, 120.179f), new Vector3(-1.59295f, 89.7549f, 3.85634f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-122.139f, 247.059f, 120.179f), new Vector3(-100.923f, 225.491f, 160.433f), new Vector3(-1.59295f, 89.7549f, 3.85634f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-100.923f, 225.491f, 160.433f), new Vector3(-74.8346f, 197.299f, 193.343f), new Vector3(-1.59295f, 89.7549f, 3.85634f))));

                                    break;

                                case 2: // pathway

                                    this.attackStrength = 100f;

                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-142.184f, 251.089f, -80.1251f), new Vector3(-148.296f, 263.623f, -28.9768f), new Vector3(-1.59295f, 89.7549f, 3.85634f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-148.296f, 263.623f, -28.9768f), new Vector3(-146.651f, 266.965f, 23.9075f), new Vector3(-1.59295f, 89.7549f, 3.85634f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-129.087f, 230.708f, -125.422f), new Vector3(-142.184f, 251.089f, -80.1251f), new Vector3(-1.59295f, 89.7549f, 3.85634f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-146.651f, 266.965f, 23.9075f), new Vector3(-137.657f, 261.164f, 74.1482f), new Vector3(-1.59295f, 89.7549f, 3.85634f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-137.657f, 261.164f, 74.1482f), new Vector3(-122.139f, 247.059f, 120.179f), new Vector3(-1.59295f, 89.7549f, 3.85634f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-109.948f, 203.739f, -163.696f), new Vector3(-129.087f, 230.708f, -125.422f), new Vector3(-1.59295f, 89.7549f, 3.85634f))));

                                    break;

                                case 3: // pathway

                                    this.attackStrength = 100f;

                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-142.184f, 251.089f, -80.1251f), new Vector3(-148.296f, 263.623f, -28.9768f), new Vector3(-1.59295f, 89.7549f, 3.85634f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-129.087f, 230.708f, -125.422f), new Vector3(-142.184f, 251.089f, -80.1251f), new Vector3(-1.59295f, 89.7549f, 3.85634f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-109.948f, 203.739f, -163.696f), new Vector3(-129.087f, 230.708f, -125.422f), new Vector3(-1.59295f, 89.7549f, 3.85634f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-85.7116f, 171.438f, -193.777f), new Vector3(-109.948f, 203.739f, -163.696f), new Vector3(-1.59295f, 89.7549f, 3.85634f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-25.7162f, 95.867f, -224.678f), new Vector3(-57.3198f, 135.061f, -214.495f), new Vector3(-1.59295f, 89.7549f, 3.85634f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-57.3198f, 135.061f, -214.495f), new Vector3(-85.7116f, 171.438f, -193.777f), new Vector3(-1.59295f, 89.7549f, 3.85634f))));
                                    

                                    break;

                                case 4: // pathway

                                    this.attackStrength = 100f;

                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-109.948f, 203.739f, -163.696f), new Vector3(-129.087f, 230.708f, -125.422f), new Vector3(-1.59295f, 89.7549f, 3.85634f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-85.7116f, 171.438f, -193.777f), new Vector3(-109.948f, 203.739f, -163.696f), new Vector3(-1.59295f, 89.7549f, 3.85634f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(71.6487f, -17.7888f, -185.631f), new Vector3(41.5131f, 16.1887f, -209.632f), new Vector3(-1.59295f, 89.7549f, 3.85634f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(41.5131f, 16.1887f, -209.632f), new Vector3(8.15621f, 55.112f, -223.156f), new Vector3(-1.59295f, 89.7549f, 3.85634f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(8.15621f, 55.112f, -223.156f), new Vector3(-25.7162f, 95.867f, -224.678f), new Vector3(-1.59295f, 89.7549f, 3.85634f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-25.7162f, 95.867f, -224.678f), new Vector3(-57.3198f, 135.061f, -214.495f), new Vector3(-1.59295f, 89.7549f, 3.85634f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-57.3198f, 135.061f, -214.495f), new Vector3(-85.7116f, 171.438f, -193.777f), new Vector3(-1.59295f, 89.7549f, 3.85634f))));
                                        
                                    break;

                                case 5: // pathway

                                    this.attackStrength = 100f;

                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(134.471f, -81.6536f, -66.4356f), new Vector3(118.954f, -67.5493f, -112.466f), new Vector3(-1.59295f, 89.7549f, 3.85634f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(118.954f, -67.5493f, -112.466f), new Vector3(97.7374f, -45.9813f, -152.72f), new Vector3(-1.59295f, 89.7549f, 3.85634f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(97.7374f, -45.9813f, -152.72f), new Vector3(71.6487f, -17.7888f, -185.631f), new Vector3(-1.59295f, 89.7549f, 3.85634f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(71.6487f, -17.7888f, -185.631f), new Vector3(41.5131f, 16.1887f, -209.632f), new Vector3(-1.59295f, 89.7549f, 3.85634f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(41.5131f, 16.1887f, -209.632f), new Vector3(8.15621f, 55.112f, -223.156f), new Vector3(-1.59295f, 89.7549f, 3.85634f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(8.15621f, 55.112f, -223.156f), new Vector3(-25.7162f, 95.867f, -224.678f), new Vector3(-1.59295f, 89.7549f, 3.85634f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-25.7162f, 95.867f, -224.678f), new Vector3(-57.3198f, 135.061f, -214.495f), new Vector3(-1.59295f, 89.7549f, 3.85634f))));

                                    break;

                                default:

                                    this.attackStrength = 0;

                                    break;
                            }
                        }
                        break;

                    case 103: // Attack_combo03
                        this.attacking_current_aniFrame = this.apF_attack_combo03.actualKeyframe;
                        if ((this.attacking_last_aniFrame != this.attacking_current_aniFrame))
                        {
                            this.attacking_last_aniFrame = this.attacking_current_aniFrame;
                            this.help_clearAttack();
                            
                            if (this.attackWasBlocked) { return; }

                            switch (attacking_current_aniFrame)
                            {
                                case 0: // none

                                    this.attackStrength = 0;

                                    break;

                                case 1: // pathway

                                    this.attackStrength = 100f;

                                    // combo03 again uses one shared third vertex, with eight to
                                    // eleven triangles per keyframe.
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-211.149f, 110.74f, 95.7949f), new Vector3(-185.932f, 111.202f, 139.379f), new Vector3(-1.59294f, 89.755f, 3.85635f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-185.932f, 111.202f, 139.379f), new Vector3(-151.736f, 110.634f, 176.646f), new Vector3(-1.59294f, 89.755f, 3.85635f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-151.736f, 110.634f, 176.646f), new Vector3(-109.544f, 109.02f, 205.902f), new Vector3(-1.59294f, 89.755f, 3.85635f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-109.544f, 109.02f, 205.902f), new Vector3(-60.3374f, 106.341f, 225.451f), new Vector3(-1.59294f, 89.755f, 3.85635f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-60.3374f, 106.341f, 225.451f), new Vector3(-8.02453f, 102.785f, 233.282f), new Vector3(-1.59294f, 89.755f, 3.85635f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-8.02453f, 102.785f, 233.282f), new Vector3(43.0133f, 98.6727f, 229.17f), new Vector3(-1.59294f, 89.755f, 3.85635f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(43.0133f, 98.6727f, 229.17f), new Vector3(91.0863f, 94.1871f, 214.089f), new Vector3(-1.59294f, 89.755f, 3.85635f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(91.0863f, 94.1871f, 214.089f), new Vector3(134.505f, 89.5099f, 189.017f), new Vector3(-1.59294f, 89.755f, 3.85635f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(134.505f, 89.5099f, 189.017f), new Vector3(171.579f, 84.823f, 154.927f), new Vector3(-1.59294f, 89.755f, 3.85635f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(171.579f, 84.823f, 154.927f), new Vector3(200.62f, 80.3085f, 112.797f), new Vector3(-1.59294f, 89.755f, 3.85635f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(200.62f, 80.3085f, 112.797f), new Vector3(219.936f, 76.1485f, 63.6021f), new Vector3(-1.59294f, 89.755f, 3.85635f))));

                                    break;

                                case 2: // pathway

                                    this.attackStrength = 100f;

                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-203.806f, 99.2014f, -105.085f), new Vector3(-223.122f, 103.361f, -55.8894f), new Vector3(-1.59294f, 89.755f, 3.85635f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-223.122f, 103.361f, -55.8894f), new Vector3(-230.726f, 106.802f, -3.53521f), new Vector3(-1.59294f, 89.755f, 3.85635f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-174.765f, 94.6869f, -147.215f), new Vector3(-203.806f, 99.2014f, -105.085f), new Vector3(-1.59294f, 89.755f, 3.85635f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-230.726f, 106.802f, -3.53521f), new Vector3(-226.408f, 109.268f, 47.5916f), new Vector3(-1.59294f, 89.755f, 3.85635f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-226.408f, 109.268f, 47.5916f), new Vector3(-211.149f, 110.74f, 95.7949f), new Vector3(-1.59294f, 89.755f, 3.85635f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-211.149f, 110.74f, 95.7949f), new Vector3(-185.932f, 111.202f, 139.379f), new Vector3(-1.59294f, 89.755f, 3.85635f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-185.932f, 111.202f, 139.379f), new Vector3(-151.736f, 110.634f, 176.646f), new Vector3(-1.59294f, 89.755f, 3.85635f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-151.736f, 110.634f, 176.646f), new Vector3(-109.544f, 109.02f, 205.902f), new Vector3(-1.59294f, 89.755f, 3.85635f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-109.544f, 109.02f, 205.902f), new Vector3(-60.3374f, 106.341f, 225.451f), new Vector3(-1.59294f, 89.755f, 3.85635f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-60.3374f, 106.341f, 225.451f), new Vector3(-8.02453f, 102.785f, 233.282f), new Vector3(-1.59294f, 89.755f, 3.85635f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-8.02453f, 102.785f, 233.282f), new Vector3(43.0133f, 98.6727f, 229.17f), new Vector3(-1.59294f, 89.755f, 3.85635f))));

                                    break;

                                case 3: // pathway

                                    this.attackStrength = 100f;

                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-203.806f, 99.2014f, -105.085f), new Vector3(-223.122f, 103.361f, -55.8894f), new Vector3(-1.59294f, 89.755f, 3.85635f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-223.122f, 103.361f, -55.8894f), new Vector3(-230.726f, 106.802f, -3.53521f), new Vector3(-1.59294f, 89.755f, 3.85635f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-174.765f, 94.6869f, -147.215f), new Vector3(-203.806f, 99.2014f, -105.085f), new Vector3(-1.59294f, 89.755f, 3.85635f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-230.726f, 106.802f, -3.53521f), new Vector3(-226.408f, 109.268f, 47.5916f), new Vector3(-1.59294f, 89.755f, 3.85635f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-137.691f, 90f, -181.304f), new Vector3(-174.765f, 94.6869f, -147.215f), new Vector3(-1.59294f, 89.755f, 3.85635f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-94.2722f, 85.3228f, -206.377f), new Vector3(-137.691f, 90f, -181.304f), new Vector3(-1.59294f, 89.755f, 3.85635f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(4.83863f, 76.7253f, -225.569f), new Vector3(-46.1992f, 80.8372f, -221.457f), new Vector3(-1.59294f, 89.755f, 3.85635f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-46.1992f, 80.8372f, -221.457f), new Vector3(-94.2722f, 85.3228f, -206.377f), new Vector3(-1.59294f, 89.755f, 3.85635f))));


                                    break;

                                case 4: // pathway

                                    this.attackStrength = 100f;

                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-94.2722f, 85.3228f, -206.377f), new Vector3(-137.691f, 90f, -181.304f), new Vector3(-1.59294f, 89.755f, 3.85635f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(207.964f, 68.7697f, -88.0822f), new Vector3(182.746f, 68.3081f, -131.666f), new Vector3(-1.59294f, 89.755f, 3.85635f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(182.746f, 68.3081f, -131.666f), new Vector3(148.55f, 68.8755f, -168.934f), new Vector3(-1.59294f, 89.755f, 3.85635f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(148.55f, 68.8755f, -168.934f), new Vector3(106.358f, 70.4899f, -198.19f), new Vector3(-1.59294f, 89.755f, 3.85635f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(106.358f, 70.4899f, -198.19f), new Vector3(57.1516f, 73.1691f, -217.738f), new Vector3(-1.59294f, 89.755f, 3.85635f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(57.1516f, 73.1691f, -217.738f), new Vector3(4.83863f, 76.7253f, -225.569f), new Vector3(-1.59294f, 89.755f, 3.85635f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(4.83863f, 76.7253f, -225.569f), new Vector3(-46.1992f, 80.8372f, -221.457f), new Vector3(-1.59294f, 89.755f, 3.85635f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-46.1992f, 80.8372f, -221.457f), new Vector3(-94.2722f, 85.3228f, -206.377f), new Vector3(-1.59294f, 89.755f, 3.85635f))));


                                    break;

                                case 5: // pathway

                                    this.attackStrength = 100f;

                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(219.936f, 76.1485f, 63.6021f), new Vector3(227.54f, 72.7078f, 11.2479f), new Vector3(-1.59294f, 89.755f, 3.85635f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(227.54f, 72.7078f, 11.2479f), new Vector3(223.222f, 70.2422f, -39.879f), new Vector3(-1.59294f, 89.755f, 3.85635f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(223.222f, 70.2422f, -39.879f), new Vector3(207.964f, 68.7697f, -88.0822f), new Vector3(-1.59294f, 89.755f, 3.85635f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(207.964f, 68.7697f, -88.0822f), new Vector3(182.746f, 68.3081f, -131.666f), new Vector3(-1.59294f, 89.755f, 3.85635f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(182.746f, 68.3081f, -131.666f), new Vector3(148.55f, 68.8755f, -168.934f), new Vector3(-1.59294f, 89.755f, 3.85635f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(148.55f, 68.8755f, -168.934f), new Vector3(106.358f, 70.4899f, -198.19f), new Vector3(-1.59294f, 89.755f, 3.85635f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(106.358f, 70.4899f, -198.19f), new Vector3(57.1516f, 73.1691f, -217.738f), new Vector3(-1.59294f, 89.755f, 3.85635f))));
                                        
                                    break;

                                default:

                                    this.attackStrength = 0;

                                    break;
                            }
                        }
                        break;

                    // The air-landing attack only hits on keyframes 4 and 5.
                    case 105: // Attack_airLanding
                        this.attacking_current_aniFrame = this.apF_attack_airLanding.actualKeyframe;
                        if ((this.attacking_last_aniFrame != this.attacking_current_aniFrame))
                        {
                            this.attacking_last_aniFrame = this.attacking_current_aniFrame;
                            this.help_clearAttack();
                            
                            if (this.attackWasBlocked) { return; }

                            switch (attacking_current_aniFrame)
                            {
                                case 0: // none

                                    this.attackStrength = 0;

                                    break;

                                case 4: // pathway

                                    this.attackStrength = 600f;

                                    // Two triangles split one rectangle, from X -55.7 to 44.2 and
                                    // Z -22.8 to -273.5 in local space. Since local -Z is forward,
                                    // the rectangle lies ahead of the hero.
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-55.7379f, 78.7912f, -273.47f), new Vector3(-55.7379f, 78.7912f, -22.8133f), new Vector3(44.2384f, 78.7912f, -273.47f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(44.2384f, 78.7912f, -22.8133f), new Vector3(44.2384f, 78.7912f, -273.47f), new Vector3(-55.7379f, 78.7912f, -22.8133f))));


                                    break;

                                case 5: // pathway

                                    this.attackStrength = 600f;

                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-55.7379f, 78.7912f, -273.47f), new Vector3(-55.7379f, 78.7912f, -22.8133f), new Vector3(44.2384f, 78.7912f, -273.47f))));
                                    this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(44.2384f, 78.7912f, -22.8133f), new Vector3(44.2384f, 78.7912f, -273.47f), new Vector3(-55.7379f, 78.7912f, -22.8133f))));

                                    break;

                                default:

                                    this.attackStrength = 0;

                                    break;
                            }
                        }
                        break;

                    case 106: // Attack_spin
                        this.attacking_current_aniFrame = this.apF_attack_spin.actualKeyframe;
                        if ((this.attacking_last_aniFrame != this.attacking_current_aniFrame))
                        {
                            this.attacking_last_aniFrame = this.attacking_current_aniFrame;
                            this.help_clearAttack();
                            
                            if (this.attackWasBlocked) { return; }

                            // Keyframes 3 to 42 inclusive all build the same ring, which is
                            // rebuilt at each keyframe change. The ring therefore follows the
                            // hero's position and facing in steps.
                            if ((attacking_current_aniFrame >= 3) && (attacking_current_aniFrame <= 42))
                            {
                                // 28 triangles fan out from a shared center to a closed ring about
                                // 297 units across in local X-Z, at strength 600.
                                this.attackStrength = 600f;

                                this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-67.9918f, 79.496f, 288.889f), new Vector3(3.8912E-05f, 79.496f, 296.734f), new Vector3(0f, 79.496f, 8.32243E-06f))));
                                this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(3.8912E-05f, 79.496f, 296.734f), new Vector3(67.9919f, 79.496f, 288.889f), new Vector3(0f, 79.496f, 8.32243E-06f))));
                                this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(67.9919f, 79.496f, 288.889f), new Vector3(130.432f, 79.496f, 266.548f), new Vector3(0f, 79.496f, 8.32243E-06f))));
                                this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-130.431f, 79.496f, 266.548f), new Vector3(-67.9918f, 79.496f, 288.889f), new Vector3(0f, 79.496f, 8.32243E-06f))));
                                this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(130.432f, 79.496f, 266.548f), new Vector3(185.53f, 79.496f, 231.498f), new Vector3(0f, 79.496f, 8.32243E-06f))));
                                this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-185.53f, 79.496f, 231.498f), new Vector3(-130.431f, 79.496f, 266.548f), new Vector3(0f, 79.496f, 8.32243E-06f))));
                                this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-231.498f, 79.496f, 185.53f), new Vector3(-185.53f, 79.496f, 231.498f), new Vector3(0f, 79.496f, 8.32243E-06f))));
                                this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(185.53f, 79.496f, 231.498f), new Vector3(231.498f, 79.496f, 185.53f), new Vector3(0f, 79.496f, 8.32243E-06f))));
                                this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(231.498f, 79.496f, 185.53f), new Vector3(266.548f, 79.496f, 130.431f), new Vector3(0f, 79.496f, 8.32243E-06f))));
                                this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(266.548f, 79.496f, 130.431f), new Vector3(288.889f, 79.496f, 67.9918f), new Vector3(0f, 79.496f, 8.32243E-06f))));
                                this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(288.889f, 79.496f, 67.9918f), new Vector3(296.734f, 79.496f, 3.47488E-06f), new Vector3(0f, 79.496f, 8.32243E-06f))));
                                this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(296.734f, 79.496f, 3.47488E-06f), new Vector3(288.889f, 79.496f, -67.9918f), new Vector3(0f, 79.496f, 8.32243E-06f))));
                                this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(288.889f, 79.496f, -67.9918f), new Vector3(266.548f, 79.496f, -130.431f), new Vector3(0f, 79.496f, 8.32243E-06f))));
                                this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(266.548f, 79.496f, -130.431f), new Vector3(231.498f, 79.496f, -185.53f), new Vector3(0f, 79.496f, 8.32243E-06f))));
                                this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(231.498f, 79.496f, -185.53f), new Vector3(185.53f, 79.496f, -231.498f), new Vector3(0f, 79.496f, 8.32243E-06f))));
                                this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(185.53f, 79.496f, -231.498f), new Vector3(130.431f, 79.496f, -266.548f), new Vector3(0f, 79.496f, 8.32243E-06f))));
                                this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(130.431f, 79.496f, -266.548f), new Vector3(67.9918f, 79.496f, -288.889f), new Vector3(0f, 79.496f, 8.32243E-06f))));
                                this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(67.9918f, 79.496f, -288.889f), new Vector3(-1.29707E-05f, 79.496f, -296.734f), new Vector3(0f, 79.496f, 8.32243E-06f))));
                                this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-1.29707E-05f, 79.496f, -296.734f), new Vector3(-67.9919f, 79.496f, -288.889f), new Vector3(0f, 79.496f, 8.32243E-06f))));
                                this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-67.9919f, 79.496f, -288.889f), new Vector3(-130.431f, 79.496f, -266.548f), new Vector3(0f, 79.496f, 8.32243E-06f))));
                                this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-130.431f, 79.496f, -266.548f), new Vector3(-185.53f, 79.496f, -231.498f), new Vector3(0f, 79.496f, 8.32243E-06f))));
                                this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-185.53f, 79.496f, -231.498f), new Vector3(-231.498f, 79.496f, -185.53f), new Vector3(0f, 79.496f, 8.32243E-06f))));
                                this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-231.498f, 79.496f, -185.53f), new Vector3(-266.548f, 79.496f, -130.431f), new Vector3(0f, 79.496f, 8.32243E-06f))));
                                this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-266.548f, 79.496f, -130.431f), new Vector3(-288.889f, 79.496f, -67.9918f), new Vector3(0f, 79.496f, 8.32243E-06f))));
                                this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-288.889f, 79.496f, -67.9918f), new Vector3(-296.734f, 79.496f, 2.94162E-05f), new Vector3(0f, 79.496f, 8.32243E-06f))));
                                this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-296.734f, 79.496f, 2.94162E-05f), new Vector3(-288.889f, 79.496f, 67.9919f), new Vector3(0f, 79.496f, 8.32243E-06f))));
                                this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-288.889f, 79.496f, 67.9919f), new Vector3(-266.548f, 79.496f, 130.432f), new Vector3(0f, 79.496f, 8.32243E-06f))));
                                this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-266.548f, 79.496f, 130.432f), new Vector3(-231.498f, 79.496f, 185.53f), new Vector3(0f, 79.496f, 8.32243E-06f))));
                            }
                            else
                            {
                                this.attackStrength = 0;
                            }

                        }
                        break;

                        case 108: // charge Release
                        // The charge-release hit area is rebuilt without checking
                        // attackWasBlocked, so the same seven triangles return on every frame
                        // change for as long as Action stays 108.
                        this.attacking_current_aniFrame = this.apF_attack_chargeRelease.actualKeyframe;
                        // The keyframe comparison and the -1 start work here as in the other
                        // attack cases.
                        if ((this.attacking_last_aniFrame != this.attacking_current_aniFrame))
                        {
                            this.attacking_last_aniFrame = this.attacking_current_aniFrame;
                            this.help_clearAttack();
                            
                            this.attackStrength = 100f;

                            // The first two triangles form a 400-wide strip reaching about 1992
                            // units ahead along local -Z. The other five cover a rounded area
                            // behind the hero on the +Z side, out to about 351.
                            this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(200.022f, 58.1388f, 62.9586f), new Vector3(200.021f, 58.1388f, -1991.91f), new Vector3(-200.022f, 58.1388f, 62.9586f))));
                            this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-200.022f, 58.1388f, -1991.91f), new Vector3(-200.022f, 58.1388f, 62.9586f), new Vector3(200.021f, 58.1388f, -1991.91f))));
                            this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-157.386f, 58.1388f, 210.465f), new Vector3(157.386f, 58.1388f, 210.465f), new Vector3(200.022f, 58.1388f, 62.9586f))));
                            this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(200.022f, 58.1388f, 62.9586f), new Vector3(-200.022f, 58.1388f, 62.9586f), new Vector3(-157.386f, 58.1388f, 210.465f))));
                            this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(-66.2998f, 58.1388f, 319.345f), new Vector3(66.2999f, 58.1388f, 319.345f), new Vector3(157.386f, 58.1388f, 210.465f))));
                            this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(157.386f, 58.1388f, 210.465f), new Vector3(-157.386f, 58.1388f, 210.465f), new Vector3(-66.2998f, 58.1388f, 319.345f))));
                            this.L_attackingTris.Add(this.help_createAttackTri(new Tri(new Vector3(66.2999f, 58.1388f, 319.345f), new Vector3(-66.2998f, 58.1388f, 319.345f), new Vector3(3.03134E-05f, 58.1388f, 350.926f))));
                        }
                        break;

                    default:
                        // Any non-attack state clears the blocked flag, so it cannot carry over
                        // into the next attack.
                        this.attackWasBlocked = false;

                        // Triangles left from an attack that ended some other way are dropped
                        // here, and the -1 makes the next attack rebuild.
                        if (this.L_attackingTris.Count > 0)
                        {
                            this.help_clearAttack();

                            this.attackStrength = 0f;
                            this.attacking_last_aniFrame = -1;
                        }

                        break;
                }
            }

            /// <summary>
            /// Holding B starts a block from idle and counts the updates it is held. Letting go
            /// asks to leave the block. The counter set here decides how the block ends in
            /// tryAction.
            /// </summary>
            private void update_blocking()
            {
                // Returns early if either block player is missing.
                if((this.apF_block == null) || (this.apF_blockToIdle == null)) { return; }

                if (this.controller.buttonB > 0)
                {
                    if (this.Action == CommonVars.Action_block)
                    {
                        // Counts held updates for ExtAction_blockBroken and for the under-10
                        // shortcut to idle.
                        this.blockHoldCounter++;
                    }
                    else
                    {
                        // tryAction starts the block only from idle, so other states ignore B.
                        this.tryAction(CommonVars.Action_block);
                    }
                }
                else
                {
                    if (this.Action == CommonVars.Action_block)
                    {
                        // The switch to blockToIdle waits for the block clip to finish, and until
                        // then the hero stays in block. A short hold under 10 with the stick
                        // released has already left through update_movement's idle request, since
                        // that runs earlier in the same update.
                        this.tryAction(CommonVars.Action_blockToIdle);
                    }
                }
            }

            /// <summary>
            /// Places the two light vectors at opposite points turned with the hero. Example: at
            /// ROT 0, blue is (25000, POS.Y - 50000, 25000) and peach is (-25000, POS.Y + 50000,
            /// -25000).
            /// </summary>
            private void update_shaderLighting()
            {
                // This is the standard 2D rotation of the point (25000, 25000) by ROT in X-Z.
                this.lightDir_blue.X = (float)(25000 * Math.Cos(this.ROT) - 25000 * Math.Sin(this.ROT));
                this.lightDir_blue.Z = (float)(25000 * Math.Sin(this.ROT) + 25000 * Math.Cos(this.ROT));
                this.lightDir_blue.Y = this.POS.Y - 50000f;

                this.lightDir_peach.X = (float)(-25000 * Math.Cos(this.ROT) - -25000 *Math.Sin(this.ROT));
                this.lightDir_peach.Z = (float)(-25000 * Math.Sin(this.ROT) + -25000 * Math.Cos(this.ROT));
                // Peach rotates the opposite point (-25000, -25000) and sits above the hero, while
                // blue sits below.
                this.lightDir_peach.Y = this.POS.Y + 50000f;
            }

        // Action Trying
            public void tryAction(int actionToTry)
            {
                // Central state gate. Each case checks whether the current Action allows the
                // requested one, and a refused request changes nothing. Lunge, spin, the three
                // combo attacks, charge hold and block-broken switch without checking the current
                // state, so their callers decide. An accepted attack draws a new id and sets its
                // thrust before its clip is reset.
                switch (actionToTry)
                {
                    case 0: // idle
                        // Idle is allowed from run at any time, and from timed states once their
                        // clip has finished. From the charge hold it needs an unfinished clip, X
                        // released and no control override. From block it needs B released and a
                        // count under 10. From blockToIdle it needs a finished clip or a count
                        // under 10. Idle is not in the list, so repeated idle requests do not
                        // restart the idle clip.
                        if ((this.Action == CommonVars.Action_run) || ((this.Action == CommonVars.Action_jump_fromRun_landing) && this.apF_jump_fromRun_landing.hasFinishedAnimating) || ((this.Action == CommonVars.Action_attack_combo01) && this.apF_attack_combo01.hasFinishedAnimating) || ((this.Action == CommonVars.Action_attack_combo02) && this.apF_attack_combo02.hasFinishedAnimating) || ((this.Action == CommonVars.Action_attack_combo03) && this.apF_attack_combo03.hasFinishedAnimating) || ((this.Action == CommonVars.Action_attack_lunge) && this.apF_attack_lunge.hasFinishedAnimating) || ((this.Action == CommonVars.Action_attack_airLanding) && this.apF_attack_airLanding.hasFinishedAnimating) || ((this.Action == CommonVars.Action_attack_spin) && this.apF_attack_spin.hasFinishedAnimating) || ((this.Action == CommonVars.Action_attack_chargeHold) && (this.apF_attack_chargeHold.hasFinishedAnimating == false) && (this.controller.buttonX == 0) && !this.IsOverridingControls) || ((this.Action == CommonVars.Action_attack_chargeRelease) && this.apF_attack_chargeRelease.hasFinishedAnimating) || ((this.Action == CommonVars.Action_block) && (this.controller.buttonB == 0) && (this.blockHoldCounter < 10)) || ((this.Action == CommonVars.Action_blockBroken) && this.apF_blockBroken.hasFinishedAnimating) || ((this.Action == CommonVars.Action_blockToIdle) && (this.apF_blockToIdle.hasFinishedAnimating || this.blockHoldCounter < 10)))
                        {
                            // Zeroing here means each new block's count starts from the 1 set at
                            // its start.
                            this.blockHoldCounter = 0;
                            this.apF_idle.ResetClip();
                            this.Action = CommonVars.Action_idle;
                        }
                        break;

                    case 1: // run
                        // Run comes from idle, or from a charge hold released before its clip
                        // finished.
                        if ((this.Action == CommonVars.Action_idle) || ((this.Action == CommonVars.Action_attack_chargeHold) && (this.apF_attack_chargeHold.hasFinishedAnimating == false) && (this.controller.buttonX == 0)))
                        {
                            // An active impulse blocks running, so a thrust or knockback finishes
                            // before the stick takes over.
                            if ((Math.Abs(this.forcedMomentum.X) < 1f) && (Math.Abs(this.forcedMomentum.Z) < 1f))
                            {
                                this.apF_run.ResetClip();
                                this.Action = CommonVars.Action_run;
                            }
                        }
                        break;

                    case 2: // JUMP
                        // Allowed only from idle or run, as checked in check_ifAble_toJump.
                        if (this.check_ifAble_toJump())
                        {
                            // The target height is fixed at takeoff, and update_jumping rises
                            // toward it.
                            this.jumpToPoint = this.POS.Y + CommonVars.hero_stat_jumpHeight;
                            this.apF_jump_fromRun_takeOff.ResetClip();
                            this.Action = CommonVars.Action_jump_fromRun_takeOff;
                        }
                        break;

                    case 3: // in air
                        // Reached from draw_hero when the takeoff clip ends. The stick and camera
                        // are captured here for airborne facing.
                        if (this.Action == CommonVars.Action_jump_fromRun_takeOff)
                        {
                            this.apF_jump_fromRun_inAir.ResetClip();
                            this.momentumDir_X = this.controller.thumbLeftX;
                            this.momentumDir_Y = this.controller.thumbLeftY;
                            this.lastChecked_cameraROT = this.x_cameraROT;
                            this.Action = CommonVars.Action_jump_fromRun_inAirUp;
                        }
                        break;

                    case 4: // falling
                        // Ending a rise resets the fall step and the fall distance, so the fall
                        // starts slowly and is measured from the peak.
                        if (this.Action == CommonVars.Action_jump_fromRun_inAirUp)
                        {
                            this.fallingRate = 0.025f;// reset
                            this.dist_fell = 0f;
                            this.Action = CommonVars.Action_jump_fromRun_inAirDown;
                        }
                        else
                        {
                            // Any other state (walking off a ledge) restarts the air clip and
                            // captures the stick. It keeps the current fall step and the fall
                            // distance that already passed 28.
                            this.apF_jump_fromRun_inAir.ResetClip();
                            this.momentumDir_X = this.controller.thumbLeftX;
                            this.momentumDir_Y = this.controller.thumbLeftY;
                            this.lastChecked_cameraROT = this.x_cameraROT;
                            this.Action = CommonVars.Action_jump_fromRun_inAirDown;
                        }
                        break;

                    case 5: // jump landing
                        // Landing is accepted from either airborne state. Check_platformGround
                        // then asks for it once the fall is between 28 and 500.
                        if ((this.Action == CommonVars.Action_jump_fromRun_inAirDown) || (this.Action == CommonVars.Action_jump_fromRun_inAirUp))
                        {
                            this.apF_jump_fromRun_landing.ResetClip();
                            this.Action = CommonVars.Action_jump_fromRun_landing;
                        }
                        break;

                    case 104: // Attack_lunge

                        // No state check: the callers in update_attacking decide when a lunge is
                        // allowed.
                        this.help_createNewAttackID();
                        this.help_attackThrust_lunge();
                        
                        this.apF_attack_lunge.ResetClip();
                        this.Action = CommonVars.Action_attack_lunge;
                        break;

                    case 105: // Attack_AirLanding
                        // The flag check limits the attack to landings after an X press in the
                        // air, and clearing it allows only one per jump.
                        if (this.hasTriggeredAttackAirLanding)
                        {
                            this.hasTriggeredAttackAirLanding = false;
                            this.help_createNewAttackID();
                            this.help_attackThrust_airLanding();

                            // Stops stick drift during the attack. A leftover impulse from earlier
                            // still moves the hero, since forcedMomentum is kept.
                            this.help_cancelAllMomentum();

                            this.apF_attack_airLanding.ResetClip();
                            this.Action = CommonVars.Action_attack_airLanding;
                        }
                        break;

                    case 106: // Attack_Spin
                        this.help_createNewAttackID();
                        
                        // The spin adds no thrust and clears stick momentum, so it stays in place
                        // unless an impulse is still running.
                        this.help_cancelAllMomentum();

                        this.apF_attack_spin.ResetClip();
                        this.Action = CommonVars.Action_attack_spin;
                        break;

                    case 101: // Attack_combo01
                       
                        this.help_createNewAttackID();
                        // Each combo attack pushes the hero about 100 units forward, or toward the
                        // lock target.
                        this.help_attackThrust(100f);
                        
                        this.apF_attack_combo01.ResetClip();
                        this.Action = CommonVars.Action_attack_combo01;
                        break;
                    
                    case 102: // Attack_combo02

                        this.help_createNewAttackID();
                        this.help_attackThrust(100f);

                        this.apF_attack_combo02.ResetClip();
                        this.Action = CommonVars.Action_attack_combo02;
                        break;
                    
                    case 103: // Attack_combo03

                        this.help_createNewAttackID();
                        this.help_attackThrust(100f);

                        this.apF_attack_combo03.ResetClip();
                        this.Action = CommonVars.Action_attack_combo03;
                        break;


                    case 107: // Attack_ChargeHold
                        
                        // The hold draws no new id and adds no thrust, and
                        // update_attacking_hitTris has no case labelled for it, so it builds no
                        // hit triangles.
                        this.apF_attack_chargeHold.ResetClip();
                        this.Action = CommonVars.Action_attack_chargeHold;
                        break;

                    case 108: // Attack_ChargeRelease
                        // Only a hold can be released, which keeps a stray release request from
                        // starting the attack.
                        if (this.Action == CommonVars.Action_attack_chargeHold)
                        {
                            this.help_createNewAttackID();
                            // A player release thrusts 2000, while the automatic release in
                            // draw_hero uses 1000.
                            this.help_attackThrust(2000f);

                            this.apF_attack_chargeRelease.ResetClip();
                            this.Action = CommonVars.Action_attack_chargeRelease;
                        }
                        break;

                    
                    case 12: // Block
                        // Blocks start only from idle, so running or attacking ignores B.
                        if (this.Action == CommonVars.Action_idle)
                        {
                            this.help_blockROT();

                            // Starts at 1, not 0, and update_blocking counts up from there while B
                            // is held.
                            this.blockHoldCounter = 1;

                            this.apF_block.ResetClip();
                            this.Action = CommonVars.Action_block;
                        }
                        break;

                    case 13: // Block to idle
                        // Leaving the block plays the lowering clip only after the raising clip
                        // has finished.
                        if ((this.Action == CommonVars.Action_block) && this.apF_block.hasFinishedAnimating)
                        {
                            this.apF_blockToIdle.ResetClip();
                            this.Action = CommonVars.Action_blockToIdle;
                        }
                        break;

                    case 200: // blockBroken
                        // Entered without a check, so a break interrupts any state.
                        this.apF_blockBroken.ResetClip();
                        this.Action = CommonVars.Action_blockBroken;
                        break;



                    default:
                        break;
                }
            }

        // External Drawing Functions
            public void Draw(ref GameTime gameTime, ref Effect thisShader_animated, ref Effect thisShader_object_dynamic, ref Effect thisShader_exactTexture)
            {
                // Draws the hero only. Drawing also advances the animation and makes the
                // end-of-clip transitions, so skipping Draw stalls the state machine.
                this.draw_hero(ref gameTime, ref thisShader_animated, ref thisShader_object_dynamic);
            }

            public void Draw_Overlays(ref GameTime gameTime, ref Effect thisShader_animated, ref Effect thisShader_object_dynamic, ref Effect thisShader_exactTexture)
            {
                ;
            }

        // Internal Drawing Functions
            private void draw_hero(ref GameTime gameTime, ref Effect thisShader_animated, ref Effect thisShader_object_dynamic)
            {
                // Advances the current state's clip, draws the model with it, and moves on when a
                // timed clip ends. A state without a case here is neither animated nor drawn.
                switch (this.Action)
                {
                    case 0: // idle
                        this.refreshAnimationData(ref this.apF_idle, ref gameTime);
                        this.drawModel_hero(ref this.apF_idle, ref thisShader_animated);
                        break;

                    case 1: // run
                        this.refreshAnimationData(ref this.apF_run, ref gameTime);
                        this.drawModel_hero(ref this.apF_run, ref thisShader_animated);

                        // Run does not loop, so it is restarted here at each end, and each restart
                        // raises the footstep flag.
                        if (this.apF_run.hasFinishedAnimating)
                        {
                            this.needToPlayAudioFootstepCue = true;
                            this.apF_run.ResetClip();
                        }

                        break;

                    case 2: // Jump From Run: Take off
                        this.refreshAnimationData(ref this.apF_jump_fromRun_takeOff, ref gameTime);
                        this.drawModel_hero(ref this.apF_jump_fromRun_takeOff, ref thisShader_animated);

                        // The end of the takeoff clip starts the rise.
                        if (this.apF_jump_fromRun_takeOff.hasFinishedAnimating)
                        {
                            this.tryAction(CommonVars.Action_jump_fromRun_inAirUp);
                        }
                        break;

                    // Rising and falling share the same air clip.
                    case 3: // in air
                        this.refreshAnimationData(ref this.apF_jump_fromRun_inAir, ref gameTime);
                        this.drawModel_hero(ref this.apF_jump_fromRun_inAir, ref thisShader_animated);
                        break;

                    case 4: // start falling
                        this.refreshAnimationData(ref this.apF_jump_fromRun_inAir, ref gameTime);
                        this.drawModel_hero(ref this.apF_jump_fromRun_inAir, ref thisShader_animated);
                        break;

                    case 5: // Landing
                        this.refreshAnimationData(ref this.apF_jump_fromRun_landing, ref gameTime);
                        this.drawModel_hero(ref this.apF_jump_fromRun_landing, ref thisShader_animated);

                        // The plain landing returns to idle once its clip ends.
                        if (this.apF_jump_fromRun_landing.hasFinishedAnimating) { this.tryAction(CommonVars.Action_idle); }
                        break;

                    case 104: // Attack_Lunge

                        this.refreshAnimationData(ref this.apF_attack_lunge, ref gameTime);
                        this.drawModel_hero(ref this.apF_attack_lunge, ref thisShader_animated);

                        if (this.apF_attack_lunge.hasFinishedAnimating)
                        {
                            // Only the lunge end also cancels stick momentum. Other attacks just
                            // stop their hit areas before asking for idle.
                            this.help_cancelAllMomentum();
                            this.help_stopAttack();
                            this.tryAction(CommonVars.Action_idle);
                        }

                        break;

                    case 105: // Attack_AirLanding

                        this.refreshAnimationData(ref this.apF_attack_airLanding, ref gameTime);
                        this.drawModel_hero(ref this.apF_attack_airLanding, ref thisShader_animated);

                        if (this.apF_attack_airLanding.hasFinishedAnimating)
                        {
                            this.help_stopAttack();
                            this.tryAction(CommonVars.Action_idle);
                        }

                        break;

                    case 106: // Attack_Spin

                        this.refreshAnimationData(ref this.apF_attack_spin, ref gameTime);
                        this.drawModel_hero(ref this.apF_attack_spin, ref thisShader_animated);

                        if (this.apF_attack_spin.hasFinishedAnimating)
                        {
                            this.help_stopAttack();
                            this.tryAction(CommonVars.Action_idle);
                        }

                        break;
                    
                    case 101: // Attack_combo01
                        
                        this.refreshAnimationData(ref this.apF_attack_combo01, ref gameTime);
                        this.drawModel_hero(ref this.apF_attack_combo01, ref thisShader_animated);
                        
                        if (this.apF_attack_combo01.hasFinishedAnimating)
                        {
                            this.help_stopAttack();
                            this.tryAction(CommonVars.Action_idle);
                        }

                        break;
                    
                    case 102: // Attack_combo02
                        
                        this.refreshAnimationData(ref this.apF_attack_combo02, ref gameTime);
                        this.drawModel_hero(ref this.apF_attack_combo02, ref thisShader_animated);
                        
                        if (this.apF_attack_combo02.hasFinishedAnimating)
                        {
                            this.help_stopAttack();
                            this.tryAction(CommonVars.Action_idle);
                        }

                        break;
                    
                    case 103: // Attack_combo03
                       
                        this.refreshAnimationData(ref this.apF_attack_combo03, ref gameTime);
                        this.drawModel_hero(ref this.apF_attack_combo03, ref thisShader_animated);
                        
                        if (this.apF_attack_combo03.hasFinishedAnimating)
                        {
                            this.help_stopAttack();
                            this.tryAction(CommonVars.Action_idle);
                        }

                        break;


                    case 107: // Attack_ChargeHold

                        this.refreshAnimationData(ref this.apF_attack_chargeHold, ref gameTime);
                        this.drawModel_hero(ref this.apF_attack_chargeHold, ref thisShader_animated);

                        // During a control override a finished hold releases by itself. It sets
                        // the state directly rather than through tryAction, with a thrust of 1000.
                        if (this.IsOverridingControls && (this.isDead == false) && this.apF_attack_chargeHold.hasFinishedAnimating)
                        {
                            this.help_createNewAttackID();
                            this.help_attackThrust(1000f);

                            this.initialAttackWindPlayed = false;

                            this.apF_attack_chargeRelease.ResetClip();
                            // This state is already the hold, so skipping tryAction's hold check
                            // changes nothing. The new id draws triangles on the next update.
                            this.Action = CommonVars.Action_attack_chargeRelease;
                        }
                        
                        break;

                    case 108: // Attack_ChargeRelease
                        this.refreshAnimationData(ref this.apF_attack_chargeRelease, ref gameTime);
                        this.drawModel_hero(ref this.apF_attack_chargeRelease, ref thisShader_animated);

                        if (this.apF_attack_chargeRelease.hasFinishedAnimating)
                        {
                            this.help_stopAttack();
                            this.tryAction(CommonVars.Action_idle);
                        }

                        break;

                    
                    // Block has no end transition here; update_blocking and the idle request in
                    // update_movement end it.
                    case 12: // Block
                        
                        this.refreshAnimationData(ref this.apF_block, ref gameTime);
                        this.drawModel_hero(ref this.apF_block, ref thisShader_animated);
                        
                        break;

                    // The end of the lowering clip asks for idle. tryAction grants it here because
                    // the clip has finished.
                    case 13: // Block to idle

                        this.refreshAnimationData(ref this.apF_blockToIdle, ref gameTime);
                        this.drawModel_hero(ref this.apF_blockToIdle, ref thisShader_animated);
                        
                        if (this.apF_blockToIdle.hasFinishedAnimating)
                        {
                            this.tryAction(CommonVars.Action_idle);
                        }
                        break;

                    // Block-broken returns to idle once its clip ends.
                    case 200: // blockBroken
                        this.refreshAnimationData(ref this.apF_blockBroken, ref gameTime);
                        this.drawModel_hero(ref this.apF_blockBroken, ref thisShader_animated);

                        if (this.apF_blockBroken.hasFinishedAnimating)
                        {
                            this.tryAction(CommonVars.Action_idle);
                        }
                        break;



                    default:
                        break;
                }
            }

            /// <summary>
            /// Advances the clip by the frame's elapsed game time with the hero's world transform:
            /// rotate by ROT about Y, then move to POS. Paused frames and missing players are
            /// skipped, which also freezes clip progress and keyframes.
            /// </summary>
            private void refreshAnimationData(ref SkinnedModelXbox.AnimationPlayer thisAP, ref GameTime gameTime)
            {
                if ((this.x_isPaused == false) && (thisAP != null))
                {
                    if (this.check_ifAbleOrIs_toSprint())
                    {
                        float testHeight = 0f;
                        // testHeight is 0, so CreateRotationX gives the identity matrix and this
                        // transform equals the one in the other branch.
                        thisAP.Update(gameTime.ElapsedGameTime, true, Matrix.CreateRotationX(testHeight) * Matrix.CreateRotationY(this.ROT) * Matrix.CreateTranslation(this.POS));
                    }
                    else
                    {
                        thisAP.Update(gameTime.ElapsedGameTime, true, Matrix.CreateRotationY(this.ROT) * Matrix.CreateTranslation(this.POS));
                    }
                }
            }

            /// <summary>
            /// Binds the given player's bone matrices, the camera view and the hero texture to the
            /// model's own first effect, then draws the first mesh.
            /// </summary>
            private void drawModel_hero(ref SkinnedModelXbox.AnimationPlayer thisAnimationPlayer, ref Effect thisShader)
            {
                if (thisAnimationPlayer != null)
                {
                    // The ref parameter chain runs through draw_hero and Draw, so this assignment
                    // also replaces the Effect variable that the caller of Draw passed in.
                    thisShader = this.m_hero.Meshes[0].Effects[0];
                    thisShader.CurrentTechnique = thisShader.Techniques[0];

                    thisShader.Parameters["Bones"].SetValue(thisAnimationPlayer.skinTransforms);
                    thisShader.Parameters["cameraPosition"].SetValue(Vector3.Zero);
                    thisShader.Parameters["View"].SetValue(this.x_cameraRenderMatrix);

                    if (this.isUsingScroll == false)
                    {
                        thisShader.Parameters["Texture"].SetValue(this.t_hero);
                    }
                    else if (this.isUsingScroll == true)
                    {
                        // Leading zeros are not octal in C#, so 020 is 20 and 010 is 10. The
                        // normal texture shows for counts strictly between 10 and 20, 30 and 40,
                        // 50 and 60, 70 and 80, and 110 and 120; every other count shows the
                        // invincible texture. Example: 15 shows normal, and 20, 25 and 90 show
                        // invincible.
                        if ((this.scrollUseCount < 020 + 100 && this.scrollUseCount > 010 + 100)  || (this.scrollUseCount < 020 + 60 && this.scrollUseCount > 010 + 60) || (this.scrollUseCount < 020 + 40 && this.scrollUseCount > 010 + 40) || (this.scrollUseCount < 020 + 20 && this.scrollUseCount > 010 + 20) || (this.scrollUseCount < 020 && this.scrollUseCount > 010))
                        {
                            thisShader.Parameters["Texture"].SetValue(this.t_hero);
                        }
                        else
                        {
                            thisShader.Parameters["Texture"].SetValue(this.t_hero_invincible);
                        }
                    }

                    // Only the first mesh is drawn, so the hero model is expected to hold a single
                    // mesh.
                    this.m_hero.Meshes[0].Draw();
                    // The first bone's world translation is stored after drawing, so POS_base
                    // reflects the pose from this draw.
                    this.POS_base = thisAnimationPlayer.worldTransforms[0].Translation;
                }
            }
    }
}
