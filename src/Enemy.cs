/*
 * Drives one computer-controlled fighter. Each Update call refreshes the remembered hero position
 * and runs type-specific thinking, which writes requests into TryAction and
 * PositionThinkingAction. It then turns those into facing, momentum and a proposed position in
 * POS_possible, advances a jump, ticks timers, and rebuilds world-space hit triangles for the
 * current attack keyframe. Action is only read in this class. Within the class, POS changes only
 * in the constructor, the Ext_ wall methods and Check_platformGround, which commit or undo parts
 * of POS_possible after outside collision checks.
 */
using System;
using System.Collections.Generic;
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
    /*
     * Enemy Type
     * 0   - MainMenu model
     * 1   - regular humanoid. keeps distance, tries ninja stars. tries to avoid ninja stars thrown your way.
     * 2   - regular humanoid. varying behavior in strict mode
     * 3   - trial mode "Regular 50% strength"
     * 4   - trial mode "Dumb Ninja"
     * 5   - trial mode "Fighter Ninja"
     * 6   - regular humanoid, able to catch ninja stars, constantly attacks
     * 7   - regular humanoid, caccuracy bonus for ninja stars, can block, constantly attacks
     * 8   - regular humanoid, charges for more damage
     *
     * Actions
     * 0  - idle
     * 1  - run
     * 2  - jump_up
     * 3  - jump_idle
     * 4  - jump_down
     *
     * Attack:
     *
     * Attacks that homes in on Hero
     *
     * 101    - neutral x3 attack
     * 102    - neutral x5 attack
     * 103    - neutral x6 attack spinning
     * 105    - neutral air landing
     *
     * Attacks that holds position and swings
     *
     * 104    - large finishing strike (with ninja star)
     * 106    - x3 punch and a kick (with ninja star)
    */

    class Enemy
    {
        /// <summary>
        /// Request for the next action, where -1 means no request. Several branches only fill it
        /// while it is -1, and nothing in this class sets it back to -1, so those checks pass again
        /// only after something outside resets it.
        /// </summary>
        public int TryAction = -1;
        /// <summary>
        /// Current action code, compared against CommonVars constants and, in
        /// update_attacking_hitTris, against the attack numbers 101 to 108. This class reads it in
        /// many places but never assigns it.
        /// </summary>
        public int Action;
        /// <summary>
        /// Positional intent chosen by the thinking routines each update: move closer, move away or
        /// wait. update_movement turns move closer or move away into a run request and a travel
        /// heading. Timid thinking advances its counter three times as fast while this is move
        /// away.
        /// </summary>
        public int PositionThinkingAction;

        /// <summary>
        /// Committed world position. Facing, distances and attack triangles are all measured from
        /// it. Check_platformGround copies only the Y axis from POS_possible, while X and Z follow
        /// POS_possible only when a wall method allows it.
        /// </summary>
        public Vector3 POS = new Vector3(0f, 0f, 0f);
        /// <summary>
        /// Proposed position for this update. Momentum, forced pushes, gravity and jumping all add
        /// to it, and then the platform and wall methods either copy it into POS or pull it back to
        /// POS, axis by axis.
        /// </summary>
        public Vector3 POS_possible = new Vector3(0f, 0f, 0f);
        /// <summary>
        /// Yaw in radians about world Y. Forward is -(sin ROT, cos ROT) in X and Z, so facing a
        /// point uses Atan2 of self minus target. Update folds it back by one full turn when it
        /// passes plus or minus two pi.
        /// </summary>
        public float ROT = 3.9038138f;

        /// <summary>
        /// Run speed in units per update, before momentum smoothing. The constructor sets it per
        /// enemy type, and it is halved while airborne.
        /// </summary>
        public float speed = 15f;

        /// <summary>
        /// Animation player whose actualKeyframe selects which hit triangles are built. AP_Copy can
        /// swap it.
        /// </summary>
        public AnimationPlayer ap;
        SkinningData skinningData;

        /// <summary>
        /// The Random handed to the constructor. Random is a reference type, so this is the same
        /// generator the caller holds, and every roll here also advances the caller's sequence.
        /// </summary>
        Random x_rand;

        /// <summary>
        /// Distance in 3D, height included, from POS to holding_heroPOS, recomputed at the start of
        /// each Update. The large starting value reads as far away until the first update.
        /// </summary>
        public float distToHero = 100000f;
        /// <summary>
        /// Last hero position accepted by Update. While allowedToUse is false, the enemy keeps
        /// chasing and facing this older point.
        /// </summary>
        public Vector3 holding_heroPOS = new Vector3(0f, 0f, 0f);

        // Attack
        public int attackingID;
        /// <summary>
        /// Keyframe for which L_attackingTris was last built. A value of -1 forces a rebuild on the
        /// next attack update. help_createNewAttackID resets it, and so does a non-attack action
        /// that finds leftover triangles.
        /// </summary>
        private int attacking_last_aniFrame = -1;
        /// <summary>
        /// Keyframe read from ap in the current update, compared against attacking_last_aniFrame to
        /// detect a change.
        /// </summary>
        int attacking_current_aniFrame = -1;
        /// <summary>
        /// Hit triangles in world space for the current keyframe of the current attack. They are
        /// placed with POS and ROT at the moment the keyframe changes and stay fixed until the next
        /// change, so they do not follow the enemy between keyframes.
        /// </summary>
        public List<Tri> L_attackingTris = new List<Tri> { };

        /// <summary>
        /// Scratch rotation matrix, rebuilt from ROT on every help_createAttackTri call.
        /// </summary>
        Matrix triROT_M = new Matrix();

        // Collision detection
        Ray ray_collisionChecker = new Ray(new Vector3(0f, 0f, 0f), Vector3.Up);

        // Lighting
        public float attackStrength;
        /// <summary>
        /// Number of updates spent in the block action, incremented by update_countDowns.
        /// ExtAction_blockBroken compares it against 30.
        /// </summary>
        public int blockHoldCounter;
        /// <summary>
        /// Countdown for an ongoing block. When it reaches zero, update_countDowns requests block
        /// to idle; a value of zero means no countdown is running.
        /// </summary>
        public int block_keepHoldingCounter;
        /// <summary>
        /// Light directions written by update_shaderLighting from ROT and POS.Y. The blue light
        /// sits far below the enemy and the peach light far above.
        /// </summary>
        public Vector3 lightDir_blue = Vector3.Zero;
        public Vector3 lightDir_peach = Vector3.Zero;

        /// <summary>
        /// Smoothed horizontal velocity that eases 13 percent per update toward the running
        /// velocity. It is added to POS_possible only in updates where no forced push is active.
        /// </summary>
        public Vector3 movementMomentum = new Vector3(0f, 0f, 0f);
        /// <summary>
        /// Push set by help_getForceFromPOS and the help_attackThrust methods. update_movement
        /// spends 13 percent of what remains each update, and ignores movementMomentum until both
        /// components drop below 1.
        /// </summary>
        private Vector3 forcedMomentum = new Vector3(0f, 0f, 0f);
        /// <summary>
        /// Target velocity for the current update. Only its X and Z are written, taken from the
        /// forward components.
        /// </summary>
        private Vector3 fullVelocity = new Vector3(0f, 0f, 0f);
        /// <summary>
        /// Target point of a quick evade. X holds world X and Y holds world Z.
        /// </summary>
        public Vector2 evadePOS = new Vector2(0f, 0f);

        /// <summary>
        /// Downward step per update used by Implement_gravity. It starts at 45/60/30 = 0.025 units,
        /// grows by CommonVars.gravityIncreasingRate each call and is capped at
        /// CommonVars.gravityForce. Check_platformGround also adds it to dist_fell while airborne.
        /// </summary>
        public float fallingRate = 45f / 60f / 30f;

        /// <summary>
        /// Set when close-range thinking picks a jump. On landing from a fall of 28 to just under
        /// 500 units, it turns the plain landing into the air-landing attack.
        /// </summary>
        public bool hasTriggeredAttackAirLanding = false;
        /// <summary>
        /// While true, each keyframe change of attacks 101 to 106 clears the hit triangles and
        /// builds none. help_createNewAttackID and any non-attack action clear it.
        /// </summary>
        public bool attackWasBlocked = false;
        /// <summary>
        /// Cleared for every new attack by help_createNewAttackID.
        /// </summary>
        public bool didPlayAudioCue = false;
        public bool needToPlayAudioFootstepCue = false;

        // Thinking
        public int enemyType;
        /// <summary>
        /// Stars the enemy may throw. Both far-range routines do nothing while it is zero, and
        /// close-range roll 4 falls back to a lunge.
        /// </summary>
        public int ninjaStarsCount;
        public bool isRecoiling = false;
        /// <summary>
        /// Base of the close-range thinking interval. Each close-range decision sets the next limit
        /// to this value plus Next(thinkingCounter_possiblyADDED).
        /// </summary>
        private int thinkingCounter_MIN = 70;
        /// <summary>
        /// Odds used as Next(actionRatio_oneIn) == 0, which is a one-in-n chance: 1 always passes
        /// and 6 passes one time in six. It decides whether close-range thinking acts at all, and
        /// also drives each nested choice after that.
        /// </summary>
        public int actionRatio_oneIn = 1;

        /// <summary>
        /// Scratch direction and velocity values shared by movement, evasion and the help_ methods.
        /// Every user writes them before reading them, so they carry nothing from one call to the
        /// next.
        /// </summary>
        float velocityFront_X;
        float velocityFront_Z;
        float velocitySide_X;
        float velocitySide_Z;

        /// <summary>
        /// Target height for the rising phase of a jump, compared against POS.Y by update_jumping.
        /// </summary>
        public float jumpToPoint;
        /// <summary>
        /// Running total of fallingRate over updates without ground contact, including the rising
        /// phase. It is checked while airborne and on landing to pick a reaction, then reset to
        /// zero.
        /// </summary>
        public float dist_fell = 0f;

        /// <summary>
        /// Set when the X wall check refuses movement and cleared when it allows it.
        /// Ext_PlatformWallMovement_Z also clears it when Z is refused too while running.
        /// </summary>
        bool hasHitWall_X = false;
        /// <summary>
        /// Number of updates since the last decision. Far-range and close-range thinking both reset
        /// this same counter, so a throw check also restarts the wait before the next close-range
        /// move.
        /// </summary>
        public int thinkingCounter;
        /// <summary>
        /// Exclusive upper bound of the random extra added to thinkingCounter_MIN. Zero adds
        /// nothing, because Next(0) returns 0.
        /// </summary>
        int thinkingCounter_possiblyADDED;
        /// <summary>
        /// Counter value at which far-range thinking considers a throw. It starts between 50 and
        /// 249 and is re-rolled after every check.
        /// </summary>
        public int thinkingCountMAX_farRange;
        /// <summary>
        /// Counter value at which close-range thinking picks a move. It starts at 75 and is
        /// re-rolled after every decision.
        /// </summary>
        public int thinkingCountMAX_closeRange;

        /// <summary>
        /// Throw request. This class only ever sets it to true, each time together with a 20-update
        /// repetativeThrowingCounter.
        /// </summary>
        public bool wantsToThrowNinjaStar = false;

        /// <summary>
        /// Counts down from 20 after a throw request. A far-range check that finds it still running
        /// counts a quick repeat in repetativeThrows; otherwise repetativeThrows starts over at
        /// zero.
        /// </summary>
        public int repetativeThrowingCounter = 0;
        public int repetativeThrows = 0;
        /// <summary>
        /// Decides whether dumb thinking retreats inside 700 units. It is rolled 50/50 at
        /// construction for type 4 and again at every close-range decision.
        /// </summary>
        bool dumb_runStay_willRun = false;

        /// <summary>
        /// While true, update_movement steers at evadePOS instead of the hero. It is cleared once
        /// the enemy is within 100 units of that point.
        /// </summary>
        public bool shouldQuickEvade = false;

        public int ninjaStarWatchingIdx_settled = -1;
        public float distOfNinjaStar_settled = 10000f;

        public int ninjaStarWatchingIdx_flying = -1;
        public float distOfNinjaStar_flying = 10000f;

        public int ninjaStar_flyingJustBlockedIdx = -1;

        /// <summary>
        /// Trial mode first folds types 1 and 3 into 2, and types 5, 7 and 8 into 6. The resulting
        /// type then sets stars, action odds, thinking interval and speed; a type with no branch,
        /// such as 0, keeps the field defaults. The Random is stored, not copied.
        /// </summary>
        public Enemy(int setEnemyType, Vector3 spawnPOS, AnimationPlayer idleAP, ref Random rand)
        {
            enemyType = setEnemyType;

            // Guide.IsTrialMode is the XNA trial flag. Among types 1 to 8, only 2, 4 and 6 remain
            // after the folding, and type 0 is left as it is.
            if (Guide.IsTrialMode)
            {
                if (enemyType == 1 || enemyType == 3)
                {
                    enemyType = 2;
                }
                else if (enemyType == 5 || enemyType == 7 || enemyType == 8)
                {
                    enemyType = 6;
                }
            }

            // Per-type tuning: stars carried, one-in-n action odds, the base and random spread of
            // the close-range interval, and run speed.
            if (enemyType == 1)
            {
                ninjaStarsCount = 0;
                actionRatio_oneIn = 6;
                thinkingCounter_MIN = 120;
                thinkingCounter_possiblyADDED = 80;

                speed = 14f;
            }
            else if (enemyType == 2)
            {
                ninjaStarsCount = 2;
                actionRatio_oneIn = 4;
                thinkingCounter_MIN = 120;
                thinkingCounter_possiblyADDED = 50;

                speed = 14f;
            }
            else if (enemyType == 3)
            {
                ninjaStarsCount = 1;
                actionRatio_oneIn = 2;
                thinkingCounter_MIN = 40;
                thinkingCounter_possiblyADDED = 40;

                speed = 16f;
            }
            else if (enemyType == 4)
            {
                ninjaStarsCount = 0;
                actionRatio_oneIn = 8;
                thinkingCounter_MIN = 50;
                thinkingCounter_possiblyADDED = 50;

                speed = 20f;

                // Type 4 starts with an even chance of retreating when the hero is close.
                // Close-range decisions re-roll this later.
                if (rand.Next(2) == 0)
                {
                    dumb_runStay_willRun = true;
                }
            }
            else if (enemyType == 5)
            {
                // Next(3) gives 0, 1 or 2 stars, so some type 5 and 7 enemies start with none and
                // skip far-range throwing entirely.
                ninjaStarsCount = rand.Next(3);
                actionRatio_oneIn = 2;
                thinkingCounter_MIN = 50;
                thinkingCounter_possiblyADDED = 30;

                speed = 15f;
            }
            else if (enemyType == 6)
            {
                ninjaStarsCount = 0;
                actionRatio_oneIn = 1;
                thinkingCounter_MIN = 70;
                thinkingCounter_possiblyADDED = 20;

                speed = 15f;
            }
            else if (enemyType == 7)
            {
                ninjaStarsCount = rand.Next(3);
                actionRatio_oneIn = 1;
                thinkingCounter_MIN = 20;
                thinkingCounter_possiblyADDED = 10;

                speed = 20f;
            }
            else if (enemyType == 8)
            {
                ninjaStarsCount = 0;
                actionRatio_oneIn = 1;
                thinkingCounter_MIN = 20;
                thinkingCounter_possiblyADDED = 10;

                speed = 30f;
            }

            // Both positions start equal, so the first wall check has nothing to undo.
            POS = spawnPOS;
            POS_possible = spawnPOS;

            ap = idleAP;

            x_rand = rand;

            // The first far-range interval falls anywhere from 50 to 249 updates, which spreads
            // out when enemies first consider a throw. The close-range interval starts fixed at
            // 75.
            thinkingCountMAX_farRange = 50 + x_rand.Next(200);
            thinkingCountMAX_closeRange = 75;
        }

        /// <summary>
        /// Replaces the animation player reference. Hit-triangle keyframes are read from whichever
        /// player is held here.
        /// </summary>
        public void AP_Copy(AnimationPlayer copiedAP)
        {
            ap = copiedAP;
        }

        /// <summary>
        /// Builds a player from skinningData into the caller's variable, sets looping and starts
        /// the clip named Take 001. It then drops skinningData, so skinningData has to be set again
        /// before another call.
        /// </summary>
        private void load_setupAnimationPlayer(ref AnimationPlayer this_ap, bool loopable)
        {
            this_ap = new AnimationPlayer(skinningData);
            this_ap.shouldLoopAnimation = loopable;

            this_ap.StartClip(skinningData.AnimationClips["Take 001"]);

            skinningData = null;
        }

        ////////

        public void Implement_gravity()
        {
            // Nothing falls while rising in a jump, so during that phase update_jumping alone
            // controls height.
            if (check_ifIgnoringGravity())
            {
                return;
            }

            // The step applied uses the rate left by the previous call. Only after that does the
            // rate grow and get clamped.
            POS_possible.Y -= fallingRate;
            fallingRate *= CommonVars.gravityIncreasingRate;

            if (fallingRate > CommonVars.gravityForce)
            {
                fallingRate = CommonVars.gravityForce;
            }
        }

        /// <summary>
        /// Slides POS_possible sideways around tooCloseToPOS by distNeeded. The step is
        /// perpendicular to the line from that point to POS, and its direction follows whichever
        /// way the proposed move was already turning around the point.
        /// </summary>
        public void ExtAction_tooCloseToPOS(ref Vector3 tooCloseToPOS, float distNeeded)
        {
            float theta1_X = POS.X;
            float theta1_Z = POS.Z;
            theta1_X -= tooCloseToPOS.X;
            theta1_Z -= tooCloseToPOS.Z;

            // Angle of POS around the point, in the same Atan2(x, z) form as ROT.
            float atan = (float)Math.Atan2(theta1_X, theta1_Z);

            theta1_X = POS_possible.X;
            theta1_Z = POS_possible.Z;
            theta1_X -= tooCloseToPOS.X;
            theta1_Z -= tooCloseToPOS.Z;

            // Angle of the proposed position around the point. Comparing it with atan shows
            // whether the move raises or lowers the angle.
            float atan_tmp = (float)Math.Atan2(theta1_X, theta1_Z);

            bool inDirectionPos = true;

            // An equal angle counts as the positive direction, so a proposed move straight toward
            // or away from the point slides to the increasing side.
            if (atan_tmp < atan) inDirectionPos = false;

            velocityFront_X = 0f;
            velocityFront_Z = 0f;

            if (inDirectionPos)
            {
                // -(sin(a+π/2), cos(a+π/2)) equals -(cos a, -sin a), and multiplying by
                // -distNeeded below gives distNeeded·(cos a, -sin a), which raises the angle.
                // Example: POS straight +Z of the point (a = 0) with distNeeded 10 moves
                // POS_possible by (10, 0).
                velocityFront_X = -(float)Math.Sin(atan + Math.PI / 2);
                velocityFront_Z = -(float)Math.Cos(atan + Math.PI / 2);
            }
            else if (!inDirectionPos)
            {
                // Mirror case: a - π/2 gives distNeeded·(-cos a, sin a), which lowers the angle.
                // With a = 0 and distNeeded 10, the step is (-10, 0).
                velocityFront_X = -(float)Math.Sin(atan + -Math.PI / 2);
                velocityFront_Z = -(float)Math.Cos(atan + -Math.PI / 2);
            }

            velocityFront_X *= -distNeeded;
            velocityFront_Z *= -distNeeded;

            // Only X and Z move here. The wall methods decide afterwards whether the shifted
            // position is kept.
            POS_possible.X += velocityFront_X;
            POS_possible.Z += velocityFront_Z;
        }

        /// <summary>
        /// Overwrites facing with the given yaw. update_movement recomputes ROT on every path, so
        /// the snap lasts only until the next Update.
        /// </summary>
        public void Ext_SnapToPlatformWall(ref float rotationSnap)
        {
            ROT = rotationSnap;
        }

        /// <summary>
        /// Commits or undoes the whole horizontal proposal at once. Y is left to
        /// Check_platformGround.
        /// </summary>
        public void Ext_PlatformWallMovement(bool willAllowMovement)
        {
            if (willAllowMovement)
            {
                POS.X = POS_possible.X; POS.Z = POS_possible.Z;
            }
            else if (!willAllowMovement)
            {
                POS_possible.X = POS.X; POS_possible.Z = POS.Z;
            }
        }

        /// <summary>
        /// Per-axis version for X. It records a refusal in hasHitWall_X for the Z check that
        /// follows.
        /// </summary>
        public void Ext_PlatformWallMovement_X(bool willAllowMovement)
        {
            if (willAllowMovement)
            {
                POS.X = POS_possible.X;
                hasHitWall_X = false;
            }
            else if (!willAllowMovement)
            {
                POS_possible.X = POS.X;
                hasHitWall_X = true;
            }
        }

        /// <summary>
        /// Per-axis version for Z. Call it after the X version in the same update, so that
        /// hasHitWall_X reflects this update's X check.
        /// </summary>
        public void Ext_PlatformWallMovement_Z(bool willAllowMovement)
        {
            if (willAllowMovement)
            {
                POS.Z = POS_possible.Z;
            }
            else if (!willAllowMovement)
            {
                POS_possible.Z = POS.Z;

                // When both axes are blocked while running, the X flag is dropped.
                if (hasHitWall_X && check_ifAbleOrIs_toSprint())
                {
                    hasHitWall_X = false;
                }
            }
        }

        /// <summary>
        /// Starts a quick evade toward a point evadingDist from POS, along a heading turned 45
        /// degrees left or right at random from the direction toward evadingFromPOS. Example: a
        /// threat due -Z of POS gives Atan2 0, so ROT = ±π/4; with distance 200, the offset is
        /// about (∓141, -141).
        /// </summary>
        public void Ext_Evade(float evadingDist, ref Vector3 evadingFromPOS)
        {
            // update_movement steers to evadePOS only while the action allows turning and the
            // thought is move closer or move away. With move away, it runs from the point instead.
            shouldQuickEvade = true;

            velocityFront_X = POS.X;
            velocityFront_Z = POS.Z;
            velocityFront_X -= evadingFromPOS.X;
            velocityFront_Z -= evadingFromPOS.Z;

            // to the left or right at 45 degrees & move that direction
            if (x_rand.Next(2) == 0)
            {
                ROT = (float)(Math.Atan2(velocityFront_X, velocityFront_Z) - (Math.PI / 4));
            }
            else
            {
                ROT = (float)(Math.Atan2(velocityFront_X, velocityFront_Z) + (Math.PI / 4));
            }

            velocityFront_X = 0f;
            velocityFront_Z = 0f;
            velocityFront_X = -(float)Math.Sin(ROT);
            velocityFront_Z = -(float)Math.Cos(ROT);

            // A negative evadingDist puts the point on the opposite diagonal, away from the
            // threat.
            velocityFront_X *= evadingDist;
            velocityFront_Z *= evadingDist;

            evadePOS.X = POS.X + velocityFront_X;
            evadePOS.Y = POS.Z + velocityFront_Z;
            // world x & z
        }

        /// <summary>
        /// Chooses the reaction to a broken block from how long it was held: under 30 updates
        /// returns to idle, 30 or more requests the block-broken recoil. Example: 29 gives idle and
        /// 30 gives the recoil.
        /// </summary>
        public void ExtAction_blockBroken()
        {
            if (blockHoldCounter < 30)
            {
                TryAction = CommonVars.Action_idle;
            }
            else
            {
                TryAction = CommonVars.Action_blockBroken; // recoil
            }
        }

        public void ExtAction_blockHit()
        {
        }

        ////////

        public void Check_platformGround(ref Platform_ReturnVal thisPlatformReturn)
        {
            // Ground contact is ignored while rising in a jump. A platform touched on the way up
            // neither stops the rise nor counts as a landing.
            if (thisPlatformReturn.didDetectColission && Action != CommonVars.Action_jump_fromRun_inAirUp)
            {
                // Both heights snap to the surface, so gravity restarts from the platform on the
                // next update.
                POS.Y = thisPlatformReturn.snapPOS_Y;
                POS_possible.Y = thisPlatformReturn.snapPOS_Y;

                // A fall total of zero means the enemy was already standing, so there is no
                // landing reaction.
                if (dist_fell != 0f)
                {
                    // Falls under 28 units count as stepping down and trigger nothing. Falls from
                    // 28 to just under 500 request a landing, which becomes the air-landing attack
                    // when the last close-range choice was a jump.
                    if (dist_fell > 0f && dist_fell < 0f + 28f)
                    {
                        // Do-nothing
                    }
                    else if (dist_fell < 500f)
                    {
                        if (!hasTriggeredAttackAirLanding)
                        {
                            TryAction = CommonVars.Action_jump_fromRun_landing;
                        }
                        else if (hasTriggeredAttackAirLanding)
                        {
                            TryAction = CommonVars.Action_attack_airLanding;
                        }
                    }
                    else if (dist_fell >= 500f)
                    {
                        // Falls of 500 or more stop the steering momentum and set a forced push of
                        // 200 pointing from POS_possible toward POS. When the two share X and Z,
                        // Atan2(0, 0) returns 0 and the push goes along +Z.
                        help_cancelAllMomentum();
                        help_getForceFromPOS(ref POS_possible, 200f);
                    }
                }

                // Reset on every grounded update, so the next fall is measured from zero.
                dist_fell = 0f;
            }
            else
            {
                // While airborne, the height proposal is accepted as is.
                POS.Y = POS_possible.Y;

                // Attack triangles are dropped while airborne. attacking_last_aniFrame is kept, so
                // they stay empty until the attack reaches another keyframe.
                help_stopAttack();

                // Uses the total from before this update's fallingRate is added. Only idle,
                // running or taking off switch to the falling action; attacks and the other
                // airborne actions keep theirs.
                if (dist_fell > 0f + 28f)
                {
                    if (Action == CommonVars.Action_idle || Action == CommonVars.Action_run || Action == CommonVars.Action_jump_fromRun_takeOff)
                    {
                        TryAction = CommonVars.Action_jump_fromRun_inAirDown; // jump_down
                    }
                }

                // Also counted during the rising phase, because the grounded branch is skipped
                // then.
                dist_fell += fallingRate;
            }
        }

        /// <summary>
        /// Reports whether POS lies inside any triangle of the given list. It runs a flat XZ
        /// containment test first, then casts an upward ray from POS against the triangle's plane,
        /// and stops at the first hit. An empty list gives false.
        /// </summary>
        public bool Check_CollisionDetect_AttackList(ref List<Tri> thisAttackList)
        {
            bool didFindHit = false;

            if (thisAttackList.Count > 0)
            {
                // The ray's direction stays Up from its initializer; only its origin moves to POS.
                ray_collisionChecker.Position = POS;

                for (int i = 0; i < thisAttackList.Count; i++)
                {
                    if (help_check_isPointInTriangle(ref POS, ref thisAttackList[i].vectorA,
                                                ref thisAttackList[i].vectorB, ref thisAttackList[i].vectorC))
                    {
                        Plane this_plane = new Plane(thisAttackList[i].vectorA, thisAttackList[i].vectorB, thisAttackList[i].vectorC);

                        // Ray.Intersects(Plane) returns no value when the plane is parallel to the
                        // ray or lies behind its origin. So a hit also needs the triangle's plane
                        // at or above POS, and vertical triangles never count.
                        float? intersect = ray_collisionChecker.Intersects(this_plane);

                        if (intersect.HasValue)
                        {
                            didFindHit = true;
                            break;
                        }
                    }
                }
            }

            return didFindHit;
        }

        ////////

        private bool check_ifIgnoringGravity()
        {
            // Only the rising phase of a jump is exempt from gravity.
            if (Action == CommonVars.Action_jump_fromRun_inAirUp) return true;

            return false;
        }

        private bool check_ifAble_toRotate()
        {
            // Turning with the chase is allowed only while idle, running or taking off. In every
            // other action, update_movement still turns to face the target but keeps velocity at
            // zero.
            if (Action == CommonVars.Action_idle
                || Action == CommonVars.Action_run
                || Action == CommonVars.Action_jump_fromRun_takeOff)
            {
                return true;
            }

            return false;
        }

        private bool check_ifAbleOrIs_toSprint()
        {
            // Only the run action counts as sprinting here.
            if (Action == CommonVars.Action_run) return true;

            return false;
        }

        ////////

        public void help_getForceFromPOS(ref Vector3 forcePOS, float forceMagnitude) // e.g. Enemy_Element.x_heroPOS
        {
            // Sets forcedMomentum to forceMagnitude along the direction from forcePOS to POS,
            // which pushes away from that point, or toward it for a negative magnitude. Example:
            // POS (100, 0, 0) with forcePOS at the origin and magnitude 200 gives Atan2(100, 0) =
            // π/2, so the push is (200, 0). update_movement then moves 26 units on the first
            // update, leaving 174.
            velocityFront_X = POS.X;
            velocityFront_Z = POS.Z;
            velocityFront_X -= forcePOS.X;
            velocityFront_Z -= forcePOS.Z;

            float tanAsRot = (float)Math.Atan2(velocityFront_X, velocityFront_Z);
            velocityFront_X = velocityFront_Z = 0f;

            velocityFront_X = -(float)Math.Sin(tanAsRot);
            velocityFront_Z = -(float)Math.Cos(tanAsRot);

            // The two sign flips cancel, so the result is forceMagnitude·(sin t, cos t), the unit
            // vector from forcePOS toward POS.
            velocityFront_X *= -forceMagnitude;
            velocityFront_Z *= -forceMagnitude;

            // Only X and Z are replaced. The push overrides movementMomentum until both parts fall
            // below 1.
            forcedMomentum.X = velocityFront_X;
            forcedMomentum.Z = velocityFront_Z;
        }

        public void help_getForceFromPOS(Vector3 forcePOS, float forceMagnitude) // e.g. Enemy_Element.x_heroPOS
        {
            // Same computation as the ref overload, for callers that pass a value.
            velocityFront_X = POS.X;
            velocityFront_Z = POS.Z;
            velocityFront_X -= forcePOS.X;
            velocityFront_Z -= forcePOS.Z;

            float tanAsRot = (float)Math.Atan2(velocityFront_X, velocityFront_Z);
            velocityFront_X = velocityFront_Z = 0f;

            velocityFront_X = -(float)Math.Sin(tanAsRot);
            velocityFront_Z = -(float)Math.Cos(tanAsRot);

            velocityFront_X *= -forceMagnitude;
            velocityFront_Z *= -forceMagnitude;

            forcedMomentum.X = velocityFront_X;
            forcedMomentum.Z = velocityFront_Z;
        }

        public void help_attackThrust(float thrustDist, ref Vector3 x_heroPOS) // x_heroPOS
        {
            // Turns to face the hero and sets a forced push of thrustDist straight toward it.
            // Example: POS at the origin and hero at (0, 0, -100) give ROT = Atan2(0, 100) = 0 and
            // a push of (0, -thrustDist).
            velocityFront_X = POS.X;
            velocityFront_Z = POS.Z;
            velocityFront_X -= x_heroPOS.X;
            velocityFront_Z -= x_heroPOS.Z;

            ROT = (float)Math.Atan2(velocityFront_X, velocityFront_Z);

            velocityFront_X = 0f;
            velocityFront_Z = 0f;

            velocityFront_X = -(float)Math.Sin(ROT);
            velocityFront_Z = -(float)Math.Cos(ROT);

            velocityFront_X *= thrustDist;
            velocityFront_Z *= thrustDist;

            forcedMomentum.X = velocityFront_X;
            forcedMomentum.Z = velocityFront_Z;
        }

        public void help_attackThrust_lunge(ref Vector3 x_heroPOS) // x_heroPOS
        {
            float dist_away = 0f;
            // The distance includes height, unlike the flat facing angle computed below.
            Vector3.Distance(ref POS, ref x_heroPOS, out dist_away);

            // Math of this func is garbage
            velocityFront_X = POS.X;
            velocityFront_Z = POS.Z;
            velocityFront_X -= x_heroPOS.X;
            velocityFront_Z -= x_heroPOS.Z;

            ROT = (float)Math.Atan2(velocityFront_X, velocityFront_Z);

            velocityFront_X = 0f;
            velocityFront_Z = 0f;

            velocityFront_X = -(float)Math.Sin(ROT);
            velocityFront_Z = -(float)Math.Cos(ROT);

            // Inside 400 units, the push is the distance minus 200: 300 away gives 100 toward the
            // hero, exactly 200 gives none, and 150 gives -50, a step back. From 400 units on it
            // is a fixed 300.
            if (dist_away < 0f + 400f)
            {
                velocityFront_X *= dist_away - 0f - 200f;
                velocityFront_Z *= dist_away - 0f - 200f;
            }
            else
            {
                velocityFront_X *= 0f + 300f;
                velocityFront_Z *= 0f + 300f;
            }

            forcedMomentum.X = velocityFront_X;
            forcedMomentum.Z = velocityFront_Z;
        }

        public void help_attackThrust_airLanding(ref Vector3 x_heroPOS) // x_heroPOS
        {
            // Only turns to face the hero; no push is set.
            velocityFront_X = POS.X;
            velocityFront_Z = POS.Z;
            velocityFront_X -= x_heroPOS.X;
            velocityFront_Z -= x_heroPOS.Z;

            ROT = (float)Math.Atan2(velocityFront_X, velocityFront_Z);
        }

        public void help_blockROT(ref Vector3 x_heroPOS) // x_heroPOS
        {
            // Faces the hero for a block; position and momentum are untouched.
            velocityFront_X = POS.X;
            velocityFront_Z = POS.Z;
            velocityFront_X -= x_heroPOS.X;
            velocityFront_Z -= x_heroPOS.Z;

            ROT = (float)Math.Atan2(velocityFront_X, velocityFront_Z);
        }

        public void help_cancelAllMomentum()
        {
            // Only the steering momentum is cleared. Any forced push keeps playing out.
            movementMomentum = Vector3.Zero;
        }

        public void help_stopAttack()
        {
            // Empties the hit triangles and zeroes damage without touching
            // attacking_last_aniFrame. update_attacking_hitTris therefore does not rebuild them
            // until the keyframe changes.
            L_attackingTris.Clear();
            attackStrength = 0f;
        }

        public void help_clearAttack()
        {
            // Same effect as help_stopAttack. update_attacking_hitTris calls this one before
            // building each keyframe's triangles.
            L_attackingTris.Clear();
            attackStrength = 0f;
        }

        public void help_createNewAttackID()
        {
            // Random.Next() returns values from 0 up to int.MaxValue - 1, so the +1 fallback
            // cannot overflow, and the new ID always differs from the previous one. Example: old
            // ID 42 and a roll of 42 give 43.
            int new_attackingID = x_rand.Next();

            if (attackingID != new_attackingID)
            {
                attackingID = new_attackingID;
            }
            else
            {
                attackingID = new_attackingID + 1;
            }

            // -1 matches no keyframe, so the next attack update rebuilds triangles even if the new
            // attack starts on the keyframe number where the last one ended.
            attacking_last_aniFrame = -1;

            // A block on the previous attack no longer suppresses this attack's triangles.
            attackWasBlocked = false;
            didPlayAudioCue = false;
        }

        private Tri help_createAttackTri(Tri thisTri)
        {
            // Turns a triangle from the enemy's local frame into world space by rotating it about
            // Y by ROT and then adding POS. With XNA's CreateRotationY, local (0, 0, -1) becomes
            // (-sin ROT, 0, -cos ROT), the facing direction, so negative local Z lies in front of
            // the enemy. Vertices are overwritten in place, so each call needs a fresh Tri, which
            // every caller here provides.
            triROT_M = Matrix.CreateRotationY(ROT);

            Vector3.Transform(ref thisTri.vectorA, ref triROT_M, out thisTri.vectorA);
            Vector3.Transform(ref thisTri.vectorB, ref triROT_M, out thisTri.vectorB);
            Vector3.Transform(ref thisTri.vectorC, ref triROT_M, out thisTri.vectorC);

            // Translation comes after rotation, so the shape turns around the enemy rather than
            // around the world origin.
            thisTri.vectorA += POS;
            thisTri.vectorB += POS;
            thisTri.vectorC += POS;

            return thisTri;
        }

        /// <summary>
        /// Tests whether pointOne lies inside the triangle pointTwo, pointThree, pointFour as seen
        /// from above. Heights are zeroed so only X and Z count, and pointOne must be on the same
        /// side of each edge as the vertex opposite it. Points exactly on an edge pass, because the
        /// side test accepts zero.
        /// </summary>
        private bool help_check_isPointInTriangle(ref Vector3 pointOne, ref Vector3 pointTwo,
                                                  ref Vector3 pointThree, ref Vector3 pointFour)
        {
            float holdOne_Y = pointOne.Y;
            float holdTwo_Y = pointTwo.Y;
            float holdThree_Y = pointThree.Y;
            float holdFour_Y = pointFour.Y;

            // The ref parameters are the caller's own vectors (POS and the list's vertices). The
            // heights are therefore saved first and restored on both return paths.
            pointOne.Y = 0f;
            pointTwo.Y = 0f;
            pointThree.Y = 0f;
            pointFour.Y = 0f;

            // Each call checks one edge against its opposite vertex: pointThree–pointFour against
            // pointTwo, pointTwo–pointFour against pointThree, and pointTwo–pointThree against
            // pointFour.
            if (help_check_vectorSide(ref pointOne, ref pointTwo, ref pointThree, ref pointFour) &&
                help_check_vectorSide(ref pointOne, ref pointThree, ref pointTwo, ref pointFour) &&
                help_check_vectorSide(ref pointOne, ref pointFour, ref pointTwo, ref pointThree))
            {
                pointOne.Y = holdOne_Y; pointTwo.Y = holdTwo_Y; pointThree.Y = holdThree_Y; pointFour.Y = holdFour_Y;

                return true;
            }
            else
            {
                pointOne.Y = holdOne_Y; pointTwo.Y = holdTwo_Y; pointThree.Y = holdThree_Y; pointFour.Y = holdFour_Y;

                return false;
            }
        }

        private bool help_check_vectorSide(ref Vector3 pointOne, ref Vector3 pointTwo,
                                           ref Vector3 pointThree, ref Vector3 pointFour)
        {
            // With every Y at zero, both cross products point straight up or down. Their dot
            // product is non-negative when pointOne and pointTwo lie on the same side of the line
            // through pointThree and pointFour, or on it. Example: for edge (0,0)-(1,0) in XZ,
            // pointTwo at z = 1 and pointOne at z = 2 give crosses of -1 and -2 along Y, a dot of
            // 2, so the result is true.
            Vector3 vector_ofSideOne = Vector3.Cross(pointFour - pointThree, pointOne - pointThree);
            Vector3 vector_ofSideTwo = Vector3.Cross(pointFour - pointThree, pointTwo - pointThree);

            if (Vector3.Dot(vector_ofSideOne, vector_ofSideTwo) >= 0f) return true;

            return false;
        }

        ////////

        public void Update(ref Vector3 x_heroPOS, bool allowedToUse)
        {
            // The hero position is refreshed only when allowed; otherwise chasing, facing and
            // distance all use the last accepted position.
            if (allowedToUse)
            {
                holding_heroPOS = x_heroPOS;
            }

            Vector3.Distance(ref POS, ref holding_heroPOS, out distToHero);

            // The order matters. Thinking writes TryAction and PositionThinkingAction; movement
            // reads them and sets ROT and POS_possible; jumping adds height; countdowns may
            // request block to idle; and the hit triangles are built last with this update's ROT
            // and POS.
            update_thinking();
            update_movement(ref holding_heroPOS);
            update_jumping();
            update_countDowns();
            update_attacking_hitTris();

            // ROT produced in this class comes from Atan2 (-π to π) plus at most π, so one
            // full-turn correction brings it back inside the range.
            if (ROT > (float)Math.PI * 2f) ROT -= (float)Math.PI * 2f;
            else if (ROT < -(float)Math.PI * 2f) ROT += (float)Math.PI * 2f;
        }

        private void update_thinking()
        {
            // Types 1, 2 and 3 use timid thinking and type 4 uses dumb thinking. Types 5 and 6
            // close in to 200 units and types 7 and 8 to 400; after that they wait and run both
            // the far-range and close-range choices. Any other type, such as 0, does no thinking.
            if (enemyType == 2 || enemyType == 1 || enemyType == 3)
            {
                update_thinking_timid();
            }
            else if (enemyType == 4)
            {
                update_thinking_dumb();
            }
            else if (enemyType == 6 || enemyType == 5)
            {
                // The counter advances by one per update; the decision routines reset it.
                thinkingCounter += 1;

                // Beyond 200 units only the throw check runs. Inside that distance, the
                // close-range move choice runs as well.
                if (distToHero > 200)
                {
                    PositionThinkingAction = CommonVars.Thought_moveCloser;
                    update_AI_farRange();
                }
                else
                {
                    PositionThinkingAction = CommonVars.Thought_wait;

                    update_AI_farRange();
                    update_AI_closeRange();

                    // If neither routine left a request, waiting means standing idle.
                    if (TryAction == -1)
                    {
                        TryAction = CommonVars.Action_idle;
                    }
                }
            }
            else if (enemyType == 7 || enemyType == 8)
            {
                thinkingCounter += 1;

                // Types 7 and 8 start their close-range behavior from 400 units.
                if (distToHero > 400)
                {
                    PositionThinkingAction = CommonVars.Thought_moveCloser;
                    update_AI_farRange();
                }
                else
                {
                    PositionThinkingAction = CommonVars.Thought_wait;

                    update_AI_farRange();
                    update_AI_closeRange();

                    if (TryAction == -1)
                    {
                        TryAction = CommonVars.Action_idle;
                    }
                }
            }
        }

        private void update_thinking_timid()
        {
            // While retreating, the counter advances by three per update. Timid enemies therefore
            // reach their next throw or move decision three times as fast as when approaching or
            // waiting.
            if (PositionThinkingAction != CommonVars.Thought_moveAway)
            {
                thinkingCounter += 1;
            }
            else
            {
                thinkingCounter += 3;
            }

            // With stars, the preferred band is 1200 to 2000 units; without stars it is 700 to
            // 1200. Example: at 1500 units, an enemy with stars waits, while one without moves
            // closer.
            if (ninjaStarsCount != 0)
            {
                if (distToHero > 2000)
                {
                    PositionThinkingAction = CommonVars.Thought_moveCloser;
                    // Timid far-range throws need less than 2000 units, so in this branch the
                    // check can only reset the counter and re-roll the interval.
                    update_AI_farRange_timid();
                }
                else if (distToHero < 1200)
                {
                    // Too close: back away, while still able to throw and to pick close-range
                    // moves.
                    PositionThinkingAction = CommonVars.Thought_moveAway;
                    update_AI_farRange_timid();
                    update_AI_closeRange();
                }
                else
                {
                    PositionThinkingAction = CommonVars.Thought_wait;

                    update_AI_farRange_timid();
                    update_AI_closeRange();

                    if (TryAction == -1)
                    {
                        TryAction = CommonVars.Action_idle;
                    }
                }
            }
            else
            {
                // Without stars, both far-range calls below return at once, so only close-range
                // choices and the idle fallback act.
                if (distToHero > 1200)
                {
                    PositionThinkingAction = CommonVars.Thought_moveCloser;
                    update_AI_farRange_timid();
                }
                else if (distToHero < 700)
                {
                    PositionThinkingAction = CommonVars.Thought_moveAway;
                    update_AI_farRange_timid();
                    update_AI_closeRange();
                }
                else
                {
                    PositionThinkingAction = CommonVars.Thought_wait;

                    update_AI_farRange_timid();
                    update_AI_closeRange();

                    if (TryAction == -1)
                    {
                        TryAction = CommonVars.Action_idle;
                    }
                }
            }
        }

        private void update_thinking_dumb()
        {
            thinkingCounter += 1;

            // Far away, the enemy closes in and zeroes the block countdown, so no block-to-idle
            // request fires while approaching.
            if (distToHero > 1200)
            {
                PositionThinkingAction = CommonVars.Thought_moveCloser;
                block_keepHoldingCounter = 0;
                update_AI_farRange();
            }
            else if (dumb_runStay_willRun && distToHero < 700)
            {
                // Retreat happens only when the current willRun flag is set and the hero is inside
                // 700 units; otherwise the enemy holds its ground.
                PositionThinkingAction = CommonVars.Thought_moveAway;
                block_keepHoldingCounter = 0;
                update_AI_farRange_timid();
                update_AI_closeRange();
            }
            else
            {
                PositionThinkingAction = CommonVars.Thought_wait;

                update_AI_farRange();
                update_AI_closeRange();

                if (TryAction == -1)
                {
                    // With no request pending, the enemy blocks until the counter would reach 10
                    // short of the close-range limit. Example: limit 75 and counter 30 give a
                    // 35-update block. A negative result ends the block on the next countdown,
                    // while exactly zero starts no countdown and so makes no block-to-idle
                    // request.
                    block_keepHoldingCounter = (thinkingCountMAX_closeRange - thinkingCounter) - 10;
                    TryAction = CommonVars.Action_block;
                }
            }
        }

        private void update_countDowns()
        {
            // The throw-repeat window runs down to zero and stays there.
            if (repetativeThrowingCounter != 0)
            {
                repetativeThrowingCounter -= 1;

                if (repetativeThrowingCounter <= 0)
                {
                    repetativeThrowingCounter = 0;
                }
            }

            // When the block countdown expires, it requests leaving the block. A negative starting
            // value also expires at once, because it is decremented and then clamped. Example: a
            // countdown of 20 makes the request 20 updates later.
            if (block_keepHoldingCounter != 0)
            {
                block_keepHoldingCounter -= 1;

                if (block_keepHoldingCounter <= 0)
                {
                    block_keepHoldingCounter = 0;
                    TryAction = CommonVars.Action_blockToIdle;
                }
            }

            // Counts how long the current block has been held, for ExtAction_blockBroken. This
            // method never resets it.
            if (Action == CommonVars.Action_block)
            {
                blockHoldCounter += 1;
            }
        }

        private void update_AI_farRange_timid()
        {
            // Runs only while stars are held and the counter has reached the far-range limit.
            // Resetting the shared counter also delays the next close-range decision.
            if (ninjaStarsCount != 0 && thinkingCounter >= thinkingCountMAX_farRange)
            {
                thinkingCounter = 0;

                // A throw request less than 20 updates ago counts as a quick repeat; a quiet gap
                // restarts the streak.
                if (repetativeThrowingCounter != 0)
                {
                    repetativeThrows += 1;
                }
                else
                {
                    repetativeThrows = 0;
                }

                // Types other than 3 get a one-in-three chance of a short 20-update wait while the
                // streak is under 3, and otherwise wait 100 to 159 updates. Type 3 waits 10
                // updates until three quick repeats, then 30 to 49, which lets the window expire
                // and the streak restart. When every check can throw, that gives throws at about
                // 0, 10, 20 and 30, then a pause.
                if (enemyType != 3)
                {
                    if (x_rand.Next(3) == 0 && repetativeThrows < 3)
                    {
                        thinkingCountMAX_farRange = 20;
                    }
                    else
                    {
                        thinkingCountMAX_farRange = 100 + x_rand.Next(60);
                    }
                }
                else
                {
                    if (repetativeThrows < 3)
                    {
                        thinkingCountMAX_farRange = 10;
                    }
                    else
                    {
                        thinkingCountMAX_farRange = 30 + x_rand.Next(20);
                    }
                }

                // The interval is re-rolled even when the action or distance stops the throw, so a
                // blocked check waits a full interval before trying again.
                if (Action == CommonVars.Action_idle
                    || Action == CommonVars.Action_run
                    || Action == CommonVars.Action_jump_fromRun_inAirUp
                    || Action == CommonVars.Action_jump_fromRun_inAirDown)
                {
                    if (distToHero < 2000f)
                    {
                        wantsToThrowNinjaStar = true;
                        repetativeThrowingCounter = 20;
                    }
                }
            }
        }

        private void update_AI_farRange()
        {
            // Same streak bookkeeping as the timid version, with type-specific intervals. There is
            // a one-in-three chance of 20 updates while the streak is under 3; otherwise 50 to 89
            // for type 6, 100 to 199 for type 5 and 50 to 199 for the others.
            if (ninjaStarsCount != 0 && thinkingCounter >= thinkingCountMAX_farRange)
            {
                thinkingCounter = 0;

                if (repetativeThrowingCounter != 0)
                {
                    repetativeThrows += 1;
                }
                else
                {
                    repetativeThrows = 0;
                }

                if (x_rand.Next(3) == 0 && repetativeThrows < 3)
                {
                    thinkingCountMAX_farRange = 20;
                }
                else if (enemyType == 6)
                {
                    thinkingCountMAX_farRange = 50 + x_rand.Next(40);
                }
                else if (enemyType == 5)
                {
                    thinkingCountMAX_farRange = 100 + x_rand.Next(100);
                }
                else
                {
                    thinkingCountMAX_farRange = 50 + x_rand.Next(150);
                }

                if (Action == CommonVars.Action_idle
                    || Action == CommonVars.Action_run
                    || Action == CommonVars.Action_jump_fromRun_inAirUp
                    || Action == CommonVars.Action_jump_fromRun_inAirDown)
                {
                    // Types 5, 6 and 7 throw only between 200 and 8000 units; the remaining types
                    // only need to be within 8000.
                    if (enemyType == 6 || enemyType == 5)
                    {
                        if (distToHero < 8000f && distToHero > 200f)
                        {
                            wantsToThrowNinjaStar = true;
                            repetativeThrowingCounter = 20;
                        }
                    }
                    else if (enemyType == 7)
                    {
                        if (distToHero < 8000f && distToHero > 200f)
                        {
                            wantsToThrowNinjaStar = true;
                            repetativeThrowingCounter = 20;
                        }
                    }
                    else
                    {
                        if (distToHero < 8000f)
                        {
                            wantsToThrowNinjaStar = true;
                            repetativeThrowingCounter = 20;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Picks a close-range move once the shared counter reaches the close-range limit, then
        /// re-rolls the limit and the retreat flag. Type 7 blocks one time in three. Otherwise a
        /// one-in-actionRatio_oneIn check decides whether to act, and Next(6) picks a branch whose
        /// nested one-in-n checks choose among combo, lunge, spin, charge, throw or jump. When the
        /// first check fails, nothing is requested.
        /// </summary>
        private void update_AI_closeRange()
        {
            // Airborne, landing and blocking actions skip the decision without resetting the
            // counter. If the counter reached the limit meanwhile, the decision happens on the
            // first update after they end.
            if (Action == CommonVars.Action_jump_fromRun_inAirDown || Action == CommonVars.Action_jump_fromRun_inAirUp || Action == CommonVars.Action_jump_fromRun_takeOff || Action == CommonVars.Action_jump_fromRun_landing || Action == CommonVars.Action_attack_airLanding || Action == CommonVars.Action_block) return;

            if (thinkingCounter >= thinkingCountMAX_closeRange)
            {
                thinkingCounter = 0;

                // The next limit is thinkingCounter_MIN plus 0 up to thinkingCounter_possiblyADDED
                // - 1: 120 to 199 for type 1, 70 to 89 for type 6, and 20 to 29 for types 7 and 8.
                thinkingCountMAX_closeRange = thinkingCounter_MIN + x_rand.Next(thinkingCounter_possiblyADDED);

                // Re-rolled on every decision, so dumb thinking's retreat choice can change each
                // time.
                if (x_rand.Next(2) == 0)
                {
                    dumb_runStay_willRun = true;
                }
                else
                {
                    dumb_runStay_willRun = false;
                }

                if (enemyType == 7 && x_rand.Next(3) == 0)
                {
                    // A fixed 20-update countdown, after which update_countDowns requests block to
                    // idle.
                    block_keepHoldingCounter = 20;
                    TryAction = CommonVars.Action_block;
                }
                else
                {
                    // With actionRatio_oneIn at 1, every such check passes, so for types 6, 7 and
                    // 8 each roll leads to a single outcome. Type 1, with odds of 6, acts on only
                    // one decision in six.
                    if (x_rand.Next(actionRatio_oneIn) == 0)
                    {
                        int intRoll_action = x_rand.Next(6);

                        // Roll 0: only type 7 can turn this into a lunge; every other type gets
                        // the combo on either path.
                        if (intRoll_action == 0)
                        {
                            if (x_rand.Next(actionRatio_oneIn) == 0)
                            {
                                if (enemyType == 7)
                                {
                                    TryAction = CommonVars.Action_attack_lunge; // Try attack; think about attacking through conditions logic
                                }
                                else
                                {
                                    TryAction = CommonVars.Action_attack_combo01;
                                }
                            }
                            else
                            {
                                TryAction = CommonVars.Action_attack_combo01;
                            }
                        }
                        else if (intRoll_action == 1)
                        {
                            // Roll 1: lunge, else spin, else combo. With odds of 1 the lunge
                            // always wins, so spin needs higher odds. With odds of 2, the split is
                            // lunge 1/2, spin 1/4 and combo 1/4.
                            if (x_rand.Next(actionRatio_oneIn) == 0)
                            {
                                TryAction = CommonVars.Action_attack_lunge;
                            }
                            else if (x_rand.Next(actionRatio_oneIn) == 0)
                            {
                                TryAction = CommonVars.Action_attack_spin;
                            }
                            else
                            {
                                TryAction = CommonVars.Action_attack_combo01;
                            }
                        }
                        else if (intRoll_action == 2)
                        {
                            TryAction = CommonVars.Action_attack_combo01;
                        }
                        else if (intRoll_action == 3)
                        {
                            // Roll 3: passing the first check gives a lunge for types 7 and 8, or
                            // a charged hold otherwise; failing it falls through to lunge, spin,
                            // then combo. Example: type 6, with odds of 1, always gets the charged
                            // hold here.
                            if (x_rand.Next(actionRatio_oneIn) == 0)
                            {
                                if (enemyType == 7 || enemyType == 8)
                                {
                                    TryAction = CommonVars.Action_attack_lunge;
                                }
                                else
                                {
                                    TryAction = CommonVars.Action_attack_chargeHold;
                                }
                            }
                            else if (x_rand.Next(actionRatio_oneIn) == 0)
                            {
                                TryAction = CommonVars.Action_attack_lunge;
                            }
                            else if (x_rand.Next(actionRatio_oneIn) == 0)
                            {
                                TryAction = CommonVars.Action_attack_spin;
                            }
                            else
                            {
                                TryAction = CommonVars.Action_attack_combo01;
                            }
                        }
                        else if (intRoll_action == 4)
                        {
                            // Roll 4: types 5, 6 and 7 throw if they hold a star, which sets no
                            // TryAction, or lunge when they have none. Other types get the combo.
                            if (enemyType == 6 || enemyType == 5 || enemyType == 7)
                            {
                                if (ninjaStarsCount != 0)
                                {
                                    wantsToThrowNinjaStar = true;
                                    repetativeThrowingCounter = 20;
                                }
                                else
                                {
                                    TryAction = CommonVars.Action_attack_lunge;
                                }
                            }
                            else
                            {
                                TryAction = CommonVars.Action_attack_combo01;
                            }
                        }
                        else if (enemyType == 6 || enemyType == 7 || enemyType == 8)
                        {
                            TryAction = CommonVars.Action_attack_combo01;
                        }
                        else
                        {
                            // Roll 5 for types other than 6, 7 and 8 is a jump, which also marks
                            // the landing to become the air-landing attack.
                            hasTriggeredAttackAirLanding = true;
                            TryAction = CommonVars.Action_jump_fromRun_takeOff; // Jump
                        }
                    }
                }
            }
        }

        ////////

        private void update_attacking_hitTris()
        {
            // Each attack code rebuilds its hit triangles only when the animation keyframe
            // changes. It clears them, stops if the attack was blocked, then sets attackStrength
            // and adds that keyframe's triangles, given in the enemy's local frame and placed by
            // help_createAttackTri. Keyframes without a case get strength 0 and no triangles.
            switch (Action)
            {
                case 104:
                    // Attack 104 deals 400 on its active keyframes.
                    attacking_current_aniFrame = ap.actualKeyframe;

                    if (attacking_last_aniFrame != attacking_current_aniFrame)
                    {
                        attacking_last_aniFrame = attacking_current_aniFrame;

                        // Clearing first means a blocked attack, or a keyframe with no case,
                        // leaves no triangles at all.
                        help_clearAttack();

                        if (attackWasBlocked)
                        {
                            break;
                        }

                        switch (attacking_current_aniFrame)
                        {
                            case 0:
                                attackStrength = 0f; // no damage

                                break;
                            // Keyframes 1 to 3 each cover a pair of triangles in front of the
                            // enemy, with the far corner moving from one keyframe to the next.
                            case 1:
                                attackStrength = 400f;

                                // Large zigzag attack that covers all of wall -- left
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-16.0956116f, 73.17721f, -122.8316f), // center top bottom inside swirl
                                                                                 new Vector3(0.2437013f, 73.17721f, 0f), // center point inside swirl
                                                                                 new Vector3(55.5114f, 73.17721f, 0f)))); // far side outside swirl
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(55.5114f, 73.17721f, 0f),  // far side outside swirl
                                                                                 new Vector3(40.10473f, 73.17721f, -131.4414f), // far outside swirl
                                                                                 new Vector3(-16.0956116f, 73.17721f, -122.8316f)))); // center top bottom inside swirl

                                break;
                            case 2:
                                attackStrength = 400f;

                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-11.17096f, 73.17721f, -108.1196f), // center top bottom inside swirl
                                                                                 new Vector3(0.2437013f, 73.17721f, 0f), // center point inside swirl
                                                                                 new Vector3(55.5114f, 73.17721f, 0f)))); // far side outside swirl
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(55.5114f, 73.17721f, 0f),  // far side outside swirl
                                                                                 new Vector3(33.94526f, 73.17721f, -163.0601f), // far outside swirl
                                                                                 new Vector3(-11.17096f, 73.17721f, -108.1196f)))); // center top bottom inside swirl

                                break;
                            case 3:
                                attackStrength = 400f;

                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-11.17096f, 73.17721f, -108.1196f), // center top bottom inside swirl
                                                                                 new Vector3(0.2437013f, 73.17721f, 0f), // center point inside swirl
                                                                                 new Vector3(55.5114f, 73.17721f, 0f)))); // far side outside swirl
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(55.5114f, 73.17721f, 0f),  // far side outside swirl
                                                                                 new Vector3(24.13717f, 73.17721f, -181.1517f), // far outside swirl
                                                                                 new Vector3(-11.17096f, 73.17721f, -108.1196f)))); // center top bottom inside swirl

                                break;
                            // Keyframes 4 and 5 use two triangles fanning forward from the enemy's
                            // origin, reaching about 230 and then about 288 units straight ahead.
                            case 4:
                                attackStrength = 400f;

                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(52.66593f, 73.17721f, -223.7709f), // center top bottom inside swirl
                                                                                 new Vector3(-6.854846E-06f, 73.17721f, -229.8479f), // center point inside swirl
                                                                                 new Vector3(1.939015E-05f, 73.17721f, 1.86656E-05f)))); // far side outside swirl
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-6.854846E-06f, 73.17721f, -229.8479f),  // far side outside swirl
                                                                                 new Vector3(-52.66593f, 73.17721f, -223.7709f), // far outside swirl
                                                                                 new Vector3(1.939015E-05f, 73.17721f, 1.86656E-05f)))); // center top bottom inside swirl

                                break;
                            case 5:
                                attackStrength = 400f;

                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(66.01003f, 73.17721f, -280.4687f), // center top bottom inside swirl
                                                                                 new Vector3(-1.305518E-05f, 73.17721f, -288.0849f), // center point inside swirl
                                                                                 new Vector3(2.430315E-05f, 73.17721f, 2.35785E-05f)))); // far side outside swirl
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-1.305518E-05f, 73.17721f, -288.0849f),  // far side outside swirl
                                                                                 new Vector3(-66.0101f, 73.17721f, -280.4687f), // far outside swirl
                                                                                 new Vector3(2.430315E-05f, 73.17721f, 2.35785E-05f)))); // center top bottom inside swirl

                                break;
                            // Keyframes 16 to 18 are fans of radius about 288 from the origin that
                            // swing toward local +X. Keyframe 18 reaches past the side into
                            // positive local Z, behind the enemy.
                            case 16:
                                attackStrength = 400f;

                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(258.7787f, 73.17721f, -126.63f),
                                                                                 new Vector3(224.7513f, 73.17721f, -180.1217f),
                                                                                 new Vector3(2.430315E-05f, 73.17721f, 2.35785E-05f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(224.7513f, 73.17721f, -180.1217f),
                                                                                 new Vector3(180.1223f, 73.17721f, -224.7512f),
                                                                                 new Vector3(2.430315E-05f, 73.17721f, 2.35785E-05f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(180.1223f, 73.17721f, -224.7512f),
                                                                                 new Vector3(126.63f, 73.17721f, -258.7787f),
                                                                                 new Vector3(2.430315E-05f, 73.17721f, 2.35785E-05f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(126.63f, 73.17721f, -258.7787f), //
                                                                                 new Vector3(66.01003f, 73.17721f, -280.4687f),
                                                                                 new Vector3(2.430315E-05f, 73.17721f, 2.35785E-05f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(66.01003f, 73.17721f, -280.4687f), //
                                                                                 new Vector3(-1.305518E-05f, 73.17721f, -288.0849f),
                                                                                 new Vector3(2.430315E-05f, 73.17721f, 2.35785E-05f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-1.305518E-05f, 73.17721f, -288.0849f), //
                                                                                 new Vector3(-66.0101f, 73.17721f, -280.4687f),
                                                                                 new Vector3(2.430315E-05f, 73.17721f, 2.35785E-05f))));

                                break;
                            case 17:
                                attackStrength = 400f;

                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(288.0849f, 73.17721f, -1.187274E-06f),
                                                                                 new Vector3(280.4687f, 73.17721f, -66.0101f),
                                                                                 new Vector3(2.430315E-05f, 73.17721f, 2.35785E-05f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(280.4687f, 73.17721f, -66.0101f),
                                                                                 new Vector3(258.7787f, 73.17721f, -126.63f),
                                                                                 new Vector3(2.430315E-05f, 73.17721f, 2.35785E-05f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(258.7787f, 73.17721f, -126.63f),
                                                                                 new Vector3(224.7513f, 73.17721f, -180.1217f),
                                                                                 new Vector3(2.430315E-05f, 73.17721f, 2.35785E-05f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(224.7513f, 73.17721f, -180.1217f),
                                                                                 new Vector3(180.1223f, 73.17721f, -224.7512f),
                                                                                 new Vector3(2.430315E-05f, 73.17721f, 2.35785E-05f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(180.1223f, 73.17721f, -224.7512f),
                                                                                 new Vector3(126.63f, 73.17721f, -258.7787f),
                                                                                 new Vector3(2.430315E-05f, 73.17721f, 2.35785E-05f))));

                                break;
                            case 18:
                                attackStrength = 400f;

                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(224.7513f, 73.17721f, 180.1223f),
                                                                                 new Vector3(258.7787f, 73.17721f, 126.63f),
                                                                                 new Vector3(2.430315E-05f, 73.17721f, 2.35785E-05f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(258.7787f, 73.17721f, 126.63f),
                                                                                 new Vector3(280.4687f, 73.17721f, 66.01003f),
                                                                                 new Vector3(2.430315E-05f, 73.17721f, 2.35785E-05f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(280.4687f, 73.17721f, 66.01003f),
                                                                                 new Vector3(288.0849f, 73.17721f, -1.187274E-06f),
                                                                                 new Vector3(2.430315E-05f, 73.17721f, 2.35785E-05f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(288.0849f, 73.17721f, -1.187274E-06f),
                                                                                 new Vector3(280.4687f, 73.17721f, -66.0101f),
                                                                                 new Vector3(2.430315E-05f, 73.17721f, 2.35785E-05f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(280.4687f, 73.17721f, -66.0101f),
                                                                                 new Vector3(258.7787f, 73.17721f, -126.63f),
                                                                                 new Vector3(2.430315E-05f, 73.17721f, 2.35785E-05f))));

                                break;
                            default:
                                attackStrength = 0f; // no damage
                                break;
                        }
                    }
                    break;

                case 101:
                    // Attack 101 deals 100. Every triangle shares the hub at about (-1.6, 89.8,
                    // 3.9), so each keyframe is a fan from near the enemy's center out to an arc
                    // whose rim changes height along the swing.
                    attacking_current_aniFrame = ap.actualKeyframe;

                    if (attacking_last_aniFrame != attacking_current_aniFrame)
                    {
                        attacking_last_aniFrame = attacking_current_aniFrame;

                        help_clearAttack();

                        if (attackWasBlocked)
                        {
                            break;
                        }

                        switch (attacking_current_aniFrame)
                        {
                            case 0:
                                attackStrength = 0f; // no damage

                                break;
                            // Keyframe 1 covers the arc ahead of the enemy and toward local +X.
                            case 1:
                                attackStrength = 100f;
                                
                                // a = Attack(30, 1)
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(216.044708f, 142.43576f, -48.1599846f), //
                                                                                 new Vector3(201.438f, 130.458008f, -95.928688f), //
                                                                                 new Vector3(-1.59294903f, 89.7549515f, 3.85632f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(201.438f, 130.458008f, -95.928688f), //
                                                                                 new Vector3(177.114197f, 116.671341f, -138.080765f), //
                                                                                 new Vector3(-1.59294903f, 89.7549515f, 3.85632f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(177.114197f, 116.671341f, -138.080765f), //
                                                                                 new Vector3(144.349396f, 101.659049f, -173.249146f), //
                                                                                 new Vector3(-1.59294903f, 89.7549515f, 3.85632f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(144.349396f, 101.659049f, -173.249146f), //
                                                                                 new Vector3(104.417801f, 86.00512f, -200.062759f), //
                                                                                 new Vector3(-1.59294903f, 89.7549515f, 3.85632f))));

                                break;
                            case 2:
                                attackStrength = 100f;

                                // swing right, part1
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(177.114197f, 116.671341f, -138.080765f), //
                                                                                 new Vector3(144.349396f, 101.659049f, -173.249146f), //
                                                                                 new Vector3(-1.59294903f, 89.7549515f, 3.85632f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(144.349396f, 101.659049f, -173.249146f), //
                                                                                 new Vector3(104.417801f, 86.00512f, -200.062759f), //
                                                                                 new Vector3(-1.59294903f, 89.7549515f, 3.85632f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(104.417801f, 86.00512f, -200.062759f), //
                                                                                 new Vector3(58.5950775f, 70.29493f, -217.1551f), //
                                                                                 new Vector3(-1.59294903f, 89.7549515f, 3.85632f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(58.5950775f, 70.29493f, -217.1551f), //
                                                                                 new Vector3(8.156212f, 55.1120033f, -223.156235f), //
                                                                                 new Vector3(-1.59294903f, 89.7549515f, 3.85632f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(8.156212f, 55.1120033f, -223.156235f), //
                                                                                 new Vector3(-42.7982445f, 41.76093f, -217.154831f), //
                                                                                 new Vector3(-1.59294903f, 89.7549515f, 3.85632f))));

                                break;
                            // Keyframe 3 spans the whole front arc, from local +X across to local
                            // -X.
                            case 3:
                                attackStrength = 100f;

                                // swing right, part2
                                
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-168.108841f, 19.5186043f, -138.080658f), //
                                                                                 new Vector3(-196.053215f, 18.59661f, -95.9286346f), //
                                                                                 new Vector3(-1.59294903f, 89.7549515f, 3.85632f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-132.323715f, 23.7976074f, -173.24855f), //
                                                                                 new Vector3(-168.108841f, 19.5186043f, -138.080658f), //
                                                                                 new Vector3(-1.59294903f, 89.7549515f, 3.85632f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(177.114197f, 116.671341f, -138.080765f), //
                                                                                 new Vector3(144.349396f, 101.659049f, -173.249146f), //
                                                                                 new Vector3(-1.59294903f, 89.7549515f, 3.85632f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(144.349396f, 101.659049f, -173.249146f), //
                                                                                 new Vector3(104.417795f, 86.0051f, -200.062744f), //
                                                                                 new Vector3(-1.59294903f, 89.7549515f, 3.85632f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(104.417795f, 86.0051f, -200.062744f), //
                                                                                 new Vector3(58.595066f, 70.29493f, -217.154816f), //
                                                                                 new Vector3(-1.59294903f, 89.7549515f, 3.85632f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(58.595066f, 70.29493f, -217.154816f), //
                                                                                 new Vector3(8.156212f, 55.11201f, -223.156219f), //
                                                                                 new Vector3(-1.59294903f, 89.7549515f, 3.85632f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(8.156212f, 55.11201f, -223.156219f), //
                                                                                 new Vector3(-42.7982217f, 41.76093f, -217.1548f), //
                                                                                 new Vector3(-1.59294903f, 89.7549515f, 3.85632f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-42.7982217f, 41.76093f, -217.1548f), //
                                                                                 new Vector3(-90.089f, 31.26719f, -200.062805f), //
                                                                                 new Vector3(-1.59294903f, 89.7549515f, 3.85632f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-90.089f, 31.26719f, -200.062805f), //
                                                                                 new Vector3(-132.324158f, 23.7976036f, -173.248505f), //
                                                                                 new Vector3(-1.59294903f, 89.7549515f, 3.85632f))));

                                break;
                            // Keyframes 4 and 5 move to the local -X side, and keyframe 5
                            // continues behind the enemy to about +230 in Z.
                            case 4:
                                attackStrength = 100f;

                                // finish attack upwards
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-214.762909f, 21.19833f, -48.16001f), //
                                                                                 new Vector3(-222.846298f, 27.4900570f, 3.85633707f), //
                                                                                 new Vector3(-1.59294903f, 89.7549515f, 3.85632f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-222.846298f, 27.49006f, 3.85633707f), //
                                                                                 new Vector3(-219.230972f, 37.0739746f, 55.8726883f), //
                                                                                 new Vector3(-1.59294903f, 89.7549515f, 3.85632f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-196.053238f, 18.5966339f, -95.9286346f), //
                                                                                 new Vector3(-214.762909f, 21.1983261f, -48.1600151f), //
                                                                                 new Vector3(-1.59294903f, 89.7549515f, 3.85632f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-219.230972f, 37.0739746f, 55.8726883f), //
                                                                                 new Vector3(-204.624329f, 49.0517158f, 103.641014f), //
                                                                                 new Vector3(-1.59294903f, 89.7549515f, 3.85632f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-168.108841f, 19.5186043f, -138.080658f), //
                                                                                 new Vector3(-196.053238f, 18.5966339f, -95.9286346f), //
                                                                                 new Vector3(-1.59294903f, 89.7549515f, 3.85632f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-132.323715f, 23.7976074f, -173.24855f), //
                                                                                 new Vector3(-168.108841f, 19.5186043f, -138.080658f), //
                                                                                 new Vector3(-1.59294903f, 89.7549515f, 3.85632f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(8.156212f, 55.11201f, -223.156219f), //
                                                                                 new Vector3(-42.7982217f, 41.76093f, -217.1548f), //
                                                                                 new Vector3(-1.59294903f, 89.7549515f, 3.85632f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-42.7982217f, 41.76093f, -217.1548f), //
                                                                                 new Vector3(-90.089f, 31.26719f, -200.062805f), //
                                                                                 new Vector3(-1.59294903f, 89.7549515f, 3.85632f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-90.089f, 31.26719f, -200.062805f), //
                                                                                 new Vector3(-132.324158f, 23.7976036f, -173.248505f), //
                                                                                 new Vector3(-1.59294903f, 89.7549515f, 3.85632f))));

                                break;
                            case 5:
                                attackStrength = 100f;

                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-214.762909f, 21.19833f, -48.16001f), //
                                                                                 new Vector3(-222.846298f, 27.4900570f, 3.85633707f), //
                                                                                 new Vector3(-1.59294903f, 89.7549515f, 3.85632f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-222.846298f, 27.49006f, 3.85633707f), //
                                                                                 new Vector3(-219.230972f, 37.0739746f, 55.8726883f), //
                                                                                 new Vector3(-1.59294903f, 89.7549515f, 3.85632f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-196.053238f, 18.5966339f, -95.9286346f), //
                                                                                 new Vector3(-214.762909f, 21.1983261f, -48.1600151f), //
                                                                                 new Vector3(-1.59294903f, 89.7549515f, 3.85632f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-219.230972f, 37.0739746f, 55.8726883f), //
                                                                                 new Vector3(-204.624329f, 49.0517158f, 103.641014f), //
                                                                                 new Vector3(-1.59294903f, 89.7549515f, 3.85632f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-204.624329f, 49.0517158f, 103.641014f), //
                                                                                 new Vector3(-180.300003f, 62.83890f, 145.793808f), //
                                                                                 new Vector3(-1.59294903f, 89.7549515f, 3.85632f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-168.108841f, 19.5186043f, -138.080658f), //
                                                                                 new Vector3(-196.053238f, 18.5966339f, -95.9286346f), //
                                                                                 new Vector3(-1.59294903f, 89.7549515f, 3.85632f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-180.300003f, 62.8389f, 145.793808f), //
                                                                                 new Vector3(-147.535202f, 77.8513336f, 180.96065f), //
                                                                                 new Vector3(-1.59294903f, 89.7549515f, 3.85632f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-147.535202f, 77.8513336f, 180.96065f), //
                                                                                 new Vector3(-107.603996f, 93.50485f, 207.774857f), //
                                                                                 new Vector3(-1.59294903f, 89.7549515f, 3.85632f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-107.603996f, 93.50485f, 207.774857f), //
                                                                                 new Vector3(-61.78102f, 109.2151f,  224.8678f), //
                                                                                 new Vector3(-1.59294903f, 89.7549515f, 3.85632f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-61.78102f, 109.2151f, 224.8678f), //
                                                                                 new Vector3(-11.3420706f, 124.398033f, 230.869431f), //
                                                                                 new Vector3(-1.59294903f, 89.7549515f, 3.85632f))));

                                break;
                            default:
                                attackStrength = 0f; // no damage
                                break;
                        }
                    }
                    break;

                case 102:
                    // Attack 102 deals 100 from a hub at the same height as 101's. The rim is high
                    // (Y about 200 to 267) in keyframes 1 to 3 and drops below the hub, down to
                    // about -82, by keyframe 5.
                    attacking_current_aniFrame = ap.actualKeyframe;

                    if (attacking_last_aniFrame != attacking_current_aniFrame)
                    {
                        attacking_last_aniFrame = attacking_current_aniFrame;

                        help_clearAttack();

                        if (attackWasBlocked)
                        {
                            break;
                        }

                        switch (attacking_current_aniFrame)
                        {
                            case 0:
                                attackStrength = 0f; // no damage

                                break;
                            case 1:
                                attackStrength = 100f;

                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-142.184067f, 251.089279f, -80.125145f), //
                                                                                 new Vector3(-148.296265f, 263.6232f, -28.9768f), //
                                                                                 new Vector3(-1.59294903f, 89.7549f, 3.85634184f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-148.296265f, 263.6232f, -28.9768f), //
                                                                                 new Vector3(-146.651169f, 266.9651f, 23.9075146f), //
                                                                                 new Vector3(-1.59294903f, 89.7549f, 3.85634184f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-146.651169f, 266.9651f, 23.9075146f), //
                                                                                 new Vector3(-137.6568f, 261.1639f, 74.14822f), //
                                                                                 new Vector3(-1.59294903f, 89.7549f, 3.85634184f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-137.6568f, 261.1639f, 74.14822f), //
                                                                                 new Vector3(-122.1387f, 247.0595f, 120.1787f), //
                                                                                 new Vector3(-1.59294903f, 89.7549f, 3.85634184f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-122.1387f, 247.0595f, 120.1787f), //
                                                                                 new Vector3(-100.923f, 225.4906f, 160.4331f), //
                                                                                 new Vector3(-1.59294903f, 89.7549f, 3.85634184f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-100.923f, 225.4906f, 160.4331f), //
                                                                                 new Vector3(-74.83464f, 197.2991f, 193.3433f), //
                                                                                 new Vector3(-1.59294903f, 89.7549f, 3.85634184f))));

                                break;
                            case 2:
                                attackStrength = 100f;

                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-142.184067f, 251.089279f, -80.12515f), //
                                                                                 new Vector3(-148.296265f, 263.6232f, -28.9768f), //
                                                                                 new Vector3(-1.59294879f, 89.7549f, 3.85634184f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-148.296265f, 263.6232f, -28.9768f), //
                                                                                 new Vector3(-146.651169f, 266.96512f, 23.9075146f), //
                                                                                 new Vector3(-1.59294879f, 89.7549f, 3.85634184f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-129.087234f, 230.7078f, -125.421951f), //
                                                                                 new Vector3(-142.184067f, 251.089264f, -80.12515f), //
                                                                                 new Vector3(-1.59294879f, 89.7549f, 3.85634184f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-146.651169f, 266.96512f, 23.9075146f), //
                                                                                 new Vector3(-137.65678f, 261.164032f, 74.14822f),//
                                                                                 new Vector3(-1.59294879f, 89.7549f, 3.85634184f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-137.65678f, 261.164032f, 74.14822f), //
                                                                                 new Vector3(-122.138748f, 247.059494f, 120.178665f), //
                                                                                 new Vector3(-1.59294879f, 89.7549f, 3.85634184f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-109.948326f, 203.738953f, -163.695847f), //
                                                                                 new Vector3(-129.087234f, 230.7078f, -125.421951f), //
                                                                                 new Vector3(-1.59294879f, 89.7549f, 3.85634184f))));

                                break;
                            case 3:
                                attackStrength = 100f;

                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-142.184067f, 251.089279f, -80.12515f), //
                                                                                 new Vector3(-148.296265f, 263.6232f, -28.9768f), //
                                                                                 new Vector3(-1.59294879f, 89.7549f, 3.85634184f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-129.087234f, 230.7078f, -125.421951f), //
                                                                                 new Vector3(-142.184067f, 251.089279f, -80.125145f), //
                                                                                 new Vector3(-1.59294879f, 89.7549f, 3.85634184f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-109.948326f, 203.738953f, -163.695847f), //
                                                                                 new Vector3(-129.087234f, 230.7078f, -125.421951f), //
                                                                                 new Vector3(-1.59294879f, 89.7549f, 3.85634184f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-85.71164f, 171.438049f, -193.776749f), //
                                                                                 new Vector3(-109.948326f, 203.738953f, -163.695847f), //
                                                                                 new Vector3(-1.59294879f, 89.7549f, 3.85634184f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-25.7162342f, 95.8669739f, -224.6777f), //
                                                                                 new Vector3(-57.31984f, 135.061081f, -214.4951f), //
                                                                                 new Vector3(-1.59294879f, 89.7549f, 3.85634184f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-57.31984f, 135.061081f, -214.4951f), //
                                                                                 new Vector3(-85.71164f, 171.438049f, -193.776749f), //
                                                                                 new Vector3(-1.59294879f, 89.7549f, 3.85634184f))));

                                break;
                            case 4:
                                attackStrength = 100f;

                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-109.948326f, 203.738953f, -163.695847f), //
                                                                                 new Vector3(-129.087234f, 230.7078f, -125.421951f), //
                                                                                 new Vector3(-1.59294879f, 89.7549f, 3.85634184f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-85.71164f, 171.438049f, -193.776749f), //
                                                                                 new Vector3(-109.948326f, 203.738953f, -163.695847f), //
                                                                                 new Vector3(-1.59294879f, 89.7549f, 3.85634184f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(71.64875f, -17.7887974f, -185.631058f), //
                                                                                 new Vector3(41.51314f, 16.18873f, -209.632355f), //
                                                                                 new Vector3(-1.59294879f, 89.7549f, 3.85634184f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(41.51314f, 16.18873f, -209.632355f),  //
                                                                                 new Vector3(8.156212f, 55.11201f, -223.156219f), //
                                                                                 new Vector3(-1.59294879f, 89.7549f, 3.85634184f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(8.156212f, 55.11201f, -223.156219f),  //
                                                                                 new Vector3(-25.7162342f, 95.8669739f, -224.6777f), //
                                                                                 new Vector3(-1.59294879f, 89.7549f, 3.85634184f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-25.7162342f, 95.8669739f, -224.6777f),  //
                                                                                 new Vector3(-57.31984f, 135.061081f, -214.4951f), //
                                                                                 new Vector3(-1.59294879f, 89.7549f, 3.85634184f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-57.31984f, 135.061081f, -214.4951f),  //
                                                                                 new Vector3(-85.71164f, 171.438049f, -193.776749f), //
                                                                                 new Vector3(-1.59294879f, 89.7549f, 3.85634184f))));

                                break;
                            case 5:
                                attackStrength = 100f;

                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(134.470734f, -81.65359f, -66.43557f), //
                                                                                 new Vector3(118.953926f, -67.5493164f,  -112.466057f), //
                                                                                 new Vector3(-1.59294879f, 89.7549f, 3.85634184f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(118.953926f, -67.5493164f, -112.466057f), //
                                                                                 new Vector3(97.7373962f, -45.98126f, -152.720047f), //
                                                                                 new Vector3(-1.59294879f, 89.7549f, 3.85634184f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(97.7373962f, -45.98126f, -152.720047f), //
                                                                                 new Vector3(71.64875f, -17.7887974f, -185.631058f), //
                                                                                 new Vector3(-1.59294879f, 89.7549f, 3.85634184f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(71.64875f, -17.7887974f, -185.631058f), //
                                                                                 new Vector3(41.51314f, 16.18873f, -209.632355f), //
                                                                                 new Vector3(-1.59294879f, 89.7549f, 3.85634184f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(41.51314f, 16.18873f, -209.632355f),  //
                                                                                 new Vector3(8.156212f, 55.11201f, -223.156219f), //
                                                                                 new Vector3(-1.59294879f, 89.7549f, 3.85634184f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(8.156212f, 55.11201f, -223.156219f),  //
                                                                                 new Vector3(-25.7162342f, 95.8669739f, -224.6777f), //
                                                                                 new Vector3(-1.59294879f, 89.7549f, 3.85634184f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-25.7162342f, 95.8669739f, -224.6777f),  //
                                                                                 new Vector3(-57.31984f, 135.061081f, -214.4951f), //
                                                                                 new Vector3(-1.59294879f, 89.7549f, 3.85634184f))));

                                break;
                            default:
                                attackStrength = 0f; // no damage
                                break;
                        }
                    }
                    break;

                case 103:
                    // Attack 103 deals 100, with the rim at heights near the hub's. The fan sweeps
                    // around the enemy: keyframe 1 covers the back (positive local Z), keyframes 2
                    // and 3 the local -X side, and keyframes 4 and 5 the front toward local +X.
                    attacking_current_aniFrame = ap.actualKeyframe;

                    if (attacking_last_aniFrame != attacking_current_aniFrame)
                    {
                        attacking_last_aniFrame = attacking_current_aniFrame;

                        help_clearAttack();

                        if (attackWasBlocked)
                        {
                            break;
                        }

                        switch (attacking_current_aniFrame)
                        {
                            case 0:
                                attackStrength = 0f; // no damage

                                break;
                            case 1:
                                attackStrength = 100f;

                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-211.148926f, 110.739822f, 95.79486f), //
                                                                                 new Vector3(-185.932114f, 111.202f, 139.379242f), //
                                                                                 new Vector3(-1.59294046f, 89.7549515f, 3.85634685f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-185.932114f, 111.202f, 139.379242f), //
                                                                                 new Vector3(-151.736435f, 110.634109f, 176.646408f), //
                                                                                 new Vector3(-1.59294046f, 89.7549515f, 3.85634685f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-151.736435f, 110.634109f, 176.646408f), //
                                                                                 new Vector3(-109.5443f, 109.020187f, 205.901779f), //
                                                                                 new Vector3(-1.59294046f, 89.7549515f, 3.85634685f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-109.5443f, 109.020187f, 205.901779f), //
                                                                                 new Vector3(-60.3373756f, 106.340927f, 225.451019f), //
                                                                                 new Vector3(-1.59294046f, 89.7549515f, 3.85634685f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-60.3373756f, 106.340927f, 225.451019f), //
                                                                                 new Vector3(-8.024532f, 102.785339f, 233.2823f), //
                                                                                 new Vector3(-1.59294046f, 89.7549515f, 3.85634685f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-8.024532f, 102.785339f, 233.2823f), //
                                                                                 new Vector3(43.01332f, 98.67267f, 229.170135f), //
                                                                                 new Vector3(-1.59294046f, 89.7549515f, 3.85634685f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(43.01332f, 98.67267f, 229.170135f), //
                                                                                 new Vector3(91.08628f, 94.18711f, 214.088745f), //
                                                                                 new Vector3(-1.59294046f, 89.7549515f, 3.85634685f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(91.08628f, 94.18711f, 214.088745f), //
                                                                                 new Vector3(134.50473f, 89.5099258f, 189.016724f), //
                                                                                 new Vector3(-1.59294046f, 89.7549515f, 3.85634685f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(134.50473f, 89.5099258f, 189.016724f), //
                                                                                 new Vector3(171.578827f, 84.8230362f, 154.927261f), //
                                                                                 new Vector3(-1.59294046f, 89.7549515f, 3.85634685f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(171.578827f, 84.8230362f, 154.927261f), //
                                                                                 new Vector3(200.619858f, 80.3084717f, 112.797028f), //
                                                                                 new Vector3(-1.59294046f, 89.7549515f, 3.85634685f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(200.619858f, 80.3084717f, 112.797028f), //
                                                                                 new Vector3(219.9361f, 76.14848f, 63.6021f), //
                                                                                 new Vector3(-1.59294046f, 89.7549515f, 3.85634685f))));

                                break;
                            case 2:
                                attackStrength = 100f;

                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-203.806107f, 99.2014f, -105.084564f), //
                                                                                 new Vector3(-223.1219f, 103.360733f, -55.88943f), //
                                                                                 new Vector3(-1.59294362f, 89.7549515f, 3.85635018f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-223.1219f, 103.360733f, -55.88943f), //
                                                                                 new Vector3(-230.726f, 106.802138f, -3.53520894f), //
                                                                                 new Vector3(-1.59294362f, 89.7549515f, 3.85635018f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-174.764908f, 94.6869354f, -147.215149f), //
                                                                                 new Vector3(-203.806107f, 99.2014f, -105.084564f), //
                                                                                 new Vector3(-1.59294362f, 89.7549515f, 3.85635018f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-230.726f, 106.802138f, -3.53520894f), //
                                                                                 new Vector3(-226.408249f, 109.26825f, 47.5915756f), //
                                                                                 new Vector3(-1.59294362f, 89.7549515f, 3.85635018f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-226.408249f, 109.26825f, 47.5915756f), //
                                                                                 new Vector3(-211.148926f, 110.739822f, 95.79486f), //
                                                                                 new Vector3(-1.59294362f, 89.7549515f, 3.85635018f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-211.148926f, 110.739822f, 95.79486f), //
                                                                                 new Vector3(-185.932114f, 111.202f, 139.379242f), //
                                                                                 new Vector3(-1.59294362f, 89.7549515f, 3.85635018f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-185.932114f, 111.202f, 139.379242f), //
                                                                                 new Vector3(-151.736435f, 110.634109f, 176.646408f), //
                                                                                 new Vector3(-1.59294362f, 89.7549515f, 3.85635018f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-151.736435f, 110.634109f, 176.646408f), //
                                                                                 new Vector3(-109.5443f, 109.020187f, 205.901779f), //
                                                                                 new Vector3(-1.59294362f, 89.7549515f, 3.85635018f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-109.5443f, 109.020187f, 205.901779f), //
                                                                                 new Vector3(-60.3373756f, 106.340927f, 225.451019f), //
                                                                                 new Vector3(-1.59294362f, 89.7549515f, 3.85635018f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-60.3373756f, 106.340927f, 225.451019f), //
                                                                                 new Vector3(-8.024532f, 102.785339f, 233.2823f), //
                                                                                 new Vector3(-1.59294362f, 89.7549515f, 3.85635018f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-8.024532f, 102.785339f, 233.2823f), //
                                                                                 new Vector3(43.01332f, 98.67267f, 229.170135f), //
                                                                                 new Vector3(-1.59294362f, 89.7549515f, 3.85635018f))));

                                break;
                            case 3:
                                attackStrength = 100f;

                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-203.806107f, 99.2014f, -105.084564f), //
                                                                                 new Vector3(-223.1219f, 103.360733f, -55.88943f), //
                                                                                 new Vector3(-1.59294325f, 89.7549515f, 3.85635018f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-223.1219f, 103.360733f, -55.88943f), //
                                                                                 new Vector3(-230.726f, 106.802138f, -3.53520894f), //
                                                                                 new Vector3(-1.59294325f, 89.7549515f, 3.85635018f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-174.764908f, 94.6869354f, -147.215149f), //
                                                                                 new Vector3(-203.806107f, 99.2014f, -105.084564f), //
                                                                                 new Vector3(-1.59294325f, 89.7549515f, 3.85635018f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-230.726f, 106.802138f, -3.53520894f), //
                                                                                 new Vector3(-226.408249f, 109.26825f, 47.5915756f), //
                                                                                 new Vector3(-1.59294325f, 89.7549515f, 3.85635018f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-137.691132f, 90f, -181.304321f), //
                                                                                 new Vector3(-174.764908f, 94.6869354f, -147.215149f), //
                                                                                 new Vector3(-1.59294325f, 89.7549515f, 3.85635018f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-94.2722f, 85.32277f, -206.376648f), //
                                                                                 new Vector3(-137.691132f, 90f, -181.304321f), //
                                                                                 new Vector3(-1.59294325f, 89.7549515f, 3.85635018f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(4.838629f, 76.7252884f, -225.568665f), //
                                                                                 new Vector3(-46.1992035f, 80.8372f, -221.456558f), //
                                                                                 new Vector3(-1.59294325f, 89.7549515f, 3.85635035f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-46.1992035f, 80.8372f, -221.456558f), //
                                                                                 new Vector3(-94.2722f, 85.32277f, -206.376648f), //
                                                                                 new Vector3(-1.59294325f, 89.7549515f, 3.85635035f))));

                                break;
                            case 4:
                                attackStrength = 100f;

                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-94.2722f, 85.32277f, -206.376648f), //
                                                                                 new Vector3(-137.691132f, 90f, -181.304321f), //
                                                                                 new Vector3(-1.59294324f, 89.7549515f, 3.85635018f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(207.9637f, 68.7697144f, -88.0821533f), //
                                                                                 new Vector3(182.746124f, 68.30805f, -131.666153f), //
                                                                                 new Vector3(-1.59294324f, 89.7549515f, 3.85635018f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(182.746124f, 68.30805f, -131.666153f), //
                                                                                 new Vector3(148.549881f, 68.87548f, -168.934357f), //
                                                                                 new Vector3(-1.59294324f, 89.7549515f, 3.85635018f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(148.549881f, 68.87548f, -168.934357f), //
                                                                                 new Vector3(106.357872f, 70.48992f, -198.1898f), //
                                                                                 new Vector3(-1.59294324f, 89.7549515f, 3.85635018f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(106.357872f, 70.48992f, -198.1898f), //
                                                                                 new Vector3(57.15155f, 73.1690674f, -217.737885f), //
                                                                                 new Vector3(-1.59294324f, 89.7549515f, 3.85635018f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(57.15155f, 73.1690674f, -217.737885f), //
                                                                                 new Vector3(4.838629f, 76.7252884f, -225.568665f), //
                                                                                 new Vector3(-1.59294324f, 89.7549515f, 3.85635018f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(4.838629f, 76.7252884f, -225.568665f), //
                                                                                 new Vector3(-46.1992035f, 80.8372f, -221.456558f), //
                                                                                 new Vector3(-1.59294324f, 89.7549515f, 3.85635018f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-46.1992035f, 80.8372f, -221.456558f), //
                                                                                 new Vector3(-94.2722f, 85.32277f, -206.376648f), //
                                                                                 new Vector3(-1.59294324f, 89.7549515f, 3.85635018f))));

                                break;
                            case 5:
                                attackStrength = 100f;

                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(219.9361f, 76.14848f, 63.6021f), //
                                                                                 new Vector3(227.539734f, 72.70784f, 11.2479048f), //
                                                                                 new Vector3(-1.59294331f, 89.7549515f, 3.85635018f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(227.539734f, 72.70784f, 11.2479048f), //
                                                                                 new Vector3(223.222153f, 70.2422f, -39.8790169f), //
                                                                                 new Vector3(-1.59294331f, 89.7549515f, 3.85635018f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(223.222153f, 70.2422f, -39.8790169f), //
                                                                                 new Vector3(207.9637f, 68.7697144f, -88.0821533f), //
                                                                                 new Vector3(-1.59294331f, 89.7549515f, 3.85635018f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(207.9637f, 68.7697144f, -88.0821533f), //
                                                                                 new Vector3(182.746124f, 68.30805f, -131.666153f), //
                                                                                 new Vector3(-1.59294331f, 89.7549515f, 3.85635018f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(182.746124f, 68.30805f, -131.666153f), //
                                                                                 new Vector3(148.549881f, 68.87548f, -168.934357f), //
                                                                                 new Vector3(-1.59294331f, 89.7549515f, 3.85635018f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(148.549881f, 68.87548f, -168.934357f), //
                                                                                 new Vector3(106.357872f, 70.48992f, -198.1898f), //
                                                                                 new Vector3(-1.59294331f, 89.7549515f, 3.85635018f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(106.357872f, 70.48992f, -198.1898f), //
                                                                                 new Vector3(57.15155f, 73.1690674f, -217.737885f), //
                                                                                 new Vector3(-1.59294331f, 89.7549515f, 3.85635018f))));

                                break;
                            default:
                                attackStrength = 0f; // no damage
                                break;
                        }
                    }
                    break;

                case 105: // jump swing downward
                    // Attack 105 deals 600 only on keyframes 4 and 5. Its area is a flat rectangle
                    // about 100 wide (X from -55.7 to 44.2), running from about 23 to 273 units in
                    // front at height 78.8.
                    attacking_current_aniFrame = ap.actualKeyframe;

                    if (attacking_last_aniFrame != attacking_current_aniFrame)
                    {
                        attacking_last_aniFrame = attacking_current_aniFrame;

                        help_clearAttack();

                        if (attackWasBlocked)
                        {
                            break;
                        }

                        switch (attacking_current_aniFrame)
                        {
                            case 0:
                                attackStrength = 0f; // no damage

                                break;
                            case 4:
                                attackStrength = 600f;

                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-55.73786f, 78.79115f, -273.469727f), //
                                                                                 new Vector3(-55.73786f, 78.79115f, -22.8133259f), //
                                                                                 new Vector3(44.2384224f, 78.79115f, -273.469727f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(44.2384224f, 78.79115f, -22.8133259f), //
                                                                                 new Vector3(44.2384224f, 78.79115f, -273.469727f), //
                                                                                 new Vector3(-55.73786f, 78.79115f, -22.8133259f))));

                                break;
                            case 5:
                                attackStrength = 600f;

                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-55.73786f, 78.79115f, -273.469727f), //
                                                                                 new Vector3(-55.73786f, 78.79115f, -22.8133259f), //
                                                                                 new Vector3(44.2384224f, 78.79115f, -273.469727f))));
                                L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(44.2384224f, 78.79115f, -22.8133259f), //
                                                                                 new Vector3(44.2384224f, 78.79115f, -273.469727f), //
                                                                                 new Vector3(-55.73786f, 78.79115f, -22.8133259f))));

                                break;
                            default:
                                attackStrength = 0f; // no damage
                                break;
                        }
                    }
                    break;

                case 106:
                    // Attack 106 deals 600 on every keyframe from 3 to 42 inclusive. Its 28 wedges
                    // around a hub at the origin form a full disc of radius about 297 at height
                    // 79.5. Because the disc goes all the way round, ROT barely changes what it
                    // covers, but each keyframe change still re-places it at POS.
                    attacking_current_aniFrame = ap.actualKeyframe;

                    if (attacking_last_aniFrame != attacking_current_aniFrame)
                    {
                        attacking_last_aniFrame = attacking_current_aniFrame;

                        help_clearAttack();

                        if (attackWasBlocked)
                        {
                            break;
                        }

                        if (attacking_current_aniFrame >= 3 && attacking_current_aniFrame <= 42)
                        {
                            attackStrength = 600f;

                            // far_bottom, midpoint_Inner, radius
                            L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-67.99183f, 79.49603f, 288.889038f), //
                                                                                        new Vector3(0.000038912f, 79.49603f, 296.734314f), //
                                                                                        new Vector3(0f, 79.49603f, 0.00000832242764f))));
                            L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(0.000038912f, 79.49603f, 296.734314f), //
                                                                                        new Vector3(67.99194f, 79.49603f, 288.889038f), //
                                                                                        new Vector3(0f, 79.49603f, 0.00000832242764f))));
                            L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(67.99194f, 79.49603f, 288.889038f), //
                                                                                        new Vector3(130.43219f, 79.49603f, 266.5476f), //
                                                                                        new Vector3(0f, 79.49603f, 0.00000832242764f))));
                            L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-130.4313f, 79.49603f, 266.5476f), //
                                                                                        new Vector3(-67.99183f, 79.49603f, 288.889038f), //
                                                                                        new Vector3(0f, 79.49603f, 0.00000832242764f))));
                            L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(130.43219f, 79.49603f, 266.5476f), //
                                                                                        new Vector3(185.53f, 79.49603f, 231.498f), //
                                                                                        new Vector3(0f, 79.49603f, 0.00000832242764f))));
                            L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-185.53f, 79.49603f, 231.498f), //
                                                                                        new Vector3(-130.4313f, 79.49603f, 266.5476f), //
                                                                                        new Vector3(0f, 79.49603f, 0.00000832242764f))));
                            L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-231.498f, 79.49603f, 185.53f), //
                                                                                        new Vector3(-185.53f, 79.49603f, 231.498f), //
                                                                                        new Vector3(0f, 79.49603f, 0.00000832242764f))));
                            L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(185.53f, 79.49603f, 231.498f), //
                                                                                        new Vector3(231.498f, 79.49603f, 185.53f), //
                                                                                        new Vector3(0f, 79.49603f, 0.00000832242764f))));
                            L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(231.498f, 79.49603f, 185.53f), //
                                                                                        new Vector3(266.548f, 79.49603f, 130.4313f), //
                                                                                        new Vector3(0f, 79.49603f, 0.00000832242764f))));
                            L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(266.548f, 79.49603f, 130.4313f), //
                                                                                        new Vector3(288.889f, 79.49603f, 67.99183f), //
                                                                                        new Vector3(0f, 79.49603f, 0.00000832242764f))));
                            L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(288.889f, 79.49603f, 67.99183f), //
                                                                                        new Vector3(296.7343f, 79.49603f, 0.00000347488f), //
                                                                                        new Vector3(0f, 79.49603f, 0.00000832242764f))));
                            L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(296.7343f, 79.49603f, 0.00000347488f), //
                                                                                        new Vector3(288.889f, 79.49603f, -67.99183f), //
                                                                                        new Vector3(0f, 79.49603f, 0.00000832242764f))));
                            L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(288.889f, 79.49603f, -67.99183f), //
                                                                                        new Vector3(266.548f, 79.49603f, -130.4313f), //
                                                                                        new Vector3(0f, 79.49603f, 0.00000832242764f))));
                            L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(266.548f, 79.49603f, -130.4313f), //
                                                                                        new Vector3(231.498f, 79.49603f, -185.53f), //
                                                                                        new Vector3(0f, 79.49603f, 0.00000832242764f))));
                            L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(231.498f, 79.49603f, -185.53f), //
                                                                                        new Vector3(185.53f, 79.49603f, -231.498f), //
                                                                                        new Vector3(0f, 79.49603f, 0.00000832242764f))));
                            L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(185.53f, 79.49603f, -231.498f), //
                                                                                        new Vector3(130.4313f, 79.49603f, -266.5476f), //
                                                                                        new Vector3(0f, 79.49603f, 0.00000832242764f))));
                            L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(130.4313f, 79.49603f, -266.5476f), //
                                                                                        new Vector3(67.99183f, 79.49603f, -288.889038f), //
                                                                                        new Vector3(0f, 79.49603f, 0.00000832242764f))));
                            L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(67.99183f, 79.49603f, -288.889038f), //
                                                                                        new Vector3(-0.00001297074f, 79.49603f, -296.734314f), //
                                                                                        new Vector3(0f, 79.49603f, 0.00000832242764f))));
                            L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-0.00001297074f, 79.49603f, -296.734314f), //
                                                                                        new Vector3(-67.99194f, 79.49603f, -288.889038f), //
                                                                                        new Vector3(0f, 79.49603f, 0.00000832242764f))));
                            L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-67.99194f, 79.49603f, -288.889038f), //
                                                                                        new Vector3(-130.4313f, 79.49603f, -266.5476f), //
                                                                                        new Vector3(0f, 79.49603f, 0.00000832242764f))));
                            L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-130.4313f, 79.49603f, -266.5476f), //
                                                                                        new Vector3(-185.53f, 79.49603f, -231.498f), //
                                                                                        new Vector3(0f, 79.49603f, 0.00000832242764f))));
                            L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-185.53f, 79.49603f, -231.498f), //
                                                                                        new Vector3(-231.498f, 79.49603f, -185.53f), //
                                                                                        new Vector3(0f, 79.49603f, 0.00000832242764f))));
                            L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-231.498f, 79.49603f, -185.53f), //
                                                                                        new Vector3(-266.548f, 79.49603f, -130.4313f), //
                                                                                        new Vector3(0f, 79.49603f, 0.00000832242764f))));
                            L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-266.548f, 79.49603f, -130.4313f), //
                                                                                        new Vector3(-288.889f, 79.49603f, -67.99183f), //
                                                                                        new Vector3(0f, 79.49603f, 0.00000832242764f))));
                            L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-288.889f, 79.49603f, -67.99183f), //
                                                                                        new Vector3(-296.7343f, 79.49603f, 0.00002941616f), //
                                                                                        new Vector3(0f, 79.49603f, 0.00000832242764f))));
                            L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-296.7343f, 79.49603f, 0.00002941616f), //
                                                                                        new Vector3(-288.889f, 79.49603f, 67.99194f), //
                                                                                        new Vector3(0f, 79.49603f, 0.00000832242764f))));
                            L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-288.889f, 79.49603f, 67.99194f), //
                                                                                        new Vector3(-266.548f, 79.49603f, 130.4321f), //
                                                                                        new Vector3(0f, 79.49603f, 0.00000832242764f))));
                            L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-266.548f, 79.49603f, 130.4321f), //
                                                                                        new Vector3(-231.498f, 79.49603f, 185.53f), //
                                                                                        new Vector3(0f, 79.49603f, 0.00000832242764f))));
                        }
                        else
                        {
                            attackStrength = 0f; // no damage
                        }
                    }
                    break;

                case 108: // test
                    // Attack 108 sets strength 100 and rebuilds on every keyframe change without
                    // checking attackWasBlocked. Its area is a strip 400 wide running about 1992
                    // units ahead, closed behind by a rounded end reaching about 351.
                    attacking_current_aniFrame = ap.actualKeyframe;

                    if (attacking_last_aniFrame != attacking_current_aniFrame)
                    {
                        attacking_last_aniFrame = attacking_current_aniFrame;

                        help_clearAttack();

                        attackStrength = 100f;

                        L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(200.022308f, 58.1387978f, 62.958576f), //
                                                                                        new Vector3(200.021194f, 58.1387978f, -1991.90857f), //
                                                                                        new Vector3(-200.022308f, 58.1387978f, 62.958576f))));

                        L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-200.022308f, 58.1387978f, -1991.90857f), //
                                                                                        new Vector3(-200.022308f, 58.1387978f, 62.958576f), //
                                                                                        new Vector3(200.021194f, 58.1387978f, -1991.90857f))));

                        L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-157.386292f, 58.1387978f, 210.464752f), //
                                                                                        new Vector3(157.386292f, 58.1387978f, 210.464752f), //
                                                                                        new Vector3(200.022308f, 58.1387978f, 62.958576f))));
                        L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(200.022308f, 58.1387978f, 62.958576f), //
                                                                                        new Vector3(-200.022308f, 58.1387978f, 62.958576f), //
                                                                                        new Vector3(-157.386292f, 58.1387978f, 210.464752f))));

                        L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(-66.29977f, 58.1387978f, 319.344696f), //
                                                                                        new Vector3(66.29987f, 58.1387978f, 319.344696f), //
                                                                                        new Vector3(157.386292f, 58.1387978f, 210.464752f))));
                        L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(157.386292f, 58.1387978f, 210.464752f), //
                                                                                        new Vector3(-157.386292f, 58.1387978f, 210.464752f), //
                                                                                        new Vector3(-66.29977f, 58.1387978f, 319.344696f))));

                        L_attackingTris.Add(help_createAttackTri(new Tri(new Vector3(66.29987f, 58.1387978f, 319.344696f), //
                                                                                        new Vector3(-66.29977f, 58.1387978f, 319.344696f), //
                                                                                        new Vector3(0.00003031336f, 58.1387978f, 350.926178f))));
                    }
                    break;

                default:
                    // Any non-attack action clears the blocked flag. Leftover triangles from an
                    // interrupted attack are removed and the keyframe marker is reset, so the next
                    // attack builds on its first update.
                    attackWasBlocked = false;

                    if (L_attackingTris.Count > 0)
                    {
                        help_clearAttack();
                        attackStrength = 0f;
                        attacking_last_aniFrame = -1;
                    }
                    break;
            }
        }

        ////////

        private void update_movement(ref Vector3 desiredPOS)
        {
            // With no request pending, an enemy that wants to move closer or away asks to run,
            // unless it is already running, blocking or holding a charge.
            if (TryAction == -1)
            {
                if (Action != CommonVars.Action_run && Action != CommonVars.Action_block && Action != CommonVars.Action_attack_chargeHold)
                {
                    if (PositionThinkingAction == CommonVars.Thought_moveCloser || PositionThinkingAction == CommonVars.Thought_moveAway)
                    {
                        TryAction = CommonVars.Action_run;
                    }
                }
            }

            // Velocities start at zero each update; only the branches below that compute a heading
            // fill them in.
            velocityFront_X = velocityFront_Z = velocitySide_X = velocitySide_Z = 0f;

            // A travel heading is computed only in idle, run and take-off. The other paths just
            // face desiredPOS and leave the velocities at zero.
            if (check_ifAble_toRotate())
            {
                if (PositionThinkingAction == CommonVars.Thought_moveCloser || PositionThinkingAction == CommonVars.Thought_moveAway)
                {
                    
                    if (!shouldQuickEvade)
                    {
                        // A normal chase aims at desiredPOS, which Update passes as
                        // holding_heroPOS.
                        velocityFront_X = POS.X;
                        velocityFront_Z = POS.Z;
                        velocityFront_X -= desiredPOS.X;
                        velocityFront_Z -= desiredPOS.Z;
                    }
                    else if (shouldQuickEvade)
                    {
                        // During a quick evade the heading aims at evadePOS instead, whose Y holds
                        // world Z. The evade ends once within 100 units, which takes effect from
                        // the next update.
                        velocityFront_X = POS.X;
                        velocityFront_Z = POS.Z;
                        velocityFront_X -= evadePOS.X;
                        velocityFront_Z -= evadePOS.Y;

                        if (Vector2.Distance(evadePOS, new Vector2(POS.X, POS.Z)) < 100f)
                        {
                            shouldQuickEvade = false;
                        }
                    }

                    ROT = (float)Math.Atan2(velocityFront_X, velocityFront_Z);

                    if (PositionThinkingAction == CommonVars.Thought_moveAway)
                    {
                        // Retreat turns the heading half a turn, so the enemy faces and runs
                        // directly away from the aimed point.
                        ROT += (float)Math.PI;
                    }

                    // Unit forward and side vectors. The side vector is the forward vector turned
                    // a quarter turn; it does not feed fullVelocity below.
                    velocityFront_X = -(float)Math.Sin(ROT);
                    velocityFront_Z = -(float)Math.Cos(ROT);
                    
                    velocitySide_X = -(float)Math.Sin(ROT + Math.PI / 2);
                    velocitySide_Z = -(float)Math.Cos(ROT + Math.PI / 2);
                }
                else
                {
                    // Waiting in a turnable action means facing the target and standing still.
                    velocityFront_X = POS.X;
                    velocityFront_Z = POS.Z;
                    velocityFront_X -= desiredPOS.X;
                    velocityFront_Z -= desiredPOS.Z;

                    ROT = (float)Math.Atan2(velocityFront_X, velocityFront_Z);

                    velocityFront_X = velocityFront_Z = velocitySide_X = velocitySide_Z = 0f;
                }
            }
            else
            {
                // Attacks, blocks, landings and other fixed actions still track the target with
                // ROT every update, so triangles built at a keyframe change use the latest facing.
                velocityFront_X = POS.X;
                velocityFront_Z = POS.Z;
                velocityFront_X -= desiredPOS.X;
                velocityFront_Z -= desiredPOS.Z;

                ROT = (float)Math.Atan2(velocityFront_X, velocityFront_Z);

                velocityFront_X = velocityFront_Z = velocitySide_X = velocitySide_Z = 0f;
            }

            // Speed scaling applies only in run, take-off and the airborne phases. In other
            // actions the velocities stay as set above: zero, unless the action is idle with a
            // move thought, in which case the unit heading passes through unscaled.
            if (Action == CommonVars.Action_run || Action == CommonVars.Action_jump_fromRun_takeOff || Action == CommonVars.Action_jump_fromRun_inAirUp || Action == CommonVars.Action_jump_fromRun_inAirDown)
            {
                // In the air, the heading is rebuilt toward desiredPOS at half speed, regardless
                // of retreat or evade, so jumps always drift toward the target. Example: speed 14
                // gives 7 units per update.
                if (Action == CommonVars.Action_jump_fromRun_inAirUp || Action == CommonVars.Action_jump_fromRun_inAirDown)
                {
                    velocityFront_X = POS.X;
                    velocityFront_Z = POS.Z;
                    velocityFront_X -= desiredPOS.X;
                    velocityFront_Z -= desiredPOS.Z;

                    ROT = (float)Math.Atan2(velocityFront_X, velocityFront_Z);

                    velocityFront_X = -(float)Math.Sin(ROT);
                    velocityFront_Z = -(float)Math.Cos(ROT);

                    velocitySide_X = -(float)Math.Sin(ROT + Math.PI / 2);
                    velocitySide_Z = -(float)Math.Cos(ROT + Math.PI / 2);

                    velocityFront_X *= speed / 2f;
                    velocityFront_Z *= speed / 2f;
                    velocitySide_X *= speed / 2f;
                    velocitySide_Z *= speed / 2f;
                }
                else if (PositionThinkingAction == CommonVars.Thought_moveCloser || PositionThinkingAction == CommonVars.Thought_moveAway)
                {
                    // On the ground, full speed applies only while moving closer or away. A run
                    // with a wait thought keeps zero velocity and coasts to a stop.
                    velocityFront_X *= speed;
                    velocityFront_Z *= speed;
                    velocitySide_X *= speed;
                    velocitySide_Z *= speed;
                }
            }

            // Only the forward components make up the target velocity.
            fullVelocity.X = velocityFront_X;
            fullVelocity.Z = velocityFront_Z;

            // Below 0.1 on both axes counts as no input. Each momentum axis then shrinks by 13
            // percent per update and snaps to zero once both are under 1. Example: 10 becomes 8.7,
            // then about 7.57, and reaches zero after 17 updates.
            if (Math.Abs(fullVelocity.X) < 0.1f && Math.Abs(fullVelocity.Z) < 0.1f)
            {
                if (movementMomentum.X > 0f)
                {
                    movementMomentum.X -= Math.Abs(movementMomentum.X) * 0.13f;
                }
                else if (movementMomentum.X < 0f)
                {
                    movementMomentum.X += Math.Abs(movementMomentum.X) * 0.13f;
                }

                if (movementMomentum.Z > 0f)
                {
                    movementMomentum.Z -= Math.Abs(movementMomentum.Z) * 0.13f;
                }
                else if (movementMomentum.Z < 0f)
                {
                    movementMomentum.Z += Math.Abs(movementMomentum.Z) * 0.13f;
                }

                if (Math.Abs(movementMomentum.X) < 1f && Math.Abs(movementMomentum.Z) < 1f)
                {
                    movementMomentum = Vector3.Zero;
                }
            }
            else
            {
                // With input, each axis closes 13 percent of the gap to the target velocity per
                // update. Example: a target of 15 from rest gives 1.95, then about 3.65, nearing
                // 15 over a few dozen updates.
                if (fullVelocity.X > movementMomentum.X) // positive
                {
                    movementMomentum.X += MathHelper.Distance(fullVelocity.X, movementMomentum.X) * 0.13f;
                }
                else if (fullVelocity.X < movementMomentum.X)
                {
                    movementMomentum.X -= MathHelper.Distance(fullVelocity.X, movementMomentum.X) * 0.13f;
                }

                if (fullVelocity.Z > movementMomentum.Z) // positive
                {
                    movementMomentum.Z += MathHelper.Distance(fullVelocity.Z, movementMomentum.Z) * 0.13f;
                }
                else if (fullVelocity.Z < movementMomentum.Z)
                {
                    movementMomentum.Z -= MathHelper.Distance(fullVelocity.Z, movementMomentum.Z) * 0.13f;
                }
            }

            // While either forced axis is at least 1, POS_possible moves by 13 percent of the push
            // and the push shrinks by the same amount. movementMomentum keeps easing but is not
            // applied. Example: 200 gives 26, then about 22.6, and drops under 1 after 39 updates.
            if (Math.Abs(forcedMomentum.X) >= 1f || Math.Abs(forcedMomentum.Z) >= 1f)
            {
                float release_rate = 0.13f;
                POS_possible.X += forcedMomentum.X * release_rate;
                POS_possible.Z += forcedMomentum.Z * release_rate;
                forcedMomentum.X -= forcedMomentum.X * release_rate;
                forcedMomentum.Z -= forcedMomentum.Z * release_rate;
            }
            else
            {
                POS_possible += movementMomentum;
            }
        }

        private void update_jumping()
        {
            // During the rising phase, each update adds 37 percent of the remaining gap between
            // POS.Y and jumpToPoint, so the climb slows near the top. Example: a gap of 100
            // shrinks to 63, 39.7, 25, 15.8, 9.9, 6.25 and 3.94; at 3.94, which is under 5.2, the
            // next update requests the falling phase.
            if (Action == CommonVars.Action_jump_fromRun_inAirUp)
            {
                float dist = 5.2f;
                float rateJump = 0.37f; // This is what needs to be adjusted for jumping

                // Uses the committed POS.Y, which Check_platformGround copies from POS_possible
                // while airborne, so the gap shrinks only as those heights are committed.
                float multipler_fromDist = MathHelper.Distance(jumpToPoint, POS.Y);

                // The rise also ends if POS.Y is already at or above the target.
                if (POS.Y < jumpToPoint && multipler_fromDist >= dist)
                {
                    POS_possible.Y += multipler_fromDist * rateJump;
                }
                else
                {
                    TryAction = CommonVars.Action_jump_fromRun_inAirDown;
                }
            }
        }

        private void update_shaderLighting()
        {
            // The blue light's horizontal part is (25000, 25000) rotated by ROT: X = 25000(cos -
            // sin) and Z = 25000(sin + cos). It sits 50000 below POS.Y. Example: ROT 0 gives
            // (25000, POS.Y - 50000, 25000).
            lightDir_blue.X = (float)((25000D * Math.Cos(ROT)) - (25000D * Math.Sin(ROT)));
            lightDir_blue.Z = (float)((25000D * Math.Sin(ROT)) + (25000D * Math.Cos(ROT)));
            lightDir_blue.Y = POS.Y - 50000;
            
            // The peach light is the blue one's horizontal mirror through the origin, placed 50000
            // above POS.Y. At ROT 0 it is (-25000, POS.Y + 50000, -25000).
            lightDir_peach.X = (float)((-25000D * Math.Cos(ROT)) - (-25000D * Math.Sin(ROT)));
            lightDir_peach.Z = (float)((-25000D * Math.Sin(ROT)) + (-25000D * Math.Cos(ROT)));
            lightDir_peach.Y = POS.Y + 50000;
        }
    }
}
