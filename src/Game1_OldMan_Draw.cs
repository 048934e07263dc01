/*
 * Runs the old man's dialogue as a state machine keyed by talkingIdx_oldMan, restarts a run's
 * state, drives screen shake and controller vibration, reacts when the trial ends, decides when
 * the score shows, tests whether a position lies under any attack triangle, and dispatches drawing
 * by GameState. The fields talkingIdx_oldMan, talkingIdx_hero, talkingSelectionIdx and
 * filmCameraIdx are shared by all the dialogue code: a press moves the old man to another index,
 * or sets him to -1 and hands control to a hero menu index. fadeIn links the draw path to the
 * dialogue. draw_welcome raises it to 1 and switches to in-game. draw_ingame_fadeIn then lowers it
 * to 0 and sets talkingIdx_oldMan to 2, which starts the dialogue.
 */
#region Using Statements
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
#endregion

namespace Hypotenuse
{
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        #region LOGIC, CONTROL, UPDATES...


        /// <summary>
        /// Each call handles one dialogue step: the current talkingIdx_oldMan picks a branch, and
        /// only a press that reads exactly 1 is acted on. Most accepted presses set talkingCounter
        /// to 10 and play the forward sound for A or the back sound for B.
        /// </summary>
        private void update_talking_oldMan()
        {
            // -1 means the old man has nothing on screen, so no input is read for him.
            if (talkingIdx_oldMan == -1)
                return;

            if (talkingIdx_oldMan == 2)//begin sigehold button a yo!
            {
                // Index 2 takes A from whichever pad reports it through getPlayerIdx_withButtonA,
                // and only then calls hero.ConfirmController. Later steps read controller.buttonA.
                if (controller.getPlayerIdx_withButtonA())
                {
                    talkingCounter = 10;
                    hero.ConfirmController();
                    // -1 tells index 3 that its one-time camera setup is still pending.
                    filmCameraIdx = -1;
                    talkingIdx_oldMan = 3;
                    audio_select_forward();
                }
            }
            else if (talkingIdx_oldMan == 3)//begin, thanking hero for playing
            {
                // Presses are ignored until the hero is idle. On the first idle call the hero is
                // turned to Pi and camera 1 is selected. Because filmCameraIdx is then no longer
                // -1, this setup does not repeat.
                if (hero.Action == CommonVars.Action_idle)
                {
                    if (filmCameraIdx == -1)
                    {
                        hero.ROT = MathHelper.Pi;
                        filmCameraIdx = 1;
                    }

                    if (controller.buttonA == 1)
                    {
                        talkingCounter = 10;
                        talkingIdx_oldMan = 4;
                        audio_select_forward();
                    }
                }
            }
            else if (talkingIdx_oldMan == 4)//after begin; "stay to learn again...HOLD 'a' ONE MORE TIME"
            {
                if (controller.buttonA == 1)
                {
                    talkingCounter = 10;
                    // Clearing trialCheckTooEarly lets checkForTrialMode redirect the dialogue
                    // after a purchase. Before this point a purchase only swaps textures.
                    trialCheckTooEarly = false;

                    // Hands off to the first hero menu, index 0, with its selection reset to the
                    // top item.
                    talkingIdx_oldMan = -1;
                    talkingIdx_hero = 0;
                    talkingSelectionIdx = 0;
                    audio_select_forward();
                }
            }
            else if (talkingIdx_oldMan == 5)//play game?
            {
                if (controller.buttonA == 1)
                {
                    talkingCounter = 10;
                    talkingIdx_oldMan = 6;
                    audio_select_forward();
                }
            }
            else if (talkingIdx_oldMan == 6)//play game=
            {
                if (controller.buttonA == 1)
                {
                    talkingCounter = 10;
                    talkingIdx_oldMan = -1;
                    // Passes true, so startTheGame skips hero.Reset and the scroll flash. Index 8
                    // passes false for a restart.
                    startTheGame(true);
                    audio_select_forward();
                }
            }
            else if (talkingIdx_oldMan == 7)//regarding rules...HOLD 'a' to return to the start
            {
                if (controller.buttonA == 1)
                {
                    talkingCounter = 10;
                    options_backToMainMenu();
                    audio_select_forward();
                }
            }
            else if (talkingIdx_oldMan == 8)//play game=
            {
                if (controller.buttonA == 1)
                {
                    talkingCounter = 10;
                    talkingIdx_oldMan = -1;
                    startTheGame(false);
                    audio_select_forward();
                }
            }
            else if (talkingIdx_oldMan == 9)//print out story?
            {
                if (controller.buttonA == 1)
                {
                    talkingCounter = 10;
                    // A moves to hero talking index 19 with the selection at the top. B leaves
                    // through options_backToMainMenu, which picks the menu from the dead and
                    // paused state.
                    talkingSelectionIdx = 0;
                    talkingIdx_hero = 19;
                    talkingIdx_oldMan = -1;
                    audio_select_forward();
                }
                else if (controller.buttonB == 1)
                {
                    talkingCounter = 10;
                    options_backToMainMenu();
                    audio_select_back();
                }
            }
            else if (talkingIdx_oldMan == 10)//why is it a circle=
            {
                // Both buttons lead to the same menu and differ only in the sound played.
                if (controller.buttonA == 1)
                {
                    talkingCounter = 10;
                    options_backToMainMenu();
                    audio_select_forward();
                }
                else if (controller.buttonB == 1)
                {
                    talkingCounter = 10;
                    options_backToMainMenu();
                    audio_select_back();
                }
            }
            else if (talkingIdx_oldMan == 11)//move the legs?
            {
                // Indices 11 to 15 form a chain: A moves one index forward and B leaves for the
                // menu. In this chain the B path does not set talkingCounter.
                if (controller.buttonA == 1)
                {
                    talkingCounter = 10;
                    talkingIdx_oldMan = 12;
                    audio_select_forward();
                }
                else if (controller.buttonB == 1)
                {
                    options_backToMainMenu();
                    audio_select_back();
                }
            }
            else if (talkingIdx_oldMan == 12)//aim?
            {
                if (controller.buttonA == 1)
                {
                    talkingCounter = 10;
                    talkingIdx_oldMan = 13;
                    audio_select_forward();
                }
                else if (controller.buttonB == 1)
                {
                    options_backToMainMenu();
                    audio_select_back();
                }
            }
            else if (talkingIdx_oldMan == 13)//attack?
            {
                if (controller.buttonA == 1)
                {
                    talkingCounter = 10;
                    talkingIdx_oldMan = 14;
                    audio_select_forward();
                }
                else if (controller.buttonB == 1)
                {
                    options_backToMainMenu();
                    audio_select_back();
                }
            }
            else if (talkingIdx_oldMan == 14)//dodge?
            {
                if (controller.buttonA == 1)
                {
                    talkingCounter = 10;
                    talkingIdx_oldMan = 15;
                    audio_select_forward();
                }
                else if (controller.buttonB == 1)
                {
                    options_backToMainMenu();
                    audio_select_back();
                }
            }
            else if (talkingIdx_oldMan == 15)//enough
            {
                if (controller.buttonA == 1)
                {
                    talkingCounter = 10;
                    talkingIdx_oldMan = 16;
                    audio_select_forward();
                }
                else if (controller.buttonB == 1)
                {
                    options_backToMainMenu();
                    audio_select_back();
                }
            }
            else if (talkingIdx_oldMan == 16)//you can stop now, its over
            {
                // Index 16 ends the chain, and either button returns to the menu.
                if (controller.buttonA == 1)
                {
                    talkingCounter = 10;
                    options_backToMainMenu();
                    audio_select_forward();
                }
                else if (controller.buttonB == 1)
                {
                    talkingCounter = 10;
                    options_backToMainMenu();
                    audio_select_back();
                }
            }
            else if (talkingIdx_oldMan == 17)//good, really got it after all!                
            {
                // Index 17 accepts A from any pad and restores both dialogue indices from the
                // _hold fields. Those fields must have been set before index 17 is entered, or
                // this jumps to their stale values.
                if (controller.getPlayerIdx_withButtonA())
                {
                    talkingCounter = 10;
                    talkingIdx_hero = talkingIdx_hero_hold;
                    talkingIdx_oldMan = talkingIdx_oldMan_hold;
                    audio_select_forward();
                }
            }
            else if (talkingIdx_oldMan == 18)//hold 'a' to continue
            {
                // A is accepted only once filmCameraIdx is 0. The press then unpauses the game and
                // gives the controls back to the hero.
                if (filmCameraIdx == 0)
                {
                    if (controller.buttonA == 1)
                    {
                        talkingCounter = 10;

                        talkingIdx_oldMan = -1;
                        filmCameraIdx = 0;
                        hero.IsOverridingControls = false;
                        PauseState_isPaused = false;
                        audio_select_forward();
                    }
                }
            }
            else if (talkingIdx_oldMan == 19)//flash scrolls?
            {
                if (controller.buttonA == 1)
                {
                    talkingCounter = 10;

                    // Hands off to hero talking index 21 with the selection at the top.
                    talkingIdx_oldMan = -1;
                    talkingIdx_hero = 21;
                    talkingSelectionIdx = 0;
                    audio_select_forward();
                }
            }
            else if (talkingIdx_oldMan == 20)
            {
                if (controller.buttonA == 1)
                {
                    talkingCounter = 10;

                    // Index 20 is entered from checkForTrialMode after a purchase. With a run
                    // going and the hero alive, the dialogue jumps to index 8, whose A press
                    // restarts through startTheGame(false). Otherwise it returns to a menu.
                    if (gameStarted && !hero.isDead)//PAUSED!
                    {
                        talkingIdx_hero = -1;
                        talkingIdx_oldMan = 8;
                        talkingSelectionIdx = 0;
                    }
                    else
                    {
                        options_backToMainMenu();
                    }
                    audio_select_forward();
                }
            }
        }
        /// <summary>
        /// Clears the old man and the camera, then picks the hero menu. A dead hero gets 6, the
        /// game-over textures in checkForTrialMode. A paused game gets 12, the paused textures,
        /// with the selection set to 6. Otherwise the hero menu is 0. Death is checked first, so a
        /// hero who is dead while paused gets the game-over menu.
        /// </summary>
        private void options_backToMainMenu()
        {
            talkingIdx_oldMan = -1;
            talkingSelectionIdx = 0;
            filmCameraIdx = 0;

            if (hero.isDead)
            {
                talkingIdx_hero = 6;
                hero.IsOverridingControls = false;
            }
            else if (PauseState_isPaused)
            {
                talkingSelectionIdx = 6;
                talkingIdx_hero = 12;
                hero.IsOverridingControls = false;
            }
            else
            {
                talkingIdx_hero = 0;
            }
        }
        /// <summary>
        /// Only overrides the hero's controls and selects camera 2; no dialogue index changes.
        /// </summary>
        private void options_lookAtOldMan()
        {
            hero.IsOverridingControls = true;
            filmCameraIdx = 2;
        }
        /// <summary>
        /// Does nothing when screen effects are turned off. Otherwise it saves the current rotation
        /// so update_shakeScreen can restore it when the count ends.
        /// </summary>
        private void shakeScreen(int shakeAmt)
        {
            if (optionBool_screenFX == true)
            {
                cameraROT_hold = cameraROT;
                cameraShake = shakeAmt;
            }
        }
        /// <summary>
        /// Lowers cameraShake by one per call and sets vibration to the remaining count divided by
        /// 20, clamped to 0..1. For example, 30 becomes 29, giving 1.45 clamped to 1, and 10
        /// becomes 9, giving 0.45. The camera shake itself is not applied here.
        /// </summary>
        private void update_shakeScreen()
        {
            if (cameraShake != 0)
            {
                cameraShake--;

                float vibrationSTR = (float)cameraShake / 20f;
                if (vibrationSTR > 1f)
                {
                    vibrationSTR = 1f;
                }
                else if (vibrationSTR < 0f)
                {
                    vibrationSTR = 0f;
                }

                // Strength is written only when vibration is enabled. The stop below zeroes both
                // motors either way.
                if (optionBool_vibration == true)
                {
                    controller.vibrationLeft = vibrationSTR;
                    controller.vibrationRight = vibrationSTR;
                }
                 
                // The <= check also ends a shake started with a negative amount on its first call,
                // resetting the count to 0. Camera height goes back to 485 and rotation to the
                // saved value.
                if (cameraShake <= 0)
                {
                    cameraShake = 0;
                    cameraHeight = 485f;
                    cameraROT = cameraROT_hold;
                    controller.vibrationLeft = 0f;
                    controller.vibrationRight = 0f;
                }
            }
        }

