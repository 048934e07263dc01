/*
 * Draws the in-game overlays for the character at infoManPOS, plus a full-screen overlay and
 * helpers that draw a model's first mesh. draw_ingame_displays_oldMan projects infoManPOS into
 * screenPOS and decides from the depth, or else from a camera-bearing comparison with the hero,
 * whether to draw. When it draws, the talking texture picked by talkingIdx_oldMan and the info
 * board with three counts follow. Each count is drawn as digit sprites from t_numbers. screenPOS
 * and dataNumbersOffset are shared fields that the talking and number methods read or overwrite,
 * and every sprite draw needs spriteBatch to have been begun by the caller. The mesh helpers
 * instead draw through the model's own effect, using the shared gRender_transforms array.
 */
namespace Hypotenuse
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using System;

    public partial class Game1 : Game
    {
        /// <summary>
        /// Draws nothing unless one of its visibility tests passes. Every passing branch runs the
        /// same sequence: optional talking texture, then the board and its three counts. All of
        /// them use the screenPOS computed at the top, including the bearing branches.
        /// </summary>
        private void draw_ingame_displays_oldMan()
        {
            // Projects with an identity world matrix, so infoManPOS is treated as already being in
            // world space. The result is stored in the shared screenPOS field, and every draw
            // method below positions itself from that field.
            screenPOS = graphics.GraphicsDevice.Viewport.Project(infoManPOS, projectionMatrix, cameraRenderMatrix, Matrix.Identity);
            // A projected depth below 1 is drawn right away. Any other depth falls through to the
            // bearing test, which still draws at the same projected position.
            if (screenPOS.Z < 1f)
            {
                // The talking texture appears only before the game starts or while it is paused.
                // The score board instead depends on check_shouldShowScore, so both can appear in
                // the same frame.
                if (!gameStarted || PauseState_isPaused)
                {
                    draw_ingame_displays_oldMan_talking();
                }
                if (check_shouldShowScore())
                {
                    // The board's top-left is 14 px left of and 150 px above the projected point,
                    // after windowOffset is subtracted. The digits use Y -96 from the same base,
                    // so they sit 54 px below the board's top edge. The first kills digit, at X
                    // 36, starts 50 px right of the board's left edge.
                    spriteBatch.Draw(t_infoBoard, new Vector2(screenPOS.X - windowOffset.X - 14f, screenPOS.Y - windowOffset.Y - 150f), Color.White);
                    draw_ingame_displays_oldMan_kills();
                    draw_ingame_displays_oldMan_ninjaStars();
                    draw_ingame_displays_oldMan_scrolls();
                }
            }
            else
            {
                // Fallback for a depth of 1 or more. It measures, in the XZ plane, the direction
                // from the character to the camera and the direction from the hero to the camera,
                // and draws only if the two are within PI/2 of each other.
                float toCameraX = cameraPOS.X;
                float toCameraZ = cameraPOS.Z;
                toCameraX -= infoManPOS.X;
                toCameraZ -= infoManPOS.Z;
                // Atan2 is called with X as the first argument and Z as the second, so 0 points
                // along +Z and the angle grows toward +X. The result lies in -PI..PI.
                float oldManBearing = (float) Math.Atan2(toCameraX, toCameraZ);
                toCameraX = cameraPOS.X;
                toCameraZ = cameraPOS.Z;
                toCameraX -= hero.POS.X;
                toCameraZ -= hero.POS.Z;
                float heroBearing = (float) Math.Atan2(toCameraX, toCameraZ);
                // Both bearings lie in -PI to PI, so a raw difference can be off by a full turn.
                // This test covers the case with no wrap, and the two tests below retry with oldManBearing
                // shifted by +2PI and -2PI. For example, oldManBearing = 3.0 and heroBearing = -3.0 are about 0.28
                // rad apart but fail here; 3.0 - 2PI = -3.28 then passes.
                if ((oldManBearing > (heroBearing - (Math.PI / 2.0))) && (oldManBearing < (heroBearing + (Math.PI / 2.0))))
                {
                    if (!gameStarted || PauseState_isPaused)
                    {
                        draw_ingame_displays_oldMan_talking();
                    }
                    if (check_shouldShowScore())
                    {
                        spriteBatch.Draw(t_infoBoard, new Vector2(screenPOS.X - windowOffset.X - 14f, screenPOS.Y - windowOffset.Y - 150f), Color.White);
                        draw_ingame_displays_oldMan_kills();
                        draw_ingame_displays_oldMan_ninjaStars();
                        draw_ingame_displays_oldMan_scrolls();
                    }
                }
                else
                {
                    // The shifted angle is only for the comparison. oldManBearing itself is kept so the
                    // -2PI retry below still starts from the original bearing.
                    float shiftedBearing = (float) (oldManBearing + (Math.PI * 2.0));
                    // Stays false when the +2PI test fails, which lets the -2PI retry run. Once a
                    // shifted test has drawn, the flag stops the second one.
                    bool shiftedInRange = false;
                    if ((shiftedBearing > (heroBearing - (Math.PI / 2.0))) && (shiftedBearing < (heroBearing + (Math.PI / 2.0))))
                    {
                        shiftedInRange = true;
                        if (!gameStarted || PauseState_isPaused)
                        {
                            draw_ingame_displays_oldMan_talking();
                        }
                        if (check_shouldShowScore())
                        {
                            spriteBatch.Draw(t_infoBoard, new Vector2(screenPOS.X - windowOffset.X - 14f, screenPOS.Y - windowOffset.Y - 150f), Color.White);
                            draw_ingame_displays_oldMan_kills();
                            draw_ingame_displays_oldMan_ninjaStars();
                            draw_ingame_displays_oldMan_scrolls();
                        }
                    }
                    if (!shiftedInRange)
                    {
                        // Covers the opposite wrap. For example, oldManBearing = -3.0 and
                        // heroBearing = 3.0 fail both earlier tests, but -3.0 + 2PI = 3.28 would
                        // already have passed above. So this branch is reached only when the
                        // character's bearing is the larger one, such as 3.0 against -3.0.
                        shiftedBearing = (float) (oldManBearing - (Math.PI * 2.0));
                        if ((shiftedBearing > (heroBearing - (Math.PI / 2.0))) && (shiftedBearing < (heroBearing + (Math.PI / 2.0))))
                        {
                            shiftedInRange = true;
                            if (!gameStarted || PauseState_isPaused)
                            {
                                draw_ingame_displays_oldMan_talking();
                            }
                            if (check_shouldShowScore())
                            {
                                spriteBatch.Draw(t_infoBoard, new Vector2(screenPOS.X - windowOffset.X - 14f, screenPOS.Y - windowOffset.Y - 150f), Color.White);
                                draw_ingame_displays_oldMan_kills();
                                draw_ingame_displays_oldMan_ninjaStars();
                                draw_ingame_displays_oldMan_scrolls();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draws killsCount left-aligned, one t_numbers sprite per character of its decimal string.
        /// The glyph index equals the digit's value.
        /// </summary>
        private void draw_ingame_displays_oldMan_kills()
        {
            // dataNumbersOffset is a shared field, so each number method resets Y here rather than
            // relying on a value left by an earlier call. X is rewritten for every digit in the
            // loop.
            dataNumbersOffset.X = 0f;
            dataNumbersOffset.Y = -96f;
            string digits = killsCount.ToString();
            if (digits.Length > 0)
            {
                for (int i = 0; i < digits.Length; i++)
                {
                    // The digits step right 20 px from X 36. For killsCount = 305, '3', '0' and
                    // '5' are drawn at X 36, 56 and 76.
                    dataNumbersOffset.X = 36f + (20f * i);
                    // A character other than '0'..'9', such as a leading '-', matches no case. It
                    // draws nothing but still takes up a 20 px slot.
                    switch (digits[i])
                    {
                        case '0':
                            spriteBatch.Draw(t_numbers[0], new Vector2(((screenPOS.X - windowOffset.X) + dataNumbersOffset.X), ((screenPOS.Y - windowOffset.Y) + dataNumbersOffset.Y)), Color.White);
                            break;

                        case '1':
                            spriteBatch.Draw(t_numbers[1], new Vector2(((screenPOS.X - windowOffset.X) + dataNumbersOffset.X), ((screenPOS.Y - windowOffset.Y) + dataNumbersOffset.Y)), Color.White);
                            break;

                        case '2':
                            spriteBatch.Draw(t_numbers[2], new Vector2(((screenPOS.X - windowOffset.X) + dataNumbersOffset.X), ((screenPOS.Y - windowOffset.Y) + dataNumbersOffset.Y)), Color.White);
                            break;

                        case '3':
                            spriteBatch.Draw(t_numbers[3], new Vector2(((screenPOS.X - windowOffset.X) + dataNumbersOffset.X), ((screenPOS.Y - windowOffset.Y) + dataNumbersOffset.Y)), Color.White);
                            break;

                        case '4':
                            spriteBatch.Draw(t_numbers[4], new Vector2(((screenPOS.X - windowOffset.X) + dataNumbersOffset.X), ((screenPOS.Y - windowOffset.Y) + dataNumbersOffset.Y)), Color.White);
                            break;

                        case '5':
                            spriteBatch.Draw(t_numbers[5], new Vector2(((screenPOS.X - windowOffset.X) + dataNumbersOffset.X), ((screenPOS.Y - windowOffset.Y) + dataNumbersOffset.Y)), Color.White);
                            break;

                        case '6':
                            spriteBatch.Draw(t_numbers[6], new Vector2(((screenPOS.X - windowOffset.X) + dataNumbersOffset.X), ((screenPOS.Y - windowOffset.Y) + dataNumbersOffset.Y)), Color.White);
                            break;

                        case '7':
                            spriteBatch.Draw(t_numbers[7], new Vector2(((screenPOS.X - windowOffset.X) + dataNumbersOffset.X), ((screenPOS.Y - windowOffset.Y) + dataNumbersOffset.Y)), Color.White);
                            break;

                        case '8':
                            spriteBatch.Draw(t_numbers[8], new Vector2(((screenPOS.X - windowOffset.X) + dataNumbersOffset.X), ((screenPOS.Y - windowOffset.Y) + dataNumbersOffset.Y)), Color.White);
                            break;

                        case '9':
                            spriteBatch.Draw(t_numbers[9], new Vector2(((screenPOS.X - windowOffset.X) + dataNumbersOffset.X), ((screenPOS.Y - windowOffset.Y) + dataNumbersOffset.Y)), Color.White);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Draws ninjaStarsCount right-aligned, so its last digit always starts at X 243 no matter
        /// how many digits there are.
        /// </summary>
        private void draw_ingame_displays_oldMan_ninjaStars()
        {
            dataNumbersOffset.X = 0f;
            dataNumbersOffset.Y = -96f;
            string digits = ninjaStarsCount.ToString();
            if (digits.Length > 0)
            {
                // Walks from the last character back to the first, because each X is measured
                // leftward from the fixed right edge.
                for (int i = digits.Length - 1; i >= 0; i--)
                {
                    // For ninjaStarsCount = 42, the length is 2. '2' at i = 1 goes to 263 - 20 =
                    // 243, and '4' at i = 0 goes to 263 - 40 = 223.
                    dataNumbersOffset.X = 263f - (20f * (digits.Length - i));
                    switch (digits[i])
                    {
                        case '0':
                            spriteBatch.Draw(t_numbers[0], new Vector2(((screenPOS.X - windowOffset.X) + dataNumbersOffset.X), ((screenPOS.Y - windowOffset.Y) + dataNumbersOffset.Y)), Color.White);
                            break;

                        case '1':
                            spriteBatch.Draw(t_numbers[1], new Vector2(((screenPOS.X - windowOffset.X) + dataNumbersOffset.X), ((screenPOS.Y - windowOffset.Y) + dataNumbersOffset.Y)), Color.White);
                            break;

                        case '2':
                            spriteBatch.Draw(t_numbers[2], new Vector2(((screenPOS.X - windowOffset.X) + dataNumbersOffset.X), ((screenPOS.Y - windowOffset.Y) + dataNumbersOffset.Y)), Color.White);
                            break;

                        case '3':
                            spriteBatch.Draw(t_numbers[3], new Vector2(((screenPOS.X - windowOffset.X) + dataNumbersOffset.X), ((screenPOS.Y - windowOffset.Y) + dataNumbersOffset.Y)), Color.White);
                            break;

                        case '4':
                            spriteBatch.Draw(t_numbers[4], new Vector2(((screenPOS.X - windowOffset.X) + dataNumbersOffset.X), ((screenPOS.Y - windowOffset.Y) + dataNumbersOffset.Y)), Color.White);
                            break;

                        case '5':
                            spriteBatch.Draw(t_numbers[5], new Vector2(((screenPOS.X - windowOffset.X) + dataNumbersOffset.X), ((screenPOS.Y - windowOffset.Y) + dataNumbersOffset.Y)), Color.White);
                            break;

                        case '6':
                            spriteBatch.Draw(t_numbers[6], new Vector2(((screenPOS.X - windowOffset.X) + dataNumbersOffset.X), ((screenPOS.Y - windowOffset.Y) + dataNumbersOffset.Y)), Color.White);
                            break;

                        case '7':
                            spriteBatch.Draw(t_numbers[7], new Vector2(((screenPOS.X - windowOffset.X) + dataNumbersOffset.X), ((screenPOS.Y - windowOffset.Y) + dataNumbersOffset.Y)), Color.White);
                            break;

                        case '8':
                            spriteBatch.Draw(t_numbers[8], new Vector2(((screenPOS.X - windowOffset.X) + dataNumbersOffset.X), ((screenPOS.Y - windowOffset.Y) + dataNumbersOffset.Y)), Color.White);
                            break;

                        case '9':
                            spriteBatch.Draw(t_numbers[9], new Vector2(((screenPOS.X - windowOffset.X) + dataNumbersOffset.X), ((screenPOS.Y - windowOffset.Y) + dataNumbersOffset.Y)), Color.White);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Same right-aligned layout as the ninjaStars count, but anchored at 176, so this column
        /// sits to the left of the ninjaStars column.
        /// </summary>
        private void draw_ingame_displays_oldMan_scrolls()
        {
            dataNumbersOffset.X = 0f;
            dataNumbersOffset.Y = -96f;
            string digits = scrollsCount.ToString();
            if (digits.Length > 0)
            {
                for (int i = digits.Length - 1; i >= 0; i--)
                {
                    // For scrollsCount = 123, '3' is drawn at 176 - 20 = 156, '2' at 136 and '1'
                    // at 116.
                    dataNumbersOffset.X = 176f - (20f * (digits.Length - i));
                    switch (digits[i])
                    {
                        case '0':
                            spriteBatch.Draw(t_numbers[0], new Vector2(((screenPOS.X - windowOffset.X) + dataNumbersOffset.X), ((screenPOS.Y - windowOffset.Y) + dataNumbersOffset.Y)), Color.White);
                            break;

                        case '1':
                            spriteBatch.Draw(t_numbers[1], new Vector2(((screenPOS.X - windowOffset.X) + dataNumbersOffset.X), ((screenPOS.Y - windowOffset.Y) + dataNumbersOffset.Y)), Color.White);
                            break;

                        case '2':
                            spriteBatch.Draw(t_numbers[2], new Vector2(((screenPOS.X - windowOffset.X) + dataNumbersOffset.X), ((screenPOS.Y - windowOffset.Y) + dataNumbersOffset.Y)), Color.White);
                            break;

                        case '3':
                            spriteBatch.Draw(t_numbers[3], new Vector2(((screenPOS.X - windowOffset.X) + dataNumbersOffset.X), ((screenPOS.Y - windowOffset.Y) + dataNumbersOffset.Y)), Color.White);
                            break;

                        case '4':
                            spriteBatch.Draw(t_numbers[4], new Vector2(((screenPOS.X - windowOffset.X) + dataNumbersOffset.X), ((screenPOS.Y - windowOffset.Y) + dataNumbersOffset.Y)), Color.White);
                            break;

                        case '5':
                            spriteBatch.Draw(t_numbers[5], new Vector2(((screenPOS.X - windowOffset.X) + dataNumbersOffset.X), ((screenPOS.Y - windowOffset.Y) + dataNumbersOffset.Y)), Color.White);
                            break;

                        case '6':
                            spriteBatch.Draw(t_numbers[6], new Vector2(((screenPOS.X - windowOffset.X) + dataNumbersOffset.X), ((screenPOS.Y - windowOffset.Y) + dataNumbersOffset.Y)), Color.White);
                            break;

                        case '7':
                            spriteBatch.Draw(t_numbers[7], new Vector2(((screenPOS.X - windowOffset.X) + dataNumbersOffset.X), ((screenPOS.Y - windowOffset.Y) + dataNumbersOffset.Y)), Color.White);
                            break;

                        case '8':
                            spriteBatch.Draw(t_numbers[8], new Vector2(((screenPOS.X - windowOffset.X) + dataNumbersOffset.X), ((screenPOS.Y - windowOffset.Y) + dataNumbersOffset.Y)), Color.White);
                            break;

                        case '9':
                            spriteBatch.Draw(t_numbers[9], new Vector2(((screenPOS.X - windowOffset.X) + dataNumbersOffset.X), ((screenPOS.Y - windowOffset.Y) + dataNumbersOffset.Y)), Color.White);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Picks t_oldManTalking[talkingIdx_oldMan] for indices 2 through 20 and draws it at 0.9
        /// tint. The value -1 and any other unlisted index draw nothing.
        /// </summary>
        private void draw_ingame_displays_oldMan_talking()
        {
            if (talkingIdx_oldMan != -1)
            {
                // Index 0 and 1 have no branch, so they draw nothing, just like -1.
                if (talkingIdx_oldMan == 2)
                {
                    // Re-projects into the shared screenPOS before drawing. The caller later reads
                    // screenPOS for the board, and it gets the same value here as long as the
                    // matrices have not changed since the caller's projection.
                    screenPOS = graphics.GraphicsDevice.Viewport.Project(infoManPOS, projectionMatrix, cameraRenderMatrix, Matrix.Identity);
                    // The texture's left edge is 640 px left of the projected point. Its top is
                    // the projected Y minus windowOffset.Y, raised to 0 when negative so it cannot
                    // start above the top edge. Multiplying Color.White by 0.9 scales every
                    // channel, alpha included.
                    spriteBatch.Draw(t_oldManTalking[2], new Vector2(screenPOS.X - windowOffset.X - 640f, (screenPOS.Y - windowOffset.Y) < 0f ? 0f : (screenPOS.Y - windowOffset.Y)), Color.White * 0.9f);
                }
                else if (talkingIdx_oldMan == 3)
                {
                    // Index 3 is drawn only while the hero's Action equals CommonVars.Action_idle.
                    // Otherwise this frame shows no talking texture at all.
                    if (hero.Action == CommonVars.Action_idle)
                    {
                        screenPOS = graphics.GraphicsDevice.Viewport.Project(infoManPOS, projectionMatrix, cameraRenderMatrix, Matrix.Identity);
                        spriteBatch.Draw(t_oldManTalking[3], new Vector2(screenPOS.X - windowOffset.X - 640f, (screenPOS.Y - windowOffset.Y) < 0f ? 0f : (screenPOS.Y - windowOffset.Y)), Color.White * 0.9f);
                    }
                }
                else if (talkingIdx_oldMan == 4)
                {
                    screenPOS = graphics.GraphicsDevice.Viewport.Project(infoManPOS, projectionMatrix, cameraRenderMatrix, Matrix.Identity);
                    spriteBatch.Draw(t_oldManTalking[4], new Vector2(screenPOS.X - windowOffset.X - 640f, (screenPOS.Y - windowOffset.Y) < 0f ? 0f : (screenPOS.Y - windowOffset.Y)), Color.White * 0.9f);
                }
                else if (talkingIdx_oldMan == 5)
                {
                    screenPOS = graphics.GraphicsDevice.Viewport.Project(infoManPOS, projectionMatrix, cameraRenderMatrix, Matrix.Identity);
                    spriteBatch.Draw(t_oldManTalking[5], new Vector2(screenPOS.X - windowOffset.X - 640f, (screenPOS.Y - windowOffset.Y) < 0f ? 0f : (screenPOS.Y - windowOffset.Y)), Color.White * 0.9f);
                }
                else if (talkingIdx_oldMan == 6)
                {
                    screenPOS = graphics.GraphicsDevice.Viewport.Project(infoManPOS, projectionMatrix, cameraRenderMatrix, Matrix.Identity);
                    spriteBatch.Draw(t_oldManTalking[6], new Vector2(screenPOS.X - windowOffset.X - 640f, (screenPOS.Y - windowOffset.Y) < 0f ? 0f : (screenPOS.Y - windowOffset.Y)), Color.White * 0.9f);
                }
                else if (talkingIdx_oldMan == 7)
                {
                    screenPOS = graphics.GraphicsDevice.Viewport.Project(infoManPOS, projectionMatrix, cameraRenderMatrix, Matrix.Identity);
                    spriteBatch.Draw(t_oldManTalking[7], new Vector2(screenPOS.X - windowOffset.X - 640f, (screenPOS.Y - windowOffset.Y) < 0f ? 0f : (screenPOS.Y - windowOffset.Y)), Color.White * 0.9f);
                }
                else if (talkingIdx_oldMan == 8)
                {
                    screenPOS = graphics.GraphicsDevice.Viewport.Project(infoManPOS, projectionMatrix, cameraRenderMatrix, Matrix.Identity);
                    spriteBatch.Draw(t_oldManTalking[8], new Vector2(screenPOS.X - windowOffset.X - 640f, (screenPOS.Y - windowOffset.Y) < 0f ? 0f : (screenPOS.Y - windowOffset.Y)), Color.White * 0.9f);
                }
                else if (talkingIdx_oldMan == 9)
                {
                    screenPOS = graphics.GraphicsDevice.Viewport.Project(infoManPOS, projectionMatrix, cameraRenderMatrix, Matrix.Identity);
                    spriteBatch.Draw(t_oldManTalking[9], new Vector2(screenPOS.X - windowOffset.X - 640f, (screenPOS.Y - windowOffset.Y) < 0f ? 0f : (screenPOS.Y - windowOffset.Y)), Color.White * 0.9f);
                }
                else if (talkingIdx_oldMan == 10)
                {
                    screenPOS = graphics.GraphicsDevice.Viewport.Project(infoManPOS, projectionMatrix, cameraRenderMatrix, Matrix.Identity);
                    // Only index 10 caps its height. The test uses the raw projected Y without
                    // windowOffset. For example, a projected Y of 250 pins the top at 100, while
                    // 80 with a windowOffset.Y of 0 draws at 80.
                    if (screenPOS.Y > 100f)
                    {
                        spriteBatch.Draw(t_oldManTalking[10], new Vector2(screenPOS.X - windowOffset.X - 640f, 100f), Color.White * 0.9f);
                    }
                    else
                    {
                        spriteBatch.Draw(t_oldManTalking[10], new Vector2(screenPOS.X - windowOffset.X - 640f, (screenPOS.Y - windowOffset.Y) < 0f ? 0f : (screenPOS.Y - windowOffset.Y)), Color.White * 0.9f);
                    }
                }
                else if (talkingIdx_oldMan == 11)
                {
                    screenPOS = graphics.GraphicsDevice.Viewport.Project(infoManPOS, projectionMatrix, cameraRenderMatrix, Matrix.Identity);
                    spriteBatch.Draw(t_oldManTalking[11], new Vector2(screenPOS.X - windowOffset.X - 640f, (screenPOS.Y - windowOffset.Y) < 0f ? 0f : (screenPOS.Y - windowOffset.Y)), Color.White * 0.9f);
                }
                else if (talkingIdx_oldMan == 12)
                {
                    screenPOS = graphics.GraphicsDevice.Viewport.Project(infoManPOS, projectionMatrix, cameraRenderMatrix, Matrix.Identity);
                    spriteBatch.Draw(t_oldManTalking[12], new Vector2(screenPOS.X - windowOffset.X - 640f, (screenPOS.Y - windowOffset.Y) < 0f ? 0f : (screenPOS.Y - windowOffset.Y)), Color.White * 0.9f);
                }
                else if (talkingIdx_oldMan == 13)
                {
                    screenPOS = graphics.GraphicsDevice.Viewport.Project(infoManPOS, projectionMatrix, cameraRenderMatrix, Matrix.Identity);
                    spriteBatch.Draw(t_oldManTalking[13], new Vector2(screenPOS.X - windowOffset.X - 640f, (screenPOS.Y - windowOffset.Y) < 0f ? 0f : (screenPOS.Y - windowOffset.Y)), Color.White * 0.9f);
                }
                else if (talkingIdx_oldMan == 14)
                {
                    screenPOS = graphics.GraphicsDevice.Viewport.Project(infoManPOS, projectionMatrix, cameraRenderMatrix, Matrix.Identity);
                    spriteBatch.Draw(t_oldManTalking[14], new Vector2(screenPOS.X - windowOffset.X - 640f, (screenPOS.Y - windowOffset.Y) < 0f ? 0f : (screenPOS.Y - windowOffset.Y)), Color.White * 0.9f);
                }
                else if (talkingIdx_oldMan == 15)
                {
                    screenPOS = graphics.GraphicsDevice.Viewport.Project(infoManPOS, projectionMatrix, cameraRenderMatrix, Matrix.Identity);
                    spriteBatch.Draw(t_oldManTalking[15], new Vector2(screenPOS.X - windowOffset.X - 640f, (screenPOS.Y - windowOffset.Y) < 0f ? 0f : (screenPOS.Y - windowOffset.Y)), Color.White * 0.9f);
                }
                else if (talkingIdx_oldMan == 16)
                {
                    screenPOS = graphics.GraphicsDevice.Viewport.Project(infoManPOS, projectionMatrix, cameraRenderMatrix, Matrix.Identity);
                    spriteBatch.Draw(t_oldManTalking[16], new Vector2(screenPOS.X - windowOffset.X - 640f, (screenPOS.Y - windowOffset.Y) < 0f ? 0f : (screenPOS.Y - windowOffset.Y)), Color.White * 0.9f);
                }
                else if (talkingIdx_oldMan == 17)
                {
                    screenPOS = graphics.GraphicsDevice.Viewport.Project(infoManPOS, projectionMatrix, cameraRenderMatrix, Matrix.Identity);
                    spriteBatch.Draw(t_oldManTalking[17], new Vector2(screenPOS.X - windowOffset.X - 640f, (screenPOS.Y - windowOffset.Y) < 0f ? 0f : (screenPOS.Y - windowOffset.Y)), Color.White * 0.9f);
                }
                else if (talkingIdx_oldMan == 18)
                {
                    screenPOS = graphics.GraphicsDevice.Viewport.Project(infoManPOS, projectionMatrix, cameraRenderMatrix, Matrix.Identity);
                    spriteBatch.Draw(t_oldManTalking[18], new Vector2(screenPOS.X - windowOffset.X - 640f, (screenPOS.Y - windowOffset.Y) < 0f ? 0f : (screenPOS.Y - windowOffset.Y)), Color.White * 0.9f);
                }
                else if (talkingIdx_oldMan == 19)
                {
                    screenPOS = graphics.GraphicsDevice.Viewport.Project(infoManPOS, projectionMatrix, cameraRenderMatrix, Matrix.Identity);
                    spriteBatch.Draw(t_oldManTalking[19], new Vector2(screenPOS.X - windowOffset.X - 640f, (screenPOS.Y - windowOffset.Y) < 0f ? 0f : (screenPOS.Y - windowOffset.Y)), Color.White * 0.9f);
                }
                else if (talkingIdx_oldMan == 20)
                {
                    screenPOS = graphics.GraphicsDevice.Viewport.Project(infoManPOS, projectionMatrix, cameraRenderMatrix, Matrix.Identity);
                    spriteBatch.Draw(t_oldManTalking[20], new Vector2(screenPOS.X - windowOffset.X - 640f, (screenPOS.Y - windowOffset.Y) < 0f ? 0f : (screenPOS.Y - windowOffset.Y)), Color.White * 0.9f);
                }
            }
        }

        /// <summary>
        /// Stretches t_overlayTexture over screenRect with no tint. It depends on no other state
        /// here.
        /// </summary>
        private void draw_overlayTexture()
        {
            spriteBatch.Draw(t_overlayTexture, screenRect, Color.White);
        }

        /// <summary>
        /// Draws only the first mesh of thisModel, translated to thisPOS. A null model draws
        /// nothing. The ref parameters are only read, never reassigned.
        /// </summary>
        private void draw_static_mesh_atPOS(ref Model thisModel, ref Texture2D thisTexture, ref Vector3 thisPOS, ref Effect thisShader)
        {
            if (thisModel != null)
            {
                // gRender_transforms is a shared array, so it must hold at least one entry per
                // bone of thisModel. Its contents are overwritten on every call.
                thisModel.CopyAbsoluteBoneTransformsTo(gRender_transforms);
                // Assigns the shader onto the model's first mesh part. The assignment stays on the
                // model after this call, and any other mesh parts keep their own effects.
                thisModel.Meshes[0].MeshParts[0].Effect = thisShader;
                // The world matrix is the mesh's parent-bone transform followed by the
                // translation. The shader must declare parameters named World and Texture, and any
                // other parameter it uses keeps whatever value it last had.
                thisShader.Parameters["World"].SetValue(gRender_transforms[thisModel.Meshes[0].ParentBone.Index] * Matrix.CreateTranslation(thisPOS));
                thisShader.Parameters["Texture"].SetValue(thisTexture);
                // ModelMesh.Draw renders with the effects assigned to the mesh parts, which is why
                // the parameters must be set before this call.
                thisModel.Meshes[0].Draw();
            }
        }

        /// <summary>
        /// Identical to the ref overload, but takes thisPOS by value. That lets a caller pass a
        /// temporary or property value, which cannot be passed by ref.
        /// </summary>
        private void draw_static_mesh_atPOS(ref Model thisModel, ref Texture2D thisTexture, Vector3 thisPOS, ref Effect thisShader)
        {
            if (thisModel != null)
            {
                thisModel.CopyAbsoluteBoneTransformsTo(gRender_transforms);
                thisModel.Meshes[0].MeshParts[0].Effect = thisShader;
                thisShader.Parameters["World"].SetValue(gRender_transforms[thisModel.Meshes[0].ParentBone.Index] * Matrix.CreateTranslation(thisPOS));
                thisShader.Parameters["Texture"].SetValue(thisTexture);
                thisModel.Meshes[0].Draw();
            }
        }

        /// <summary>
        /// Like draw_static_mesh_atPOS, but rotates the mesh before translating it. The angles are
        /// in radians.
        /// </summary>
        private void draw_static_mesh_atPOSROT(ref Model thisModel, ref Texture2D thisTexture, ref Vector3 thisPOS, ref float thisROT_Y, ref float thisROT_X, ref Effect thisShader)
        {
            if (thisModel != null)
            {
                thisModel.CopyAbsoluteBoneTransformsTo(gRender_transforms);
                thisModel.Meshes[0].MeshParts[0].Effect = thisShader;
                // XNA multiplies row vectors, so the order is: bone transform, then rotation about
                // X, then about Y, then translation, even though thisROT_Y comes first in the
                // signature. For example, thisROT_X = 0 and thisROT_Y = PI/2 turn the mesh a
                // quarter turn about the Y axis before it moves to thisPOS.
                thisShader.Parameters["World"].SetValue(gRender_transforms[thisModel.Meshes[0].ParentBone.Index] * Matrix.CreateRotationX(thisROT_X) * Matrix.CreateRotationY(thisROT_Y) * Matrix.CreateTranslation(thisPOS));
                thisShader.Parameters["Texture"].SetValue(thisTexture);
                thisModel.Meshes[0].Draw();
            }
        }
    }
}
