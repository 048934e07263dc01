/*
 * Runs the per-frame enemy side of gameplay: moving enemies, switching their animations, throwing
 * ninja stars, and resolving their sword hits against the hero. update_ingame_enemies first
 * applies each enemy's pending TryAction through update_ingame_enemies_tryAction, which uses
 * update_ingame_enemies_checkIfAnisDone to decide whether the current animation may be cut. It
 * then moves the enemy, spawns any requested star, refreshes the hero's lock-on target and applies
 * gravity, ground and wall checks. update_ingame_enemies_attacking handles block, clash, death or
 * scroll use, and lets enemy swings deflect stars. char_destroyedType updates the kill count,
 * lock-on index and stored positions when a character is destroyed, then starts its death
 * animation.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using SkinnedModelXbox;

namespace Hypotenuse
{
    public partial class Game1 : Game
    {
        /// <summary>
        /// Walks every enemy once per call, in list order. Each enemy is fully processed, from
        /// action request through wall collision, before the next one starts. The hero's position
        /// is passed by ref to each enemy's Update.
        /// </summary>
        private void update_ingame_enemies()
        {
            if (Enemies.Count > 0)
            {
                for (int i = 0; i < Enemies.Count; i++)
                {
                    // TryAction holds a requested action, or -1 for none. A request that cannot be
                    // applied yet stays set, so this call retries it every frame until a
                    // transition or a matching current action resets it to -1.
                    if (Enemies[i].TryAction != -1)
                    {
                        update_ingame_enemies_tryAction(ref i);
                    }

                    //if hero is currently using scroll kill, then don't update hero, and give update command to don't follow hero for enemies
                    if (!hero.isUsingScroll)
                    {
                        Enemies[i].Update(ref hero.POS, true);
                    }
                    else if (hero.isUsingScroll)
                    {
                        Enemies[i].Update(ref hero.POS, false);
                    }

                    //if wants to throw ninja star
                    if (Enemies[i].wantsToThrowNinjaStar == true)
                    {
                        // The flag is cleared and the star count lowered before the star is
                        // spawned, so one request produces exactly one throw.
                        Enemies[i].wantsToThrowNinjaStar = false;
                        Enemies[i].ninjaStarsCount--;

                        audio_play_ninjaStarThrow();

                        // dst_x and dst_z form the horizontal offset from the hero to the enemy.
                        // For example, an enemy at (0, 0, 100) and a hero at the origin give dst_x
                        // = 0, dst_z = 100, and Atan2(0, 100) = 0.
                        float dst_x = Enemies[i].POS.X;
                        float dst_z = Enemies[i].POS.Z;
                        dst_x = dst_x - hero.POS.X;
                        dst_z = dst_z - hero.POS.Z;
                        //Get the angle between enemy and hero
                        float rotToHero = (float)Math.Atan2(dst_x, dst_z);
                        // The new star starts at the enemy's feet raised by ninjaStar_height and
                        // carries the yaw computed above. It is appended last, which is why the
                        // following lines reach it through NinjaStars.Count - 1.
                        NinjaStars.Add(new NinjaStar(new Vector3(Enemies[i].POS.X, Enemies[i].POS.Y + CommonVars.ninjaStar_height, Enemies[i].POS.Z), ref rotToHero));

                        // A vertical speed is only given when the hero or the thrower is in the
                        // rising or falling part of a running jump. Otherwise the star keeps
                        // whatever speedY its constructor set.
                        if (hero.Action == CommonVars.Action_jump_fromRun_inAirUp || hero.Action == CommonVars.Action_jump_fromRun_inAirDown ||
                        Enemies[i].Action == CommonVars.Action_jump_fromRun_inAirUp || Enemies[i].Action == CommonVars.Action_jump_fromRun_inAirDown)
                        {
                            // dst_z is reused here to hold the vertical gap between enemy and
                            // hero, which is always zero or positive.
                            dst_z = MathHelper.Distance(Enemies[i].POS.Y, hero.POS.Y);
                            // The vertical gap is divided by the remaining distance. For example,
                            // a gap of 100 with distToHero 500 gives 100 / (500 - 100) = 0.25.
                            float ratio = dst_z / (Enemies[i].distToHero - dst_z);
                            // When the thrower is higher than the hero the ratio is negated. The
                            // 0.25 from the example becomes -0.25, flipping the sign of speedY.
                            if (Enemies[i].POS.Y > hero.POS.Y)
                            {
                                ratio *= -1;
                            }
                            // Vertical speed scales with the star's horizontal speed. A ratio of
                            // 0.25 and a speed of 40 give a speedY of 10.
                            NinjaStars[NinjaStars.Count - 1].speedY = ratio * NinjaStars[NinjaStars.Count - 1].speed;

                            //hero jumps in air after enemy throws ninja star that doesn't hit hero and goes upward
                            if (ratio > 0)
                            {
                                // This only runs when the ratio is positive, meaning the enemy is
                                // not above the hero. The star's speed is reversed, it is marked
                                // as blocked, and it is given a bounce height 600 above the
                                // thrower's launch height.
                                NinjaStars[NinjaStars.Count - 1].speed = NinjaStars[NinjaStars.Count - 1].speed * -1;
                                NinjaStars[NinjaStars.Count - 1].hasBeenBlocked = true;
                                NinjaStars[NinjaStars.Count - 1].bounceUpToY = Enemies[i].POS.Y + CommonVars.ninjaStar_height + 600;
                            }
                        }
                    }

                    // The hero's lock target is copied from the enemy's position after that
                    // enemy's Update this frame, but before its gravity and ground pass below.
                    if (enemyLockedOnIdx != -1)
                    {
                        if (enemyLockedOnIdx == i)
                        {
                            hero.lockedOntoPOS = Enemies[i].POS;
                        }
                    }

                    // Gravity is applied first, then the possible position is checked against
                    // platform ground, and the result in world.platformReturn is applied to this
                    // enemy. The wall pass runs last, so it works on the position after ground
                    // handling.
                    Enemies[i].Implement_gravity();
                    world.CollisionDetect_PositionToPlatformGround(ref Enemies[i].POS_possible, 67.3483f, 87.9046f);
                    Enemies[i].Check_platformGround(ref world.platformReturn);
                    // i is passed by ref, but the wall helper only reads it as an index.
                    update_ingame_enemies_collisionWalls(ref i);
                }
            }
        }

        /// <summary>
        /// Applies platform-wall movement to a single enemy, selected by index.
        /// </summary>
        private void update_ingame_enemies_collisionWalls(ref int eIdx)
        {
            Enemies[eIdx].Ext_PlatformWallMovement(true);
        }

        /// <summary>
        /// An enemy is treated as mid-attack when its L_attackingTris list is non-empty. Each
        /// branch that resolves the hit clears the list, so a swing is resolved at most once
        /// against the hero.
        /// </summary>
        private void update_ingame_enemies_attacking()
        {
            if (Enemies.Count > 0)
            {
                for (int i = 0; i < Enemies.Count; i++)
                {
                    if (Enemies[i].L_attackingTris.Count > 0)
                    {
                        // The wind sound plays on the first frame the attack triangles appear, and
                        // not again while didPlayAudioCue stays true.
                        if (!Enemies[i].didPlayAudioCue)
                        {
                            Enemies[i].didPlayAudioCue = true;
                            audio_play_windAttack();
                        }

                        // A dead hero or one using a scroll takes no hits. Setting isUsingScroll
                        // below therefore also blocks further hits from every enemy until it is
                        // cleared.
                        if (!hero.isDead && !hero.isUsingScroll && hero.Check_CollisionDetect_AttackList(ref Enemies[i].L_attackingTris))
                        {
                            //attacks from behind and the charge release attack can't be blocked
                            if (Enemies[i].Action != CommonVars.Action_attack_chargeRelease && hero.Check_BlockingStatus() && !calc_isAttackFromBehind(ref Enemies[i].POS, ref hero.POS, ref hero.ROT))
                            {
                                // The block succeeds only if the hit is not a charge release, the
                                // hero is blocking, and the enemy is not behind the hero. The hero
                                // is pushed away from the enemy by the full attackStrength, and
                                // the enemy's attack is ended.
                                hero.ExtAction_blockHit();
                                hero.help_getForceFromPOS(ref Enemies[i].POS, Enemies[i].attackStrength);
                                Enemies[i].attackWasBlocked = true;
                                Enemies[i].L_attackingTris.Clear();

                                //a fresh block breaks the enemy's attack, a block held too long gets broken by a sword clash
                                if (hero.blockHoldCounter < 20)
                                {
                                    // A block held for under 20 counts breaks the enemy's block
                                    // state and pushes the enemy back from the hero by its own
                                    // full attackStrength. blockHoldCounter resets to 0, so the
                                    // next block starts fresh.
                                    screenFlash_blocked = true;
                                    shakeScreen(15);
                                    hero.ExtAction_blockHit();
                                    hero.blockHoldCounter = 0;
                                    Enemies[i].ExtAction_blockBroken();
                                    Enemies[i].help_getForceFromPOS(ref hero.POS, Enemies[i].attackStrength);
                                    Enemies[i].attackWasBlocked = true;
                                    Enemies[i].L_attackingTris.Clear();
                                }
                                else
                                {
                                    // A block held for 20 or more breaks the hero's block instead.
                                    // Each side is pushed away from the other by half the enemy's
                                    // attackStrength; a strength of 40 gives a push of 20 each.
                                    screenFlash_swordsClashed = true;
                                    audio_play_swordClash();
                                    shakeScreen(30);
                                    hero.ExtAction_blockBroken();
                                    hero.help_getForceFromPOS(ref Enemies[i].POS, Enemies[i].attackStrength / 2);
                                    hero.blockHoldCounter = 0;
                                    Enemies[i].help_getForceFromPOS(ref hero.POS, Enemies[i].attackStrength / 2);
                                    Enemies[i].attackWasBlocked = true;
                                    Enemies[i].L_attackingTris.Clear();
                                }
                            }
                            //death
                            else if (Enemies[i].Action == CommonVars.Action_attack_chargeRelease)
                            {
                                // A charge release that lands, without a valid block, is fatal
                                // unless a scroll is left. The hero's death then uses death type
                                // 8.
                                shakeScreen(15);
                                // With no scrolls left the hero dies. With at least one scroll, a
                                // scroll is spent instead and the hero enters scroll use with
                                // scrollUseCount 600.
                                if (scrollsCount == 0)
                                {
                                    screenFlash_died = true;
                                    hero.isDead = true;
                                    hero.help_stopAttack();
                                    hero.help_clearAttack();
                                    calc_deathType(true, 8, i, 0);
                                }
                                else
                                {
                                    // Using a scroll sets isUsingScroll, which makes this method
                                    // ignore further hits and makes update_ingame_enemies call
                                    // each enemy's Update with false.
                                    screenFlash_scrollUsed = true;
                                    scrollsCount--;

                                    audio_play_splat(-1);

                                    hero.isUsingScroll = true;
                                    hero.scrollUseCount = 600;
                                    didUseScrollLastSegment = true;
                                }
                            }
                            //if both attack each other
                            else if (Enemies[i].Action != CommonVars.Action_attack_chargeRelease && hero.L_attackingTris.Count > 0)
                            {
                                // Both are swinging, so the enemy's triangles are tested against
                                // the hero's attack list. A mutual hit is a clash, while a
                                // one-sided hit falls through to death or scroll use.
                                if (Enemies[i].Check_CollisionDetect_AttackList(ref hero.L_attackingTris))
                                {
                                    screenFlash_swordsClashed = true;
                                    audio_play_swordClash();
                                    shakeScreen(15);
                                    // In a clash each side is pushed by half the enemy's
                                    // attackStrength, and both attack lists are cleared. Neither
                                    // swing can then land later in the same attack.
                                    hero.help_getForceFromPOS(ref Enemies[i].POS, Enemies[i].attackStrength / 2);
                                    hero.attackWasBlocked = true;
                                    hero.L_attackingTris.Clear();
                                    Enemies[i].help_getForceFromPOS(ref hero.POS, Enemies[i].attackStrength / 2);
                                    Enemies[i].attackWasBlocked = true;
                                    Enemies[i].L_attackingTris.Clear();
                                }
                                else
                                {
                                    // The enemy hit first: the hero dies or spends a scroll,
                                    // following the same rule as the charge-release branch.
                                    shakeScreen(15);
                                    if (scrollsCount == 0)
                                    {
                                        screenFlash_died = true;
                                        hero.isDead = true;
                                        hero.help_stopAttack();
                                        hero.help_clearAttack();
                                        // The death type comes from the enemy's attack: combo01
                                        // gives 3, combo02 gives 4, combo03 gives 5, lunge gives
                                        // 6, spin gives 7 and air landing gives 9. Any other
                                        // action falls back to 3.
                                        switch (Enemies[i].Action)
                                        {
                                            case CommonVars.Action_attack_combo01:
                                                calc_deathType(true, 3, i, 0);
                                                break;
                                            case CommonVars.Action_attack_combo02:
                                                calc_deathType(true, 4, i, 0);
                                                break;
                                            case CommonVars.Action_attack_combo03:
                                                calc_deathType(true, 5, i, 0);
                                                break;
                                            case CommonVars.Action_attack_lunge:
                                                calc_deathType(true, 6, i, 0);
                                                break;
                                            case CommonVars.Action_attack_spin:
                                                calc_deathType(true, 7, i, 0);
                                                break;
                                            case CommonVars.Action_attack_airLanding:
                                                calc_deathType(true, 9, i, 0);
                                                break;
                                            default:
                                                calc_deathType(true, 3, i, 0);
                                                break;
                                        }
                                    }
                                    else
                                    {
                                        screenFlash_scrollUsed = true;
                                        scrollsCount--;

                                        audio_play_splat(-1);

                                        hero.isUsingScroll = true;
                                        hero.scrollUseCount = 600;
                                        didUseScrollLastSegment = true;
                                    }
                                }
                            }
                            else
                            {
                                // The hero was hit while neither blocking successfully nor
                                // attacking. The outcome and the death type mapping match the
                                // branch above.
                                shakeScreen(15);
                                if (scrollsCount == 0)
                                {
                                    screenFlash_died = true;
                                    hero.isDead = true;
                                    hero.help_stopAttack();
                                    hero.help_clearAttack();
                                    switch (Enemies[i].Action)
                                    {
                                        case CommonVars.Action_attack_combo01:
                                            calc_deathType(true, 3, i, 0);
                                            break;
                                        case CommonVars.Action_attack_combo02:
                                            calc_deathType(true, 4, i, 0);
                                            break;
                                        case CommonVars.Action_attack_combo03:
                                            calc_deathType(true, 5, i, 0);
                                            break;
                                        case CommonVars.Action_attack_lunge:
                                            calc_deathType(true, 6, i, 0);
                                            break;
                                        case CommonVars.Action_attack_spin:
                                            calc_deathType(true, 7, i, 0);
                                            break;
                                        case CommonVars.Action_attack_airLanding:
                                            calc_deathType(true, 9, i, 0);
                                            break;
                                        default:
                                            calc_deathType(true, 3, i, 0);
                                            break;
                                    }
                                }
                                else
                                {
                                    screenFlash_scrollUsed = true;
                                    scrollsCount--;

                                    audio_play_splat(-1);

                                    hero.isUsingScroll = true;
                                    hero.scrollUseCount = 600;
                                    didUseScrollLastSegment = true;
                                }
                            }
                        }

                        //check if this enemy's attack deflects any ninja star that has not settled
                        if (NinjaStars.Count > 0)
                        {
                            // Every star that has not settled is tested against this enemy's
                            // active attack triangles, whether or not the swing touched the hero.
                            for (int ii = (NinjaStars.Count - 1); ii >= 0; ii--)
                            {
                                if (!NinjaStars[ii].hasSettled)
                                {
                                    if (check_CollisionDetect_AttackList(ref Enemies[i].L_attackingTris, ref NinjaStars[ii].POS))
                                    {
                                        audio_play_ninjaStarBlock();
                                        NinjaStars[ii].hasBeenBlocked = true;
                                        // The deflected star is turned to face opposite to the
                                        // enemy's facing and its vertical speed is zeroed.
                                        NinjaStars[ii].ROT = (float)(Enemies[i].ROT + Math.PI);

                                        //if enemy is thrusting forward through enemy's lunge, then it will hit with higher force
                                        if (Enemies[i].Action == CommonVars.Action_attack_lunge)
                                        {
                                            // A lunge sends the star off fast and flat: speed 150
                                            // and a bounce of only 8 above its current height.
                                            NinjaStars[ii].bounceUpToY = NinjaStars[ii].POS.Y + 8;
                                            NinjaStars[ii].speed = 150;
                                            NinjaStars[ii].speedY = 0;
                                        }
                                        else
                                        {
                                            // Any other swing gives a slower, higher deflection:
                                            // speed 50 and a bounce of 50 above its current
                                            // height.
                                            NinjaStars[ii].bounceUpToY = NinjaStars[ii].POS.Y + 50;
                                            NinjaStars[ii].speed = 50;
                                            NinjaStars[ii].speedY = 0;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This func determines if certian animations are done or not.
        /// This is pretty damn useful for determining if enemies can start various actions.
        /// </summary>
        /// <param name="eIdx">Enemy index</param>
        /// <returns>TRUE if current action is done animating</returns>
        private bool update_ingame_enemies_checkIfAnisDone(ref int eIdx)
        {
            //simply returns true if animation is done playing
            //or if blocking is released early enough
            if ((Enemies[eIdx].Action == CommonVars.Action_jump_fromRun_landing && Enemies[eIdx].ap.hasFinishedAnimating) ||
                (Enemies[eIdx].Action == CommonVars.Action_attack_combo01 && Enemies[eIdx].ap.hasFinishedAnimating) ||
                (Enemies[eIdx].Action == CommonVars.Action_attack_combo02 && Enemies[eIdx].ap.hasFinishedAnimating) ||
                (Enemies[eIdx].Action == CommonVars.Action_attack_combo03 && Enemies[eIdx].ap.hasFinishedAnimating) ||
                (Enemies[eIdx].Action == CommonVars.Action_attack_lunge && Enemies[eIdx].ap.hasFinishedAnimating) ||
                (Enemies[eIdx].Action == CommonVars.Action_attack_airLanding && Enemies[eIdx].ap.hasFinishedAnimating) ||
                (Enemies[eIdx].Action == CommonVars.Action_attack_spin && Enemies[eIdx].ap.hasFinishedAnimating) ||
                (Enemies[eIdx].Action == CommonVars.Action_attack_chargeHold && Enemies[eIdx].ap.hasFinishedAnimating) ||
                (Enemies[eIdx].Action == CommonVars.Action_attack_chargeRelease && Enemies[eIdx].ap.hasFinishedAnimating) ||
                (Enemies[eIdx].Action == CommonVars.Action_block && (Enemies[eIdx].blockHoldCounter < 10 && Enemies[eIdx].block_keepHoldingCounter == 0)) ||
                (Enemies[eIdx].Action == CommonVars.Action_blockBroken && Enemies[eIdx].ap.hasFinishedAnimating) ||
                (Enemies[eIdx].Action == CommonVars.Action_blockToIdle && (Enemies[eIdx].ap.hasFinishedAnimating || Enemies[eIdx].blockHoldCounter < 10)))
            {
                // Idle and run are not listed, so they always give false here. That is why callers
                // test them separately. Block counts as done while blockHoldCounter is below 10
                // and block_keepHoldingCounter is 0, even mid-animation. Block-to-idle counts as
                // done when finished or when the counter is below 10.
                return true;
            }
            // Any action not matched above, or still animating, cannot be interrupted yet.
            return false;
        }

        /// <summary>
        /// This function takes the try action state, and we simply process the different indexes accordingly.
        /// Usually will be called from the update_ingame_enemies method.
        /// </summary>
        /// <param name="eIdx">Enemy index</param>
        private void update_ingame_enemies_tryAction(ref int eIdx)
        {
            // Every case follows the same pattern. If the enemy is already in the requested
            // action, the request is dropped. If it is in an allowed source state, the clip is
            // loaded, the animation player is rebuilt and Action is switched. Otherwise TryAction
            // stays set and is tried again next frame.
            switch (Enemies[eIdx].TryAction)
            {
                //try action as idle
                case CommonVars.Action_idle:
                    // Reaching the target action in any way, including a transition made
                    // elsewhere, clears the request without reloading the animation.
                    if (Enemies[eIdx].Action == CommonVars.Action_idle)
                    {
                        Enemies[eIdx].TryAction = -1;
                    }
                    else if (Enemies[eIdx].Action == CommonVars.Action_run || update_ingame_enemies_checkIfAnisDone(ref eIdx))
                    {
                        // Idle resets the enemy's block counter, so a later block starts its
                        // timing from zero.
                        Enemies[eIdx].blockHoldCounter = 0;

                        // Each transition writes the loaded clip into the shared skinningData
                        // field and then immediately calls load_setupAnimationPlayer on this
                        // enemy's player. The two calls stay together for each enemy.
                        skinningData = (SkinningData)Content.Load<Model>(@"Models/Characters/Animations/ap_char_idle").Tag;
                        load_setupAnimationPlayer(ref Enemies[eIdx].ap, false);
                        Enemies[eIdx].Action = CommonVars.Action_idle;
                        Enemies[eIdx].TryAction = -1;
                    }
                    break;
                //try action as running
                case CommonVars.Action_run:
                    if (Enemies[eIdx].Action == CommonVars.Action_run)
                    {
                        Enemies[eIdx].TryAction = -1;
                    }
                    else if (Enemies[eIdx].Action == CommonVars.Action_idle || update_ingame_enemies_checkIfAnisDone(ref eIdx))
                    {
                        skinningData = (SkinningData)Content.Load<Model>(@"Models/Characters/Animations/ap_char_run").Tag;
                        load_setupAnimationPlayer(ref Enemies[eIdx].ap, false);
                        Enemies[eIdx].Action = CommonVars.Action_run;
                        Enemies[eIdx].TryAction = -1;
                    }
                    break;
                //try on jump start
                case CommonVars.Action_jump_fromRun_takeOff:
                    if (Enemies[eIdx].Action == CommonVars.Action_jump_fromRun_takeOff)
                    {
                        Enemies[eIdx].TryAction = -1;
                    }
                    else if (Enemies[eIdx].Action == CommonVars.Action_idle || Enemies[eIdx].Action == CommonVars.Action_run || update_ingame_enemies_checkIfAnisDone(ref eIdx))
                    {
                        // The jump target is set to 150 above the enemy's current height at
                        // take-off.
                        Enemies[eIdx].jumpToPoint = Enemies[eIdx].POS.Y + 150;

                        skinningData = (SkinningData)Content.Load<Model>(@"Models/Characters/Animations/ap_char_jumpTakeOff").Tag;
                        load_setupAnimationPlayer(ref Enemies[eIdx].ap, false);
                        Enemies[eIdx].Action = CommonVars.Action_jump_fromRun_takeOff;
                        Enemies[eIdx].TryAction = -1;
                    }
                    break;
                //try on jump mid air
                case CommonVars.Action_jump_fromRun_inAirUp:
                    if (Enemies[eIdx].Action == CommonVars.Action_jump_fromRun_inAirUp)
                    {
                        Enemies[eIdx].TryAction = -1;
                    }
                    else if (Enemies[eIdx].Action == CommonVars.Action_jump_fromRun_takeOff)
                    {
                        skinningData = (SkinningData)Content.Load<Model>(@"Models/Characters/Animations/ap_char_jumpInAir").Tag;
                        load_setupAnimationPlayer(ref Enemies[eIdx].ap, false);
                        Enemies[eIdx].Action = CommonVars.Action_jump_fromRun_inAirUp;
                        Enemies[eIdx].TryAction = -1;
                    }
                    break;
                //try running jump falling
                case CommonVars.Action_jump_fromRun_inAirDown:
                    if (Enemies[eIdx].Action == CommonVars.Action_jump_fromRun_inAirDown)
                    {
                        Enemies[eIdx].TryAction = -1;
                    }
                    else if (Enemies[eIdx].Action == CommonVars.Action_jump_fromRun_inAirUp)
                    {
                        // From the rising phase only the falling values are reset, and the same
                        // in-air clip keeps playing. TryAction is not cleared here, so next frame
                        // the first branch sees inAirDown and clears it.
                        Enemies[eIdx].fallingRate = 0.025f;
                        Enemies[eIdx].dist_fell = 0;
                        Enemies[eIdx].Action = CommonVars.Action_jump_fromRun_inAirDown;
                    }
                    else
                    {
                        // From any other action the in-air clip is loaded and the enemy goes
                        // straight into the falling state.
                        skinningData = (SkinningData)Content.Load<Model>(@"Models/Characters/Animations/ap_char_jumpInAir").Tag;
                        load_setupAnimationPlayer(ref Enemies[eIdx].ap, false);
                        Enemies[eIdx].Action = CommonVars.Action_jump_fromRun_inAirDown;
                        Enemies[eIdx].TryAction = -1;
                    }
                    break;
                //try running jump landing
                case CommonVars.Action_jump_fromRun_landing:
                    if (Enemies[eIdx].Action == CommonVars.Action_jump_fromRun_landing)
                    {
                        Enemies[eIdx].TryAction = -1;
                    }
                    else if (Enemies[eIdx].Action == CommonVars.Action_jump_fromRun_inAirDown || Enemies[eIdx].Action == CommonVars.Action_jump_fromRun_inAirUp)
                    {
                        // Landing is accepted only from either in-air phase. From the ground the
                        // request waits until the enemy is airborne.
                        skinningData = (SkinningData)Content.Load<Model>(@"Models/Characters/Animations/ap_char_jumpLanded").Tag;
                        load_setupAnimationPlayer(ref Enemies[eIdx].ap, false);
                        Enemies[eIdx].Action = CommonVars.Action_jump_fromRun_landing;
                        Enemies[eIdx].TryAction = -1;
                    }
                    break;
                //LUNGE action
                case CommonVars.Action_attack_lunge:
                    if (Enemies[eIdx].Action == CommonVars.Action_attack_lunge)
                    {
                        Enemies[eIdx].TryAction = -1;
                    }
                    else if (Enemies[eIdx].Action == CommonVars.Action_idle || Enemies[eIdx].Action == CommonVars.Action_run || update_ingame_enemies_checkIfAnisDone(ref eIdx))
                    {
                        Enemies[eIdx].help_createNewAttackID();
                        Enemies[eIdx].help_attackThrust_lunge(ref hero.POS);

                        skinningData = (SkinningData)Content.Load<Model>(@"Models/Characters/Animations/ap_char_attackLunge").Tag;
                        load_setupAnimationPlayer(ref Enemies[eIdx].ap, false);
                        Enemies[eIdx].Action = CommonVars.Action_attack_lunge;
                        Enemies[eIdx].TryAction = -1;
                    }
                    break;
                //aerial landing slam
                case CommonVars.Action_attack_airLanding:
                    if (Enemies[eIdx].Action == CommonVars.Action_attack_airLanding)
                    {
                        Enemies[eIdx].TryAction = -1;
                        // If the enemy is already slamming, any leftover trigger flag is cleared
                        // along with the request.
                        if (Enemies[eIdx].hasTriggeredAttackAirLanding) { Enemies[eIdx].hasTriggeredAttackAirLanding = false; }
                    }
                    else if (Enemies[eIdx].Action == CommonVars.Action_jump_fromRun_inAirDown &&
                        Enemies[eIdx].hasTriggeredAttackAirLanding)
                    {
                        // The slam starts only while the enemy is falling and its trigger flag is
                        // set. The flag is consumed, and momentum is cancelled after the thrust
                        // toward the hero is applied.
                        Enemies[eIdx].hasTriggeredAttackAirLanding = false;
                        Enemies[eIdx].help_createNewAttackID();
                        Enemies[eIdx].help_attackThrust_airLanding(ref hero.POS);
                        Enemies[eIdx].help_cancelAllMomentum();

                        skinningData = (SkinningData)Content.Load<Model>(@"Models/Characters/Animations/ap_char_attackAirLanding").Tag;
                        load_setupAnimationPlayer(ref Enemies[eIdx].ap, false);
                        Enemies[eIdx].Action = CommonVars.Action_attack_airLanding;
                        Enemies[eIdx].TryAction = -1;
                    }
                    break;
                //spin attack
                case CommonVars.Action_attack_spin:
                    if (Enemies[eIdx].Action == CommonVars.Action_attack_spin)
                    {
                        Enemies[eIdx].TryAction = -1;
                    }
                    else if (Enemies[eIdx].Action == CommonVars.Action_idle || Enemies[eIdx].Action == CommonVars.Action_run || update_ingame_enemies_checkIfAnisDone(ref eIdx))
                    {
                        Enemies[eIdx].help_createNewAttackID();
                        Enemies[eIdx].help_cancelAllMomentum();

                        skinningData = (SkinningData)Content.Load<Model>(@"Models/Characters/Animations/ap_char_attackSpin").Tag;
                        load_setupAnimationPlayer(ref Enemies[eIdx].ap, false);
                        Enemies[eIdx].Action = CommonVars.Action_attack_spin;
                        Enemies[eIdx].TryAction = -1;
                    }
                    break;
                //attack 01
                case CommonVars.Action_attack_combo01:
                    if (Enemies[eIdx].Action == CommonVars.Action_attack_combo01)
                    {
                        Enemies[eIdx].TryAction = -1;
                    }
                    else if (Enemies[eIdx].Action == CommonVars.Action_idle || Enemies[eIdx].Action == CommonVars.Action_run ||
                        (Enemies[eIdx].Action == CommonVars.Action_attack_lunge && Enemies[eIdx].ap.actualKeyframe > 5) ||
                        update_ingame_enemies_checkIfAnisDone(ref eIdx))
                    {
                        // Every attack gets a new attack ID before its thrust. The combo steps
                        // thrust with 100, and the charge release uses 2000.
                        Enemies[eIdx].help_createNewAttackID();
                        Enemies[eIdx].help_attackThrust(100, ref hero.POS);

                        skinningData = (SkinningData)Content.Load<Model>(@"Models/Characters/Animations/ap_char_attack01").Tag;
                        load_setupAnimationPlayer(ref Enemies[eIdx].ap, false);
                        Enemies[eIdx].Action = CommonVars.Action_attack_combo01;
                        Enemies[eIdx].TryAction = -1;
                    }
                    break;
                //attack 02
                case CommonVars.Action_attack_combo02:
                    if (Enemies[eIdx].Action == CommonVars.Action_attack_combo02)
                    {
                        Enemies[eIdx].TryAction = -1;
                    }
                    else if (Enemies[eIdx].Action == CommonVars.Action_idle || Enemies[eIdx].Action == CommonVars.Action_run ||
                        (Enemies[eIdx].Action == CommonVars.Action_attack_combo01 && Enemies[eIdx].ap.actualKeyframe > 5) ||
                        update_ingame_enemies_checkIfAnisDone(ref eIdx))
                    {
                        // combo02 can cut into combo01 once combo01's actualKeyframe is above 5,
                        // for example at keyframe 6, without waiting for it to finish.
                        Enemies[eIdx].help_createNewAttackID();
                        Enemies[eIdx].help_attackThrust(100, ref hero.POS);

                        skinningData = (SkinningData)Content.Load<Model>(@"Models/Characters/Animations/ap_char_attack02").Tag;
                        load_setupAnimationPlayer(ref Enemies[eIdx].ap, false);
                        Enemies[eIdx].Action = CommonVars.Action_attack_combo02;
                        Enemies[eIdx].TryAction = -1;
                    }
                    break;
                //attack 03
                case CommonVars.Action_attack_combo03:
                    if (Enemies[eIdx].Action == CommonVars.Action_attack_combo03)
                    {
                        Enemies[eIdx].TryAction = -1;
                    }
                    else if (Enemies[eIdx].Action == CommonVars.Action_idle || Enemies[eIdx].Action == CommonVars.Action_run ||
                        (Enemies[eIdx].Action == CommonVars.Action_attack_combo02 && Enemies[eIdx].ap.actualKeyframe > 5) ||
                        update_ingame_enemies_checkIfAnisDone(ref eIdx))
                    {
                        Enemies[eIdx].help_createNewAttackID();
                        Enemies[eIdx].help_attackThrust(100, ref hero.POS);

                        skinningData = (SkinningData)Content.Load<Model>(@"Models/Characters/Animations/ap_char_attack03").Tag;
                        load_setupAnimationPlayer(ref Enemies[eIdx].ap, false);
                        Enemies[eIdx].Action = CommonVars.Action_attack_combo03;
                        Enemies[eIdx].TryAction = -1;
                    }
                    break;
                //charge attack - charge up
                case CommonVars.Action_attack_chargeHold:
                    if (Enemies[eIdx].Action == CommonVars.Action_attack_chargeHold)
                    {
                        Enemies[eIdx].TryAction = -1;
                    }
                    else if (Enemies[eIdx].Action == CommonVars.Action_idle || Enemies[eIdx].Action == CommonVars.Action_run ||
                        (Enemies[eIdx].Action == CommonVars.Action_attack_combo01 && Enemies[eIdx].ap.actualKeyframe > 5) ||
                        update_ingame_enemies_checkIfAnisDone(ref eIdx))
                    {
                        // Charging can start from idle, from run, from combo01 past keyframe 5, or
                        // from any interruptible action. No attack ID is created until the
                        // release.
                        skinningData = (SkinningData)Content.Load<Model>(@"Models/Characters/Animations/ap_char_attackChargeHold").Tag;
                        load_setupAnimationPlayer(ref Enemies[eIdx].ap, false);
                        Enemies[eIdx].Action = CommonVars.Action_attack_chargeHold;
                        Enemies[eIdx].TryAction = -1;
                    }
                    break;
                //charge attack - release
                case CommonVars.Action_attack_chargeRelease:
                    if (Enemies[eIdx].Action == CommonVars.Action_attack_chargeRelease)
                    {
                        Enemies[eIdx].TryAction = -1;
                    }
                    else if (Enemies[eIdx].Action == CommonVars.Action_attack_chargeHold && Enemies[eIdx].ap.hasFinishedAnimating)
                    {
                        // The release is accepted only after the charge-hold animation has fully
                        // finished. An earlier request waits.
                        Enemies[eIdx].help_createNewAttackID();
                        Enemies[eIdx].help_attackThrust(2000, ref hero.POS);

                        skinningData = (SkinningData)Content.Load<Model>(@"Models/Characters/Animations/ap_char_attackChargeRelease").Tag;
                        load_setupAnimationPlayer(ref Enemies[eIdx].ap, false);
                        Enemies[eIdx].Action = CommonVars.Action_attack_chargeRelease;
                        Enemies[eIdx].TryAction = -1;
                    }
                    break;
                //blocking FROM IDLE
                case CommonVars.Action_block:
                    if (Enemies[eIdx].Action == CommonVars.Action_block)
                    {
                        Enemies[eIdx].TryAction = -1;
                    }
                    else if (Enemies[eIdx].Action == CommonVars.Action_idle || Enemies[eIdx].Action == CommonVars.Action_run || update_ingame_enemies_checkIfAnisDone(ref eIdx))
                    {
                        // The enemy turns toward the hero, and blockHoldCounter starts at 1. The
                        // done-check treats the block as releasable while this counter is below
                        // 10.
                        Enemies[eIdx].help_blockROT(ref hero.POS);
                        Enemies[eIdx].blockHoldCounter = 1;

                        skinningData = (SkinningData)Content.Load<Model>(@"Models/Characters/Animations/ap_char_blockFromIdle").Tag;
                        load_setupAnimationPlayer(ref Enemies[eIdx].ap, false);
                        Enemies[eIdx].Action = CommonVars.Action_block;
                        Enemies[eIdx].TryAction = -1;
                    }
                    break;
                //blocking TO IDLE
                case CommonVars.Action_blockToIdle:
                    if (Enemies[eIdx].Action == CommonVars.Action_blockToIdle)
                    {
                        Enemies[eIdx].TryAction = -1;
                    }
                    else if (Enemies[eIdx].Action == CommonVars.Action_block && Enemies[eIdx].ap.hasFinishedAnimating)
                    {
                        // Dropping the block is allowed only once the raise-block animation has
                        // finished, and the counter resets to 0.
                        Enemies[eIdx].blockHoldCounter = 0;

                        skinningData = (SkinningData)Content.Load<Model>(@"Models/Characters/Animations/ap_char_blockToIdle").Tag;
                        load_setupAnimationPlayer(ref Enemies[eIdx].ap, false);
                        Enemies[eIdx].Action = CommonVars.Action_blockToIdle;
                        Enemies[eIdx].TryAction = -1;
                    }
                    break;
                //blocking broken
                case CommonVars.Action_blockBroken:
                    if (Enemies[eIdx].Action == CommonVars.Action_blockBroken)
                    {
                        Enemies[eIdx].TryAction = -1;
                    }
                    else if (Enemies[eIdx].Action == CommonVars.Action_block)
                    {
                        // A block can be broken at any point during Action_block, without waiting
                        // for its animation.
                        Enemies[eIdx].blockHoldCounter = 0;

                        skinningData = (SkinningData)Content.Load<Model>(@"Models/Characters/Animations/ap_char_blockBroken").Tag;
                        load_setupAnimationPlayer(ref Enemies[eIdx].ap, false);
                        Enemies[eIdx].Action = CommonVars.Action_blockBroken;
                        Enemies[eIdx].TryAction = -1;
                    }
                    break;
            }
        }

        /// <summary>
        /// For an enemy, this increments killsCount, moves the lock-on if it pointed at the
        /// destroyed enemy, records the enemy's position, shifts the lock index, and starts the
        /// death animation. For the hero, it only starts the hero's death animation with index 0.
        /// </summary>
        private void char_destroyedType(bool isHero, int deathType, int eIdx)
        {
            if (!isHero)
            {
                killsCount++;

                //if the destroyed enemy was locked onto, the hero locks onto the closest remaining enemy
                if (enemyLockedOnIdx != -1 && enemyLockedOnIdx == eIdx)
                {
                    // The destroyed enemy's index is kept so the nearest-enemy search can skip it.
                    int storeEnemyLockedIdx = enemyLockedOnIdx;

                    if (Enemies.Count > 0)
                    {
                        // returnDist -1 marks that no candidate has been found yet. When two
                        // enemies are equally close, the one with the lower index wins.
                        int returnEnemyIdx = 0;
                        float returnDist = -1;

                        // With enemies at distances [300, 120, 80] and eIdx 2 destroyed, the
                        // search picks index 1 at 120.
                        for (int e = 0; e < Enemies.Count; e++)
                        {
                            if (storeEnemyLockedIdx != e)
                            {
                                if (returnDist == -1)
                                {
                                    returnDist = Enemies[e].distToHero;
                                    returnEnemyIdx = e;
                                }
                                else
                                {
                                    if (Enemies[e].distToHero < returnDist)
                                    {
                                        returnDist = Enemies[e].distToHero;
                                        returnEnemyIdx = e;
                                    }
                                }
                            }
                        }

                        // The hero is marked locked on even when the loop found no other enemy and
                        // returnEnemyIdx stayed 0.
                        enemyLockedOnIdx = returnEnemyIdx;
                        hero.isLockedOn = true;
                    }

                    //if killing off the last enemy, we have to set lockedon to false
                    if (eIdx == enemyLockedOnIdx)
                    {
                        // With only the destroyed enemy present, eIdx 0 and the fallback index 0
                        // match, so the lock is cleared here.
                        enemyLockedOnIdx = -1;
                        hero.isLockedOn = false;
                    }
                }

                //store the position of the enemy we're destroying
                if (Enemies.Count < basePOSs.Length)
                {
                    // The position is written to the slot numbered by the current enemy count,
                    // with Y set to 10000. The bounds check skips the write when the count has
                    // reached the array length.
                    basePOSs[Enemies.Count] = Enemies[eIdx].POS;
                    basePOSs[Enemies.Count].Y = 10000;
                }

                //updates enemyLockedOnIdx if we are removing an enemy.
                if (eIdx < enemyLockedOnIdx)
                {
                    // If the entry at eIdx is removed from Enemies, every later enemy moves down
                    // by one. Decrementing the lock index keeps it on the same enemy. For example,
                    // eIdx 0 with a lock on 1 becomes a lock on 0.
                    enemyLockedOnIdx--;
                    hero.isLockedOn = true;
                }

                // The death animation is created after the lock and position bookkeeping, with
                // false marking it as an enemy's.
                create_deathAni(deathType, false, eIdx);
            }
            else if (isHero)
            {
                // For the hero, death type passes straight through, with true and index 0.
                create_deathAni(deathType, true, 0);
            }
        }
    }
}
