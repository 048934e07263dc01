/*
 * Handles per-frame gameplay and menu work for Game1: it resolves one thrown star against the hero
 * and the enemies, passes character positions to a shader, places the camera behind the hero, and
 * runs the pause, main, death, credits, upgrade and options menus. The star routine changes the
 * shared NinjaStars and Enemies lists. Its return value tells the caller whether the star at the
 * given index was removed. The camera reads and writes cameraROT, cameraROT_up and filmCameraIdx,
 * and the menus set filmCameraIdx to swing the view toward infoManPOS. Menu input goes through
 * update_talking, which uses talkingCounter as a cooldown and runs the hero menu before the
 * old-man step.
 */
using System.Runtime.CompilerServices;

namespace Hypotenuse
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Tests the star at NinjaStars[nIdx] against the hero and then each enemy, handling
        /// blocks, kills, scroll saves and enemy reactions. It returns true when the star was
        /// removed from NinjaStars, so the caller must not use nIdx for that star again. The
        /// hasSettled argument only decides whether the star's height offset is subtracted before
        /// distances are measured. Every other settled test reads the star's own hasSettled field
        /// instead. Neither ref parameter is reassigned here.
        /// </summary>
        private bool update_ingame_ninjaStars_collisions(ref int nIdx, ref bool hasSettled)
        {
            // Reused for the hero check and then for each enemy in turn; the watching logic for an
            // enemy reads the value measured for that enemy in the same pass.
            float dist = 0;
            // Only the enemy-kill path sets this and then relies on it. That path leaves the loop
            // with a break rather than returning, so the flag carries the removal out to the
            // method's result.
            bool nStarIdxRemoved = false;

            // hero collision
            if (!hero.isDead && !hero.isUsingScroll)
            {
                // Distance from the star's hit point to the hero. A star still in flight is
                // measured ninjaStar_height below its POS, and a settled one at POS itself. The
                // enemy loop uses the same measure.
                dist = Microsoft.Xna.Framework.Vector3.Distance(
                    new Microsoft.Xna.Framework.Vector3(
                        NinjaStars[nIdx].POS.X,
                        NinjaStars[nIdx].POS.Y - (hasSettled ? 0 : CommonVars.ninjaStar_height),
                        NinjaStars[nIdx].POS.Z),
                    hero.POS);

                // A hit needs the star within 50 units; outside that radius the star is only
                // checked for being very far away.
                if (dist < 50)
                {
                    // Only a frontal block deflects the star and keeps it in play.
                    // calc_isAttackFromBehind gets the star position with the hero's position and
                    // ROT. A star from behind counts as a hit even while the hero holds block.
                    if (hero.Check_BlockingStatus() && !calc_isAttackFromBehind(ref NinjaStars[nIdx].POS, ref hero.POS, ref hero.ROT))
                    {
                        // block!
                        audio_play_ninjaStarBlock();
                        // The hero is put into the block-broken reaction on every blocked star,
                        // whether or not it was a parry.
                        hero.ExtAction_blockBroken();

                        // settle ninja star hitting ground
                        NinjaStars[nIdx].hasBeenBlocked = true;
                        // Marks the star as deflected and gives it a target height 50 units above
                        // where it was struck.
                        NinjaStars[nIdx].bounceUpToY = NinjaStars[nIdx].POS.Y + 50;

                        // unsettle ninja star (fly in the direction of block)
                        var nX = -(float)System.Math.Sin(NinjaStars[nIdx].ROT);
                        // Moves the star by one frame of speed. Subtracting the negated sine and
                        // cosine adds sin(ROT)*speed to X and cos(ROT)*speed to Z. For example,
                        // ROT 0 and speed 10 shift the star +10 in Z and 0 in X.
                        var nZ = -(float)System.Math.Cos(NinjaStars[nIdx].ROT);
                        nX = nX * NinjaStars[nIdx].speed;
                        nZ = nZ * NinjaStars[nIdx].speed;
                        NinjaStars[nIdx].POS.X -= nX;
                        NinjaStars[nIdx].POS.Z -= nZ;
                        // The current vertical speed is subtracted from Y before speedY is
                        // cleared, so the star stops its own rise or fall.
                        NinjaStars[nIdx].POS.Y -= NinjaStars[nIdx].speedY;
                        NinjaStars[nIdx].speedY = 0;

                        // check to see if parry
                        if (hero.blockHoldCounter < 10) // parry speed
                        {
                            // A block raised fewer than 10 counts before the hit counts as a parry
                            // and sends the star off at speed 15; a block held longer sends it off
                            // at 5. The method does not return after a hero block, so the same
                            // star is still tested against the enemies on this call.
                            NinjaStars[nIdx].speed = 15;
                        }
                        else
                        {
                            NinjaStars[nIdx].speed = 5;
                        }
                    }
                    else
                    {
                        // Without a scroll the hit is fatal. With one, a scroll is spent and the
                        // hero is revived instead.
                        if (scrollsCount == 0)
                        {
                            // yes - screen fx, death
                            screenFlash_died = true;
                            // Marks the hero dead and stops and clears any attack in progress
                            // before the death type is chosen.
                            hero.isDead = true;
                            hero.help_stopAttack();
                            hero.help_clearAttack();
                            if (NinjaStars[nIdx].hasSettled == false)
                            {
                                // The first argument true marks the hero as the victim and 0 fills
                                // the enemy-index slot. The second argument is 1 for a star still
                                // flying and 2 for a settled one.
                                calc_deathType(true, 1, 0, nIdx);
                            }
                            else if (NinjaStars[nIdx].hasSettled == true)
                            {
                                calc_deathType(true, 2, 0, nIdx);
                            }
                        }
                        else
                        {
                            // yes, hit by ninja star, but scroll saves you
                            screenFlash_scrollUsed = true;
                            // Spends one scroll and plays the splat sound. This branch is only
                            // reached while scrollsCount is not zero.
                            scrollsCount--; // remove from count
                            audio_play_splat(-1); // audio
                            hero.isUsingScroll = true; // make hero resurrect
                            // Starts the scroll countdown at 600. While isUsingScroll is set, the
                            // whole hero check above is skipped, so further stars pass through the
                            // hero.
                            hero.scrollUseCount = 600; // timer
                            didUseScrollLastSegment = true; // camera shake flag
                        }

                        // In both cases the star is used up. It is removed and the method returns
                        // at once, so no enemy sees it.
                        nStarIdxRemoved = true;
                        // RemoveAt shifts every later star down by one, which is why the caller
                        // needs the true result.
                        NinjaStars.RemoveAt(nIdx);
                        return true;
                    }
                }
                else
                {
                    //
                    // kill ninja star? - so we're not processing forever
                    //
                    if (dist > 20000)
                    {
                        // A star more than 20000 units from the hero is dropped so it is not
                        // updated forever. This check only runs while the hero is alive and not
                        // using a scroll.
                        NinjaStars.RemoveAt(nIdx);
                        return true;
                    }
                }
            }
            //enemies collision loop
            if (Enemies.Count > 0)
            {
                // Walks the enemies from last to first. A star the hero just blocked still reaches
                // this loop, and an enemy kill breaks out right after its RemoveAt calls.
                for (int eIdx = (Enemies.Count - 1); eIdx >= 0; eIdx--)
                {
                    dist = Microsoft.Xna.Framework.Vector3.Distance(
                        new Microsoft.Xna.Framework.Vector3(
                            NinjaStars[nIdx].POS.X,
                            NinjaStars[nIdx].POS.Y - (hasSettled ? 0 : CommonVars.ninjaStar_height),
                            NinjaStars[nIdx].POS.Z),
                        Enemies[eIdx].POS);

                    // Within 50 units an enemy either blocks or dies. Both branches break, so the
                    // watching logic further down only runs for enemies 50 or more units away.
                    if (dist < 50)
                    {
                        // Hit
                        //

                        if (Enemies[eIdx].Action == CommonVars.Action_block && calc_isAttackFromBehind(ref NinjaStars[nIdx].POS, ref Enemies[eIdx].POS, ref Enemies[eIdx].ROT) == false)
                        {
                            // Block!
                            audio_play_ninjaStarBlock();

                            // check if blocking idle or in blockBroken animation
                            if (Enemies[eIdx].blockHoldCounter < 10)
                            {
                                // Change Enemy Animation to idle
                                //

                                Enemies[eIdx].blockHoldCounter = 0;
                                // A block raised fewer than 10 counts ago ends in idle, and a
                                // block held longer is knocked into blockBroken. Both branches
                                // reset both hold counters.
                                Enemies[eIdx].block_keepHoldingCounter = 0;
                                // Remembers this star's index so the flying-star reaction below
                                // ignores the star this enemy just deflected.
                                Enemies[eIdx].ninjaStar_flyingJustBlockedIdx = nIdx; // set flag to skip

                                // Loads the idle clip through Content and stores its Tag in the
                                // shared skinningData field just before load_setupAnimationPlayer
                                // is called on this enemy's ap. Action and TryAction are then set
                                // so the enemy stands idle with no queued action.
                                skinningData = (SkinnedModelXbox.SkinningData)Content.Load<Microsoft.Xna.Framework.Graphics.Model>("Models/Characters/Animations/ap_char_idle").Tag;
                                load_setupAnimationPlayer(ref Enemies[eIdx].ap, false);
                                Enemies[eIdx].Action = CommonVars.Action_idle; // set idle
                                Enemies[eIdx].TryAction = -1;
                            }
                            else
                            {
                                // Change Enemy Animation to blockBroken
                                //

                                Enemies[eIdx].blockHoldCounter = 0;
                                Enemies[eIdx].block_keepHoldingCounter = 0;
                                Enemies[eIdx].ninjaStar_flyingJustBlockedIdx = nIdx; // set flag to skip

                                // Same sequence as the idle case, but with the blockBroken clip
                                // and Action_blockBroken.
                                skinningData = (SkinnedModelXbox.SkinningData)Content.Load<Microsoft.Xna.Framework.Graphics.Model>("Models/Characters/Animations/ap_char_blockBroken").Tag;
                                load_setupAnimationPlayer(ref Enemies[eIdx].ap, false);
                                Enemies[eIdx].Action = CommonVars.Action_blockBroken; // set bokenBlock
                                Enemies[eIdx].TryAction = -1;
                            }

                            // force ninja star to don't be settled
                            NinjaStars[nIdx].hasBeenBlocked = true;
                            // Same deflection as the hero block: the target height is 50 units up,
                            // the star takes a one-frame step by sin and cos of ROT times speed,
                            // and its vertical speed is cleared.
                            NinjaStars[nIdx].bounceUpToY = NinjaStars[nIdx].POS.Y + 50;

                            // make ninja star fly back in the direction we blocked it
                            var nX = -(float)System.Math.Sin(NinjaStars[nIdx].ROT);
                            var nZ = -(float)System.Math.Cos(NinjaStars[nIdx].ROT);
                            nX = nX * NinjaStars[nIdx].speed;
                            nZ = nZ * NinjaStars[nIdx].speed;
                            NinjaStars[nIdx].POS.X -= nX;
                            NinjaStars[nIdx].POS.Z -= nZ;
                            NinjaStars[nIdx].POS.Y -= NinjaStars[nIdx].speedY;
                            NinjaStars[nIdx].speedY = 0;

                            //
                            // over defense count - debuff - Make ninja star speed slow down
                            if (Enemies[eIdx].Action != CommonVars.Action_blockBroken)
                            {
                                // Action was set just above. An enemy sent to idle by a quick
                                // block returns the star at 15, and one sent to blockBroken
                                // returns it at 5.
                                NinjaStars[nIdx].speed = 15;
                            }
                            else
                            {
                                NinjaStars[nIdx].speed = 5;
                            }

                            // Stops at the first enemy that blocks, so a star is deflected by at
                            // most one enemy per call.
                            break;
                        }
                        else
                        {
                            // KILL! - play dying animation, blood

                            if (NinjaStars[nIdx].hasSettled == false)
                            {
                                // Enemy kill: false marks an enemy victim, eIdx and nIdx name the
                                // two parties, and 1 or 2 again separates a flying star from a
                                // settled one.
                                calc_deathType(false, 1, eIdx, nIdx);
                            }
                            else if (NinjaStars[nIdx].hasSettled == true)
                            {
                                calc_deathType(false, 2, eIdx, nIdx);
                            }

                            // The enemy is removed first, then the star. The flag makes the method
                            // return true after the loop exits.
                            Enemies.RemoveAt(eIdx);
                            NinjaStars.RemoveAt(nIdx);
                            nStarIdxRemoved = true;
                            break;
                        }
                    }

                    //
                    // ENEMIES - LOOK AT NINJA STARS
                    //

                    // 1) look at/block settled ninja stars that the enemy is close to

                    //distance check between ninja star and enemy
                    if (NinjaStars[nIdx].hasSettled == true && dist < 360)
                    {
                        // settled
                        //yes - look at ninja star

                        //
                        // enemy look at and possibly set his TryAction to BLOCK.
                        //

                        if (!(Enemies[eIdx].enemyType == CommonVars.EnemyType_Timid ||
                                    Enemies[eIdx].enemyType == CommonVars.EnemyType_TimidNoob ||
                                    Enemies[eIdx].enemyType == CommonVars.EnemyType_Dumb ||
                                    ((Enemies[eIdx].enemyType == CommonVars.EnemyType_Normal || Enemies[eIdx].enemyType == CommonVars.EnemyType_TimidCrazy) && rand.Next(2) == 0))) //50% chance of not blocking
                        {
                            // enemy gets a onetime
                            //  think (we tell him to set TryAction = 2 at the right time)
                            //  if one of the stars is closee enough for him to care about...

                            // see if we're different
                            //yes - i want to look at different ninja star
                            //no - keep distance of ninja star and behave...
                            //yes - look
                            if (nIdx != Enemies[eIdx].ninjaStarWatchingIdx_settled)
                            {
                                // keep distance of ninja star and look
                                //yes - i see a new ninja star closer - i'm going to look at it
                                if (dist < Enemies[eIdx].distOfNinjaStar_settled)
                                {
                                    // Settled stars within 360 units are watched here. Timid,
                                    // TimidNoob and Dumb enemies never watch them. Normal and
                                    // TimidCrazy pass the rand.Next(2) test on about half the
                                    // calls, and all other types always watch. A star other than
                                    // the watched one replaces it only when it is closer than the
                                    // stored distance. For example, with a watched star at 300 and
                                    // this star at 250, the enemy switches and stores 250.
                                    Enemies[eIdx].ninjaStarWatchingIdx_settled = nIdx;
                                    Enemies[eIdx].distOfNinjaStar_settled = dist;
                                }
                            }
                            //no - i'm looking at this ninja star
                            else if (nIdx == Enemies[eIdx].ninjaStarWatchingIdx_settled)
                            {
                                // stop/act based on distance
                                //yes - do something
                                if (dist < Enemies[eIdx].distOfNinjaStar_settled)
                                {
                                    // act on this ninja star
                                    Enemies[eIdx].TryAction = 2; // has settled Ninja Star TryAction

                                    // The watched star is nearer now than when it was stored, so
                                    // the enemy gets TryAction 2 and the watch is cleared. For
                                    // example, stored 300 and now 280 means the enemy acts. The
                                    // values -1 and 10000 are the empty state. Because 10000
                                    // exceeds the 360 radius, any star can take the slot on the
                                    // next call.
                                    Enemies[eIdx].ninjaStarWatchingIdx_settled = -1;
                                    Enemies[eIdx].distOfNinjaStar_settled = 10000f;
                                }
                                else if (dist > Enemies[eIdx].distOfNinjaStar_settled)
                                {
                                    // stupid star - leave him be
                                    Enemies[eIdx].ninjaStarWatchingIdx_settled = -1;
                                    // The watched star is now farther than the stored distance, so
                                    // the watch is dropped without acting. An equal distance
                                    // leaves the watch as it is.
                                    Enemies[eIdx].distOfNinjaStar_settled = 10000f;
                                }
                            }
                        }
                    }
                    // flying ninja star
                    // yes - deal with flying ninja
                    else if (NinjaStars[nIdx].hasSettled == false &&
                            nIdx != Enemies[eIdx].ninjaStar_flyingJustBlockedIdx &&
                            dist < 500 &&
                            !(Enemies[eIdx].enemyType == CommonVars.EnemyType_Timid ||
                                Enemies[eIdx].enemyType == CommonVars.EnemyType_TimidNoob ||
                                Enemies[eIdx].enemyType == CommonVars.EnemyType_Dumb))
                    {
                        //
                        // enemy look at/react to flying ninja star
                        //

                        if (!((Enemies[eIdx].enemyType == CommonVars.EnemyType_Normal || Enemies[eIdx].enemyType == CommonVars.EnemyType_TimidCrazy) && rand.Next(2) == 0)) //50% chance of not reacting
                        {
                            //make him look at it
                            //see if we're different
                            if (nIdx != Enemies[eIdx].ninjaStarWatchingIdx_flying)
                            {
                                // keep distance of ninja star and look
                                if (dist < Enemies[eIdx].distOfNinjaStar_flying)
                                {
                                    // Flying stars within 500 units, other than the one this enemy
                                    // last deflected, use the same watch-then-act scheme in
                                    // separate fields. Timid, TimidNoob and Dumb are excluded by
                                    // the condition itself, and Normal and TimidCrazy react on
                                    // about half the calls. Reacting takes at least two calls: one
                                    // to start watching and a later one at a shorter distance.
                                    Enemies[eIdx].ninjaStarWatchingIdx_flying = nIdx;
                                    Enemies[eIdx].distOfNinjaStar_flying = dist;
                                }
                            }
                            else
                            {
                                // stop/act based on distance
                                if (dist < Enemies[eIdx].distOfNinjaStar_flying)
                                {
                                    // act on this ninja star
                                    int random = rand.Next(4);

                                    // PINNACLE ENEMY - jump over flying ninja star, BLOCK, or jump into an attack

                                    if (Enemies[eIdx].enemyType == CommonVars.EnemyType_WhiteKnight)
                                    {
                                        // rand.Next(4) gives 0 to 3. A WhiteKnight takes TryAction
                                        // 104 on 0 and blocks on 1 unless it is already blocking.
                                        // On 2 or 3 it takes TryAction 101, so half of its
                                        // reactions are 101.
                                        if (random == 0)
                                        {
                                            Enemies[eIdx].TryAction = 104; // jump ninja star TryAction
                                        }
                                        else if (random == 1)
                                        {
                                            if (Enemies[eIdx].Action != CommonVars.Action_block) // don't repeat block action
                                            {
                                                // A block request sets a hold counter together with
                                                // TryAction 12. An enemy already in the block action
                                                // gets nothing queued, but its watch is still
                                                // cleared below.
                                                Enemies[eIdx].block_keepHoldingCounter = 50;
                                                Enemies[eIdx].TryAction = 12; // imminent Ninja Star Block
                                            }
                                        }
                                        else
                                        {
                                            Enemies[eIdx].TryAction = 101; // jump into an attack - effectively a long block
                                        }
                                    }

                                    // FRONT LINE - counter or move
                                    //

                                    else if (Enemies[eIdx].enemyType == CommonVars.EnemyType_BlackKnight)
                                    {
                                        // A BlackKnight blocks on 0. On 1 to 3 it calls Ext_Evade
                                        // with 50 and the star's position.
                                        if (random == 0)
                                        {
                                            if (Enemies[eIdx].Action != CommonVars.Action_block) // don't repeat block action
                                            {
                                                Enemies[eIdx].block_keepHoldingCounter = 50;
                                                Enemies[eIdx].TryAction = 12; // imminent Ninja Star Block
                                            }
                                        }
                                        else
                                        {
                                            //enemy gets a onetime
                                            //  think
                                            //  quickEvade since Ninja Star is imminent
                                            if (Enemies[eIdx].shouldQuickEvade == false)
                                            {
                                                // Skipped when shouldQuickEvade is already true, so
                                                // no new evade call is made then.
                                                Enemies[eIdx].Ext_Evade(50, ref NinjaStars[nIdx].POS);
                                            }
                                        }
                                    }

                                    // ALL ELSE - Counter, Block, or Evade
                                    else
                                    {
                                        // Other enemy types spread the four values over TryAction
                                        // 106, TryAction 104, TryAction 101 and Ext_Evade with
                                        // 300.
                                        if (random == 0)
                                        {
                                            // counter
                                            Enemies[eIdx].TryAction = 106; // jump into an attack - light jump, attack
                                        }
                                        else if (random == 1)
                                        {
                                            // jump
                                            Enemies[eIdx].TryAction = 104; // jump ninja star TryAction
                                        }
                                        else if (random == 2)
                                        {
                                            // jump in attack
                                            Enemies[eIdx].TryAction = 101; // jump into an attack - effectively a long block
                                        }
                                        else if (random == 3)
                                        {
                                            //enemy gets a onetime
                                            //  think
                                            //  quickEvade since Ninja Star is imminent
                                            if (Enemies[eIdx].shouldQuickEvade == false)
                                            {
                                                // Passes 300 here where the BlackKnight passes 50,
                                                // again with the star's position and only while
                                                // shouldQuickEvade is false.
                                                Enemies[eIdx].Ext_Evade(300, ref NinjaStars[nIdx].POS);
                                            }
                                        }
                                        else // Block
                                        {
                                            if (Enemies[eIdx].Action != CommonVars.Action_block) // don't repeat block action
                                            {
                                                Enemies[eIdx].block_keepHoldingCounter = 100;
                                                Enemies[eIdx].TryAction = 12; // imminent Ninja Star Block
                                            }
                                        }
                                    }


                                    // After any reaction the flying watch is cleared to -1 and
                                    // 10000, so the enemy needs a new, closing sighting before it
                                    // reacts again.
                                    Enemies[eIdx].ninjaStarWatchingIdx_flying = -1;
                                    Enemies[eIdx].distOfNinjaStar_flying = 10000f;
                                }
                                else if (dist > Enemies[eIdx].distOfNinjaStar_flying)
                                {
                                    // stupid star - leave him be
                                    Enemies[eIdx].ninjaStarWatchingIdx_flying = -1;
                                    // Dropped without reacting, because the star is now farther
                                    // away than the stored distance.
                                    Enemies[eIdx].distOfNinjaStar_flying = 10000f;
                                }
                            }
                        }// yes - deal with flying ninja
                    }
                }
            }
            // True only on the enemy-kill path; a hero hit and the far-away removal have already
            // returned.
            if (nStarIdxRemoved == true)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Fills basePOSs with the hero in slot 0 and the enemies after him. It then passes the
        /// array and hero.POS_base to shader_traversable_noLoop as basePOSs and heroBasePOS.
        /// </summary>
        private void update_ingame_shaderPOSs()
        {
            // Slot 0 always belongs to the hero.
            var pIdx = 0;

            if (hero.isDead == false)
            {
                basePOSs[pIdx] = hero.POS;
            }
            else if (hero.isDead == true)
            {
                basePOSs[pIdx] = hero.POS;
                // A dead hero keeps his X and Z but is written with Y set to 10000.
                basePOSs[pIdx].Y = 10000;
            }

            pIdx++;

            // enemies
            if (Enemies.Count > 0)
            {
                for (int eIdx = 0; eIdx < Enemies.Count; eIdx++)
                {
                    // Stops before writing past the array. For example, with a basePOSs of length
                    // 8, enemies 0 to 6 fill slots 1 to 7 and the rest are left out. Slots beyond
                    // the current enemy count are not written on this call.
                    if (eIdx + 1 >= basePOSs.Length)
                    {
                        break;
                    }

                    // Enemy eIdx goes into slot eIdx + 1, which is where pIdx points.
                    basePOSs[pIdx] = Enemies[eIdx].POS;

                    pIdx++;
                } // for
            } // if()

            // use on shader
            shader_traversable_noLoop.Parameters["heroBasePOS"].SetValue(hero.POS_base);
            // The whole array is set on the effect each frame, after it has been filled.
            shader_traversable_noLoop.Parameters["basePOSs"].SetValue(basePOSs);
        }

        /// <summary>
        /// Turns the yaw from the right stick, runs any scripted film-camera turn or random shake,
        /// and clamps the pitch. It then builds cameraRenderMatrix with the camera behind the hero
        /// and the look-at point in front of him.
        /// </summary>
        private void update_ingame_camera()
        {
            // Scales thumbRightX into the yaw change applied each frame.
            float camMoveSpeed = 0.1f;

            //
            // CALC CAMERA STUFF BELOW

            // right thumb movement - horizontal
            if (!hero.IsOverridingControls)
            {
                // Stick input is ignored while the hero's controls are overridden, for example
                // during the turn started by Play Game.
                cameraROT -= controller.thumbRightX * camMoveSpeed;
            }

            // FILM CAMERA - STUFF!
            if (filmCameraIdx == 1) // square on Hero
            {
                // Eases the yaw toward a fixed angle by 9.7% of the remaining gap each frame. From
                // a gap of 1.0 the gap goes to 0.903 and then 0.815. It falls under 0.001 after
                // about 68 frames, when the yaw snaps to the target and filmCameraIdx returns to
                // 0.
                float tarAngle = 0.7414607f;
                // MathHelper.Distance is an absolute difference, so the sign of the turn comes
                // from comparing the two angles.
                var yawGap = Microsoft.Xna.Framework.MathHelper.Distance(cameraROT, tarAngle);
                cameraROT += (cameraROT < tarAngle ? yawGap : -yawGap) * 0.097f;
                if (yawGap < 0.001f)
                {
                    cameraROT = tarAngle;
                    // Setting filmCameraIdx back to 0 ends the scripted turn and hands the camera
                    // back to stick and shake handling.
                    filmCameraIdx = 0;
                }
            }
            else if (filmCameraIdx == 2)// look at old man (info man or something like that)
            {
                // The target yaw is Atan2 of the X and Z offset from the hero to infoManPOS,
                // matching the sin-for-X and cos-for-Z layout of the look-at point below. The
                // camera therefore ends up looking from the hero toward infoManPOS. An offset
                // straight along +Z gives 0, and one along +X gives PiOver2.
                float xComp = infoManPOS.X;
                float zComp = infoManPOS.Z;
                xComp -= hero.POS.X;
                zComp -= hero.POS.Z;
                var tarAngle = (float)System.Math.Atan2(xComp, zComp);
                var yawGap = Microsoft.Xna.Framework.MathHelper.Distance(cameraROT, tarAngle);

                // Unlike the first film camera, this one picks the direction with separate
                // branches, and an exact match leaves the yaw unchanged.
                if (cameraROT < tarAngle)
                {
                    cameraROT += yawGap * 0.097f;
                }
                else if (cameraROT > tarAngle)
                {
                    cameraROT -= yawGap * 0.097f;
                }

                // vertical
                var tarUp = 0.7755565f;
                // The pitch eases toward a fixed value with the same 9.7% step.
                if (cameraROT_up < tarUp)
                {
                    var pitchGap = Microsoft.Xna.Framework.MathHelper.Distance(cameraROT_up, tarUp);
                    cameraROT_up += pitchGap * 0.097f;
                }
                else if (cameraROT_up > tarUp)
                {
                    var pitchGap = Microsoft.Xna.Framework.MathHelper.Distance(cameraROT_up, tarUp);
                    cameraROT_up -= pitchGap * 0.097f;
                }


                // Only the yaw gap ends the turn. The pitch is snapped to its target at the same
                // moment, whether or not it has arrived.
                if (yawGap < 0.001f)
                {
                    cameraROT = tarAngle;
                    cameraROT_up = tarUp;
                    filmCameraIdx = 0;
                }
            }
            else
            {
                // handle camera shaking
                if (cameraShake != 0)
                {
                    // While cameraShake is not zero, the camera height is set to 465 to 504 around
                    // 485, and the yaw gets between -10/1200 and 9/1200 radians of noise each
                    // frame.
                    cameraHeight = 485 + (rand.Next(40) - 20);
                    cameraROT += (rand.Next(20) - 10) / 1200.0f;
                }
            }

            // cam rotations
            cameraROT_up = cameraROT_up >= Microsoft.Xna.Framework.MathHelper.PiOver2 ? Microsoft.Xna.Framework.MathHelper.PiOver2 : cameraROT_up;
            // Pitch is clamped to plus or minus PiOver2 before it is used, whatever the film
            // camera or other code set it to.
            cameraROT_up = cameraROT_up <= -Microsoft.Xna.Framework.MathHelper.PiOver2 ? -Microsoft.Xna.Framework.MathHelper.PiOver2 : cameraROT_up;

            cameraLookAtPOS = hero.POS;
            // The look-at point sits dist_heroToCamera ahead of the hero along the yaw. It is
            // raised by sin(pitch) times that distance plus cameraLookAtHeight.
            cameraLookAtPOS.X += (float)((System.Math.Sin(cameraROT) * dist_heroToCamera) + 0);
            cameraLookAtPOS.Y += (float)((System.Math.Sin(cameraROT_up) * dist_heroToCamera) + cameraLookAtHeight);
            cameraLookAtPOS.Z += (float)((System.Math.Cos(cameraROT) * dist_heroToCamera) + 0);

            cameraPOS = hero.POS;
            // The camera sits 2.5 times dist_heroToCamera behind the hero, on the opposite side
            // from the look-at point, at cameraHeight above him. For example, yaw 0 and a distance
            // of 100 put the look-at point 100 ahead in Z and the camera 250 back in Z. Pitch
            // moves only the look-at height, never the camera.
            cameraPOS.X -= (float)(System.Math.Sin(cameraROT) * (dist_heroToCamera * 2.5f));
            cameraPOS.Y += cameraHeight;
            cameraPOS.Z -= (float)(System.Math.Cos(cameraROT) * (dist_heroToCamera * 2.5f));

            // Built before the yaw wrap below. The wrap changes the angle by a full turn, which
            // leaves sin, cos and so this matrix unchanged.
            cameraRenderMatrix = Microsoft.Xna.Framework.Matrix.CreateLookAt(cameraPOS, cameraLookAtPOS, Microsoft.Xna.Framework.Vector3.Up);

            // camera angle forever fix
            if (cameraROT > Microsoft.Xna.Framework.MathHelper.TwoPi)
            {
                // Keeps the yaw within about two full turns either way so repeated stick turns do
                // not grow it without limit. At most one turn is removed per frame.
                cameraROT -= Microsoft.Xna.Framework.MathHelper.TwoPi;
            }
            else if (cameraROT < -Microsoft.Xna.Framework.MathHelper.TwoPi)
            {
                cameraROT += Microsoft.Xna.Framework.MathHelper.TwoPi;
            }
        }

        /// <summary>
        /// Runs the menu state once per frame. While talkingCounter is not zero, it is counted down
        /// and no menu input is read that frame. An accept sets it to 10, so input is read again on
        /// the eleventh frame after the press. The hero menu runs first, and a cooldown it starts
        /// also holds back the old-man step.
        /// </summary>
        private void update_talking()
        {
            if (talkingCounter != 0)
            {
                talkingCounter--;
                // A counter that has gone negative is brought back to 0 here.
                if (talkingCounter <= 0)
                {
                    talkingCounter = 0;
                }
                // Returns on every cooldown frame, including the one where the counter reaches 0.
                return;
            }

            // update hero
            if (talkingCounter == 0)
            {
                update_talking_hero();
            }

            // run if counter is still there
            if (talkingCounter != 0)
            {
                // A cooldown started by the hero menu on this frame keeps the old-man step from
                // running until the cooldown ends.
                return;
            }

            // update old man
            if (talkingCounter == 0)
            {
                update_talking_oldMan();
            }
        }

        /// <summary>
        /// Reads the stick, d-pad and A and B buttons for the screen named by talkingIdx_hero. The
        /// ranges are -1 for none, 0 to 5 pause, 6 to 11 main menu, 12 to 18 death screen, 19 to 20
        /// credits, 21 to 22 upgrade and 23 to 27 options; other values match nothing. Up and down
        /// wrap talkingSelectionIdx within the screen's item count.
        /// </summary>
        private void update_talking_hero()
        {
            // Gameplay state: no menu input is read.
            if (talkingIdx_hero == -1) // in game
            {
                return;
            }
            else if ((talkingIdx_hero == 0) || // pause
                    (talkingIdx_hero == 1) ||
                    (talkingIdx_hero == 2) ||
                    (talkingIdx_hero == 3) ||
                    (talkingIdx_hero == 4) ||
                    (talkingIdx_hero == 5)
                    )
            {
                //
                // pause
                //
                 
                // CAUGHT ATTENTION THIS IS HARDCODED FOR LITTLE/EASIER CHECKING
                // if i changed these indices after compiling... it will break this up
                

                // movement
                if (TrialMode == true)
                {
                    // In trial mode all six pause items, 0 to 5, can be reached. Moving down wraps
                    // from 5 to 0.
                    if ((controller.thumbLeftAsButtonDown == 1) ||
                        (controller.dPadAsButtonDown == 1))
                    {
                        if ((talkingSelectionIdx + 1) > 5) // pause screen has 6 options
                        {
                            talkingSelectionIdx = 0;
                        }
                        else
                        {
                            talkingSelectionIdx++;
                        }
                        // Every cursor move plays a forward or backward select sound.
                        audio_select_forward();
                    }
                    else if ((controller.thumbLeftAsButtonUp == 1) ||
                            (controller.dPadAsButtonUp == 1))
                    {
                        // Moving up wraps from 0 to 5.
                        if ((talkingSelectionIdx - 1) < 0)
                        {
                            talkingSelectionIdx = 5; // pause screen has 6 options
                        }
                        else
                        {
                            talkingSelectionIdx--;
                        }
                        audio_select_backward();
                    }
                }
                else if (TrialMode == false)
                {
                    if ((controller.thumbLeftAsButtonDown == 1) ||
                        (controller.dPadAsButtonDown == 1))
                    {
                        // Outside trial mode, item 4 is stepped over. Moving down from 3 lands on
                        // 5, and moving up from 5 lands on 3, so the upgrade item cannot be moved
                        // onto.
                        if ((talkingSelectionIdx + 1) == 4) // skip upgrade option
                        {
                            talkingSelectionIdx = 5;
                        }
                        else if ((talkingSelectionIdx + 1) > 5) // pause screen has 6 options
                        {
                            talkingSelectionIdx = 0;
                        }
                        else
                        {
                            talkingSelectionIdx++;
                        }
                        audio_select_forward();
                    }
                    else if ((controller.thumbLeftAsButtonUp == 1) ||
                            (controller.dPadAsButtonUp == 1))
                    {
                        if ((talkingSelectionIdx - 1) == 4) // skip upgrade option
                        {
                            talkingSelectionIdx = 3;
                        }
                        else if ((talkingSelectionIdx - 1) < 0)
                        {
                            talkingSelectionIdx = 5; // pause screen has 6 options
                        }
                        else
                        {
                            talkingSelectionIdx--;
                        }
                        audio_select_backward();
                    }
                }
                

                // selection
                if (controller.buttonA == 1)
                {
                    // The cooldown stops this A press from being read again on the following
                    // frames, on whatever screen is shown next.
                    talkingCounter = 10; // delay before another button can be pressed

                    audio_select_accept();

                    // continue
                    if (talkingSelectionIdx == 0)
                    {
                        // Continue, restart and exit each clear the hero screen and set
                        // talkingIdx_oldMan to 6, 11 and 10 respectively.
                        talkingIdx_hero = -1;
                        talkingIdx_oldMan = 6;
                    }
                    // restart
                    else if (talkingSelectionIdx == 1)
                    {
                        talkingIdx_hero = -1;
                        talkingIdx_oldMan = 11;
                    }
                    // exit
                    else if (talkingSelectionIdx == 2)
                    {
                        talkingIdx_hero = -1;
                        talkingIdx_oldMan = 10;
                    }
                    // options
                    else if (talkingSelectionIdx == 3)
                    {
                        talkingSelectionIdx = 0;
                        // Options opens the options screen at index 23, with the cursor on its
                        // first item and the old-man index cleared.
                        talkingIdx_hero = 23;
                        talkingIdx_oldMan = -1;
                    }
                    // upgrade
                    else if (talkingSelectionIdx == 4)
                    {
                        // Item 4 can only be moved onto in trial mode.
                        buyFullVersion();
                    }
                    // credits
                    else if (talkingSelectionIdx == 5)
                    {
                        talkingSelectionIdx = 0;
                        talkingIdx_hero = -1;
                        // Credits resets the cursor and sets the old-man index to 19.
                        talkingIdx_oldMan = 19;
                    }
                }
            }
            else if ((talkingIdx_hero == 6) ||
                        (talkingIdx_hero == 7) ||
                        (talkingIdx_hero == 8) ||
                        (talkingIdx_hero == 9) ||
                        (talkingIdx_hero == 10) ||
                        (talkingIdx_hero == 11)) // main menu
            {
                // movement
                if (TrialMode == true)
                {
                    // Uses the same six-item movement and trial-mode skip as the pause screen.
                    if ((controller.thumbLeftAsButtonDown == 1) ||
                        (controller.dPadAsButtonDown == 1))
                    {
                        if ((talkingSelectionIdx + 1) > 5) // main menu has 6 options
                        {
                            talkingSelectionIdx = 0;
                        }
                        else
                        {
                            talkingSelectionIdx++;
                        }
                        audio_select_forward();
                    }
                    else if ((controller.thumbLeftAsButtonUp == 1) ||
                            (controller.dPadAsButtonUp == 1))
                    {
                        if ((talkingSelectionIdx - 1) < 0)
                        {
                            talkingSelectionIdx = 5; // main menu has 6 options
                        }
                        else
                        {
                            talkingSelectionIdx--;
                        }
                        audio_select_backward();
                    }
                }
                else if (TrialMode == false)
                {
                    if ((controller.thumbLeftAsButtonDown == 1) ||
                        (controller.dPadAsButtonDown == 1))
                    {
                        if ((talkingSelectionIdx + 1) == 4)
                        {
                            talkingSelectionIdx = 5;
                        }
                        else if ((talkingSelectionIdx + 1) > 5) // main menu has 6 options
                        {
                            talkingSelectionIdx = 0;
                        }
                        else
                        {
                            talkingSelectionIdx++;
                        }
                        audio_select_forward();
                    }
                    else if ((controller.thumbLeftAsButtonUp == 1) ||
                            (controller.dPadAsButtonUp == 1))
                    {
                        if ((talkingSelectionIdx - 1) == 4)
                        {
                            talkingSelectionIdx = 3;
                        }
                        else if ((talkingSelectionIdx - 1) < 0)
                        {
                            talkingSelectionIdx = 5; // main menu has 6 options
                        }
                        else
                        {
                            talkingSelectionIdx--;
                        }
                        audio_select_backward();
                    }
                }
                

                // selection
                if (controller.buttonA == 1)
                {
                    talkingCounter = 10; // delay before another button can be pressed
                    audio_select_accept();

                    // Play Game
                    if (talkingSelectionIdx == 0)
                    {
                        // Play Game keeps the player's controls overridden, sets the old-man index
                        // to 8 and sets filmCameraIdx to 2, so update_ingame_camera swings the
                        // view toward infoManPOS.
                        hero.IsOverridingControls = true;
                        talkingIdx_hero = -1;
                        talkingIdx_oldMan = 8;
                        filmCameraIdx = 2;
                    }
                    // restart
                    else if (talkingSelectionIdx == 1)
                    {
                        talkingIdx_hero = -1;
                        talkingIdx_oldMan = 11; // Restart
                        // Unlike the pause screen, the main menu calls options_lookAtOldMan for
                        // restart, exit and credits.
                        options_lookAtOldMan();
                    }
                    // exit
                    else if (talkingSelectionIdx == 2)
                    {
                        talkingIdx_hero = -1;
                        talkingIdx_oldMan = 10; // exit
                        options_lookAtOldMan();
                    }
                    // options
                    else if (talkingSelectionIdx == 3)
                    {
                        talkingSelectionIdx = 0;
                        talkingIdx_hero = 23;
                        talkingIdx_oldMan = -1;
                    }
                    // upgrade
                    else if (talkingSelectionIdx == 4)
                    {
                        buyFullVersion();
                    }
                    // credits
                    else if (talkingSelectionIdx == 5)
                    {
                        talkingSelectionIdx = 0;
                        talkingIdx_hero = -1;
                        talkingIdx_oldMan = 19;
                        options_lookAtOldMan();
                    }
                }
            }
            else if ((talkingIdx_hero == 12) || // death
                    (talkingIdx_hero == 13) || // death
                    (talkingIdx_hero == 14) || // death
                    (talkingIdx_hero == 15) || // death
                    (talkingIdx_hero == 16) || // death
                    (talkingIdx_hero == 17) || // death
                    (talkingIdx_hero == 18)) // death
            {
                //
                // death screen
                //


                // CAUGHT ATTENTION THIS IS HARDCODED FOR LITTLE/EASIER CHECKING
                // if i changed these indices after compiling... it will break this up
                

                // movement
                if (TrialMode == true)
                {
                    if ((controller.thumbLeftAsButtonDown == 1) ||
                        (controller.dPadAsButtonDown == 1))
                    {
                        // The death screen has seven items, 0 to 6, and item 6 is continue. In
                        // trial mode moving down wraps from 6 to 0.
                        if ((talkingSelectionIdx + 1) > 6) // selection has 7 options
                        {
                            talkingSelectionIdx = 0;
                        }
                        else
                        {
                            talkingSelectionIdx++;
                        }
                        audio_select_forward();
                    }
                    else if ((controller.thumbLeftAsButtonUp == 1) ||
                            (controller.dPadAsButtonUp == 1))
                    {
                        if ((talkingSelectionIdx - 1) < 0)
                        {
                            // Moving up wraps from 0 to 6.
                            talkingSelectionIdx = 6; //selection has 7 options
                        }
                        else
                        {
                            talkingSelectionIdx--;
                        }
                        audio_select_backward();
                    }
                }
                else if (TrialMode == false)
                {
                    if ((controller.thumbLeftAsButtonDown == 1) ||
                        (controller.dPadAsButtonDown == 1) )
                    {
                        // Outside trial mode, item 4 is stepped over as in the other menus, but
                        // the wrap now runs between 6 and 0.
                        if ((talkingSelectionIdx + 1) == 4)
                        {
                            talkingSelectionIdx = 5;
                        }
                        else if ((talkingSelectionIdx + 1) > 6) // selection has 7 options
                        {
                            talkingSelectionIdx = 0;
                        }
                        else
                        {
                            talkingSelectionIdx++;
                        }
                        audio_select_forward();
                    }
                    else if ((controller.thumbLeftAsButtonUp == 1) ||
                            (controller.dPadAsButtonUp == 1))
                    {
                        if ((talkingSelectionIdx - 1) == 4)
                        {
                            talkingSelectionIdx = 3;
                        }
                        else if ((talkingSelectionIdx - 1) < 0)
                        {
                            talkingSelectionIdx = 6; //selection has 7 options
                        }
                        else
                        {
                            talkingSelectionIdx--;
                        }
                        audio_select_backward();
                    }
                }

                // back and potential unpause
                if (controller.buttonB == 1)
                {
                    // B closes the screen, unpauses and gives control back, without starting the
                    // cooldown.
                    talkingIdx_hero = -1;
                    PauseState_isPaused = false; // unpause
                    hero.IsOverridingControls = false; // control
                    audio_select_back();
                }
                // selection
                else if (controller.buttonA == 1)
                {
                    talkingCounter = 10; // delay before another button can be pressed
                    audio_select_accept();

                    // continue
                    if (talkingSelectionIdx == 6)
                    {
                        // Continue, item 6, does the same as B but also starts the cooldown and
                        // plays the accept sound.
                        talkingIdx_hero = -1;
                        PauseState_isPaused = false; // unpause
                        hero.IsOverridingControls = false; // control
                    }
                    // Play Game
                    else if (talkingSelectionIdx == 0)
                    {
                        // Play Game here also clears gameStarted before the scripted turn toward
                        // the info man.
                        gameStarted = false;
                        hero.IsOverridingControls = true;
                        talkingIdx_hero = -1;
                        talkingIdx_oldMan = 8;
                        filmCameraIdx = 2;
                    }
                    // restart
                    else if (talkingSelectionIdx == 1)
                    {
                        talkingIdx_hero = -1;
                        talkingIdx_oldMan = 11; // Restart
                        options_lookAtOldMan();
                    }
                    // exit
                    else if (talkingSelectionIdx == 2)
                    {
                        talkingIdx_hero = -1;
                        talkingIdx_oldMan = 10; // exit
                        options_lookAtOldMan();
                    }
                    // options
                    else if (talkingSelectionIdx == 3)
                    {
                        talkingSelectionIdx = 0;
                        talkingIdx_hero = 23;
                        talkingIdx_oldMan = -1;
                    }
                    // upgrade
                    else if (talkingSelectionIdx == 4)
                    {
                        buyFullVersion();
                    }
                    // credits
                    else if (talkingSelectionIdx == 5)
                    {
                        talkingSelectionIdx = 0;
                        talkingIdx_hero = -1;
                        talkingIdx_oldMan = 19;
                        options_lookAtOldMan();
                    }
                }
            }
            else if ((talkingIdx_hero == 19) || // credits display
                    (talkingIdx_hero == 20)) // credits display
            {
                // Credits has two items, 0 and 1, and wraps either way.
                if ((controller.thumbLeftAsButtonDown == 1) ||
                    (controller.dPadAsButtonDown == 1))
                {
                    if ((talkingSelectionIdx + 1) > 1) // 2 options
                    {
                        talkingSelectionIdx = 0;
                    }
                    else
                    {
                        talkingSelectionIdx++;
                    }
                    audio_select_forward();
                }
                else if ((controller.thumbLeftAsButtonUp == 1) ||
                        (controller.dPadAsButtonUp == 1))
                {
                    if ((talkingSelectionIdx - 1) < 0)
                    {
                        talkingSelectionIdx = 1; // 2 options
                    }
                    else
                    {
                        talkingSelectionIdx--;
                    }
                    audio_select_backward();
                }

                // selection
                if (controller.buttonA == 1)
                {
                    talkingCounter = 10; // delay before another button can be pressed
                    audio_select_accept();

                    if (talkingSelectionIdx == 0)
                    {
                        // Item 0 sets the old-man index to 10, the same value exit uses in the
                        // other menus. Item 1 only plays the accept sound and starts the cooldown.
                        talkingIdx_hero = -1;
                        talkingIdx_oldMan = 10;
                    }
                }
                // back
                else if (controller.buttonB == 1)
                {
                    talkingCounter = 10; // delay before another button can be pressed
                    // B resets the cursor and returns to the main menu.
                    talkingSelectionIdx = 0;
                    options_backToMainMenu();
                    audio_select_back();
                }
            }
            else if ((talkingIdx_hero == 21) || // upgrade screen
                    (talkingIdx_hero == 22))  // upgrade screen
            {
                if ((controller.thumbLeftAsButtonDown == 1) ||
                   (controller.dPadAsButtonDown == 1))
                {
                    // The upgrade screen also has two items, 0 for back and 1 for exit.
                    if ((talkingSelectionIdx + 1) > 1) // 2 options
                    {
                        talkingSelectionIdx = 0;
                    }
                    else
                    {
                        talkingSelectionIdx++;
                    }
                    audio_select_forward();
                }
                else if ((controller.thumbLeftAsButtonUp == 1) ||
                        (controller.dPadAsButtonUp == 1))
                {
                    if ((talkingSelectionIdx - 1) < 0)
                    {
                        talkingSelectionIdx = 1; // 2 options
                    }
                    else
                    {
                        talkingSelectionIdx--;
                    }
                    audio_select_backward();
                }

                // selection
                if (controller.buttonA == 1)
                {
                    talkingCounter = 10; // delay before another button can be pressed
                    audio_select_accept();

                    if (talkingSelectionIdx == 0) // go back
                    {
                        options_backToMainMenu();
                    }
                    else if (talkingSelectionIdx == 1) // exit
                    {
                        // Exit reads Guide.IsTrialMode from GamerServices rather than the
                        // TrialMode field. A trial game shows the full-version banner, and a full
                        // game calls Exit().
                        if (Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode == true)
                        {
                            isShowingFullVersionBanner = true;
                        }
                        else
                        {
                            Exit();
                        }
                    }
                }
                else if (controller.buttonB == 1)
                {
                    // B returns to the main menu without resetting the cursor.
                    talkingCounter = 10; // delay before another button can be pressed 
                    options_backToMainMenu();
                    audio_select_back();
                }
            }
            else if ((talkingIdx_hero == 23) || // options
                    (talkingIdx_hero == 24) || // options
                    (talkingIdx_hero == 25) || // options
                    (talkingIdx_hero == 26) || // options
                    (talkingIdx_hero == 27))  // options
            {
                if ((controller.thumbLeftAsButtonDown == 1) ||
                    (controller.dPadAsButtonDown == 1))
                {
                    // The options screen has five items: 0 effects volume, 1 ambient volume, 2
                    // gore, 3 vibration and 4 screen effects.
                    if ((talkingSelectionIdx + 1) > 4) // options has 5 options
                    {
                        talkingSelectionIdx = 0;
                    }
                    else
                    {
                        talkingSelectionIdx++;
                    }
                    audio_select_forward();
                }
                else if ((controller.thumbLeftAsButtonUp == 1) ||
                        (controller.dPadAsButtonUp == 1))
                {
                    if ((talkingSelectionIdx - 1) < 0)
                    {
                        talkingSelectionIdx = 4; // options has 5 options
                    }
                    else
                    {
                        talkingSelectionIdx--;
                    }
                    audio_select_backward();
                }

                // selection
                if ((controller.thumbLeftAsButtonRight == 1) ||
                    (controller.dPadAsButtonRight == 1))
                {
                    if (talkingSelectionIdx == 0) // effects vol
                    {
                        // Right raises the effects volume by 0.05, up to 1.0, and applies it to
                        // the foley category at once; going from 0 to 1 takes twenty presses. A
                        // select sound plays so the new level can be heard, which the ambient item
                        // does not do.
                        optionVolumeEffects += 0.05f;
                        if (optionVolumeEffects > 1.00f)
                        {
                            optionVolumeEffects = 1.00f;
                        }
                        audioCategory_foley.SetVolume(optionVolumeEffects);
                        audio_select_backward();
                    }
                    else if (talkingSelectionIdx == 1) // ambient vol
                    {
                        // The ambient volume uses the same 0.05 step and 0 to 1 clamp and is
                        // applied to the ambient category.
                        optionVolumeAmbient += 0.05f;
                        if (optionVolumeAmbient > 1.00f)
                        {
                            optionVolumeAmbient = 1.00f;
                        }
                        audioCategory_ambient.SetVolume(optionVolumeAmbient);
                    }
                }
                else if ((controller.thumbLeftAsButtonLeft == 1) ||
                        (controller.dPadAsButtonLeft == 1))
                {
                    if (talkingSelectionIdx == 0) // effects vol
                    {
                        // Left lowers the effects volume by 0.05, with a floor of 0.
                        optionVolumeEffects -= 0.05f;
                        if (optionVolumeEffects < 0.00f)
                        {
                            optionVolumeEffects = 0.00f;
                        }
                        audioCategory_foley.SetVolume(optionVolumeEffects);
                        audio_select_backward();
                    }
                    else if (talkingSelectionIdx == 1) // ambient vol
                    {
                        // The ambient volume is lowered the same way, with a floor of 0.
                        optionVolumeAmbient -= 0.05f;
                        if (optionVolumeAmbient < 0.00f)
                        {
                            optionVolumeAmbient = 0.00f;
                        }
                        audioCategory_ambient.SetVolume(optionVolumeAmbient);
                    }
                }

                if (controller.buttonA == 1)// selection
                {
                    // The cooldown starts on any A press, even on the two volume items where A
                    // changes nothing.
                    talkingCounter = 10; // delay before another button can be pressed

                    if (talkingSelectionIdx == 2) // gore.
                    {
                        // A toggles the gore, vibration and screen-effects flags for items 2 to 4,
                        // each with the accept sound.
                        optionBool_gore = !optionBool_gore;
                        audio_select_accept();
                    }
                    else if (talkingSelectionIdx == 3) // vibration
                    {
                        optionBool_vibration = !optionBool_vibration;
                        audio_select_accept();
                    }
                    else if (talkingSelectionIdx == 4) // screenFX
                    {
                        optionBool_screenFX = !optionBool_screenFX;
                        audio_select_accept();
                    }
                }
                else if (controller.buttonB == 1)
                {
                    // B returns to the main menu.
                    talkingCounter = 10; // delay before another button can be pressed
                    options_backToMainMenu();
                    audio_select_back();
                }
            }
        }
    }
}