        /// <summary>
        /// Resets everything a run depends on. A restart (false) also resets the hero and sets
        /// screenFlash_scrollUsed; a first start leaves the hero as it is.
        /// </summary>
        private void startTheGame(bool isStartingForFirstTime)
        {
            if (isStartingForFirstTime == false)//if restarted
            {
                screenFlash_scrollUsed = true;
                hero.Reset();
            }
            
            Enemies.Clear();
            DeathAnis.Clear();
            DeathModels.Clear();
            NinjaStars.Clear();
            enemyLockedOnIdx = -1;
            enemySpawnCounter = 0;
            enemySpawnCounterMAX = 1;
            level = 0;
            level_last = -1;
            difficultAddKillsNeeded = 0;
            hasReleasedEnemies = false;
            ninjaStarsSettled = 0;
            itemBoxObtainableCountdown = 0;
            itemBox_lastKillCount = 0;
            didUseScrollLastSegment = false;
            killsCount = 0;
            killsCount_atLevelEnd = 0;

            // Each run begins with 7 ninja stars and 3 scrolls.
            ninjaStarsCount = 7;
            scrollsCount = 3;
            
            // Sets the first 50 basePOSs entries to 10000 on every axis, so basePOSs must hold at
            // least 50 entries.
            for (int i = 0; i < 50; i++)
            {
                basePOSs[i] = new Vector3(10000f, 10000f, 10000f);
            }

            // Both dialogue indices are set to -1 and the pause is cleared, so gameplay starts
            // with no menu open. The check_shouldShowScore rule for a started game with no
            // dialogue then shows the score.
            filmCameraIdx = 0;
            PauseState_isPaused = false;
            hasBeenBoundaryWarned = false;
            talkingIdx_hero = -1;
            talkingIdx_oldMan = -1;

            gameStarted = true;
            hero.isDead = false;
            hero.IsOverridingControls = false;
        }

