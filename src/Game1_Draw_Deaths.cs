/*
 * Advances and draws every pending death animation each frame, walking the DeathAnis list from its
 * last entry to its first. Each entry first settles toward the floor. The shared
 * cameraPOS_forRendering field is then set to the entry's offset from the hero. Its animation
 * players are refreshed and its meshes drawn, with enemy textures chosen by charType. Enemy
 * entries whose animations have all finished while resting on the floor are replaced by a
 * DeathModel, whose code is built from aniType and charType, and are removed from the list. Hero
 * entries are never removed; when their animation finishes while gameStarted is true, the method
 * switches the game into its end-of-run state and plays a sound.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;


namespace Hypotenuse
{
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Receives the frame's GameTime only to pass it on by reference to
        /// refreshAnimationData_Death. The method changes state while it draws: it reads and writes
        /// DeathAnis, DeathModels and cameraPOS_forRendering, and on a hero death several game-flow
        /// fields. Calling it twice in one frame would apply the gravity step twice and refresh
        /// every animation player twice. Dispatch is two-level: isHero picks the path, then aniType
        /// picks the meshes. Inside enemy branches, charType picks the texture and the DeathModel
        /// code.
        /// </summary>
        void draw_ingame_deaths(ref GameTime gameTime)
        {
            // With zero entries the method does nothing; the for loop below would equally start at
            // -1 and run no passes.
            if (DeathAnis.Count > 0)
            {
                // Walks from the last index down to 0, so DeathAnis.RemoveAt(on_guy) inside a pass
                // only shifts entries at higher indices, which have already been visited this
                // call. For example, with three entries, removing index 2 leaves indices 0 and 1
                // in place for the next two passes. A forward loop would skip whichever entry slid
                // into the removed slot.
                for (int on_guy = DeathAnis.Count - 1; on_guy >= 0; on_guy--)
                {
                    //if got knocked while falling, drop toward the floor
                    if (DeathAnis[on_guy].POS.Y != 0)
                    {
                        // Any non-zero height, above or below the floor, is lowered by
                        // CommonVars.gravityForce once per call. The fall speed therefore follows
                        // the call rate, not gameTime. With a height of 2.5 and a gravityForce of
                        // 1, three calls give 1.5, then 0.5, then -0.5, which the clamp below
                        // turns into 0.
                        DeathAnis[on_guy].POS.Y -= CommonVars.gravityForce;
                        //got floor yet?
                        if (DeathAnis[on_guy].POS.Y < 0)
                        {
                            // Snapping to exactly 0 instead of keeping the overshoot is what lets
                            // the enemy removal tests pass, since they compare POS.Y == 0 exactly.
                            // Once the height is 0, the test above skips this entry on later
                            // calls.
                            DeathAnis[on_guy].POS.Y = 0;
                        }
                    }
                    // Stores the vector from this entry to the hero. For example, a hero at (10,
                    // 0, 5) and an entry at (4, 1, 5) give (6, -1, 0). The field belongs to the
                    // whole class and is overwritten for every entry just before that entry's draw
                    // calls. Anything that reads it during those calls therefore sees the current
                    // entry's offset. Moving this line below the draws would leave such readers
                    // with the previous entry's value.
                    cameraPOS_forRendering = (hero.POS - (DeathAnis[on_guy].POS));
                    // Enemy and hero entries take separate paths. Enemy entries use enemy assets
                    // recolored by charType and leave the list once finished. Hero entries use
                    // hero assets and stay in the list. The else-if on isHero further down covers
                    // exactly the remaining case, so every entry enters one of the two paths after
                    // the shared gravity and camera steps.
                    if (!DeathAnis[on_guy].isHero)
                    //DeathGuy
                    {
                        // aniType 5, like 1 through 4 below, is a single-piece death: one
                        // animation player, ap, drives the whole m_enemy mesh. These five branches
                        // share the same mesh, textures and finish test. They differ only in the
                        // code passed to DeathModel, which for the plain enemy equals aniType.
                        if (DeathAnis[on_guy].aniType == 5)
                        {
                            // Refreshes ap before drawing so this frame renders the updated pose.
                            // POS and ROT go in by reference, so the call can read them and is
                            // able to change them for this entry. The gravity step has already
                            // been applied to POS at this point.
                            refreshAnimationData_Death(ref DeathAnis[on_guy].ap, ref DeathAnis[on_guy].POS, ref DeathAnis[on_guy].ROT, ref gameTime);
                            // charType selects only the texture; mesh, animation player and
                            // lighting are the same in all three cases. 7 uses t_enemyDark, 8 uses
                            // t_enemyLight, and every other value falls through to t_enemy. The
                            // same three-way test repeats in every enemy branch, both for drawing
                            // and for picking the DeathModel code. Adding a new charType means
                            // touching each of those places.
                            if (DeathAnis[on_guy].charType == 7)
                            {
                                // The two light directions come from the entry itself, not from a
                                // shared field. Two entries with the same charType can therefore
                                // still be lit differently.
                                drawModel_animatedChar(
                                    ref m_enemy,
                                    ref t_enemyDark,
                                    ref DeathAnis[on_guy].ap,
                                    ref DeathAnis[on_guy].lightDirBlue,
                                    ref DeathAnis[on_guy].lightDirPeach,
                                    ref shader_animated);
                            }
                            else if (DeathAnis[on_guy].charType == 8)
                            {
                                // charType 8 draws the same m_enemy mesh with t_enemyLight.
                                drawModel_animatedChar(
                                    ref m_enemy,
                                    ref t_enemyLight,
                                    ref DeathAnis[on_guy].ap,
                                    ref DeathAnis[on_guy].lightDirBlue,
                                    ref DeathAnis[on_guy].lightDirPeach,
                                    ref shader_animated);
                            }
                            else
                            {
                                // Default case: any charType other than 7 or 8 uses the base
                                // t_enemy texture, and later the bare aniType code.
                                drawModel_animatedChar(
                                    ref m_enemy,
                                    ref t_enemy,
                                    ref DeathAnis[on_guy].ap,
                                    ref DeathAnis[on_guy].lightDirBlue,
                                    ref DeathAnis[on_guy].lightDirPeach,
                                    ref shader_animated);
                            }

                            // An enemy leaves the animated list only when ap reports finished and
                            // its height is exactly on the floor. An enemy that finishes mid-air
                            // keeps being refreshed and drawn here while the gravity step lowers
                            // it on later calls. Both conditions are tested after drawing, so the
                            // finishing frame is still rendered through the animated path.
                            if (DeathAnis[on_guy].ap.hasFinishedAnimating && DeathAnis[on_guy].POS.Y == 0)
                            {
                                if (DeathAnis[on_guy].charType == 7)
                                {
                                    // The DeathModel code encodes both choices: charType 7 adds
                                    // 100 to aniType, charType 8 adds 200, and other types use
                                    // aniType alone. For aniType 5 this gives 105, 205 or 5. POS
                                    // and ROT are passed by reference while the entry still
                                    // exists, before the removal below.
                                    DeathModels.Add(new DeathModel(105, ref DeathAnis[on_guy].POS, ref DeathAnis[on_guy].ROT));
                                }
                                else if (DeathAnis[on_guy].charType == 8)
                                {
                                    DeathModels.Add(new DeathModel(205, ref DeathAnis[on_guy].POS, ref DeathAnis[on_guy].ROT));
                                }
                                else
                                {
                                    DeathModels.Add(new DeathModel(5, ref DeathAnis[on_guy].POS, ref DeathAnis[on_guy].ROT));
                                }
                                // Removal is the last step of the pass. After RemoveAt, the index
                                // on_guy refers to a different entry or to none, so nothing later
                                // in this pass may touch DeathAnis[on_guy]. The next pass uses
                                // on_guy - 1, which the removal does not move.
                                DeathAnis.RemoveAt(on_guy);
                            }
                        }
                        else if (DeathAnis[on_guy].aniType == 1)
                        {
                            // aniType 1 follows the same single-piece pattern as aniType 5:
                            // refresh ap, draw m_enemy with the charType texture, and convert to a
                            // DeathModel once finished on the floor.
                            refreshAnimationData_Death(ref DeathAnis[on_guy].ap, ref DeathAnis[on_guy].POS, ref DeathAnis[on_guy].ROT, ref gameTime);
                            // Same dark / light / base texture choice as in the aniType 5 branch.
                            if (DeathAnis[on_guy].charType == 7)
                            {
                                drawModel_animatedChar(
                                    ref m_enemy,
                                    ref t_enemyDark,
                                    ref DeathAnis[on_guy].ap,
                                    ref DeathAnis[on_guy].lightDirBlue,
                                    ref DeathAnis[on_guy].lightDirPeach,
                                    ref shader_animated);
                            }
                            else if (DeathAnis[on_guy].charType == 8)
                            {
                                drawModel_animatedChar(
                                    ref m_enemy,
                                    ref t_enemyLight,
                                    ref DeathAnis[on_guy].ap,
                                    ref DeathAnis[on_guy].lightDirBlue,
                                    ref DeathAnis[on_guy].lightDirPeach,
                                    ref shader_animated);
                            }
                            else
                            {
                                drawModel_animatedChar(
                                    ref m_enemy,
                                    ref t_enemy,
                                    ref DeathAnis[on_guy].ap,
                                    ref DeathAnis[on_guy].lightDirBlue,
                                    ref DeathAnis[on_guy].lightDirPeach,
                                    ref shader_animated);
                            }

                            // Both the finished flag and the exact floor height must hold in the
                            // same call. An entry that finishes while POS.Y is still above 0 waits
                            // here until the gravity step at the top of the loop brings it down on
                            // a later call.
                            if (DeathAnis[on_guy].ap.hasFinishedAnimating && DeathAnis[on_guy].POS.Y == 0)
                            {
                                if (DeathAnis[on_guy].charType == 7)
                                {
                                    // aniType 1 maps to 101 for charType 7, 201 for charType 8 and
                                    // 1 otherwise, by the +100 / +200 rule.
                                    DeathModels.Add(new DeathModel(101, ref DeathAnis[on_guy].POS, ref DeathAnis[on_guy].ROT));
                                }
                                else if (DeathAnis[on_guy].charType == 8)
                                {
                                    DeathModels.Add(new DeathModel(201, ref DeathAnis[on_guy].POS, ref DeathAnis[on_guy].ROT));
                                }
                                else
                                {
                                    DeathModels.Add(new DeathModel(1, ref DeathAnis[on_guy].POS, ref DeathAnis[on_guy].ROT));
                                }
                                // Once removed, the entry is never again both in this list and in
                                // DeathModels; later calls only see the DeathModel.
                                DeathAnis.RemoveAt(on_guy);
                            }
                        }
                        else if (DeathAnis[on_guy].aniType == 2)
                        {
                            // aniType 2: single-piece enemy death, built the same way as aniType 1
                            // apart from its DeathModel codes.
                            refreshAnimationData_Death(ref DeathAnis[on_guy].ap, ref DeathAnis[on_guy].POS, ref DeathAnis[on_guy].ROT, ref gameTime);
                            if (DeathAnis[on_guy].charType == 7)
                            {
                                drawModel_animatedChar(
                                    ref m_enemy,
                                    ref t_enemyDark,
                                    ref DeathAnis[on_guy].ap,
                                    ref DeathAnis[on_guy].lightDirBlue,
                                    ref DeathAnis[on_guy].lightDirPeach,
                                    ref shader_animated);
                            }
                            else if (DeathAnis[on_guy].charType == 8)
                            {
                                drawModel_animatedChar(
                                    ref m_enemy,
                                    ref t_enemyLight,
                                    ref DeathAnis[on_guy].ap,
                                    ref DeathAnis[on_guy].lightDirBlue,
                                    ref DeathAnis[on_guy].lightDirPeach,
                                    ref shader_animated);
                            }
                            else
                            {
                                drawModel_animatedChar(
                                    ref m_enemy,
                                    ref t_enemy,
                                    ref DeathAnis[on_guy].ap,
                                    ref DeathAnis[on_guy].lightDirBlue,
                                    ref DeathAnis[on_guy].lightDirPeach,
                                    ref shader_animated);
                            }

                            // Converted only on a call where ap.hasFinishedAnimating is true and
                            // the entry rests on the floor; until then it is redrawn on every
                            // call.
                            if (DeathAnis[on_guy].ap.hasFinishedAnimating && DeathAnis[on_guy].POS.Y == 0)
                            {
                                if (DeathAnis[on_guy].charType == 7)
                                {
                                    // aniType 2 yields 102 for charType 7, 202 for charType 8 and
                                    // 2 for any other charType.
                                    DeathModels.Add(new DeathModel(102, ref DeathAnis[on_guy].POS, ref DeathAnis[on_guy].ROT));
                                }
                                else if (DeathAnis[on_guy].charType == 8)
                                {
                                    DeathModels.Add(new DeathModel(202, ref DeathAnis[on_guy].POS, ref DeathAnis[on_guy].ROT));
                                }
                                else
                                {
                                    DeathModels.Add(new DeathModel(2, ref DeathAnis[on_guy].POS, ref DeathAnis[on_guy].ROT));
                                }
                                // Removed right after its DeathModel is added, inside the same
                                // finished-and-on-floor block.
                                DeathAnis.RemoveAt(on_guy);
                            }
                        }
                        else if (DeathAnis[on_guy].aniType == 3)
                        {
                            // aniType 3: single-piece enemy death with the same structure. Its
                            // final codes are 103, 203 or 3.
                            refreshAnimationData_Death(ref DeathAnis[on_guy].ap, ref DeathAnis[on_guy].POS, ref DeathAnis[on_guy].ROT, ref gameTime);
                            if (DeathAnis[on_guy].charType == 7)
                            {
                                drawModel_animatedChar(
                                    ref m_enemy,
                                    ref t_enemyDark,
                                    ref DeathAnis[on_guy].ap,
                                    ref DeathAnis[on_guy].lightDirBlue,
                                    ref DeathAnis[on_guy].lightDirPeach,
                                    ref shader_animated);
                            }
                            else if (DeathAnis[on_guy].charType == 8)
                            {
                                drawModel_animatedChar(
                                    ref m_enemy,
                                    ref t_enemyLight,
                                    ref DeathAnis[on_guy].ap,
                                    ref DeathAnis[on_guy].lightDirBlue,
                                    ref DeathAnis[on_guy].lightDirPeach,
                                    ref shader_animated);
                            }
                            else
                            {
                                drawModel_animatedChar(
                                    ref m_enemy,
                                    ref t_enemy,
                                    ref DeathAnis[on_guy].ap,
                                    ref DeathAnis[on_guy].lightDirBlue,
                                    ref DeathAnis[on_guy].lightDirPeach,
                                    ref shader_animated);
                            }

                            // For example, with charType 8, a finished ap and POS.Y at 0 on this
                            // call, this block adds DeathModel code 203 and removes the entry.
                            if (DeathAnis[on_guy].ap.hasFinishedAnimating && DeathAnis[on_guy].POS.Y == 0)
                            {
                                if (DeathAnis[on_guy].charType == 7)
                                {
                                    DeathModels.Add(new DeathModel(103, ref DeathAnis[on_guy].POS, ref DeathAnis[on_guy].ROT));
                                }
                                else if (DeathAnis[on_guy].charType == 8)
                                {
                                    DeathModels.Add(new DeathModel(203, ref DeathAnis[on_guy].POS, ref DeathAnis[on_guy].ROT));
                                }
                                else
                                {
                                    DeathModels.Add(new DeathModel(3, ref DeathAnis[on_guy].POS, ref DeathAnis[on_guy].ROT));
                                }
                                DeathAnis.RemoveAt(on_guy);
                            }
                        }
                        else if (DeathAnis[on_guy].aniType == 4)
                        {
                            // aniType 4 is the last of the single-piece enemy deaths, which are
                            // numbered 1 to 5. Its codes are 104, 204 or 4.
                            refreshAnimationData_Death(ref DeathAnis[on_guy].ap, ref DeathAnis[on_guy].POS, ref DeathAnis[on_guy].ROT, ref gameTime);
                            if (DeathAnis[on_guy].charType == 7)
                            {
                                drawModel_animatedChar(
                                    ref m_enemy,
                                    ref t_enemyDark,
                                    ref DeathAnis[on_guy].ap,
                                    ref DeathAnis[on_guy].lightDirBlue,
                                    ref DeathAnis[on_guy].lightDirPeach,
                                    ref shader_animated);
                            }
                            else if (DeathAnis[on_guy].charType == 8)
                            {
                                drawModel_animatedChar(
                                    ref m_enemy,
                                    ref t_enemyLight,
                                    ref DeathAnis[on_guy].ap,
                                    ref DeathAnis[on_guy].lightDirBlue,
                                    ref DeathAnis[on_guy].lightDirPeach,
                                    ref shader_animated);
                            }
                            else
                            {
                                drawModel_animatedChar(
                                    ref m_enemy,
                                    ref t_enemy,
                                    ref DeathAnis[on_guy].ap,
                                    ref DeathAnis[on_guy].lightDirBlue,
                                    ref DeathAnis[on_guy].lightDirPeach,
                                    ref shader_animated);
                            }

                            // Same finish-and-floor test as the other single-piece branches; it is
                            // evaluated only after this call's draw.
                            if (DeathAnis[on_guy].ap.hasFinishedAnimating && DeathAnis[on_guy].POS.Y == 0)
                            {
                                if (DeathAnis[on_guy].charType == 7)
                                {
                                    // charType 7 with aniType 4 gives 104.
                                    DeathModels.Add(new DeathModel(104, ref DeathAnis[on_guy].POS, ref DeathAnis[on_guy].ROT));
                                }
                                else if (DeathAnis[on_guy].charType == 8)
                                {
                                    DeathModels.Add(new DeathModel(204, ref DeathAnis[on_guy].POS, ref DeathAnis[on_guy].ROT));
                                }
                                else
                                {
                                    DeathModels.Add(new DeathModel(4, ref DeathAnis[on_guy].POS, ref DeathAnis[on_guy].ROT));
                                }
                                DeathAnis.RemoveAt(on_guy);
                            }
                        }
                        else if (DeathAnis[on_guy].aniType == 6)
                        {
                            // aniType 6 is a three-piece death. The body is drawn as three meshes,
                            // m_death_mid_01, _02 and _03. Each piece is driven by its own
                            // animation player (ap, ap_secondary, ap_tertiary), but all are placed
                            // with the same POS and ROT and lit by the same two light directions.
                            // aniType 7 below draws exactly the same pieces and textures; the two
                            // differ only in their DeathModel codes.
                            refreshAnimationData_Death(ref DeathAnis[on_guy].ap, ref DeathAnis[on_guy].POS, ref DeathAnis[on_guy].ROT, ref gameTime);
                            if (DeathAnis[on_guy].charType == 7)
                            {
                                // In a split death one texture covers all three meshes, chosen by
                                // charType from the midAngled set: the dark variant for 7, the
                                // light variant for 8, the base one otherwise.
                                drawModel_animatedChar(
                                    ref m_death_mid_01,
                                    ref t_enemyDarkDeath_midAngled,
                                    ref DeathAnis[on_guy].ap,
                                    ref DeathAnis[on_guy].lightDirBlue,
                                    ref DeathAnis[on_guy].lightDirPeach,
                                    ref shader_animated);
                            }
                            else if (DeathAnis[on_guy].charType == 8)
                            {
                                drawModel_animatedChar(
                                    ref m_death_mid_01,
                                    ref t_enemyLightDeath_midAngled,
                                    ref DeathAnis[on_guy].ap,
                                    ref DeathAnis[on_guy].lightDirBlue,
                                    ref DeathAnis[on_guy].lightDirPeach,
                                    ref shader_animated);
                            }
                            else
                            {
                                drawModel_animatedChar(
                                    ref m_death_mid_01,
                                    ref t_enemyDeath_midAngled,
                                    ref DeathAnis[on_guy].ap,
                                    ref DeathAnis[on_guy].lightDirBlue,
                                    ref DeathAnis[on_guy].lightDirPeach,
                                    ref shader_animated);
                            }

                            // Each player is refreshed immediately before the mesh it drives is
                            // drawn. All three refresh calls receive the same POS and ROT by
                            // reference, so any change one of them makes is seen by the next piece
                            // in the same call.
                            refreshAnimationData_Death(ref DeathAnis[on_guy].ap_secondary, ref DeathAnis[on_guy].POS, ref DeathAnis[on_guy].ROT, ref gameTime);
                            if (DeathAnis[on_guy].charType == 7)
                            {
                                // Second piece: m_death_mid_02 with the same charType texture as
                                // the first piece.
                                drawModel_animatedChar(
                                    ref m_death_mid_02,
                                    ref t_enemyDarkDeath_midAngled,
                                    ref DeathAnis[on_guy].ap_secondary,
                                    ref DeathAnis[on_guy].lightDirBlue,
                                    ref DeathAnis[on_guy].lightDirPeach,
                                    ref shader_animated);
                            }
                            else if (DeathAnis[on_guy].charType == 8)
                            {
                                drawModel_animatedChar(
                                    ref m_death_mid_02,
                                    ref t_enemyLightDeath_midAngled,
                                    ref DeathAnis[on_guy].ap_secondary,
                                    ref DeathAnis[on_guy].lightDirBlue,
                                    ref DeathAnis[on_guy].lightDirPeach,
                                    ref shader_animated);
                            }
                            else
                            {
                                drawModel_animatedChar(
                                    ref m_death_mid_02,
                                    ref t_enemyDeath_midAngled,
                                    ref DeathAnis[on_guy].ap_secondary,
                                    ref DeathAnis[on_guy].lightDirBlue,
                                    ref DeathAnis[on_guy].lightDirPeach,
                                    ref shader_animated);
                            }

                            // Third piece, driven by ap_tertiary and drawn with the same texture
                            // as the first two.
                            refreshAnimationData_Death(ref DeathAnis[on_guy].ap_tertiary, ref DeathAnis[on_guy].POS, ref DeathAnis[on_guy].ROT, ref gameTime);
                            if (DeathAnis[on_guy].charType == 7)
                            {
                                drawModel_animatedChar(
                                    ref m_death_mid_03,
                                    ref t_enemyDarkDeath_midAngled,
                                    ref DeathAnis[on_guy].ap_tertiary,
                                    ref DeathAnis[on_guy].lightDirBlue,
                                    ref DeathAnis[on_guy].lightDirPeach,
                                    ref shader_animated);
                            }
                            else if (DeathAnis[on_guy].charType == 8)
                            {
                                drawModel_animatedChar(
                                    ref m_death_mid_03,
                                    ref t_enemyLightDeath_midAngled,
                                    ref DeathAnis[on_guy].ap_tertiary,
                                    ref DeathAnis[on_guy].lightDirBlue,
                                    ref DeathAnis[on_guy].lightDirPeach,
                                    ref shader_animated);
                            }
                            else
                            {
                                drawModel_animatedChar(
                                    ref m_death_mid_03,
                                    ref t_enemyDeath_midAngled,
                                    ref DeathAnis[on_guy].ap_tertiary,
                                    ref DeathAnis[on_guy].lightDirBlue,
                                    ref DeathAnis[on_guy].lightDirPeach,
                                    ref shader_animated);
                            }

                            // A split enemy is converted only when all three players have finished
                            // and it rests on the floor. If the pieces finish at different times,
                            // every piece keeps being refreshed and drawn on each call until the
                            // slowest one is done.
                            if (DeathAnis[on_guy].ap.hasFinishedAnimating && DeathAnis[on_guy].ap_secondary.hasFinishedAnimating &&
                                DeathAnis[on_guy].ap_tertiary.hasFinishedAnimating && DeathAnis[on_guy].POS.Y == 0)
                            {
                                if (DeathAnis[on_guy].charType == 7)
                                {
                                    // aniType 6 gives codes 106, 206 or 6.
                                    DeathModels.Add(new DeathModel(106, ref DeathAnis[on_guy].POS, ref DeathAnis[on_guy].ROT));
                                }
                                else if (DeathAnis[on_guy].charType == 8)
                                {
                                    DeathModels.Add(new DeathModel(206, ref DeathAnis[on_guy].POS, ref DeathAnis[on_guy].ROT));
                                }
                                else
                                {
                                    DeathModels.Add(new DeathModel(6, ref DeathAnis[on_guy].POS, ref DeathAnis[on_guy].ROT));
                                }
                                // Removal happens only inside the all-finished block, so a partly
                                // finished split enemy stays in the list.
                                DeathAnis.RemoveAt(on_guy);
                            }
                        }
                        else if (DeathAnis[on_guy].aniType == 7)
                        {
                            // aniType 7 uses the same three mid pieces, textures and finish test
                            // as aniType 6. Only its codes, 107, 207 and 7, set it apart.
                            refreshAnimationData_Death(ref DeathAnis[on_guy].ap, ref DeathAnis[on_guy].POS, ref DeathAnis[on_guy].ROT, ref gameTime);
                            if (DeathAnis[on_guy].charType == 7)
                            {
                                drawModel_animatedChar(
                                    ref m_death_mid_01,
                                    ref t_enemyDarkDeath_midAngled,
                                    ref DeathAnis[on_guy].ap,
                                    ref DeathAnis[on_guy].lightDirBlue,
                                    ref DeathAnis[on_guy].lightDirPeach,
                                    ref shader_animated);
                            }
                            else if (DeathAnis[on_guy].charType == 8)
                            {
                                drawModel_animatedChar(
                                    ref m_death_mid_01,
                                    ref t_enemyLightDeath_midAngled,
                                    ref DeathAnis[on_guy].ap,
                                    ref DeathAnis[on_guy].lightDirBlue,
                                    ref DeathAnis[on_guy].lightDirPeach,
                                    ref shader_animated);
                            }
                            else
                            {
                                drawModel_animatedChar(
                                    ref m_death_mid_01,
                                    ref t_enemyDeath_midAngled,
                                    ref DeathAnis[on_guy].ap,
                                    ref DeathAnis[on_guy].lightDirBlue,
                                    ref DeathAnis[on_guy].lightDirPeach,
                                    ref shader_animated);
                            }

                            // The second mid piece is again refreshed from ap_secondary just
                            // before its own draw.
                            refreshAnimationData_Death(ref DeathAnis[on_guy].ap_secondary, ref DeathAnis[on_guy].POS, ref DeathAnis[on_guy].ROT, ref gameTime);
                            if (DeathAnis[on_guy].charType == 7)
                            {
                                drawModel_animatedChar(
                                    ref m_death_mid_02,
                                    ref t_enemyDarkDeath_midAngled,
                                    ref DeathAnis[on_guy].ap_secondary,
                                    ref DeathAnis[on_guy].lightDirBlue,
                                    ref DeathAnis[on_guy].lightDirPeach,
                                    ref shader_animated);
                            }
                            else if (DeathAnis[on_guy].charType == 8)
                            {
                                drawModel_animatedChar(
                                    ref m_death_mid_02,
                                    ref t_enemyLightDeath_midAngled,
                                    ref DeathAnis[on_guy].ap_secondary,
                                    ref DeathAnis[on_guy].lightDirBlue,
                                    ref DeathAnis[on_guy].lightDirPeach,
                                    ref shader_animated);
                            }
                            else
                            {
                                drawModel_animatedChar(
                                    ref m_death_mid_02,
                                    ref t_enemyDeath_midAngled,
                                    ref DeathAnis[on_guy].ap_secondary,
                                    ref DeathAnis[on_guy].lightDirBlue,
                                    ref DeathAnis[on_guy].lightDirPeach,
                                    ref shader_animated);
                            }

                            // The third mid piece uses ap_tertiary, exactly as in aniType 6.
                            refreshAnimationData_Death(ref DeathAnis[on_guy].ap_tertiary, ref DeathAnis[on_guy].POS, ref DeathAnis[on_guy].ROT, ref gameTime);
                            if (DeathAnis[on_guy].charType == 7)
                            {
                                drawModel_animatedChar(
                                    ref m_death_mid_03,
                                    ref t_enemyDarkDeath_midAngled,
                                    ref DeathAnis[on_guy].ap_tertiary,
                                    ref DeathAnis[on_guy].lightDirBlue,
                                    ref DeathAnis[on_guy].lightDirPeach,
                                    ref shader_animated);
                            }
                            else if (DeathAnis[on_guy].charType == 8)
                            {
                                drawModel_animatedChar(
                                    ref m_death_mid_03,
                                    ref t_enemyLightDeath_midAngled,
                                    ref DeathAnis[on_guy].ap_tertiary,
                                    ref DeathAnis[on_guy].lightDirBlue,
                                    ref DeathAnis[on_guy].lightDirPeach,
                                    ref shader_animated);
                            }
                            else
                            {
                                drawModel_animatedChar(
                                    ref m_death_mid_03,
                                    ref t_enemyDeath_midAngled,
                                    ref DeathAnis[on_guy].ap_tertiary,
                                    ref DeathAnis[on_guy].lightDirBlue,
                                    ref DeathAnis[on_guy].lightDirPeach,
                                    ref shader_animated);
                            }

                            // All three players finished plus POS.Y exactly 0; otherwise the entry
                            // is simply drawn again next call.
                            if (DeathAnis[on_guy].ap.hasFinishedAnimating && DeathAnis[on_guy].ap_secondary.hasFinishedAnimating &&
                                DeathAnis[on_guy].ap_tertiary.hasFinishedAnimating && DeathAnis[on_guy].POS.Y == 0)
                            {
                                if (DeathAnis[on_guy].charType == 7)
                                {
                                    // aniType 7 with charType 7 gives 107; with charType 8, 207;
                                    // any other charType, 7.
                                    DeathModels.Add(new DeathModel(107, ref DeathAnis[on_guy].POS, ref DeathAnis[on_guy].ROT));
                                }
                                else if (DeathAnis[on_guy].charType == 8)
                                {
                                    DeathModels.Add(new DeathModel(207, ref DeathAnis[on_guy].POS, ref DeathAnis[on_guy].ROT));
                                }
                                else
                                {
                                    DeathModels.Add(new DeathModel(7, ref DeathAnis[on_guy].POS, ref DeathAnis[on_guy].ROT));
                                }
                                DeathAnis.RemoveAt(on_guy);
                            }
                        }
                        else if (DeathAnis[on_guy].aniType == 9 || DeathAnis[on_guy].aniType == 11)
                        {
                            // aniType 9 and 11 share one branch because they draw the same three
                            // hypotenuse meshes and textures. They are told apart only when the
                            // DeathModel code is chosen further down.
                            refreshAnimationData_Death(ref DeathAnis[on_guy].ap, ref DeathAnis[on_guy].POS, ref DeathAnis[on_guy].ROT, ref gameTime);
                            if (DeathAnis[on_guy].charType == 7)
                            {
                                // The hypotenuse pieces use the hypotenuse texture set: dark for
                                // charType 7, light for 8, base otherwise.
                                drawModel_animatedChar(
                                    ref m_death_hypotenuse_01,
                                    ref t_enemyDarkDeath_hypotenuse,
                                    ref DeathAnis[on_guy].ap,
                                    ref DeathAnis[on_guy].lightDirBlue,
                                    ref DeathAnis[on_guy].lightDirPeach,
                                    ref shader_animated);
                            }
                            else if (DeathAnis[on_guy].charType == 8)
                            {
                                drawModel_animatedChar(
                                    ref m_death_hypotenuse_01,
                                    ref t_enemyLightDeath_hypotenuse,
                                    ref DeathAnis[on_guy].ap,
                                    ref DeathAnis[on_guy].lightDirBlue,
                                    ref DeathAnis[on_guy].lightDirPeach,
                                    ref shader_animated);
                            }
                            else
                            {
                                drawModel_animatedChar(
                                    ref m_death_hypotenuse_01,
                                    ref t_enemyDeath_hypotenuse,
                                    ref DeathAnis[on_guy].ap,
                                    ref DeathAnis[on_guy].lightDirBlue,
                                    ref DeathAnis[on_guy].lightDirPeach,
                                    ref shader_animated);
                            }

                            // The second hypotenuse mesh follows ap_secondary and is refreshed
                            // right before it is drawn.
                            refreshAnimationData_Death(ref DeathAnis[on_guy].ap_secondary, ref DeathAnis[on_guy].POS, ref DeathAnis[on_guy].ROT, ref gameTime);
                            if (DeathAnis[on_guy].charType == 7)
                            {
                                drawModel_animatedChar(
                                    ref m_death_hypotenuse_02,
                                    ref t_enemyDarkDeath_hypotenuse,
                                    ref DeathAnis[on_guy].ap_secondary,
                                    ref DeathAnis[on_guy].lightDirBlue,
                                    ref DeathAnis[on_guy].lightDirPeach,
                                    ref shader_animated);
                            }
                            else if (DeathAnis[on_guy].charType == 8)
                            {
                                drawModel_animatedChar(
                                    ref m_death_hypotenuse_02,
                                    ref t_enemyLightDeath_hypotenuse,
                                    ref DeathAnis[on_guy].ap_secondary,
                                    ref DeathAnis[on_guy].lightDirBlue,
                                    ref DeathAnis[on_guy].lightDirPeach,
                                    ref shader_animated);
                            }
                            else
                            {
                                drawModel_animatedChar(
                                    ref m_death_hypotenuse_02,
                                    ref t_enemyDeath_hypotenuse,
                                    ref DeathAnis[on_guy].ap_secondary,
                                    ref DeathAnis[on_guy].lightDirBlue,
                                    ref DeathAnis[on_guy].lightDirPeach,
                                    ref shader_animated);
                            }

                            // The third hypotenuse mesh follows ap_tertiary.
                            refreshAnimationData_Death(ref DeathAnis[on_guy].ap_tertiary, ref DeathAnis[on_guy].POS, ref DeathAnis[on_guy].ROT, ref gameTime);
                            if (DeathAnis[on_guy].charType == 7)
                            {
                                drawModel_animatedChar(
                                    ref m_death_hypotenuse_03,
                                    ref t_enemyDarkDeath_hypotenuse,
                                    ref DeathAnis[on_guy].ap_tertiary,
                                    ref DeathAnis[on_guy].lightDirBlue,
                                    ref DeathAnis[on_guy].lightDirPeach,
                                    ref shader_animated);
                            }
                            else if (DeathAnis[on_guy].charType == 8)
                            {
                                drawModel_animatedChar(
                                    ref m_death_hypotenuse_03,
                                    ref t_enemyLightDeath_hypotenuse,
                                    ref DeathAnis[on_guy].ap_tertiary,
                                    ref DeathAnis[on_guy].lightDirBlue,
                                    ref DeathAnis[on_guy].lightDirPeach,
                                    ref shader_animated);
                            }
                            else
                            {
                                drawModel_animatedChar(
                                    ref m_death_hypotenuse_03,
                                    ref t_enemyDeath_hypotenuse,
                                    ref DeathAnis[on_guy].ap_tertiary,
                                    ref DeathAnis[on_guy].lightDirBlue,
                                    ref DeathAnis[on_guy].lightDirPeach,
                                    ref shader_animated);
                            }

                            // All three hypotenuse pieces must be finished and the entry must rest
                            // on the floor before any code is chosen.
                            if (DeathAnis[on_guy].ap.hasFinishedAnimating && DeathAnis[on_guy].ap_secondary.hasFinishedAnimating &&
                                DeathAnis[on_guy].ap_tertiary.hasFinishedAnimating && DeathAnis[on_guy].POS.Y == 0)
                            {
                                // aniType is tested again because this branch is entered for both
                                // 9 and 11. The outer test admits nothing else, so exactly one
                                // DeathModel is added before the removal below. For example,
                                // aniType 11 with charType 7 gives 111, and aniType 9 with
                                // charType 8 gives 209.
                                if (DeathAnis[on_guy].aniType == 9)
                                {
                                    if (DeathAnis[on_guy].charType == 7)
                                    {
                                        DeathModels.Add(new DeathModel(109, ref DeathAnis[on_guy].POS, ref DeathAnis[on_guy].ROT));
                                    }
                                    else if (DeathAnis[on_guy].charType == 8)
                                    {
                                        DeathModels.Add(new DeathModel(209, ref DeathAnis[on_guy].POS, ref DeathAnis[on_guy].ROT));
                                    }
                                    else
                                    {
                                        DeathModels.Add(new DeathModel(9, ref DeathAnis[on_guy].POS, ref DeathAnis[on_guy].ROT));
                                    }
                                }
                                else if (DeathAnis[on_guy].aniType == 11)
                                {
                                    if (DeathAnis[on_guy].charType == 7)
                                    {
                                        // aniType 11 follows the same +100 / +200 rule: 111, 211
                                        // or 11.
                                        DeathModels.Add(new DeathModel(111, ref DeathAnis[on_guy].POS, ref DeathAnis[on_guy].ROT));
                                    }
                                    else if (DeathAnis[on_guy].charType == 8)
                                    {
                                        DeathModels.Add(new DeathModel(211, ref DeathAnis[on_guy].POS, ref DeathAnis[on_guy].ROT));
                                    }
                                    else
                                    {
                                        DeathModels.Add(new DeathModel(11, ref DeathAnis[on_guy].POS, ref DeathAnis[on_guy].ROT));
                                    }
                                }
                                // The removal sits outside the inner aniType test, so it runs for
                                // both 9 and 11.
                                DeathAnis.RemoveAt(on_guy);
                            }
                        }
                        else if (DeathAnis[on_guy].aniType == 8)
                        {
                            // aniType 8 splits the enemy into three head-death meshes,
                            // m_death_head_01 to _03, drawn with the head texture set. It comes
                            // after 9/11 in the chain, but the order has no effect because each
                            // test matches distinct values.
                            refreshAnimationData_Death(ref DeathAnis[on_guy].ap, ref DeathAnis[on_guy].POS, ref DeathAnis[on_guy].ROT, ref gameTime);
                            if (DeathAnis[on_guy].charType == 7)
                            {
                                // Head pieces use the head texture chosen by charType, the same
                                // one for all three meshes.
                                drawModel_animatedChar(
                                    ref m_death_head_01,
                                    ref t_enemyDarkDeath_head,
                                    ref DeathAnis[on_guy].ap,
                                    ref DeathAnis[on_guy].lightDirBlue,
                                    ref DeathAnis[on_guy].lightDirPeach,
                                    ref shader_animated);
                            }
                            else if (DeathAnis[on_guy].charType == 8)
                            {
                                drawModel_animatedChar(
                                    ref m_death_head_01,
                                    ref t_enemyLightDeath_head,
                                    ref DeathAnis[on_guy].ap,
                                    ref DeathAnis[on_guy].lightDirBlue,
                                    ref DeathAnis[on_guy].lightDirPeach,
                                    ref shader_animated);
                            }
                            else
                            {
                                drawModel_animatedChar(
                                    ref m_death_head_01,
                                    ref t_enemyDeath_head,
                                    ref DeathAnis[on_guy].ap,
                                    ref DeathAnis[on_guy].lightDirBlue,
                                    ref DeathAnis[on_guy].lightDirPeach,
                                    ref shader_animated);
                            }

                            // The second head mesh follows ap_secondary.
                            refreshAnimationData_Death(ref DeathAnis[on_guy].ap_secondary, ref DeathAnis[on_guy].POS, ref DeathAnis[on_guy].ROT, ref gameTime);
                            if (DeathAnis[on_guy].charType == 7)
                            {
                                drawModel_animatedChar(
                                    ref m_death_head_02,
                                    ref t_enemyDarkDeath_head,
                                    ref DeathAnis[on_guy].ap_secondary,
                                    ref DeathAnis[on_guy].lightDirBlue,
                                    ref DeathAnis[on_guy].lightDirPeach,
                                    ref shader_animated);
                            }
                            else if (DeathAnis[on_guy].charType == 8)
                            {
                                drawModel_animatedChar(
                                    ref m_death_head_02,
                                    ref t_enemyLightDeath_head,
                                    ref DeathAnis[on_guy].ap_secondary,
                                    ref DeathAnis[on_guy].lightDirBlue,
                                    ref DeathAnis[on_guy].lightDirPeach,
                                    ref shader_animated);
                            }
                            else
                            {
                                drawModel_animatedChar(
                                    ref m_death_head_02,
                                    ref t_enemyDeath_head,
                                    ref DeathAnis[on_guy].ap_secondary,
                                    ref DeathAnis[on_guy].lightDirBlue,
                                    ref DeathAnis[on_guy].lightDirPeach,
                                    ref shader_animated);
                            }

                            // The third head mesh follows ap_tertiary and uses the shared POS and
                            // ROT like the others.
                            refreshAnimationData_Death(ref DeathAnis[on_guy].ap_tertiary, ref DeathAnis[on_guy].POS, ref DeathAnis[on_guy].ROT, ref gameTime);
                            if (DeathAnis[on_guy].charType == 7)
                            {
                                drawModel_animatedChar(
                                    ref m_death_head_03,
                                    ref t_enemyDarkDeath_head,
                                    ref DeathAnis[on_guy].ap_tertiary,
                                    ref DeathAnis[on_guy].lightDirBlue,
                                    ref DeathAnis[on_guy].lightDirPeach,
                                    ref shader_animated);
                            }
                            else if (DeathAnis[on_guy].charType == 8)
                            {
                                drawModel_animatedChar(
                                    ref m_death_head_03,
                                    ref t_enemyLightDeath_head,
                                    ref DeathAnis[on_guy].ap_tertiary,
                                    ref DeathAnis[on_guy].lightDirBlue,
                                    ref DeathAnis[on_guy].lightDirPeach,
                                    ref shader_animated);
                            }
                            else
                            {
                                drawModel_animatedChar(
                                    ref m_death_head_03,
                                    ref t_enemyDeath_head,
                                    ref DeathAnis[on_guy].ap_tertiary,
                                    ref DeathAnis[on_guy].lightDirBlue,
                                    ref DeathAnis[on_guy].lightDirPeach,
                                    ref shader_animated);
                            }

                            // Same three-players-finished and on-floor test as the other split
                            // deaths.
                            if (DeathAnis[on_guy].ap.hasFinishedAnimating && DeathAnis[on_guy].ap_secondary.hasFinishedAnimating &&
                                DeathAnis[on_guy].ap_tertiary.hasFinishedAnimating && DeathAnis[on_guy].POS.Y == 0)
                            {
                                if (DeathAnis[on_guy].charType == 7)
                                {
                                    // aniType 8 gives codes 108, 208 or 8.
                                    DeathModels.Add(new DeathModel(108, ref DeathAnis[on_guy].POS, ref DeathAnis[on_guy].ROT));
                                }
                                else if (DeathAnis[on_guy].charType == 8)
                                {
                                    DeathModels.Add(new DeathModel(208, ref DeathAnis[on_guy].POS, ref DeathAnis[on_guy].ROT));
                                }
                                else
                                {
                                    DeathModels.Add(new DeathModel(8, ref DeathAnis[on_guy].POS, ref DeathAnis[on_guy].ROT));
                                }
                                DeathAnis.RemoveAt(on_guy);
                            }
                        }
                        else if (DeathAnis[on_guy].aniType == 10)
                        {
                            // aniType 10, the last enemy case, uses the three halvedVertical
                            // meshes and textures. An enemy entry whose aniType matches none of 1
                            // to 11 reaches no branch. It still gets the gravity and camera steps,
                            // but it is not drawn, converted or removed, so it stays in DeathAnis.
                            refreshAnimationData_Death(ref DeathAnis[on_guy].ap, ref DeathAnis[on_guy].POS, ref DeathAnis[on_guy].ROT, ref gameTime);

                            if (DeathAnis[on_guy].charType == 7)
                            {
                                // The halvedVertical texture is chosen by charType and shared by
                                // all three halvedVertical meshes.
                                drawModel_animatedChar(
                                    ref m_death_halvedVertical_01,
                                    ref t_enemyDarkDeath_halvedVertical,
                                    ref DeathAnis[on_guy].ap,
                                    ref DeathAnis[on_guy].lightDirBlue,
                                    ref DeathAnis[on_guy].lightDirPeach,
                                    ref shader_animated);
                            }
                            else if (DeathAnis[on_guy].charType == 8)
                            {
                                drawModel_animatedChar(
                                    ref m_death_halvedVertical_01,
                                    ref t_enemyLightDeath_halvedVertical,
                                    ref DeathAnis[on_guy].ap,
                                    ref DeathAnis[on_guy].lightDirBlue,
                                    ref DeathAnis[on_guy].lightDirPeach,
                                    ref shader_animated);
                            }
                            else
                            {
                                drawModel_animatedChar(
                                    ref m_death_halvedVertical_01,
                                    ref t_enemyDeath_halvedVertical,
                                    ref DeathAnis[on_guy].ap,
                                    ref DeathAnis[on_guy].lightDirBlue,
                                    ref DeathAnis[on_guy].lightDirPeach,
                                    ref shader_animated);
                            }

                            // The second half piece is refreshed from ap_secondary before its
                            // draw.
                            refreshAnimationData_Death(ref DeathAnis[on_guy].ap_secondary, ref DeathAnis[on_guy].POS, ref DeathAnis[on_guy].ROT, ref gameTime);
                            if (DeathAnis[on_guy].charType == 7)
                            {
                                drawModel_animatedChar(
                                    ref m_death_halvedVertical_02,
                                    ref t_enemyDarkDeath_halvedVertical,
                                    ref DeathAnis[on_guy].ap_secondary,
                                    ref DeathAnis[on_guy].lightDirBlue,
                                    ref DeathAnis[on_guy].lightDirPeach,
                                    ref shader_animated);
                            }
                            else if (DeathAnis[on_guy].charType == 8)
                            {
                                drawModel_animatedChar(
                                    ref m_death_halvedVertical_02,
                                    ref t_enemyLightDeath_halvedVertical,
                                    ref DeathAnis[on_guy].ap_secondary,
                                    ref DeathAnis[on_guy].lightDirBlue,
                                    ref DeathAnis[on_guy].lightDirPeach,
                                    ref shader_animated);
                            }
                            else
                            {
                                drawModel_animatedChar(
                                    ref m_death_halvedVertical_02,
                                    ref t_enemyDeath_halvedVertical,
                                    ref DeathAnis[on_guy].ap_secondary,
                                    ref DeathAnis[on_guy].lightDirBlue,
                                    ref DeathAnis[on_guy].lightDirPeach,
                                    ref shader_animated);
                            }

                            // The third piece uses ap_tertiary; the entry converts only when it
                            // has finished as well.
                            refreshAnimationData_Death(ref DeathAnis[on_guy].ap_tertiary, ref DeathAnis[on_guy].POS, ref DeathAnis[on_guy].ROT, ref gameTime);
                            if (DeathAnis[on_guy].charType == 7)
                            {
                                drawModel_animatedChar(
                                    ref m_death_halvedVertical_03,
                                    ref t_enemyDarkDeath_halvedVertical,
                                    ref DeathAnis[on_guy].ap_tertiary,
                                    ref DeathAnis[on_guy].lightDirBlue,
                                    ref DeathAnis[on_guy].lightDirPeach,
                                    ref shader_animated);
                            }
                            else if (DeathAnis[on_guy].charType == 8)
                            {
                                drawModel_animatedChar(
                                    ref m_death_halvedVertical_03,
                                    ref t_enemyLightDeath_halvedVertical,
                                    ref DeathAnis[on_guy].ap_tertiary,
                                    ref DeathAnis[on_guy].lightDirBlue,
                                    ref DeathAnis[on_guy].lightDirPeach,
                                    ref shader_animated);
                            }
                            else
                            {
                                drawModel_animatedChar(
                                    ref m_death_halvedVertical_03,
                                    ref t_enemyDeath_halvedVertical,
                                    ref DeathAnis[on_guy].ap_tertiary,
                                    ref DeathAnis[on_guy].lightDirBlue,
                                    ref DeathAnis[on_guy].lightDirPeach,
                                    ref shader_animated);
                            }

                            // All three halvedVertical players must be finished and POS.Y must be
                            // exactly 0.
                            if (DeathAnis[on_guy].ap.hasFinishedAnimating && DeathAnis[on_guy].ap_secondary.hasFinishedAnimating &&
                                DeathAnis[on_guy].ap_tertiary.hasFinishedAnimating && DeathAnis[on_guy].POS.Y == 0)
                            {
                                if (DeathAnis[on_guy].charType == 7)
                                {
                                    // aniType 10 gives 110, 210 or 10.
                                    DeathModels.Add(new DeathModel(110, ref DeathAnis[on_guy].POS, ref DeathAnis[on_guy].ROT));
                                }
                                else if (DeathAnis[on_guy].charType == 8)
                                {
                                    DeathModels.Add(new DeathModel(210, ref DeathAnis[on_guy].POS, ref DeathAnis[on_guy].ROT));
                                }
                                else
                                {
                                    DeathModels.Add(new DeathModel(10, ref DeathAnis[on_guy].POS, ref DeathAnis[on_guy].ROT));
                                }
                                // Last enemy removal; every enemy branch ends its pass this way
                                // once converted.
                                DeathAnis.RemoveAt(on_guy);
                            }

                        }
                    }
                    else if (DeathAnis[on_guy].isHero)
                    {
                        //hero
                        if (DeathAnis[on_guy].aniType == 5)
                        {
                            // Hero entries use the same aniType numbering. For aniTypes 1 to 5,
                            // the hero's own mesh and texture, hero.m_hero and hero.t_hero, are
                            // drawn with a single player. charType is not consulted anywhere in
                            // the hero path.
                            refreshAnimationData_Death(ref DeathAnis[on_guy].ap, ref DeathAnis[on_guy].POS, ref DeathAnis[on_guy].ROT, ref gameTime);
                            drawModel_animatedChar(ref hero.m_hero, ref hero.t_hero, ref DeathAnis[on_guy].ap, ref DeathAnis[on_guy].lightDirBlue, ref DeathAnis[on_guy].lightDirPeach, ref shader_animated);
                            // The end-of-run block fires when the animation has finished and
                            // gameStarted is still true. Its first step clears gameStarted, so it
                            // runs once and is skipped on later calls until gameStarted becomes
                            // true again, even though the hero entry stays in the list. Unlike the
                            // enemy path, the floor height is not checked.
                            if (DeathAnis[on_guy].ap.hasFinishedAnimating && gameStarted)
                            {
                                // Clearing gameStarted first makes the block one-shot; every hero
                                // branch tests the same flag.
                                gameStarted = false;
                                // This and the next three assignments switch shared state in a
                                // single call. They set the hero's IsOverridingControls flag,
                                // reset talkingIdx_hero to -1, set talkingIdx_oldMan to 7 and set
                                // filmCameraIdx to 2, so no later frame sees only part of the
                                // switch.
                                hero.IsOverridingControls = true;
                                talkingIdx_hero = -1;
                                talkingIdx_oldMan = 7;
                                filmCameraIdx = 2;

                                // The sound is played inside the one-shot block, so it is
                                // triggered once rather than on every call after the hero
                                // animation finishes.
                                audio_play_gongDead();
                            }
                        }
                        else if (DeathAnis[on_guy].aniType == 1)
                        {
                            // aniType 1 for the hero: same single-piece handling as aniType 5,
                            // with the identical end-of-run block.
                            refreshAnimationData_Death(ref DeathAnis[on_guy].ap, ref DeathAnis[on_guy].POS, ref DeathAnis[on_guy].ROT, ref gameTime);
                            drawModel_animatedChar(ref hero.m_hero, ref hero.t_hero, ref DeathAnis[on_guy].ap, ref DeathAnis[on_guy].lightDirBlue, ref DeathAnis[on_guy].lightDirPeach, ref shader_animated);
                            // Tested after the draw, so the finishing frame is rendered before the
                            // game-flow fields change.
                            if (DeathAnis[on_guy].ap.hasFinishedAnimating && gameStarted)
                            {
                                gameStarted = false;
                                hero.IsOverridingControls = true;
                                talkingIdx_hero = -1;
                                talkingIdx_oldMan = 7;
                                filmCameraIdx = 2;

                                audio_play_gongDead();
                            }
                        }
                        else if (DeathAnis[on_guy].aniType == 2)
                        {
                            // aniType 2 for the hero: one player, hero mesh and texture, same
                            // end-of-run block.
                            refreshAnimationData_Death(ref DeathAnis[on_guy].ap, ref DeathAnis[on_guy].POS, ref DeathAnis[on_guy].ROT, ref gameTime);
                            drawModel_animatedChar(ref hero.m_hero, ref hero.t_hero, ref DeathAnis[on_guy].ap, ref DeathAnis[on_guy].lightDirBlue, ref DeathAnis[on_guy].lightDirPeach, ref shader_animated);
                            if (DeathAnis[on_guy].ap.hasFinishedAnimating && gameStarted)
                            {
                                gameStarted = false;
                                hero.IsOverridingControls = true;
                                talkingIdx_hero = -1;
                                talkingIdx_oldMan = 7;
                                filmCameraIdx = 2;

                                audio_play_gongDead();
                            }
                        }
                        else if (DeathAnis[on_guy].aniType == 3)
                        {
                            // aniType 3 for the hero, handled like aniTypes 1, 2 and 5.
                            refreshAnimationData_Death(ref DeathAnis[on_guy].ap, ref DeathAnis[on_guy].POS, ref DeathAnis[on_guy].ROT, ref gameTime);
                            drawModel_animatedChar(ref hero.m_hero, ref hero.t_hero, ref DeathAnis[on_guy].ap, ref DeathAnis[on_guy].lightDirBlue, ref DeathAnis[on_guy].lightDirPeach, ref shader_animated);
                            if (DeathAnis[on_guy].ap.hasFinishedAnimating && gameStarted)
                            {
                                gameStarted = false;
                                hero.IsOverridingControls = true;
                                talkingIdx_hero = -1;
                                talkingIdx_oldMan = 7;
                                filmCameraIdx = 2;

                                audio_play_gongDead();
                            }
                        }
                        else if (DeathAnis[on_guy].aniType == 4)
                        {
                            // aniType 4 is the last single-piece hero death; after this come the
                            // three-piece ones.
                            refreshAnimationData_Death(ref DeathAnis[on_guy].ap, ref DeathAnis[on_guy].POS, ref DeathAnis[on_guy].ROT, ref gameTime);
                            drawModel_animatedChar(ref hero.m_hero, ref hero.t_hero, ref DeathAnis[on_guy].ap, ref DeathAnis[on_guy].lightDirBlue, ref DeathAnis[on_guy].lightDirPeach, ref shader_animated);
                            if (DeathAnis[on_guy].ap.hasFinishedAnimating && gameStarted)
                            {
                                gameStarted = false;
                                hero.IsOverridingControls = true;
                                talkingIdx_hero = -1;
                                talkingIdx_oldMan = 7;
                                filmCameraIdx = 2;

                                audio_play_gongDead();
                            }
                        }
                        else if (DeathAnis[on_guy].aniType == 6)
                        {
                            // Split hero deaths mirror the enemy ones: three pieces, each
                            // refreshed just before its draw, all at the same POS and ROT. aniType
                            // 6 and 7 draw the same mid pieces with the single hero texture
                            // t_heroDeath_midAngled.
                            refreshAnimationData_Death(ref DeathAnis[on_guy].ap, ref DeathAnis[on_guy].POS, ref DeathAnis[on_guy].ROT, ref gameTime);
                            drawModel_animatedChar(ref m_death_mid_01, ref t_heroDeath_midAngled, ref DeathAnis[on_guy].ap, ref DeathAnis[on_guy].lightDirBlue, ref DeathAnis[on_guy].lightDirPeach, ref shader_animated);
                            refreshAnimationData_Death(ref DeathAnis[on_guy].ap_secondary, ref DeathAnis[on_guy].POS, ref DeathAnis[on_guy].ROT, ref gameTime);
                            drawModel_animatedChar(ref m_death_mid_02, ref t_heroDeath_midAngled, ref DeathAnis[on_guy].ap_secondary, ref DeathAnis[on_guy].lightDirBlue, ref DeathAnis[on_guy].lightDirPeach, ref shader_animated);
                            refreshAnimationData_Death(ref DeathAnis[on_guy].ap_tertiary, ref DeathAnis[on_guy].POS, ref DeathAnis[on_guy].ROT, ref gameTime);
                            drawModel_animatedChar(ref m_death_mid_03, ref t_heroDeath_midAngled, ref DeathAnis[on_guy].ap_tertiary, ref DeathAnis[on_guy].lightDirBlue, ref DeathAnis[on_guy].lightDirPeach, ref shader_animated);

                            // All three players must be finished; there is no floor check for the
                            // hero. A hero still falling therefore ends the run once the
                            // animations complete, and the gravity step keeps lowering the entry
                            // on later calls.
                            if (DeathAnis[on_guy].ap.hasFinishedAnimating && DeathAnis[on_guy].ap_secondary.hasFinishedAnimating &&
                                DeathAnis[on_guy].ap_tertiary.hasFinishedAnimating && gameStarted)
                            {
                                gameStarted = false;
                                hero.IsOverridingControls = true;
                                talkingIdx_hero = -1;
                                talkingIdx_oldMan = 7;
                                filmCameraIdx = 2;

                                audio_play_gongDead();
                            }
                        }
                        else if (DeathAnis[on_guy].aniType == 7)
                        {
                            // aniType 7 for the hero draws exactly what aniType 6 draws; nothing
                            // in the hero path separates them.
                            refreshAnimationData_Death(ref DeathAnis[on_guy].ap, ref DeathAnis[on_guy].POS, ref DeathAnis[on_guy].ROT, ref gameTime);
                            drawModel_animatedChar(ref m_death_mid_01, ref t_heroDeath_midAngled, ref DeathAnis[on_guy].ap, ref DeathAnis[on_guy].lightDirBlue, ref DeathAnis[on_guy].lightDirPeach, ref shader_animated);
                            refreshAnimationData_Death(ref DeathAnis[on_guy].ap_secondary, ref DeathAnis[on_guy].POS, ref DeathAnis[on_guy].ROT, ref gameTime);
                            drawModel_animatedChar(ref m_death_mid_02, ref t_heroDeath_midAngled, ref DeathAnis[on_guy].ap_secondary, ref DeathAnis[on_guy].lightDirBlue, ref DeathAnis[on_guy].lightDirPeach, ref shader_animated);
                            refreshAnimationData_Death(ref DeathAnis[on_guy].ap_tertiary, ref DeathAnis[on_guy].POS, ref DeathAnis[on_guy].ROT, ref gameTime);
                            drawModel_animatedChar(ref m_death_mid_03, ref t_heroDeath_midAngled, ref DeathAnis[on_guy].ap_tertiary, ref DeathAnis[on_guy].lightDirBlue, ref DeathAnis[on_guy].lightDirPeach, ref shader_animated);

                            // Same one-shot gate as aniType 6: all three pieces finished and
                            // gameStarted still true.
                            if (DeathAnis[on_guy].ap.hasFinishedAnimating && DeathAnis[on_guy].ap_secondary.hasFinishedAnimating &&
                                DeathAnis[on_guy].ap_tertiary.hasFinishedAnimating && gameStarted)
                            {
                                gameStarted = false;
                                hero.IsOverridingControls = true;
                                talkingIdx_hero = -1;
                                talkingIdx_oldMan = 7;
                                filmCameraIdx = 2;

                                audio_play_gongDead();
                            }
                        }
                        else if (DeathAnis[on_guy].aniType == 9 || DeathAnis[on_guy].aniType == 11)
                        {
                            // Hero aniType 9 and 11 are handled identically: three hypotenuse
                            // pieces drawn with t_heroDeath_hypotenuse. Unlike the enemy branch,
                            // no later test tells the two apart.
                            refreshAnimationData_Death(ref DeathAnis[on_guy].ap, ref DeathAnis[on_guy].POS, ref DeathAnis[on_guy].ROT, ref gameTime);
                            drawModel_animatedChar(ref m_death_hypotenuse_01, ref t_heroDeath_hypotenuse, ref DeathAnis[on_guy].ap, ref DeathAnis[on_guy].lightDirBlue, ref DeathAnis[on_guy].lightDirPeach, ref shader_animated);
                            refreshAnimationData_Death(ref DeathAnis[on_guy].ap_secondary, ref DeathAnis[on_guy].POS, ref DeathAnis[on_guy].ROT, ref gameTime);
                            drawModel_animatedChar(ref m_death_hypotenuse_02, ref t_heroDeath_hypotenuse, ref DeathAnis[on_guy].ap_secondary, ref DeathAnis[on_guy].lightDirBlue, ref DeathAnis[on_guy].lightDirPeach, ref shader_animated);
                            refreshAnimationData_Death(ref DeathAnis[on_guy].ap_tertiary, ref DeathAnis[on_guy].POS, ref DeathAnis[on_guy].ROT, ref gameTime);
                            drawModel_animatedChar(ref m_death_hypotenuse_03, ref t_heroDeath_hypotenuse, ref DeathAnis[on_guy].ap_tertiary, ref DeathAnis[on_guy].lightDirBlue, ref DeathAnis[on_guy].lightDirPeach, ref shader_animated);
                            // Same one-shot end-of-run block, gated on all three hypotenuse pieces
                            // finishing.
                            if (DeathAnis[on_guy].ap.hasFinishedAnimating && DeathAnis[on_guy].ap_secondary.hasFinishedAnimating &&
                                DeathAnis[on_guy].ap_tertiary.hasFinishedAnimating && gameStarted)
                            {
                                gameStarted = false;
                                hero.IsOverridingControls = true;
                                talkingIdx_hero = -1;
                                talkingIdx_oldMan = 7;
                                filmCameraIdx = 2;

                                audio_play_gongDead();
                            }

                        }
                        else if (DeathAnis[on_guy].aniType == 8)
                        {
                            // Hero head death: three head meshes drawn with t_heroDeath_head, each
                            // with its own player.
                            refreshAnimationData_Death(ref DeathAnis[on_guy].ap, ref DeathAnis[on_guy].POS, ref DeathAnis[on_guy].ROT, ref gameTime);
                            drawModel_animatedChar(ref m_death_head_01, ref t_heroDeath_head, ref DeathAnis[on_guy].ap, ref DeathAnis[on_guy].lightDirBlue, ref DeathAnis[on_guy].lightDirPeach, ref shader_animated);
                            refreshAnimationData_Death(ref DeathAnis[on_guy].ap_secondary, ref DeathAnis[on_guy].POS, ref DeathAnis[on_guy].ROT, ref gameTime);
                            drawModel_animatedChar(ref m_death_head_02, ref t_heroDeath_head, ref DeathAnis[on_guy].ap_secondary, ref DeathAnis[on_guy].lightDirBlue, ref DeathAnis[on_guy].lightDirPeach, ref shader_animated);
                            refreshAnimationData_Death(ref DeathAnis[on_guy].ap_tertiary, ref DeathAnis[on_guy].POS, ref DeathAnis[on_guy].ROT, ref gameTime);
                            drawModel_animatedChar(ref m_death_head_03, ref t_heroDeath_head, ref DeathAnis[on_guy].ap_tertiary, ref DeathAnis[on_guy].lightDirBlue, ref DeathAnis[on_guy].lightDirPeach, ref shader_animated);

                            // All three head players must be finished; no height test is made.
                            if (DeathAnis[on_guy].ap.hasFinishedAnimating && DeathAnis[on_guy].ap_secondary.hasFinishedAnimating &&
                                DeathAnis[on_guy].ap_tertiary.hasFinishedAnimating && gameStarted)
                            {
                                gameStarted = false;
                                hero.IsOverridingControls = true;
                                talkingIdx_hero = -1;
                                talkingIdx_oldMan = 7;
                                filmCameraIdx = 2;

                                audio_play_gongDead();
                            }
                        }
                        else if (DeathAnis[on_guy].aniType == 10)
                        {
                            // Hero aniType 10 uses the halvedVertical meshes with
                            // t_heroDeath_halvedVertical. A hero entry with an aniType outside 1
                            // to 11 is not drawn here and never triggers the end-of-run block.
                            refreshAnimationData_Death(ref DeathAnis[on_guy].ap, ref DeathAnis[on_guy].POS, ref DeathAnis[on_guy].ROT, ref gameTime);
                            drawModel_animatedChar(ref m_death_halvedVertical_01, ref t_heroDeath_halvedVertical, ref DeathAnis[on_guy].ap, ref DeathAnis[on_guy].lightDirBlue, ref DeathAnis[on_guy].lightDirPeach, ref shader_animated);
                            refreshAnimationData_Death(ref DeathAnis[on_guy].ap_secondary, ref DeathAnis[on_guy].POS, ref DeathAnis[on_guy].ROT, ref gameTime);
                            drawModel_animatedChar(ref m_death_halvedVertical_02, ref t_heroDeath_halvedVertical, ref DeathAnis[on_guy].ap_secondary, ref DeathAnis[on_guy].lightDirBlue, ref DeathAnis[on_guy].lightDirPeach, ref shader_animated);
                            refreshAnimationData_Death(ref DeathAnis[on_guy].ap_tertiary, ref DeathAnis[on_guy].POS, ref DeathAnis[on_guy].ROT, ref gameTime);
                            drawModel_animatedChar(ref m_death_halvedVertical_03, ref t_heroDeath_halvedVertical, ref DeathAnis[on_guy].ap_tertiary, ref DeathAnis[on_guy].lightDirBlue, ref DeathAnis[on_guy].lightDirPeach, ref shader_animated);

                            // The gate is the same as in the other split hero deaths: every piece
                            // finished and gameStarted still true.
                            if (DeathAnis[on_guy].ap.hasFinishedAnimating && DeathAnis[on_guy].ap_secondary.hasFinishedAnimating &&
                                DeathAnis[on_guy].ap_tertiary.hasFinishedAnimating && gameStarted)
                            {
                                gameStarted = false;
                                hero.IsOverridingControls = true;
                                talkingIdx_hero = -1;
                                talkingIdx_oldMan = 7;
                                filmCameraIdx = 2;

                                // After this block runs, the hero entry stays in DeathAnis and
                                // keeps being refreshed and drawn on every call, because the hero
                                // path has no removal.
                                audio_play_gongDead();
                            }

                        }
                    }
                }
            }
        }
    }
}
