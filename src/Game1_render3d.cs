/*
 * Draws the in-game extras for the Game1 class: death poses of fallen characters, thrown ninja
 * stars, a spinning item box that blinks as its countdown runs low, the animated old man,
 * full-screen flash overlays, and the hero's speech or options bubble placed above the hero's
 * head. The 3D methods pass meshes, textures, positions and rotations by ref into shared draw
 * helpers, all using shader_object_dynamic except the old man, which uses shader_animated. The 2D
 * methods go through spriteBatch.Draw, so XNA requires the caller to have spriteBatch between
 * Begin and End. Several methods change state while drawing: the item box writes itemBoxROT, the
 * old man sets cameraPOS_forRendering, and the flash method advances and clears its flags through
 * one shared counter, so calling it once per frame sets how long each flash lasts.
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
        #region DRAW_INGAME_*
        //////////
        private void draw_ingame_deathModels()
        {
            //DeathModel Struct:
            //1=fall forward, 2=quick fall forward, 3=quick fall backward, 4=twirl down,
            //5=delayed fall face flat, 6=delayed mid slice, 7=split push mid
            //8=decapitated forward
            //9= cheese slice
            //10= cut in 2 halves vertical
            //11= cheese slice, second part

            if (DeathModels.Count > 0)
            {
                // Walks every entry from first to last and draws each once with that entry's own
                // POS and ROT. Nothing is added or removed here, and an empty list draws nothing.
                for (int i = 0; i < DeathModels.Count; i++) {

                    // modelType packs two choices. The hundreds digit picks the skin: 0 is the
                    // normal enemy, 1 dark, 2 light and 3 the hero. The last two digits, 1 to 11,
                    // pick the death mesh. For example, 207 draws m_sdDeath_splitPushMid with
                    // t_enemyLightDeath_midAngled. Poses 1 to 5 use the whole-body skin texture,
                    // while poses 6 to 11 use a texture matched to the cut, with 9 and 11 sharing
                    // one.
                    switch (DeathModels[i].modelType) {
                        case 1: draw_static_mesh_atPOSROT_Y(ref m_sdDeath_fallForward, ref t_enemy, ref DeathModels[i].POS, ref DeathModels[i].ROT, ref shader_object_dynamic); break; //case1 end
                        case 2: draw_static_mesh_atPOSROT_Y(ref m_sdDeath_quickFallForward, ref t_enemy, ref DeathModels[i].POS, ref DeathModels[i].ROT, ref shader_object_dynamic); break; //case2 end
                        case 3: draw_static_mesh_atPOSROT_Y(ref m_sdDeath_quickFallBackward, ref t_enemy, ref DeathModels[i].POS, ref DeathModels[i].ROT, ref shader_object_dynamic); break; //case3 end
                        case 4: draw_static_mesh_atPOSROT_Y(ref m_sdDeath_twirlDown, ref t_enemy, ref DeathModels[i].POS, ref DeathModels[i].ROT, ref shader_object_dynamic); break; //case4 end
                        case 5: draw_static_mesh_atPOSROT_Y(ref m_sdDeath_delayedFallFaceFlat, ref t_enemy, ref DeathModels[i].POS, ref DeathModels[i].ROT, ref shader_object_dynamic); break; //case5 end
                        case 6: draw_static_mesh_atPOSROT_Y(ref m_sdDeath_delayedMidSlice, ref t_enemyDeath_midAngled, ref DeathModels[i].POS, ref DeathModels[i].ROT, ref shader_object_dynamic); break; //case6 end
                        case 7: draw_static_mesh_atPOSROT_Y(ref m_sdDeath_splitPushMid, ref t_enemyDeath_midAngled, ref DeathModels[i].POS, ref DeathModels[i].ROT, ref shader_object_dynamic); break; //case7 end
                        case 8: draw_static_mesh_atPOSROT_Y(ref m_sdDeath_decapForward, ref t_enemyDeath_head, ref DeathModels[i].POS, ref DeathModels[i].ROT, ref shader_object_dynamic); break; //case8 end
                        // Case 10 comes before case 9 here, but switch cases match by value, so
                        // their order has no effect.
                        case 10: draw_static_mesh_atPOSROT_Y(ref m_sdDeath_deliHalved, ref t_enemyDeath_halvedVertical, ref DeathModels[i].POS, ref DeathModels[i].ROT, ref shader_object_dynamic); break; //case10 end
                        case 9: draw_static_mesh_atPOSROT_Y(ref m_sdDeath_cheeseSlice, ref t_enemyDeath_hypotenuse, ref DeathModels[i].POS, ref DeathModels[i].ROT, ref shader_object_dynamic); break; //case9 end
                        case 11: draw_static_mesh_atPOSROT_Y(ref m_sdDeath_cheeseSlice_a2, ref t_enemyDeath_hypotenuse, ref DeathModels[i].POS, ref DeathModels[i].ROT, ref shader_object_dynamic); break; //case11 end
                        /////////// DARK ENEMY
                        case 101: draw_static_mesh_atPOSROT_Y(ref m_sdDeath_fallForward, ref t_enemyDark, ref DeathModels[i].POS, ref DeathModels[i].ROT, ref shader_object_dynamic); break; //case101 end
                        // The dark skin reuses the same eleven death meshes as the normal enemy,
                        // and only the texture changes. Pose 2 here still draws
                        // m_sdDeath_quickFallForward.
                        case 102: draw_static_mesh_atPOSROT_Y(ref m_sdDeath_quickFallForward, ref t_enemyDark, ref DeathModels[i].POS, ref DeathModels[i].ROT, ref shader_object_dynamic); break; //case102 end
                        case 103: draw_static_mesh_atPOSROT_Y(ref m_sdDeath_quickFallBackward, ref t_enemyDark, ref DeathModels[i].POS, ref DeathModels[i].ROT, ref shader_object_dynamic); break; //case103 end
                        case 104: draw_static_mesh_atPOSROT_Y(ref m_sdDeath_twirlDown, ref t_enemyDark, ref DeathModels[i].POS, ref DeathModels[i].ROT, ref shader_object_dynamic); break; //case104 end
                        case 105: draw_static_mesh_atPOSROT_Y(ref m_sdDeath_delayedFallFaceFlat, ref t_enemyDark, ref DeathModels[i].POS, ref DeathModels[i].ROT, ref shader_object_dynamic); break; //case105 end
                        case 106: draw_static_mesh_atPOSROT_Y(ref m_sdDeath_delayedMidSlice, ref t_enemyDarkDeath_midAngled, ref DeathModels[i].POS, ref DeathModels[i].ROT, ref shader_object_dynamic); break; //case106 end
                        case 107: draw_static_mesh_atPOSROT_Y(ref m_sdDeath_splitPushMid, ref t_enemyDarkDeath_midAngled, ref DeathModels[i].POS, ref DeathModels[i].ROT, ref shader_object_dynamic); break; //case107 end
                        case 108: draw_static_mesh_atPOSROT_Y(ref m_sdDeath_decapForward, ref t_enemyDarkDeath_head, ref DeathModels[i].POS, ref DeathModels[i].ROT, ref shader_object_dynamic); break; //case108 end
                        case 110: draw_static_mesh_atPOSROT_Y(ref m_sdDeath_deliHalved, ref t_enemyDarkDeath_halvedVertical, ref DeathModels[i].POS, ref DeathModels[i].ROT, ref shader_object_dynamic); break; //case110 end
                        case 109: draw_static_mesh_atPOSROT_Y(ref m_sdDeath_cheeseSlice, ref t_enemyDarkDeath_hypotenuse, ref DeathModels[i].POS, ref DeathModels[i].ROT, ref shader_object_dynamic); break; //case109 end
                        case 111: draw_static_mesh_atPOSROT_Y(ref m_sdDeath_cheeseSlice_a2, ref t_enemyDarkDeath_hypotenuse, ref DeathModels[i].POS, ref DeathModels[i].ROT, ref shader_object_dynamic); break; //case111 end
                        ///////// LIGHT ENEMY
                        case 201: draw_static_mesh_atPOSROT_Y(ref m_sdDeath_fallForward, ref t_enemyLight, ref DeathModels[i].POS, ref DeathModels[i].ROT, ref shader_object_dynamic); break; //case201 end
                        case 202: draw_static_mesh_atPOSROT_Y(ref m_sdDeath_quickFallForward, ref t_enemyLight, ref DeathModels[i].POS, ref DeathModels[i].ROT, ref shader_object_dynamic); break; //case202 end
                        case 203: draw_static_mesh_atPOSROT_Y(ref m_sdDeath_quickFallBackward, ref t_enemyLight, ref DeathModels[i].POS, ref DeathModels[i].ROT, ref shader_object_dynamic); break; //case203 end
                        case 204: draw_static_mesh_atPOSROT_Y(ref m_sdDeath_twirlDown, ref t_enemyLight, ref DeathModels[i].POS, ref DeathModels[i].ROT, ref shader_object_dynamic); break; //case204 end
                        case 205: draw_static_mesh_atPOSROT_Y(ref m_sdDeath_delayedFallFaceFlat, ref t_enemyLight, ref DeathModels[i].POS, ref DeathModels[i].ROT, ref shader_object_dynamic); break; //case205 end
                        case 206: draw_static_mesh_atPOSROT_Y(ref m_sdDeath_delayedMidSlice, ref t_enemyLightDeath_midAngled, ref DeathModels[i].POS, ref DeathModels[i].ROT, ref shader_object_dynamic); break; //case206 end
                        case 207: draw_static_mesh_atPOSROT_Y(ref m_sdDeath_splitPushMid, ref t_enemyLightDeath_midAngled, ref DeathModels[i].POS, ref DeathModels[i].ROT, ref shader_object_dynamic); break; //case207 end
                        case 208: draw_static_mesh_atPOSROT_Y(ref m_sdDeath_decapForward, ref t_enemyLightDeath_head, ref DeathModels[i].POS, ref DeathModels[i].ROT, ref shader_object_dynamic); break; //case208 end
                        case 210: draw_static_mesh_atPOSROT_Y(ref m_sdDeath_deliHalved, ref t_enemyLightDeath_halvedVertical, ref DeathModels[i].POS, ref DeathModels[i].ROT, ref shader_object_dynamic); break; //case210 end
                        case 209: draw_static_mesh_atPOSROT_Y(ref m_sdDeath_cheeseSlice, ref t_enemyLightDeath_hypotenuse, ref DeathModels[i].POS, ref DeathModels[i].ROT, ref shader_object_dynamic); break; //case209 end
                        case 211: draw_static_mesh_atPOSROT_Y(ref m_sdDeath_cheeseSlice_a2, ref t_enemyLightDeath_hypotenuse, ref DeathModels[i].POS, ref DeathModels[i].ROT, ref shader_object_dynamic); break; //case211 end
                        ///////// HERO
                        case 301: draw_static_mesh_atPOSROT_Y(ref m_sdDeath_fallForward, ref hero.t_hero, ref DeathModels[i].POS, ref DeathModels[i].ROT, ref shader_object_dynamic); break; //case301 end
                        // The hero's whole-body poses 301 to 305 take their texture from
                        // hero.t_hero, a field of the hero object, while the cut poses use Game1
                        // fields such as t_heroDeath_midAngled.
                        case 302: draw_static_mesh_atPOSROT_Y(ref m_sdDeath_quickFallForward, ref hero.t_hero, ref DeathModels[i].POS, ref DeathModels[i].ROT, ref shader_object_dynamic); break; //case302 end
                        case 303: draw_static_mesh_atPOSROT_Y(ref m_sdDeath_quickFallBackward, ref hero.t_hero, ref DeathModels[i].POS, ref DeathModels[i].ROT, ref shader_object_dynamic); break; //case303 end
                        case 304: draw_static_mesh_atPOSROT_Y(ref m_sdDeath_twirlDown, ref hero.t_hero, ref DeathModels[i].POS, ref DeathModels[i].ROT, ref shader_object_dynamic); break; //case304 end
                        case 305: draw_static_mesh_atPOSROT_Y(ref m_sdDeath_delayedFallFaceFlat, ref hero.t_hero, ref DeathModels[i].POS, ref DeathModels[i].ROT, ref shader_object_dynamic); break; //case305 end
                        case 306: draw_static_mesh_atPOSROT_Y(ref m_sdDeath_delayedMidSlice, ref t_heroDeath_midAngled, ref DeathModels[i].POS, ref DeathModels[i].ROT, ref shader_object_dynamic); break; //case306 end
                        case 307: draw_static_mesh_atPOSROT_Y(ref m_sdDeath_splitPushMid, ref t_heroDeath_midAngled, ref DeathModels[i].POS, ref DeathModels[i].ROT, ref shader_object_dynamic); break; //case307 end
                        case 308: draw_static_mesh_atPOSROT_Y(ref m_sdDeath_decapForward, ref t_heroDeath_head, ref DeathModels[i].POS, ref DeathModels[i].ROT, ref shader_object_dynamic); break; //case308 end
                        case 310: draw_static_mesh_atPOSROT_Y(ref m_sdDeath_deliHalved, ref t_heroDeath_halvedVertical, ref DeathModels[i].POS, ref DeathModels[i].ROT, ref shader_object_dynamic); break; //case310 end
                        case 309: draw_static_mesh_atPOSROT_Y(ref m_sdDeath_cheeseSlice, ref t_heroDeath_hypotenuse, ref DeathModels[i].POS, ref DeathModels[i].ROT, ref shader_object_dynamic); break; //case309 end
                        case 311: draw_static_mesh_atPOSROT_Y(ref m_sdDeath_cheeseSlice_a2, ref t_heroDeath_hypotenuse, ref DeathModels[i].POS, ref DeathModels[i].ROT, ref shader_object_dynamic); break; //case311 end
                        // Any other value, such as 0, 12 or 112, reaches this default and is
                        // skipped without a draw. A new death mesh therefore needs one case for
                        // each of the four skins.
                        default: break;
                    }
                }

            }
        }
        //////////
        private void draw_ingame_ninjaStars()
        {
            //draw ninjaStars
            if (NinjaStars.Count > 0)
            {
                // Goes from the last index down to the first. Nothing is removed inside the loop,
                // so the direction only changes the order in which the stars are drawn.
                for (int i = NinjaStars.Count - 1; i >= 0; i--)
                {
                    // Each star passes both ROT and its own ROT_spin to the helper that takes an
                    // extra rotation. The other meshes in this file use the helper that takes a
                    // single Y rotation value.
                    draw_static_mesh_atPOSROT(ref m_ninjaStar, ref t_ninjaStar, ref NinjaStars[i].POS, ref NinjaStars[i].ROT, ref NinjaStars[i].ROT_spin, ref shader_object_dynamic);
                }
            }
        }
        //////////
        private void draw_ingame_itemBox()
        {
            //draw &&  update itemBox
            if (itemBoxObtainableCountdown != 0)
            {
                // The box's rotation is rebuilt from generalCounter on every call rather than
                // added to, so it grows by 0.01 per counter step. For example, a counter of 628
                // gives 6.28, close to one full turn in radians. A countdown of 0 skips both this
                // update and the draw.
                itemBoxROT = ((float)generalCounter / 100f);

                // The box blinks by being hidden while the countdown is strictly inside one of
                // five windows: 111–119, 71–79, 51–59, 31–39 and 11–19. For example, 115 is
                // hidden, while 120, 110 and 75→no, 70 are drawn. Any value above 119 is always
                // drawn. This method only reads the countdown and never lowers it.
                if (
                (itemBoxObtainableCountdown >= 120 ||
                itemBoxObtainableCountdown <= 110) &&
                (itemBoxObtainableCountdown >= 80 ||
                itemBoxObtainableCountdown <= 70) &&
                (itemBoxObtainableCountdown >= 60 ||
                itemBoxObtainableCountdown <= 50) &&
                (itemBoxObtainableCountdown >= 40 ||
                itemBoxObtainableCountdown <= 30) &&
                (itemBoxObtainableCountdown >= 20 ||
                itemBoxObtainableCountdown <= 10)
                )
                {
                    // The flag picks only the mesh, and both choices share t_itemBox. The else-if
                    // tests the exact opposite, so exactly one box is drawn whenever the blink
                    // test passes.
                    if (itemBoxIsNinjaStars)
                    {
                        draw_static_mesh_atPOSROT_Y(ref m_itemBox_ninjaStars, ref t_itemBox, ref itemBoxPOS, ref itemBoxROT, ref shader_object_dynamic);
                    }
                    else if (!itemBoxIsNinjaStars)
                    {
                        draw_static_mesh_atPOSROT_Y(ref m_itemBox_scroll, ref t_itemBox, ref itemBoxPOS, ref itemBoxROT, ref shader_object_dynamic);
                    }
                }
            }
        }
        //////////
        private void draw_ingame_oldMan(ref GameTime gameTime)
        {
            // Clears the shared scratch vector reusingV3. It is then passed as the position, and
            // its own Y component is passed as the rotation value, so the old man is animated at
            // the origin with a rotation of 0.
            reusingV3.X = 0; reusingV3.Y = 0; reusingV3.Z = 0;

            // Copies the hero's position into the shared field cameraPOS_forRendering before the
            // animation and draw calls run. The field keeps this value after the method returns.
            cameraPOS_forRendering = hero.POS;

            //animation set
            refreshAnimationData(ref ap_oldMan, ref reusingV3, ref reusingV3.Y, ref gameTime);

            // The old man is drawn with the m_enemy mesh and skinned with t_oldMan. He is posed by
            // ap_oldMan, which was just refreshed, and lit by the blue and peach light directions.
            drawModel_animatedChar(ref m_enemy, ref t_oldMan, ref ap_oldMan, ref LightDir_blue, ref LightDir_peach, ref shader_animated);
        }
        //////////
        private void draw_ingame_screenFlash()
        {
            // The screen-effects option controls every flash. When it is off, no overlay is drawn,
            // and the else branch below discards any flash that is pending.
            if (optionBool_screenFX)
            {
                // The flags are checked in priority order: blocked, swords clashed, died, scroll
                // used, then disqualified. Only the first one that is set gets drawn and advanced
                // on a call. Later ones wait, and they all share screenFlashCounter.
                if (screenFlash_blocked)
                {
                    // Lays t_white over the whole screen, tinted full white at 0.8 alpha.
                    spriteBatch.Draw(t_white, screenRect, new Color(1,1,1,0.8f));
                    screenFlashCounter += 1;
                    // A counter of 0 becomes 1 here, which passes > 0. So a blocked flash lasts a
                    // single call, and then it resets the shared counter for whichever flash comes
                    // next.
                    if (screenFlashCounter > 0)
                    {
                        screenFlashCounter = 0;
                        screenFlash_blocked = false;
                    }
                }
                else if (screenFlash_swordsClashed)
                {
                    // The sword-clash flash matches the blocked flash exactly, one white frame,
                    // but it is cleared through its own flag.
                    spriteBatch.Draw(t_white, screenRect, new Color(1,1,1,0.8f));
                    screenFlashCounter += 1;
                    if (screenFlashCounter > 0)
                    {
                        screenFlashCounter = 0;
                        screenFlash_swordsClashed = false;
                    }
                }
                else if (screenFlash_died)
                {
                    //red -> redTOWHITE(red still toggles)
                    spriteBatch.Draw(screenFlash_red, screenRect, new Color(1,1,1,0.8f));
                    // The red flash texture is drawn on every call, and the extra t_red layer is
                    // added only on the first one, when the counter is 0. This gives a short
                    // flicker between two shades of red.
                    if (screenFlashCounter == 0)
                    {
                        spriteBatch.Draw(t_red, screenRect, new Color(1, 1, 1, 0.8f));//overlaying red so it's switching b/t red & red
                    }
                    screenFlashCounter += 1;
                    // Tracing from 0, the counter runs 0, 1, 2, 3 and then 4. The check first
                    // passes at 4, so the died flash covers four calls, and only the first of them
                    // has the t_red layer.
                    if (screenFlashCounter > 3)
                    {
                        screenFlashCounter = 0;
                        screenFlash_died = false;
                    }
                }
                else if (screenFlash_scrollUsed)
                {
                    //red to white(yellowButFade)
                    spriteBatch.Draw(screenFlash_redFaded, screenRect, new Color(1,1,1,0.8f));
                    // On the first call, white is laid over screenFlash_redFaded. The next three
                    // calls show only the faded red, using the same four-call count as the died
                    // flash.
                    if (screenFlashCounter == 0)
                    {
                        spriteBatch.Draw(t_white, screenRect, new Color(1,1,1,0.8f));//overlaying white so it's switching b/t red & WHITE
                    }
                    screenFlashCounter += 1;
                    if (screenFlashCounter > 3)
                    {
                        screenFlashCounter = 0;
                        screenFlash_scrollUsed = false;
                    }
                }
                else if (screenFlash_disqualified)
                {
                    //red -> redTOWHITE(red still toggles)
                    spriteBatch.Draw(screenFlash_red, screenRect, new Color(1,1,1,0.8f));
                    // The disqualified flash uses the same textures and the same four-call timing
                    // as the died flash, but has its own flag.
                    if (screenFlashCounter == 0)
                    {
                        spriteBatch.Draw(t_red, screenRect, new Color(1,1,1,0.8f));//overlaying red so it's switching b/t red & red
                    }
                    screenFlashCounter += 1;
                    if (screenFlashCounter > 3)
                    {
                        screenFlashCounter = 0;
                        screenFlash_disqualified = false;
                    }
                }
            }
            else if (!optionBool_screenFX)
            {
                // Every flag and the counter are cleared on each call while effects are off. This
                // way, no old flash plays when the option is turned back on, and the next flash
                // starts its count at 0.
                screenFlash_blocked = false; screenFlash_died = false;
                screenFlash_disqualified = false; screenFlash_scrollUsed = false;
                screenFlash_swordsClashed = false; screenFlashCounter = 0;
            }
        }
        //////////
        private void draw_ingame_displays()
        {
            // The displays are drawn in this fixed order: the old man's display, then the pause
            // display if the game is paused, then the hero's display.
            draw_ingame_displays_oldMan();

            if (PauseState_isPaused)
            {
                draw_ingame_pause();
            }

            draw_ingame_displays_hero();
        }
        //////////
        private void draw_ingame_pause()
        {
        }
        //////////
        private void draw_ingame_displays_hero()
        {
            // At present, the hero's display is only the speech or options bubble.
            draw_ingame_displays_hero_talking();
        }
        //////////
        private void draw_ingame_displays_hero_talking()
        {
            // A value of -1 means no bubble is shown. Values below -1 or above 27 fall through
            // every branch below and also draw nothing. talkingIdx_hero only picks the group; the
            // exact texture comes from talkingSelectionIdx.
            if (talkingIdx_hero == -1) { return; }

            else if (talkingIdx_hero == 0 || talkingIdx_hero == 1 || talkingIdx_hero == 2 || talkingIdx_hero == 3 || talkingIdx_hero == 4 || talkingIdx_hero == 5)
            {//BOT TALK
                // Projects a point 100 units above the hero into screen space. The world matrix is
                // Identity because the point is already in world coordinates. Subtracting
                // windowOffset, then 640 and 527, gives the bubble's top-left corner.
                screenPOS = this.graphics.GraphicsDevice.Viewport.Project(new Vector3(hero.POS.X, hero.POS.Y + 100, hero.POS.Z), projectionMatrix, cameraRenderMatrix, Matrix.Identity);

                // If the bubble's top would be above -113, its Y is set to 0. Otherwise it is
                // drawn where it falls. For example, a projected Y of 300 gives -227 and is drawn
                // at 0, while 450 gives -77 and is drawn at -77, partly off the top. X is never
                // limited this way.
                if ((screenPOS.Y - windowOffset.Y - 527) < -113)
                {
                    // The texture index is talkingSelectionIdx plus a base for each group: 0, 6,
                    // 12, 19, 21 or 23. The bubble is drawn at 0.9 opacity.
                    spriteBatch.Draw(t_heroTalking[talkingSelectionIdx], new Vector2(screenPOS.X - windowOffset.X - 640, 0), Color.White * 0.9f);
                }
                else
                {
                    spriteBatch.Draw(t_heroTalking[talkingSelectionIdx], new Vector2(screenPOS.X - windowOffset.X - 640, screenPOS.Y - windowOffset.Y - 527), Color.White * 0.9f);
                }
            }
            else if (talkingIdx_hero == 6 || talkingIdx_hero == 7 || talkingIdx_hero == 8 || talkingIdx_hero == 9 || talkingIdx_hero == 10 || talkingIdx_hero == 11)
            {//right T_O
                // This group of six starts at index 6. For example, a selection of 2 draws
                // t_heroTalking[8].
                screenPOS = this.graphics.GraphicsDevice.Viewport.Project(new Vector3(hero.POS.X, hero.POS.Y + 100, hero.POS.Z), projectionMatrix, cameraRenderMatrix, Matrix.Identity);

                if ((screenPOS.Y - windowOffset.Y - 527) < -113)
                {
                    spriteBatch.Draw(t_heroTalking[talkingSelectionIdx + 6], new Vector2(screenPOS.X - windowOffset.X - 640, 0), Color.White * 0.9f);
                }
                else
                {
                    spriteBatch.Draw(t_heroTalking[talkingSelectionIdx + 6], new Vector2(screenPOS.X - windowOffset.X - 640, screenPOS.Y - windowOffset.Y - 527), Color.White * 0.9f);
                }
            }
            else if (talkingIdx_hero == 12 || talkingIdx_hero == 13 || talkingIdx_hero == 14 || talkingIdx_hero == 15 || talkingIdx_hero == 16 || talkingIdx_hero == 17 || talkingIdx_hero == 18)
            {//left T_O
                // This group, covering values 12 to 18, starts at index 12. A selection of 0 draws
                // t_heroTalking[12].
                screenPOS = this.graphics.GraphicsDevice.Viewport.Project(new Vector3(hero.POS.X, hero.POS.Y + 100, hero.POS.Z), projectionMatrix, cameraRenderMatrix, Matrix.Identity);

                if ((screenPOS.Y - windowOffset.Y - 527) < -113)
                {
                    spriteBatch.Draw(t_heroTalking[talkingSelectionIdx + 12], new Vector2(screenPOS.X - windowOffset.X - 640, 0), Color.White * 0.9f);
                }
                else
                {
                    spriteBatch.Draw(t_heroTalking[talkingSelectionIdx + 12], new Vector2(screenPOS.X - windowOffset.X - 640, screenPOS.Y - windowOffset.Y - 527), Color.White * 0.9f);
                }
            }
            else if (talkingIdx_hero == 19 || talkingIdx_hero == 20)
            {//INVERTED right T_O
                // The two values 19 and 20 start at index 19.
                screenPOS = this.graphics.GraphicsDevice.Viewport.Project(new Vector3(hero.POS.X, hero.POS.Y + 100, hero.POS.Z), projectionMatrix, cameraRenderMatrix, Matrix.Identity);

                if ((screenPOS.Y - windowOffset.Y - 527) < -113)
                {
                    spriteBatch.Draw(t_heroTalking[talkingSelectionIdx + 19], new Vector2(screenPOS.X - windowOffset.X - 640, 0), Color.White * 0.9f);
                }
                else
                {
                    spriteBatch.Draw(t_heroTalking[talkingSelectionIdx + 19], new Vector2(screenPOS.X - windowOffset.X - 640, screenPOS.Y - windowOffset.Y - 527), Color.White * 0.9f);
                }
            }
            else if (talkingIdx_hero == 21 || talkingIdx_hero == 22)
            {//INVERTED left T_O
                // The two values 21 and 22 start at index 21.
                screenPOS = this.graphics.GraphicsDevice.Viewport.Project(new Vector3(hero.POS.X, hero.POS.Y + 100, hero.POS.Z), projectionMatrix, cameraRenderMatrix, Matrix.Identity);

                if ((screenPOS.Y - windowOffset.Y - 527) < -113)
                {
                    spriteBatch.Draw(t_heroTalking[talkingSelectionIdx + 21], new Vector2(screenPOS.X - windowOffset.X - 640, 0), Color.White * 0.9f);
                }
                else
                {
                    spriteBatch.Draw(t_heroTalking[talkingSelectionIdx + 21], new Vector2(screenPOS.X - windowOffset.X - 640, screenPOS.Y - windowOffset.Y - 527), Color.White * 0.9f);
                }
            }
            else if (talkingIdx_hero == 23 || talkingIdx_hero == 24 || talkingIdx_hero == 25 || talkingIdx_hero == 26 || talkingIdx_hero == 27)
            {//OPTIONS
                // The options bubble starts at index 23. On top of it are drawn two volume bars
                // and three on/off marks, all placed relative to the bubble's top-left corner.
                screenPOS = this.graphics.GraphicsDevice.Viewport.Project(new Vector3(hero.POS.X, hero.POS.Y + 100, hero.POS.Z), projectionMatrix, cameraRenderMatrix, Matrix.Identity);

                // These four floats are the counters for the four tick loops, one counter per
                // loop.
                float j, k, i, l;

                if ((screenPOS.Y - windowOffset.Y - 527) < -113)
                {
                    spriteBatch.Draw(t_heroTalking[talkingSelectionIdx + 23], new Vector2(screenPOS.X - windowOffset.X - 640, 0), Color.White * 0.9f);

                    // In the branch where the bubble is pinned to the top, the rows sit at fixed Y
                    // values. The effects bar is at 229, ambient at 266, gore at 339, vibration at
                    // 375 and screen effects at 411. Each bar's background starts 456 pixels right
                    // of the bubble's left edge.
                    spriteBatch.Draw(t_menu_volBG, new Vector2((screenPOS.X - windowOffset.X - 640) + 456, 229), Color.White);
                    // One tick is drawn for every 0.05 of volume. Each tick is placed 20·(j·10) =
                    // 200·j pixels past offset 476, so the ticks are 10 pixels apart. For example,
                    // a volume of 0.5 gives about ten ticks from 476 to 566, and a volume of 0
                    // gives none.
                    for (j = 0; j < optionVolumeEffects; j += 0.05f)
                    {
                        spriteBatch.Draw(t_menu_volTick, new Vector2((screenPOS.X - windowOffset.X - 640) + 476 + (20f * (j * 10)), 229), Color.White);
                    }//effects

                    spriteBatch.Draw(t_menu_volBG, new Vector2((screenPOS.X - windowOffset.X - 640) + 456, 266), Color.White);
                    // The ambient bar uses the same tick spacing as the effects bar, one row lower
                    // at 266.
                    for (k = 0; k < optionVolumeAmbient; k += 0.05f)
                    {
                        spriteBatch.Draw(t_menu_volTick, new Vector2((screenPOS.X - windowOffset.X - 640) + 476 + (20f * (k * 10)), 266), Color.White);
                    }//ambient
                    // Each toggle draws either t_menu_on or t_menu_off, 550 pixels right of the
                    // bubble's left edge, on its own row.
                    if (optionBool_gore)
                    { spriteBatch.Draw(t_menu_on, new Vector2((screenPOS.X - windowOffset.X - 640) + 550, 339), Color.White); }
                    else if (!optionBool_gore)
                    { spriteBatch.Draw(t_menu_off, new Vector2((screenPOS.X - windowOffset.X - 640) + 550, 339), Color.White); }
                    if (optionBool_vibration)
                    { spriteBatch.Draw(t_menu_on, new Vector2((screenPOS.X - windowOffset.X - 640) + 550, 375), Color.White); }
                    else if (!optionBool_vibration)
                    { spriteBatch.Draw(t_menu_off, new Vector2((screenPOS.X - windowOffset.X - 640) + 550, 375), Color.White); }
                    if (optionBool_screenFX)
                    { spriteBatch.Draw(t_menu_on, new Vector2((screenPOS.X - windowOffset.X - 640) + 550, 411), Color.White); }
                    else if (!optionBool_screenFX)
                    { spriteBatch.Draw(t_menu_off, new Vector2((screenPOS.X - windowOffset.X - 640) + 550, 411), Color.White); }
                }
                else
                {
                    // In the unpinned branch, the bubble sits at its projected position. Every
                    // element below adds the same row offsets to the bubble's top, so the layout
                    // moves with it.
                    spriteBatch.Draw(t_heroTalking[talkingSelectionIdx + 23], 
                        new Vector2(
                        screenPOS.X - windowOffset.X - 640, 
                        screenPOS.Y - windowOffset.Y - 527), 
                        Color.White * 0.9f);

                    // The Y value here is the bubble's top plus 229, matching the pinned layout
                    // row for row.
                    spriteBatch.Draw(t_menu_volBG, new Vector2((screenPOS.X - windowOffset.X - 640) + 456, (screenPOS.Y - windowOffset.Y - 527) + 229), Color.White);
                    // These effects ticks follow the same 10-pixel, per-0.05 spacing as in the
                    // pinned branch.
                    for (l = 0; l < optionVolumeEffects; l += 0.05f)
                    {
                        spriteBatch.Draw(t_menu_volTick, new Vector2((screenPOS.X - windowOffset.X - 640) + 476 + (20f * (l * 10)), (screenPOS.Y - windowOffset.Y - 527) + 229), Color.White);
                    }//effects

                    spriteBatch.Draw(t_menu_volBG, new Vector2((screenPOS.X - windowOffset.X - 640) + 456, (screenPOS.Y - windowOffset.Y - 527) + 266), Color.White);
                    // These ambient ticks use the same spacing, placed at the bubble's top plus
                    // 266.
                    for (i = 0; i < optionVolumeAmbient; i += 0.05f)
                    {
                        spriteBatch.Draw(t_menu_volTick, new Vector2((screenPOS.X - windowOffset.X - 640) + 476 + (20f * (i * 10)), (screenPOS.Y - windowOffset.Y - 527) + 266), Color.White);
                    }//ambient
                    // The gore, vibration and screen-effects toggles repeat the pinned layout at
                    // rows 339, 375 and 411 below the bubble's top.
                    if (optionBool_gore)
                    { spriteBatch.Draw(t_menu_on, new Vector2((screenPOS.X - windowOffset.X - 640) + 550, (screenPOS.Y - windowOffset.Y - 527) + 339), Color.White); }
                    else if (!optionBool_gore)
                    { spriteBatch.Draw(t_menu_off, new Vector2((screenPOS.X - windowOffset.X - 640) + 550, (screenPOS.Y - windowOffset.Y - 527) + 339), Color.White); }
                    if (optionBool_vibration)
                    { spriteBatch.Draw(t_menu_on, new Vector2((screenPOS.X - windowOffset.X - 640) + 550, (screenPOS.Y - windowOffset.Y - 527) + 375), Color.White); }
                    else if (!optionBool_vibration)
                    { spriteBatch.Draw(t_menu_off, new Vector2((screenPOS.X - windowOffset.X - 640) + 550, (screenPOS.Y - windowOffset.Y - 527) + 375), Color.White); }
                    if (optionBool_screenFX)
                    { spriteBatch.Draw(t_menu_on, new Vector2((screenPOS.X - windowOffset.X - 640) + 550, (screenPOS.Y - windowOffset.Y - 527) + 411), Color.White); }
                    else if (!optionBool_screenFX)
                    { spriteBatch.Draw(t_menu_off, new Vector2((screenPOS.X - windowOffset.X - 640) + 550, (screenPOS.Y - windowOffset.Y - 527) + 411), Color.White); }
                }
            }
        }
        #endregion DRAW_INGAME_*
    }
}
