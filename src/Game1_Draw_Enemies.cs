/*
 * Draws one enemy and, in the same call, moves that enemy's action state machine on once its
 * current animation reaches a trigger point. Each handled action first refreshes the enemy's
 * animation player from its position and rotation, then draws it with the animated shader and the
 * enemy's two light directions, and only then tests whether to switch clips. A switch loads the
 * next clip's skinning data into the shared skinningData field, rebuilds the enemy's animation
 * player, sets Action and resets TryAction to -1, so the new clip is first drawn on the next call.
 * Attack states chain into each other with random odds that depend on enemyType and keyframe,
 * while jump, charge and block states step back to idle.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using System.IO.IsolatedStorage;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using SkinnedModelXbox;
using Microsoft.Xna.Framework.Input.Touch;
#endregion

namespace Hypotenuse {
    public partial class Game1 : Microsoft.Xna.Framework.Game {

        /// <summary>
        /// Takes the index of the enemy to draw plus the model, texture and time to draw it with;
        /// all are passed by ref but none is reassigned here. Each random roll and keyframe test
        /// below runs again on every call, so a gate such as one-in-actionRatio_oneIn is retried on
        /// each call until it passes or the clip ends.
        /// </summary>
        void draw_ingame_enemies_atAction(ref int eIdx, ref Model thisModel, ref Texture2D thisTexture, ref GameTime gameTime) {
            // Action picks which exit test runs and, through the default branch, whether the enemy
            // is drawn at all: an Action value with no case here is neither refreshed nor drawn.
            switch(Enemies[eIdx].Action) {

                #region /// ACTION =  0 : (IDLE)

                // Idle has no exit in this method; it only animates and draws, so leaving idle is
                // not decided here.
                case CommonVars.Action_idle:

                    // Refresh comes before draw in every case, so the draw uses the animation data
                    // just refreshed from gameTime, POS and ROT rather than the data from the
                    // previous call.
                    refreshAnimationData(ref Enemies[eIdx].ap, ref Enemies[eIdx].POS, ref Enemies[eIdx].ROT, ref gameTime);
                    // The model, texture, shader_animated and the blue and peach light directions
                    // are passed the same way in every case; only the enemy's animation player
                    // state differs between actions.
                    drawModel_animatedChar(ref thisModel, ref thisTexture, ref Enemies[eIdx].ap, ref Enemies[eIdx].lightDir_blue, ref Enemies[eIdx].lightDir_peach, ref shader_animated);
                    break;

                #endregion

                #region /// ACTION =  1 : (WALK)

                // Run loops its own clip: when it finishes, the enemy stays in this action, the
                // clip is rewound and a footstep is flagged once per loop.
                case CommonVars.Action_run:

                    refreshAnimationData(ref Enemies[eIdx].ap, ref Enemies[eIdx].POS, ref Enemies[eIdx].ROT, ref gameTime);
                    drawModel_animatedChar(ref thisModel, ref thisTexture, ref Enemies[eIdx].ap, ref Enemies[eIdx].lightDir_blue, ref Enemies[eIdx].lightDir_peach, ref shader_animated);
                    if(Enemies[eIdx].ap.hasFinishedAnimating) {
                        //Play footstep audio:
                        Enemies[eIdx].needToPlayAudioFootstepCue = true;
                        // ResetClip replays the same clip without reloading skinningData, so
                        // Action and TryAction stay untouched while running.
                        Enemies[eIdx].ap.ResetClip();
                    }
                    break;

                #endregion

                #region /// ACTION =  2 : (JUMP_PNT1)

                // First step of the jump sequence takeOff, inAirUp, inAirDown, landing, idle; the
                // step from inAirUp to inAirDown is not made in this method.
                case CommonVars.Action_jump_fromRun_takeOff:

                    refreshAnimationData(ref Enemies[eIdx].ap, ref Enemies[eIdx].POS, ref Enemies[eIdx].ROT, ref gameTime);
                    drawModel_animatedChar(ref thisModel, ref thisTexture, ref Enemies[eIdx].ap, ref Enemies[eIdx].lightDir_blue, ref Enemies[eIdx].lightDir_peach, ref shader_animated);
                    if(Enemies[eIdx].ap.hasFinishedAnimating) {
                        // ContentManager caches assets by name, so loading the same clip again on
                        // each transition returns the asset already loaded; the as cast gives null
                        // if the model's Tag is not SkinningData.
                        skinningData = Content.Load<Model>(@"Models/Characters/Animations/ap_char_jumpInAir").Tag as SkinningData;
                        // skinningData is a single field shared by all enemies, and every
                        // transition here assigns it right before calling
                        // load_setupAnimationPlayer, which takes no clip argument; keep the two
                        // lines together and in this order.
                        load_setupAnimationPlayer(ref Enemies[eIdx].ap, false);
                        // Action is changed only after the player is rebuilt, and every transition
                        // in this method resets TryAction to -1 right after setting Action.
                        Enemies[eIdx].Action = CommonVars.Action_jump_fromRun_inAirUp;
                        Enemies[eIdx].TryAction = -1;
                    }
                    break;

                #endregion

                #region /// ACTION =  3 : (JUMP_INAIR)

                // No exit from the rising part of the jump is tested here; this case only animates
                // and draws.
                case CommonVars.Action_jump_fromRun_inAirUp:

                    refreshAnimationData(ref Enemies[eIdx].ap, ref Enemies[eIdx].POS, ref Enemies[eIdx].ROT, ref gameTime);
                    drawModel_animatedChar(ref thisModel, ref thisTexture, ref Enemies[eIdx].ap, ref Enemies[eIdx].lightDir_blue, ref Enemies[eIdx].lightDir_peach, ref shader_animated);
                    break;

                #endregion

                #region /// ACTION =  4 : (JUMP_PNT2)

                case CommonVars.Action_jump_fromRun_inAirDown:

                    refreshAnimationData(ref Enemies[eIdx].ap, ref Enemies[eIdx].POS, ref Enemies[eIdx].ROT, ref gameTime);
                    drawModel_animatedChar(ref thisModel, ref thisTexture, ref Enemies[eIdx].ap, ref Enemies[eIdx].lightDir_blue, ref Enemies[eIdx].lightDir_peach, ref shader_animated);
                    // Both conditions must hold: a finished clip with the enemy still above ground
                    // keeps this action until POS.Y reaches 0 or below. Example: with the clip
                    // done and POS.Y = -0.3, the test passes and the next line snaps Y to 0.
                    if(Enemies[eIdx].ap.hasFinishedAnimating && Enemies[eIdx].POS.Y <= 0) {
                        // Clamping removes any overshoot below the ground from the call that
                        // crossed it, so landing starts at exactly Y = 0.
                        Enemies[eIdx].POS.Y = 0;
                        // blockHoldCounter is zeroed on touchdown and on every transition to idle
                        // in this method, but not on takeoff or on chains from one attack to
                        // another.
                        Enemies[eIdx].blockHoldCounter = 0;
                        skinningData = Content.Load<Model>(@"Models/Characters/Animations/ap_char_jumpLanded").Tag as SkinningData;
                        load_setupAnimationPlayer(ref Enemies[eIdx].ap, false);
                        Enemies[eIdx].Action = CommonVars.Action_jump_fromRun_landing;
                        Enemies[eIdx].TryAction = -1;
                    }
                    break;

                #endregion

                #region /// ACTION =  5 : (JUMP_PNT3)

                // Landing returns to idle once its clip finishes.
                case CommonVars.Action_jump_fromRun_landing:

                    refreshAnimationData(ref Enemies[eIdx].ap, ref Enemies[eIdx].POS, ref Enemies[eIdx].ROT, ref gameTime);
                    drawModel_animatedChar(ref thisModel, ref thisTexture, ref Enemies[eIdx].ap, ref Enemies[eIdx].lightDir_blue, ref Enemies[eIdx].lightDir_peach, ref shader_animated);
                    if(Enemies[eIdx].ap.hasFinishedAnimating) {
                        Enemies[eIdx].blockHoldCounter = 0;
                        skinningData = Content.Load<Model>(@"Models/Characters/Animations/ap_char_idle").Tag as SkinningData;
                        load_setupAnimationPlayer(ref Enemies[eIdx].ap, false);
                        Enemies[eIdx].Action = CommonVars.Action_idle;
                        Enemies[eIdx].TryAction = -1;
                    }
                    break;

                #endregion

                #region /// ACTION = 104 : (ATTACK_LUNGE)

                // The lunge exits are tested in order Aggressive, then Normal, then clip end, so
                // an Aggressive enemy that fails its roll still reaches the clip-end exit in the
                // same call.
                case CommonVars.Action_attack_lunge:

                    refreshAnimationData(ref Enemies[eIdx].ap, ref Enemies[eIdx].POS, ref Enemies[eIdx].ROT, ref gameTime);
                    drawModel_animatedChar(ref thisModel, ref thisTexture, ref Enemies[eIdx].ap, ref Enemies[eIdx].lightDir_blue, ref Enemies[eIdx].lightDir_peach, ref shader_animated);

                    // rand.Next(n) returns 0 to n-1, so == 0 passes with odds 1 in n; with
                    // actionRatio_oneIn = 4 and actualKeyframe past 7, each call has a 1-in-4
                    // chance. A value of 0 or 1 makes the roll always pass, and a negative value
                    // makes Random.Next throw. The roll is made only for Aggressive enemies, but
                    // before the keyframe test, so it draws a number even on early keyframes.
                    if(Enemies[eIdx].enemyType == CommonVars.EnemyType_Aggressive && rand.Next(Enemies[eIdx].actionRatio_oneIn) == 0
                        && Enemies[eIdx].ap.actualKeyframe > 7) {//enough of lunge, time to start doing something else
                        // Once the gate has passed, 1 in 7 chains straight into combo01 and the
                        // other 6 in 7 return to idle.
                        if(rand.Next(7) == 0) {//Do The Crazy attack!!!
                            Enemies[eIdx].help_createNewAttackID();
                            // Attack-to-attack transitions, apart from the charge release, first
                            // create a new attack ID and then call help_attackThrust with 100
                            // toward the hero's current POS.
                            Enemies[eIdx].help_attackThrust(100, ref hero.POS);
                            skinningData = Content.Load<Model>(@"Models/Characters/Animations/ap_char_attack01").Tag as SkinningData;
                            load_setupAnimationPlayer(ref Enemies[eIdx].ap, false);
                            Enemies[eIdx].Action = CommonVars.Action_attack_combo01;
                            Enemies[eIdx].TryAction = -1;
                        } else {
                            // help_stopAttack precedes the switch on every attack-to-idle path
                            // here; the jump and block paths to idle do not call it.
                            Enemies[eIdx].help_stopAttack();
                            Enemies[eIdx].blockHoldCounter = 0;
                            skinningData = Content.Load<Model>(@"Models/Characters/Animations/ap_char_idle").Tag as SkinningData;
                            load_setupAnimationPlayer(ref Enemies[eIdx].ap, false);
                            Enemies[eIdx].Action = CommonVars.Action_idle;
                            Enemies[eIdx].TryAction = -1;
                        }
                    } else if(Enemies[eIdx].enemyType == CommonVars.EnemyType_Normal && rand.Next(Enemies[eIdx].actionRatio_oneIn) == 0
                        && Enemies[eIdx].ap.actualKeyframe > 5) {//enough of lunge, time to start doing something else
                        // Normal enemies use a lower keyframe threshold, past 5 instead of past 7,
                        // and have no combo branch out of the lunge: a passed roll always means
                        // idle.
                        Enemies[eIdx].help_stopAttack();
                        Enemies[eIdx].blockHoldCounter = 0;
                        skinningData = Content.Load<Model>(@"Models/Characters/Animations/ap_char_idle").Tag as SkinningData;
                        load_setupAnimationPlayer(ref Enemies[eIdx].ap, false);
                        Enemies[eIdx].Action = CommonVars.Action_idle;
                        Enemies[eIdx].TryAction = -1;
                    } else if(Enemies[eIdx].ap.hasFinishedAnimating) {
                        // The only call to help_cancelAllMomentum in this method; the two
                        // roll-based lunge exits go to idle without it.
                        Enemies[eIdx].help_cancelAllMomentum();
                        Enemies[eIdx].help_stopAttack();
                        Enemies[eIdx].blockHoldCounter = 0;
                        skinningData = Content.Load<Model>(@"Models/Characters/Animations/ap_char_idle").Tag as SkinningData;
                        load_setupAnimationPlayer(ref Enemies[eIdx].ap, false);
                        Enemies[eIdx].Action = CommonVars.Action_idle;
                        Enemies[eIdx].TryAction = -1;
                    }
                    break;

                #endregion

                #region /// ACTION = 105 : (BLOCK_PNT1)

                // The air-landing attack stops the attack, clears blockHoldCounter and returns to
                // idle once its clip finishes.
                case CommonVars.Action_attack_airLanding:

                    refreshAnimationData(ref Enemies[eIdx].ap, ref Enemies[eIdx].POS, ref Enemies[eIdx].ROT, ref gameTime);
                    drawModel_animatedChar(ref thisModel, ref thisTexture, ref Enemies[eIdx].ap, ref Enemies[eIdx].lightDir_blue, ref Enemies[eIdx].lightDir_peach, ref shader_animated);
                    if(Enemies[eIdx].ap.hasFinishedAnimating) {
                        Enemies[eIdx].help_stopAttack();
                        Enemies[eIdx].blockHoldCounter = 0;
                        skinningData = Content.Load<Model>(@"Models/Characters/Animations/ap_char_idle").Tag as SkinningData;
                        load_setupAnimationPlayer(ref Enemies[eIdx].ap, false);
                        Enemies[eIdx].Action = CommonVars.Action_idle;
                        Enemies[eIdx].TryAction = -1;
                    }
                    break;

                #endregion

                #region /// ACTION = 106 : (BLOCK_PNT3)

                // Spin ends the same way as the air-landing attack: stop the attack, clear
                // blockHoldCounter, load idle.
                case CommonVars.Action_attack_spin:

                    refreshAnimationData(ref Enemies[eIdx].ap, ref Enemies[eIdx].POS, ref Enemies[eIdx].ROT, ref gameTime);
                    drawModel_animatedChar(ref thisModel, ref thisTexture, ref Enemies[eIdx].ap, ref Enemies[eIdx].lightDir_blue, ref Enemies[eIdx].lightDir_peach, ref shader_animated);
                    if(Enemies[eIdx].ap.hasFinishedAnimating) {
                        Enemies[eIdx].help_stopAttack();
                        Enemies[eIdx].blockHoldCounter = 0;
                        skinningData = Content.Load<Model>(@"Models/Characters/Animations/ap_char_idle").Tag as SkinningData;
                        load_setupAnimationPlayer(ref Enemies[eIdx].ap, false);
                        Enemies[eIdx].Action = CommonVars.Action_idle;
                        Enemies[eIdx].TryAction = -1;
                    }
                    break;

                #endregion

                #region /// ACTION = 101 : (ATTACK_CRAZY1)

                // For Aggressive and Normal enemies combo01 has no one-in-actionRatio_oneIn gate:
                // on the first call where actualKeyframe passes the threshold, one of the branches
                // below is taken.
                case CommonVars.Action_attack_combo01:

                    refreshAnimationData(ref Enemies[eIdx].ap, ref Enemies[eIdx].POS, ref Enemies[eIdx].ROT, ref gameTime);
                    drawModel_animatedChar(ref thisModel, ref thisTexture, ref Enemies[eIdx].ap, ref Enemies[eIdx].lightDir_blue, ref Enemies[eIdx].lightDir_peach, ref shader_animated);

                    // Aggressive odds: lunge 1/2; otherwise a second, independent roll sends half
                    // of the rest to combo02 (1/4 overall), and the last 1/4 goes to idle.
                    if(Enemies[eIdx].enemyType == CommonVars.EnemyType_Aggressive && Enemies[eIdx].ap.actualKeyframe > 7) {
                        if(rand.Next(2) == 0) {//Do The Crazy attack again!!!
                            Enemies[eIdx].help_createNewAttackID();
                            Enemies[eIdx].help_attackThrust(100, ref hero.POS);
                            skinningData = Content.Load<Model>(@"Models/Characters/Animations/ap_char_attackLunge").Tag as SkinningData;
                            load_setupAnimationPlayer(ref Enemies[eIdx].ap, false);
                            Enemies[eIdx].Action = CommonVars.Action_attack_lunge;
                            Enemies[eIdx].TryAction = -1;
                        } else if(rand.Next(2) == 0) {//Do next attack2!!!
                            Enemies[eIdx].help_createNewAttackID();
                            Enemies[eIdx].help_attackThrust(100, ref hero.POS);
                            skinningData = Content.Load<Model>(@"Models/Characters/Animations/ap_char_attack02").Tag as SkinningData;
                            load_setupAnimationPlayer(ref Enemies[eIdx].ap, false);
                            Enemies[eIdx].Action = CommonVars.Action_attack_combo02;
                            Enemies[eIdx].TryAction = -1;
                        } else {
                            Enemies[eIdx].help_stopAttack();
                            Enemies[eIdx].blockHoldCounter = 0;
                            skinningData = Content.Load<Model>(@"Models/Characters/Animations/ap_char_idle").Tag as SkinningData;
                            load_setupAnimationPlayer(ref Enemies[eIdx].ap, false);
                            Enemies[eIdx].Action = CommonVars.Action_idle;
                            Enemies[eIdx].TryAction = -1;
                        }
                    } else if(Enemies[eIdx].enemyType == CommonVars.EnemyType_Normal && Enemies[eIdx].ap.actualKeyframe > 5) {
                        // Normal odds: lunge 1 in 4, otherwise combo02 (3 in 4); a Normal enemy
                        // never returns to idle from this branch.
                        if(rand.Next(4) == 0) {//decide to do again the FIRST attack, or not!
                            Enemies[eIdx].help_createNewAttackID();
                            Enemies[eIdx].help_attackThrust(100, ref hero.POS);
                            skinningData = Content.Load<Model>(@"Models/Characters/Animations/ap_char_attackLunge").Tag as SkinningData;
                            load_setupAnimationPlayer(ref Enemies[eIdx].ap, false);
                            Enemies[eIdx].Action = CommonVars.Action_attack_lunge;
                            Enemies[eIdx].TryAction = -1;
                        } else {//Do next attack2!!!
                            Enemies[eIdx].help_createNewAttackID();
                            Enemies[eIdx].help_attackThrust(100, ref hero.POS);
                            skinningData = Content.Load<Model>(@"Models/Characters/Animations/ap_char_attack02").Tag as SkinningData;
                            load_setupAnimationPlayer(ref Enemies[eIdx].ap, false);
                            Enemies[eIdx].Action = CommonVars.Action_attack_combo02;
                            Enemies[eIdx].TryAction = -1;
                        }
                    } else {//DEFAULT!

                        // Reached by enemy types other than Aggressive and Normal, and by those
                        // two before their keyframe threshold. In that case actualKeyframe is at
                        // most 7 or 5, so the > 10 test cannot pass and only the clip-end exit to
                        // idle can fire. The roll comes first, so a number is drawn on every such
                        // call.
                        if(rand.Next(Enemies[eIdx].actionRatio_oneIn) == 0 && Enemies[eIdx].ap.actualKeyframe > 10) {//Do next attack, randomly
                            Enemies[eIdx].help_createNewAttackID();
                            Enemies[eIdx].help_attackThrust(100, ref hero.POS);
                            skinningData = Content.Load<Model>(@"Models/Characters/Animations/ap_char_attack02").Tag as SkinningData;
                            load_setupAnimationPlayer(ref Enemies[eIdx].ap, false);
                            Enemies[eIdx].Action = CommonVars.Action_attack_combo02;
                            Enemies[eIdx].TryAction = -1;

                        } else if(Enemies[eIdx].ap.hasFinishedAnimating) {
                            // If the clip ends without a successful roll, the enemy drops back to
                            // idle.
                            Enemies[eIdx].help_stopAttack();
                            Enemies[eIdx].blockHoldCounter = 0;
                            skinningData = Content.Load<Model>(@"Models/Characters/Animations/ap_char_idle").Tag as SkinningData;
                            load_setupAnimationPlayer(ref Enemies[eIdx].ap, false);
                            Enemies[eIdx].Action = CommonVars.Action_idle;
                            Enemies[eIdx].TryAction = -1;
                        }
                    }
                    break;

                #endregion

                #region /// ACTION = 102 : (ATTACK_CRAZY2)

                // combo02 follows the same pattern as combo01, but its chains can reach combo03
                // and loop back to combo01.
                case CommonVars.Action_attack_combo02:

                    refreshAnimationData(ref Enemies[eIdx].ap, ref Enemies[eIdx].POS, ref Enemies[eIdx].ROT, ref gameTime);
                    drawModel_animatedChar(ref thisModel, ref thisTexture, ref Enemies[eIdx].ap, ref Enemies[eIdx].lightDir_blue, ref Enemies[eIdx].lightDir_peach, ref shader_animated);

                    if(Enemies[eIdx].enemyType == CommonVars.EnemyType_Aggressive && Enemies[eIdx].ap.actualKeyframe > 7) {
                        // Aggressive odds: lunge 1/2, combo01 1/4 (second roll), combo03 the
                        // remaining 1/4; no Aggressive path out of combo02 ends in idle.
                        if(rand.Next(2) == 0) {//Do The Crazy attack again!!!
                            Enemies[eIdx].help_createNewAttackID();
                            Enemies[eIdx].help_attackThrust(100, ref hero.POS);
                            skinningData = Content.Load<Model>(@"Models/Characters/Animations/ap_char_attackLunge").Tag as SkinningData;
                            load_setupAnimationPlayer(ref Enemies[eIdx].ap, false);
                            Enemies[eIdx].Action = CommonVars.Action_attack_lunge;
                            Enemies[eIdx].TryAction = -1;
                        } else if(rand.Next(2) == 0) {//Do next attack2!!!
                            Enemies[eIdx].help_createNewAttackID();
                            Enemies[eIdx].help_attackThrust(100, ref hero.POS);
                            skinningData = Content.Load<Model>(@"Models/Characters/Animations/ap_char_attack01").Tag as SkinningData;
                            load_setupAnimationPlayer(ref Enemies[eIdx].ap, false);
                            Enemies[eIdx].Action = CommonVars.Action_attack_combo01;
                            Enemies[eIdx].TryAction = -1;
                        } else {
                            Enemies[eIdx].help_createNewAttackID();
                            Enemies[eIdx].help_attackThrust(100, ref hero.POS);
                            skinningData = Content.Load<Model>(@"Models/Characters/Animations/ap_char_attack03").Tag as SkinningData;
                            load_setupAnimationPlayer(ref Enemies[eIdx].ap, false);
                            Enemies[eIdx].Action = CommonVars.Action_attack_combo03;
                            Enemies[eIdx].TryAction = -1;
                        }
                    } else if(Enemies[eIdx].enemyType == CommonVars.EnemyType_Normal && Enemies[eIdx].ap.actualKeyframe > 5) {
                        // Normal odds from two nested rolls: lunge 1/3; otherwise combo01 takes
                        // 1/5 of the remaining 2/3, which is 2/15; combo03 takes the other 8/15.
                        // None of these paths leads to idle.
                        if(rand.Next(3) == 0) {//decide to do again the FIRST attack, or not!
                            Enemies[eIdx].help_createNewAttackID();
                            Enemies[eIdx].help_attackThrust(100, ref hero.POS);
                            skinningData = Content.Load<Model>(@"Models/Characters/Animations/ap_char_attackLunge").Tag as SkinningData;
                            load_setupAnimationPlayer(ref Enemies[eIdx].ap, false);
                            Enemies[eIdx].Action = CommonVars.Action_attack_lunge;
                            Enemies[eIdx].TryAction = -1;
                        } else if(rand.Next(5) == 0) {//decide to do again the FIRST attack, or not!
                            Enemies[eIdx].help_createNewAttackID();
                            Enemies[eIdx].help_attackThrust(100, ref hero.POS);
                            skinningData = Content.Load<Model>(@"Models/Characters/Animations/ap_char_attack01").Tag as SkinningData;
                            load_setupAnimationPlayer(ref Enemies[eIdx].ap, false);
                            Enemies[eIdx].Action = CommonVars.Action_attack_combo01;
                            Enemies[eIdx].TryAction = -1;
                        } else {
                            Enemies[eIdx].help_createNewAttackID();
                            Enemies[eIdx].help_attackThrust(100, ref hero.POS);
                            skinningData = Content.Load<Model>(@"Models/Characters/Animations/ap_char_attack03").Tag as SkinningData;
                            load_setupAnimationPlayer(ref Enemies[eIdx].ap, false);
                            Enemies[eIdx].Action = CommonVars.Action_attack_combo03;
                            Enemies[eIdx].TryAction = -1;
                        }
                    } else {//DEFAULT!

                        // Gated like combo01's default branch: for Aggressive and Normal enemies
                        // the > 10 test cannot pass here, so only other enemy types can chain into
                        // combo03 this way.
                        if(rand.Next(Enemies[eIdx].actionRatio_oneIn) == 0 && Enemies[eIdx].ap.actualKeyframe > 10) {//Do next attack, randomly
                            Enemies[eIdx].help_createNewAttackID();
                            Enemies[eIdx].help_attackThrust(100, ref hero.POS);
                            skinningData = Content.Load<Model>(@"Models/Characters/Animations/ap_char_attack03").Tag as SkinningData;
                            load_setupAnimationPlayer(ref Enemies[eIdx].ap, false);
                            Enemies[eIdx].Action = CommonVars.Action_attack_combo03;
                            Enemies[eIdx].TryAction = -1;

                        } else if(Enemies[eIdx].ap.hasFinishedAnimating) {
                            Enemies[eIdx].help_stopAttack();
                            Enemies[eIdx].blockHoldCounter = 0;
                            skinningData = Content.Load<Model>(@"Models/Characters/Animations/ap_char_idle").Tag as SkinningData;
                            load_setupAnimationPlayer(ref Enemies[eIdx].ap, false);
                            Enemies[eIdx].Action = CommonVars.Action_idle;
                            Enemies[eIdx].TryAction = -1;
                        }
                    }
                    break;

                #endregion

                #region /// ACTION = 103 : (ATTACK_CRAZY3)

                // combo03 ends the chain: every branch here leads either back to the lunge or to
                // idle, never to combo01 or combo02.
                case CommonVars.Action_attack_combo03:

                    refreshAnimationData(ref Enemies[eIdx].ap, ref Enemies[eIdx].POS, ref Enemies[eIdx].ROT, ref gameTime);
                    drawModel_animatedChar(ref thisModel, ref thisTexture, ref Enemies[eIdx].ap, ref Enemies[eIdx].lightDir_blue, ref Enemies[eIdx].lightDir_peach, ref shader_animated);

                    if(Enemies[eIdx].enemyType == CommonVars.EnemyType_Aggressive && Enemies[eIdx].ap.actualKeyframe > 7) {
                        // Aggressive and Normal enemies share the same odds here, lunge 1 in 4 and
                        // idle 3 in 4; they differ only in keyframe threshold, past 7 versus past
                        // 5.
                        if(rand.Next(4) == 0) {//Do The Crazy attack again!!!
                            Enemies[eIdx].help_createNewAttackID();
                            Enemies[eIdx].help_attackThrust(100, ref hero.POS);
                            skinningData = Content.Load<Model>(@"Models/Characters/Animations/ap_char_attackLunge").Tag as SkinningData;
                            load_setupAnimationPlayer(ref Enemies[eIdx].ap, false);
                            Enemies[eIdx].Action = CommonVars.Action_attack_lunge;
                            Enemies[eIdx].TryAction = -1;
                        } else {
                            Enemies[eIdx].help_stopAttack();
                            Enemies[eIdx].blockHoldCounter = 0;
                            skinningData = Content.Load<Model>(@"Models/Characters/Animations/ap_char_idle").Tag as SkinningData;
                            load_setupAnimationPlayer(ref Enemies[eIdx].ap, false);
                            Enemies[eIdx].Action = CommonVars.Action_idle;
                            Enemies[eIdx].TryAction = -1;
                        }
                    } else if(Enemies[eIdx].enemyType == CommonVars.EnemyType_Normal && Enemies[eIdx].ap.actualKeyframe > 5) {
                        if(rand.Next(4) == 0) {//decide to do again the FIRST attack, or not!
                            Enemies[eIdx].help_createNewAttackID();
                            Enemies[eIdx].help_attackThrust(100, ref hero.POS);
                            skinningData = Content.Load<Model>(@"Models/Characters/Animations/ap_char_attackLunge").Tag as SkinningData;
                            load_setupAnimationPlayer(ref Enemies[eIdx].ap, false);
                            Enemies[eIdx].Action = CommonVars.Action_attack_lunge;
                            Enemies[eIdx].TryAction = -1;
                        } else {
                            Enemies[eIdx].help_stopAttack();
                            Enemies[eIdx].blockHoldCounter = 0;
                            skinningData = Content.Load<Model>(@"Models/Characters/Animations/ap_char_idle").Tag as SkinningData;
                            load_setupAnimationPlayer(ref Enemies[eIdx].ap, false);
                            Enemies[eIdx].Action = CommonVars.Action_idle;
                            Enemies[eIdx].TryAction = -1;
                        }
                    } else if(Enemies[eIdx].ap.hasFinishedAnimating) {//DEFAULT!
                        // Other enemy types, and Aggressive or Normal enemies that have not passed
                        // their threshold, leave combo03 only when the clip ends.
                        Enemies[eIdx].help_stopAttack();
                        Enemies[eIdx].blockHoldCounter = 0;
                        skinningData = Content.Load<Model>(@"Models/Characters/Animations/ap_char_idle").Tag as SkinningData;
                        load_setupAnimationPlayer(ref Enemies[eIdx].ap, false);
                        Enemies[eIdx].Action = CommonVars.Action_idle;
                        Enemies[eIdx].TryAction = -1;
                    }
                    break;

                #endregion

                #region /// ACTION = 107 : (CHARGE_RELEASE)

                // The charge holds until its clip ends, then switches to the release with a much
                // larger thrust.
                case CommonVars.Action_attack_chargeHold:

                    refreshAnimationData(ref Enemies[eIdx].ap, ref Enemies[eIdx].POS, ref Enemies[eIdx].ROT, ref gameTime);
                    drawModel_animatedChar(ref thisModel, ref thisTexture, ref Enemies[eIdx].ap, ref Enemies[eIdx].lightDir_blue, ref Enemies[eIdx].lightDir_peach, ref shader_animated);

                    if(Enemies[eIdx].ap.hasFinishedAnimating) {
                        Enemies[eIdx].help_createNewAttackID();
                        // This thrust aims at holding_heroPOS, a position kept on the enemy,
                        // instead of the current hero.POS used by the other attacks, and passes
                        // 2000 instead of 100.
                        Enemies[eIdx].help_attackThrust(2000, ref Enemies[eIdx].holding_heroPOS);
                        skinningData = Content.Load<Model>(@"Models/Characters/Animations/ap_char_attackChargeRelease").Tag as SkinningData;
                        load_setupAnimationPlayer(ref Enemies[eIdx].ap, false);
                        Enemies[eIdx].Action = CommonVars.Action_attack_chargeRelease;
                        Enemies[eIdx].TryAction = -1;
                    }
                    break;

                #endregion

                #region /// ACTION = 108 : (CHARGE_RELEASE2)

                // The release returns to idle after its clip, stopping the attack and clearing
                // blockHoldCounter.
                case CommonVars.Action_attack_chargeRelease:

                    refreshAnimationData(ref Enemies[eIdx].ap, ref Enemies[eIdx].POS, ref Enemies[eIdx].ROT, ref gameTime);
                    drawModel_animatedChar(ref thisModel, ref thisTexture, ref Enemies[eIdx].ap, ref Enemies[eIdx].lightDir_blue, ref Enemies[eIdx].lightDir_peach, ref shader_animated);

                    if(Enemies[eIdx].ap.hasFinishedAnimating) {
                        Enemies[eIdx].help_stopAttack();
                        Enemies[eIdx].blockHoldCounter = 0;
                        skinningData = Content.Load<Model>(@"Models/Characters/Animations/ap_char_idle").Tag as SkinningData;
                        load_setupAnimationPlayer(ref Enemies[eIdx].ap, false);
                        Enemies[eIdx].Action = CommonVars.Action_idle;
                        Enemies[eIdx].TryAction = -1;
                    }
                    break;

                #endregion

                #region /// ACTION = 12 : (DYING)

                // Action is never changed in this case; the block only animates and draws here.
                case CommonVars.Action_block:

                    refreshAnimationData(ref Enemies[eIdx].ap, ref Enemies[eIdx].POS, ref Enemies[eIdx].ROT, ref gameTime);
                    drawModel_animatedChar(ref thisModel, ref thisTexture, ref Enemies[eIdx].ap, ref Enemies[eIdx].lightDir_blue, ref Enemies[eIdx].lightDir_peach, ref shader_animated);
                    break;

                #endregion

                #region /// ACTION = 13 : (DYING_END)

                // On clip end this returns to idle and clears blockHoldCounter, without calling
                // help_stopAttack.
                case CommonVars.Action_blockToIdle:

                    refreshAnimationData(ref Enemies[eIdx].ap, ref Enemies[eIdx].POS, ref Enemies[eIdx].ROT, ref gameTime);
                    drawModel_animatedChar(ref thisModel, ref thisTexture, ref Enemies[eIdx].ap, ref Enemies[eIdx].lightDir_blue, ref Enemies[eIdx].lightDir_peach, ref shader_animated);
                    if(Enemies[eIdx].ap.hasFinishedAnimating) {
                        Enemies[eIdx].blockHoldCounter = 0;
                        skinningData = Content.Load<Model>(@"Models/Characters/Animations/ap_char_idle").Tag as SkinningData;
                        load_setupAnimationPlayer(ref Enemies[eIdx].ap, false);
                        Enemies[eIdx].Action = CommonVars.Action_idle;
                        Enemies[eIdx].TryAction = -1;
                    }
                    break;

                #endregion

                #region /// ACTION = 200 : (HIT_REACTION)

                // A broken block recovers to idle the same way as blockToIdle: clip end, clear
                // blockHoldCounter, load idle.
                case CommonVars.Action_blockBroken:

                    refreshAnimationData(ref Enemies[eIdx].ap, ref Enemies[eIdx].POS, ref Enemies[eIdx].ROT, ref gameTime);
                    drawModel_animatedChar(ref thisModel, ref thisTexture, ref Enemies[eIdx].ap, ref Enemies[eIdx].lightDir_blue, ref Enemies[eIdx].lightDir_peach, ref shader_animated);
                    if(Enemies[eIdx].ap.hasFinishedAnimating) {
                        Enemies[eIdx].blockHoldCounter = 0;
                        skinningData = Content.Load<Model>(@"Models/Characters/Animations/ap_char_idle").Tag as SkinningData;
                        load_setupAnimationPlayer(ref Enemies[eIdx].ap, false);
                        Enemies[eIdx].Action = CommonVars.Action_idle;
                        Enemies[eIdx].TryAction = -1;
                    }
                    break;

                #endregion

                // Unlisted Action values end up here, and the enemy is neither animated nor drawn
                // for this call.
                default:
                break;
            }
        }
    }
}