        /// <summary>
        /// Acts only in trial mode. Without the gamer privilege the marketplace call throws
        /// GamerPrivilegeException, and one online-only sign-in pane is shown instead.
        /// </summary>
        private void buyFullVersion()
        {
            if (Guide.IsTrialMode == true)
            {
                try
                {
                    Guide.ShowMarketplace(controller.playerIndex);
                }
                catch (GamerPrivilegeException)
                {
                    Guide.ShowSignIn(1, true);
                }
            }
        }
        /// <summary>
        /// Compares the cached TrialMode with Guide.IsTrialMode. Entering trial only updates the
        /// cache. Leaving trial updates the cache and then loads the full-version textures into
        /// hero talking slots 0–3, 5, 6–9, 11, 12–15, 17 and 18 and old man slots 13 and 14. Hero
        /// slots 4, 10 and 16 are left as they were.
        /// </summary>
        private void checkForTrialMode()
        {
            if (TrialMode == false && Guide.IsTrialMode == true)
            {
                TrialMode = Guide.IsTrialMode;
                return;
            }
            if (TrialMode == true && Guide.IsTrialMode == false)
            {
                TrialMode = Guide.IsTrialMode;

                t_heroTalking[0] = Content.Load<Texture2D>("Images/Textures/Talking/t_menu_whatToGoOver_startF");
                t_heroTalking[1] = Content.Load<Texture2D>("Images/Textures/Talking/t_menu_whatToGoOver_rulesF");
                t_heroTalking[2] = Content.Load<Texture2D>("Images/Textures/Talking/t_menu_whatToGoOver_howToPlayF");
                t_heroTalking[3] = Content.Load<Texture2D>("Images/Textures/Talking/t_menu_whatToGoOver_optionsF");
                t_heroTalking[5] = Content.Load<Texture2D>("Images/Textures/Talking/t_menu_whatToGoOver_quitF");

                t_heroTalking[6] = Content.Load<Texture2D>("Images/Textures/Talking/t_menu_gameOver_startF");
                t_heroTalking[7] = Content.Load<Texture2D>("Images/Textures/Talking/t_menu_gameOver_rulesF");
                t_heroTalking[8] = Content.Load<Texture2D>("Images/Textures/Talking/t_menu_gameOver_howToPlayF");
                t_heroTalking[9] = Content.Load<Texture2D>("Images/Textures/Talking/t_menu_gameOver_optionsF");
                t_heroTalking[11] = Content.Load<Texture2D>("Images/Textures/Talking/t_menu_gameOver_quitF");

                t_heroTalking[12] = Content.Load<Texture2D>("Images/Textures/Talking/t_menu_paused_startF");
                t_heroTalking[13] = Content.Load<Texture2D>("Images/Textures/Talking/t_menu_paused_rulesF");
                t_heroTalking[14] = Content.Load<Texture2D>("Images/Textures/Talking/t_menu_paused_howToPlayF");
                t_heroTalking[15] = Content.Load<Texture2D>("Images/Textures/Talking/t_menu_paused_optionsF");
                t_heroTalking[17] = Content.Load<Texture2D>("Images/Textures/Talking/t_menu_paused_quitF");
                t_heroTalking[18] = Content.Load<Texture2D>("Images/Textures/Talking/t_menu_paused_cancelF");

                t_oldManTalking[13] = Content.Load<Texture2D>("Images/Textures/Talking/t_talk_rule0003");
                t_oldManTalking[14] = Content.Load<Texture2D>("Images/Textures/Talking/t_talk_rule0004");

                // While trialCheckTooEarly is still set (it is cleared at old man index 4), only
                // the textures change and the dialogue is left where it is.
                if (trialCheckTooEarly == false)
                {
                    // With the full-version banner up, the dialogue goes straight to restart index
                    // 8 with camera 2 and the hero's controls overridden.
                    if (isShowingFullVersionBanner == true)
                    {
                        hero.IsOverridingControls = true;
                        talkingIdx_hero = -1;
                        talkingIdx_oldMan = 8;
                        filmCameraIdx = 2;
                    }
                    else if (isShowingFullVersionBanner == false)
                    {
                        // The camera turns to the old man only when the hero is dead or the game
                        // is paused. In either case the dialogue moves to index 20.
                        if (hero.isDead == true)
                        {
                            options_lookAtOldMan();
                        }
                        else if (PauseState_isPaused == true)
                        {
                            options_lookAtOldMan();
                        }
                        talkingIdx_hero = -1;
                        talkingIdx_oldMan = 20;
                    }
                }
            }
        }

        /// <summary>
        /// True during a run when no dialogue is open, or when the hero menu is 6–18 (the game-over
        /// and paused ranges). Before a run it is true only on old man page 7 with no hero menu, or
        /// on hero menus 6–18. For example, gameStarted false, hero 0 and old man -1 gives false.
        /// </summary>
        private bool check_shouldShowScore()
        {
            if ((gameStarted == true && ((talkingIdx_hero == -1 && talkingIdx_oldMan == -1) || (talkingIdx_hero >= 6 && talkingIdx_hero <= 18)))
                || (gameStarted == false
                && ((talkingIdx_oldMan == 7 && talkingIdx_hero == -1)
                || (talkingIdx_oldMan == -1 && talkingIdx_hero >= 6 && talkingIdx_hero <= 18))))
            {
                return true;
            }
            return false;
        }
        #endregion
        #region collision detection
        /// <summary>
        /// Returns true at the first triangle whose XZ footprint contains thisPOS and whose plane
        /// the probe ray reaches; an empty list gives false. Ray.Intersects(Plane) returns null
        /// when there is no hit. Only the ray's Position is set here; its Direction comes from the
        /// ray as it already stands.
        /// </summary>
        private bool check_CollisionDetect_AttackList(ref List<Tri> thisAttackList, ref Vector3 thisPOS)
        {
            bool result = false;

            if (thisAttackList.Count > 0)
            {
                // The ray starts 70 units below thisPOS on Y.
                ray_collisionChecker.Position = thisPOS;
                ray_collisionChecker.Position.Y -= 70;

                for (int i = 0; i < thisAttackList.Count; i++)
                {
                    // The vertices are passed by ref, and the callee zeroes their Y values for a
                    // moment and then restores them.
                    if (help_check_isPointInTriangle(ref thisPOS, ref thisAttackList[i].vectorA, ref thisAttackList[i].vectorB, ref thisAttackList[i].vectorC) == true)
                    {
                        Plane bigTriPlane = new Plane(thisAttackList[i].vectorA, thisAttackList[i].vectorB, thisAttackList[i].vectorC);
                        if (ray_collisionChecker.Intersects(bigTriPlane) != null)
                        {
                            result = true;
                            break;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Tests the first vector against the triangle made by the other three, on the XZ plane
        /// only. All four Y values are zeroed through ref, so the caller's own vectors change
        /// during the test. They are restored on both return paths. The point is inside when, for
        /// each edge, it lies on the same side as the opposite corner.
        /// </summary>
        private bool help_check_isPointInTriangle(ref Vector3 pointOne, ref Vector3 pointTwo, ref Vector3 pointThree, ref Vector3 pointFour)
        {
            float pointOneY = pointOne.Y, pointTwoY = pointTwo.Y, pointThreeY = pointThree.Y, pointFourY = pointFour.Y;
            pointOne.Y = pointTwo.Y = pointThree.Y = pointFour.Y = 0;
            // Each call checks one edge: BC against A, then AC against B, then AB against C. A
            // point exactly on an edge counts as inside, because help_check_vectorSide accepts
            // zero.
            if (help_check_vectorSide(ref pointOne, ref pointTwo, ref pointThree, ref pointFour) == true &&
                help_check_vectorSide(ref pointOne, ref pointThree, ref pointTwo, ref pointFour) == true &&
                help_check_vectorSide(ref pointOne, ref pointFour, ref pointTwo, ref pointThree) == true)
            {
                pointOne.Y = pointOneY;
                pointTwo.Y = pointTwoY;
                pointThree.Y = pointThreeY;
                pointFour.Y = pointFourY;
                return true;
            }
            pointOne.Y = pointOneY;
            pointTwo.Y = pointTwoY;
            pointThree.Y = pointThreeY;
            pointFour.Y = pointFourY;
            return false;
        }
        /// <summary>
        /// Reports whether pointOne and pointTwo lie on the same side of the line from pointThree
        /// to pointFour. With Y zeroed, both cross products point along Y, so the dot product's
        /// sign is the product of their Y parts. For example, on edge B(10,0)→C(0,10) in XZ, the
        /// point (2,2) gives -60 and A(0,0) gives -100, so they are on the same side. The point
        /// (8,8) gives 60, so it lies on the other side.
        /// </summary>
        private bool help_check_vectorSide(ref Vector3 pointOne, ref Vector3 pointTwo, ref Vector3 pointThree, ref Vector3 pointFour)
        {
            Vector3 cross1 = Vector3.Cross(pointFour - pointThree, pointOne - pointThree);
            Vector3 cross2 = Vector3.Cross(pointFour - pointThree, pointTwo - pointThree);

            if (Vector3.Dot(cross1, cross2) >= 0)
                return true;
            return false;
        }
        #endregion

        protected override void Draw(GameTime gameTime)
        {
            // An in-game frame clears to white and the other states clear to black. The loading
            // state draws nothing else.
            if (GameState == GameState_ingame)
            {
                GraphicsDevice.Clear(Color.White);
                draw_ingame(ref gameTime);
            }
            else if (GameState == GameState_loading)
            {
                GraphicsDevice.Clear(Color.Black);
                draw_loading();
            }
            else if (GameState == GameState_welcome)
            {
                GraphicsDevice.Clear(Color.Black);
                draw_welcome();
            }
            base.Draw(gameTime);
        }
        private void draw_loading()
        {
        }
        /// <summary>
        /// Draws the white screen and overlay at fadeIn opacity and eases fadeIn toward 1 once per
        /// drawn frame. The step is a share of the remaining gap, and the share grows with fadeIn.
        /// For example, 0 becomes 0.019 and 0.8 becomes 0.8 + 0.2 × 0.079 = 0.8158.
        /// </summary>
        private void draw_welcome()
        {
            spriteBatch.Begin();

            spriteBatch.Draw(t_white, screenRect, Color.White * fadeIn);
            spriteBatch.Draw(t_overlayTexture, screenRect, Color.White * fadeIn);

            // At 0.9999 fadeIn snaps to 1 and the game switches to in-game. That leaves
            // draw_ingame_fadeIn to fade the white back out from 1.
            if (fadeIn >= 0.9999f)
            {
                fadeIn = 1f;
                generalCounter = 0;
                hero.Start();
                GameState = GameState_ingame;
            }
            else if (fadeIn > 0.75f)
            {
                fadeIn += ((1f - fadeIn) * 0.079f);
            }
            else if (fadeIn > 0.5f)
            {
                fadeIn += ((1f - fadeIn) * 0.059f);
            }
            else if (fadeIn > 0.25f)
            {
                fadeIn += ((1f - fadeIn) * 0.029f);
            }
            else
            {
                fadeIn += ((1f - fadeIn) * 0.019f);
            }
            spriteBatch.End();
        }
        /// <summary>
        /// The banner replaces the whole frame. Otherwise the camera values are copied from the
        /// hero before the shaders refresh, and the pause state is shared with the hero and the
        /// world. The 3D scene is then drawn in order: world, death models, stars, item box, hero,
        /// enemies, old man and deaths. The 2D layer goes last.
        /// </summary>
        private void draw_ingame(ref GameTime gameTime)
        {
            if (isShowingFullVersionBanner == true)
            {
                draw_ingame_fullVersionBanner();
                return;
            }

            hero.Share_CameraPOS(ref cameraPOS);
            hero.Share_CameraROT(ref cameraROT);
            hero.Share_CameraMatrix(ref cameraRenderMatrix);
            refresh_shaderVars();
            refresh_graphicData();
            hero.Share_PauseState(ref PauseState_isPaused);
            world.Share_PauseState(ref PauseState_isPaused);
            update_ingame_shaderPOSs();
            world.Draw(ref hero.POS, ref shader_exactTexture, ref shader_object_dynamic, ref shader_traversable_noLoop);
            draw_ingame_deathModels();
            draw_ingame_ninjaStars();
            draw_ingame_itemBox(); 
            draw_ingame_hero(ref gameTime);
            draw_ingame_enemies(ref gameTime);
            draw_ingame_oldMan(ref gameTime);
            draw_ingame_deaths(ref gameTime);
            

            spriteBatch.Begin();
            // Both branches make the same calls, and only the place of the screen flash differs.
            // With the default sort mode the sprites draw in call order, so the flash covers the
            // displays and fade while playing and sits under them while paused.
            if (PauseState_isPaused == false)
            {
                draw_ingame_displays();
                draw_ingame_fadeIn();
                draw_overlayTexture();

                draw_ingame_screenFlash();
            }
            else if (PauseState_isPaused == true)
            {
                draw_ingame_screenFlash();
                draw_ingame_displays();
                draw_ingame_fadeIn();
                draw_overlayTexture();
            }
            spriteBatch.End();
        }
        private void draw_ingame_fullVersionBanner()
        {
            spriteBatch.Begin();

            // A trial shows the buy banner; otherwise it shows the thank-you banner, fully opaque.
            if (Guide.IsTrialMode == true)
                spriteBatch.Draw(t_fullVersionBanner, screenRect, new Color(1f, 1f, 1f, 1f));
            else if (Guide.IsTrialMode == false)
                spriteBatch.Draw(t_fullVersionBanner_thankYou, screenRect, new Color(1f, 1f, 1f, 1f));

            spriteBatch.End();
        }
        /// <summary>
        /// Runs only while fadeIn is nonzero. Each frame it adds 1.1% of the absolute gap to the
        /// camera height (target 485) and the hero-to-camera distance (target 605), and draws the
        /// white layer at fadeIn opacity.
        /// </summary>
        private void draw_ingame_fadeIn()
        {
            if (fadeIn != 0f)
            {
                cameraHeight += MathHelper.Distance(cameraHeight, 485f) * 0.011f;
                dist_heroToCamera += MathHelper.Distance(dist_heroToCamera, 605f) * 0.011f;

                spriteBatch.Draw(t_white, screenRect, Color.White * fadeIn);
                // Only within this band of fadeIn is the old man's first speech image drawn. It is
                // placed at infoManPOS projected to the screen, shifted 640 left and kept at or
                // below the top edge.
                if (fadeIn > 0.020484427f && fadeIn < 0.26965207f)
                {
                    screenPOS = graphics.GraphicsDevice.Viewport.Project(infoManPOS, projectionMatrix, cameraRenderMatrix, Matrix.Identity);
                    spriteBatch.Draw(t_oldManTalking[0], new Vector2(screenPOS.X - windowOffset.X - 640f, (screenPOS.Y - windowOffset.Y) < 0f ? 0f : (screenPOS.Y - windowOffset.Y)), Color.White * 0.9f);
                }

                // Below 0.0017 the fade ends: the camera values snap to their targets and old man
                // index 2 begins. Above that, the rate of decay rises as fadeIn falls. For
                // example, 1.0 loses 0.4% to reach 0.996, values under 0.3 lose 0.9% and values
                // under 0.06 lose 4.9% per frame.
                if (fadeIn < 0.0017f)
                {
                    fadeIn = 0f;
                    cameraHeight = 485f;
                    dist_heroToCamera = 605f;
                    talkingIdx_oldMan = 2;
                }
                else if (fadeIn < 0.06f)
                {
                    fadeIn -= (fadeIn * 0.049f);
                }
                else if (fadeIn < 0.3f)
                {
                    fadeIn -= (fadeIn * 0.009f);
                }
                else
                {
                    fadeIn -= (fadeIn * 0.004f);
                }
            }
        }
        /// <summary>
        /// A dead hero is skipped entirely.
        /// </summary>
        private void draw_ingame_hero(ref GameTime gameTime)
        {
            if (hero.isDead == false)
            {
                hero.Draw(ref gameTime, ref shader_animated, ref shader_object_dynamic, ref shader_exactTexture);
            }
        }
        /// <summary>
        /// For each enemy, cameraPOS_forRendering is set to the hero minus that enemy's position
        /// just before its draw. The enemy at enemyLockedOnIdx gets the locked-on texture for its
        /// type, and all enemies share m_enemy. Black and white knights have their own textures,
        /// and any other type uses the default.
        /// </summary>
        private void draw_ingame_enemies(ref GameTime gameTime)
        {
            if (Enemies.Count > 0)
            {
                for (int i = 0; i < Enemies.Count; i++)
                {
                    cameraPOS_forRendering = hero.POS - Enemies[i].POS;
                    if (enemyLockedOnIdx != -1 && enemyLockedOnIdx == i)
                    {
                        if (Enemies[i].enemyType == CommonVars.EnemyType_BlackKnight)
                            draw_ingame_enemies_atAction(ref i, ref m_enemy, ref t_enemyDark_lockedOnto, ref gameTime);
                        else if (Enemies[i].enemyType == CommonVars.EnemyType_WhiteKnight)
                            draw_ingame_enemies_atAction(ref i, ref m_enemy, ref t_enemyLight_lockedOnto, ref gameTime);
                        else
                            draw_ingame_enemies_atAction(ref i, ref m_enemy, ref t_enemy_lockedOnto, ref gameTime);
                    }
                    else
                    {
                        if (Enemies[i].enemyType == CommonVars.EnemyType_BlackKnight)
                            draw_ingame_enemies_atAction(ref i, ref m_enemy, ref t_enemyDark, ref gameTime);
                        else if (Enemies[i].enemyType == CommonVars.EnemyType_WhiteKnight)
                            draw_ingame_enemies_atAction(ref i, ref m_enemy, ref t_enemyLight, ref gameTime); 
                        else
                            draw_ingame_enemies_atAction(ref i, ref m_enemy, ref t_enemy, ref gameTime);
                    }
                }
            }
        }

    }
}
