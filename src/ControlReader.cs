/*
 * Polls one XNA gamepad slot and turns its raw state into per-frame counters and cleaned analog
 * values, which other code reads from public fields. A detection method (getPlayerIdx or one of
 * its button variants) scans slots One to Four and locks onto the first connected pad on which the
 * chosen button is pressed. It stores both the slot and a state snapshot in gamePadListener.
 * readFullController then refreshes that snapshot once per call and runs each private reader
 * against it, so everything it updates comes from the same instant. Digital buttons and stick or
 * d-pad directions share one counter scheme: 0 idle, 1 on the first pressed frame, climbing while
 * held up to button_holdingCap, and a release marker for one frame before returning to 0.
 * Vibration strengths sit in fields and reach the device only when vibrationUpdate runs.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Hypotenuse
{
    /// <summary>
    /// Callers read all readings directly from public fields after a poll method runs. Every reader
    /// changes its field only while the stored snapshot reports the pad as connected. On a
    /// disconnect, each value therefore keeps what it had on the last connected frame instead of
    /// dropping to zero.
    /// </summary>
    public class ControlReader
    {
        #region instance variables

        /// <summary>
        /// Snapshot of the selected slot's state. Every private reader inspects this copy rather
        /// than querying the device, so it changes only when readFullController or a detection
        /// method calls GamePad.GetState. GamePadState is a struct, so later device changes do not
        /// alter a stored copy.
        /// </summary>
        private GamePadState gamePadListener;
        /// <summary>
        /// Slot passed to GamePad.GetState and GamePad.SetVibration. The detection methods always
        /// assign it together with playerIdx, which holds the same slot as a number from 1 to 4.
        /// </summary>
        public PlayerIndex playerIndex;
        /// <summary>
        /// Latched by checkForControllerMalfunc when a chosen pad reports disconnected. It stays
        /// true until resetControllerErrors clears it, even if the pad comes back.
        /// </summary>
        public bool errorFoundWithController;
        /// <summary>
        /// Becomes true once a detection method sees the chosen button on a connected pad. While it
        /// is true, every detection method skips its whole slot scan, so the first confirmed slot
        /// is kept.
        /// </summary>
        public bool foundPlayerIdx;
        /// <summary>
        /// Numeric slot from 1 to 4, or 0 when checkPlayerIdx found no connected pad.
        /// readFullController skips polling entirely while this is 0.
        /// </summary>
        public int playerIdx;


        // 2 thumbsticks
        public bool thumbLeftIsDead;
        /// <summary>
        /// Left stick axes in the range -1 to 1. Any axis whose magnitude is below floatingPointMIN
        /// is stored as 0. For example, a drift of 0.05 reads as 0, while -0.3 is kept as is.
        /// </summary>
        public float thumbLeftX, thumbLeftY;
        /// <summary>
        /// Each AsButton and Pressed counter follows the same cycle. It is 0 when idle and 1 on the
        /// first frame the condition holds. It then adds one each held frame until
        /// button_holdingCap. After release it reads 3 for one frame, then 0. Note that the value 3
        /// is also passed through on the third held frame, so telling a release from a hold also
        /// needs the current input state.
        /// </summary>
        public int thumbLeftAsButtonUp;
        public int thumbLeftAsButtonDown;
        public int thumbLeftAsButtonLeft;
        public int thumbLeftAsButtonRight;
        public int thumbLeftAsButtonUpRight;
        public int thumbLeftAsButtonUpLeft;
        public int thumbLeftAsButtonDownRight;
        public int thumbLeftAsButtonDownLeft;
        /// <summary>
        /// Counter for clicking the left stick down (Buttons.LeftStick). readButtonLeftThumbstick
        /// drives it with the same cycle as the direction counters.
        /// </summary>
        public int thumbLeftPressed;
        public bool thumbRightIsDead;
        /// <summary>
        /// Right stick axes, snapped the same way as the left ones. readFullController refreshes
        /// these but not the right stick direction counters; only readDirectionalsAsButtons updates
        /// those.
        /// </summary>
        public float thumbRightX, thumbRightY;
        public int thumbRightAsButtonUp;
        public int thumbRightAsButtonDown;
        public int thumbRightAsButtonLeft;
        public int thumbRightAsButtonRight;
        public int thumbRightAsButtonUpRight;
        public int thumbRightAsButtonUpLeft;
        public int thumbRightAsButtonDownRight;
        public int thumbRightAsButtonDownLeft;
        public int thumbRightPressed;
        /// <summary>
        /// Threshold a single axis must reach for a straight direction to count as pressed. At 0.8,
        /// pushing right to X = 0.85 presses Right, while X = 0.75 does not.
        /// </summary>
        public float thumbStickRange;
        /// <summary>
        /// Threshold both axes must reach at once for a diagonal. A full push at 45 degrees gives
        /// about 0.707 on each axis. That passes 0.5 for the diagonal but not 0.8 for either
        /// straight direction, so only the diagonal counter advances.
        /// </summary>
        public float thumbStickRange_angled;

        // dPads
        public string dPad;
        /// <summary>
        /// D-pad direction counters use the same cycle as the stick counters. A straight direction
        /// counts only while neither perpendicular arm is pressed, and a diagonal needs both of its
        /// arms held.
        /// </summary>
        public int dPadAsButtonUp;
        public int dPadAsButtonDown;
        public int dPadAsButtonLeft;
        public int dPadAsButtonRight;
        public int dPadAsButtonUpRight;
        public int dPadAsButtonUpLeft;
        public int dPadAsButtonDownRight;
        public int dPadAsButtonDownLeft;

        // buttons
        public int buttonStart;
        /// <summary>
        /// Start, Back, A, B and Y counters share the idle, first-press, held and release cycle.
        /// The detection methods also preset buttonStart and buttonA to 1 when they choose a pad.
        /// </summary>
        public int buttonBack;
        public int buttonA;
        public int buttonB;
        /// <summary>
        /// buttonX marks its release frame with -1 rather than 3. For X, a negative value is
        /// therefore the only release signal, and 3 always means the third held frame.
        /// </summary>
        public int buttonX;
        public int buttonY;
        /// <summary>
        /// Ceiling for every held counter. A counter reaches 60 on the 60th held frame and stays
        /// there, so hold time can only be measured up to that many frames.
        /// </summary>
        public int button_holdingCap;

        // trigger reading is from 0-1
        public float buttonShoulderLeft;
        /// <summary>
        /// Trigger depths copied unchanged from GamePadState.Triggers, with no snapping to zero and
        /// no counter.
        /// </summary>
        public float buttonShoulderRight;

        // as a bool
        public int buttonBumperLeft;
        /// <summary>
        /// Counters for the shoulder buttons (LeftShoulder and RightShoulder), driven like the face
        /// buttons.
        /// </summary>
        public int buttonBumperRight;

        // for vibrating the controller
        public float vibrationLeft;
        /// <summary>
        /// Motor strengths sent by vibrationUpdate. Callers write them, and vibrationUpdate forces
        /// any value at or below 0.04 to 0 before sending.
        /// </summary>
        public float vibrationRight;

        // floatingPointMIN=0.001 shouldn't be needed, but that no-movement power value in device is jittering
        public float floatingPointMIN = 0.1f;

        #endregion instance variables

        /// <summary>
        /// Sets every field to its resting value. It does not query any device, so a pad is chosen
        /// only later, by a detection method.
        /// </summary>
        public ControlReader( )
        {
            initializeVars( );
        }

        /// <summary>
        /// Resets all readings to idle and restores the threshold and hold-cap tuning values. It
        /// does not assign thumbLeftIsDead or thumbRightIsDead, which keep their default false
        /// until a dead-zone reader runs.
        /// </summary>
        private void initializeVars( )
        {
            playerIndex = PlayerIndex.One;
            errorFoundWithController = false;
            foundPlayerIdx = false;
            // Starts at 1 with playerIndex One. readFullController therefore polls slot One even
            // before any detection method has run.
            playerIdx = 1;
            

            // there is a small deadzone very near center, hasMovement handles it for thumbsticks
            thumbLeftX = 0;
            thumbLeftY = 0;
            thumbLeftAsButtonUp = 0;
            thumbLeftAsButtonDown = 0;
            thumbLeftAsButtonLeft = 0;
            thumbLeftAsButtonRight = 0;
            thumbLeftAsButtonUpRight = 0;
            thumbLeftAsButtonUpLeft = 0;
            thumbLeftAsButtonDownRight = 0;
            thumbLeftAsButtonDownLeft = 0;
            thumbLeftPressed = 0;

            // there is a small deadzone very near center, hasMovement handles it for thumbsticks
            thumbRightX = 0;
            thumbRightY = 0;
            thumbRightAsButtonUp = 0;
            thumbRightAsButtonDown = 0;
            thumbRightAsButtonLeft = 0;
            thumbRightAsButtonRight = 0;
            thumbRightAsButtonUpRight = 0;
            thumbRightAsButtonUpLeft = 0;
            thumbRightAsButtonDownRight = 0;
            thumbRightAsButtonDownLeft = 0;
            thumbRightPressed = 0;

            // Cardinal and diagonal thresholds for treating stick deflection as a button press.
            // The field comments give worked values for each.
            thumbStickRange = 0.800f;
            thumbStickRange_angled = 0.500f;

            // dPad
            dPad = "";
            // All d-pad counters start idle. The dPad label starts empty and changes only when
            // readDPad runs.
            dPadAsButtonUp = 0;
            dPadAsButtonDown = 0;
            dPadAsButtonLeft = 0;
            dPadAsButtonRight = 0;
            dPadAsButtonUpRight = 0;
            dPadAsButtonUpLeft = 0;
            dPadAsButtonDownRight = 0;
            dPadAsButtonDownLeft = 0;

            // buttons A, B, X, and Y
            buttonStart = 0;
            buttonBack = 0;
            buttonA = 0;
            buttonB = 0;
            buttonX = 0;
            buttonY = 0;
            // Hold cap restored to 60 frames on every reset. Lowering it makes held counters
            // plateau sooner.
            button_holdingCap = 60;

            // triggers
            buttonShoulderLeft = 0;
            buttonShoulderRight = 0;

            // bumpers
            buttonBumperLeft = 0;
            buttonBumperRight = 0;

            // vibration
            vibrationLeft = 0;
            vibrationRight = 0;
        }


        // read Confirmation buttons only
        // player index should already have been successfully detected.
        // These are the buttons that can be shown onscreen as a means to advance a menu, 
        // or to confirm a purchase from store page, etc...
        public void readConfirmationButtons( )
        {
            // Runs only the A and Start readers against the snapshot already in gamePadListener.
            // It does not call GamePad.GetState, so the snapshot must have been refreshed
            // beforehand. Otherwise each call treats the old state as still current, and a button
            // that was held keeps climbing toward the cap.
            readButtonA( );
            readButtonStart( );
        }


        //  This function reads every button on the new Hypotenuse profile controller,
        //      then interprets the readings
        public void readFullController( )
        {
            // if hypotenuse controller hasn't been found, skip input reading
            if (playerIdx != 0)
            {
                // One GetState call feeds every reader below, so all inputs recorded in this pass
                // come from the same instant.
                gamePadListener = GamePad.GetState(playerIndex);

                // Order within and between these groups does not change the results. Each reader
                // writes only its own field, working from the same snapshot.
                readLeftThumbstickX( );
                readLeftThumbstickY( );
                // The dead flag is computed from the raw snapshot, not from the snapped thumbLeftX
                // and thumbLeftY above. Both use floatingPointMIN, so it is true exactly when both
                // snapped values are 0.
                readLeftThumbstickDead( );
                readButtonLeftThumbstick( );

                readRightThumbstickX( );
                // The right stick axes, dead flag and click are refreshed here, but its direction
                // counters are not.
                readRightThumbstickY( );
                readRightThumbstickDead( );
                readButtonRightThumbstick( );

                // Face, menu and shoulder buttons, then the analog triggers.
                readButtonStart( );
                readButtonBack( );
                readButtonA( );
                readButtonB( );
                readButtonX( );
                readButtonY( );
                readButtonBumperLeft( );
                readButtonBumperRight( );
                readButtonShoulderLeft( );
                readButtonShoulderRight( );

                // D-pad diagonals and straight directions. A straight direction requires both
                // perpendicular arms released, so pressing Up and Right together advances only
                // dPadAsButtonUpRight among the d-pad counters.
                readDPadAsButtonUpRight( );
                readDPadAsButtonUpLeft( );
                readDPadAsButtonDownRight( );
                readDPadAsButtonDownLeft( );
                readDPadAsButtonUp( );
                readDPadAsButtonRight( );
                readDPadAsButtonDown( );
                readDPadAsButtonLeft( );

                // Only the left stick direction counters are updated here. The right stick
                // direction counters keep their values during a full read.
                readLeftThumbstickButtonUp( );
                readLeftThumbstickButtonUpRight( );
                readLeftThumbstickButtonRight( );
                readLeftThumbstickButtonDownRight( );
                readLeftThumbstickButtonDown( );
                readLeftThumbstickButtonDownLeft( );
                readLeftThumbstickButtonLeft( );
                readLeftThumbstickButtonUpLeft( );
            }// closes if( playerIdx != 0 )
        }// closes readFullController( )


        // This was used by ModelTest to check buttons
        public void readDirectionalsAsButtons( )
        {
            // Updates all stick and d-pad direction counters from the stored snapshot without
            // refreshing it, so it must follow a call that stored a fresh state. It does not touch
            // the stick axis values or the dead flags.
            readLeftThumbstickButtonUp( );
            readLeftThumbstickButtonUpRight( );
            readLeftThumbstickButtonRight( );
            readLeftThumbstickButtonDownRight( );
            readLeftThumbstickButtonDown( );
            readLeftThumbstickButtonDownLeft( );
            readLeftThumbstickButtonLeft( );
            readLeftThumbstickButtonUpLeft( );

            readRightThumbstickButtonUp( );
            readRightThumbstickButtonUpRight( );
            readRightThumbstickButtonRight( );
            readRightThumbstickButtonDownRight( );
            readRightThumbstickButtonDown( );
            readRightThumbstickButtonDownLeft( );
            readRightThumbstickButtonLeft( );
            readRightThumbstickButtonUpLeft( );

            // D-pad counters run last, reading the same stored state as the stick counters above.
            readDPadAsButtonUpRight( );
            readDPadAsButtonUpLeft( );
            readDPadAsButtonDownRight( );
            readDPadAsButtonDownLeft( );
            readDPadAsButtonUp( );
            readDPadAsButtonRight( );
            readDPadAsButtonDown( );
            readDPadAsButtonLeft( );
        }


        public void resetControllerErrors( )
        {
            // Clears the latch set by checkForControllerMalfunc. It leaves foundPlayerIdx and the
            // chosen slot unchanged, so polling continues on the same slot.
            errorFoundWithController = false;
        }


        // only connected controllers vibrate
        public void vibrationUpdate( )
        {
            // this call was pushed into the scene's pause state...
            //  this call is to make sure that a pauseState after vibration will not result in vibrating in the pause state
            if (GamePad.GetState(playerIndex).IsConnected == true)
            {
                // Strengths of 0.04 or less, including any negative value, are overwritten with
                // exactly 0 in the field itself before sending.
                if (vibrationLeft <= 0.04f)
                {
                    vibrationLeft = 0;
                }

                if (vibrationRight <= 0.04f)
                {
                    vibrationRight = 0;
                }

                // The connection test above queries the device directly rather than using
                // gamePadListener. Both strengths are sent on every call and are not decayed here,
                // so a nonzero strength keeps the motor running until a caller lowers it.
                GamePad.SetVibration(playerIndex, vibrationLeft, vibrationRight);
            }
        }


        public bool checkForControllerMalfunc( )
        {
            // Reads the stored snapshot, not the device, so the result reflects the connection as
            // of the last readFullController or detection call. Before a pad has been chosen it
            // returns false.
            if (foundPlayerIdx == true && gamePadListener.IsConnected == false)
            {
                errorFoundWithController = true;
                return true;
            }

            return false;
        }


        public void getPlayerIdx( )
        {
            // 1
            if (foundPlayerIdx == false)
            {
                // Slot One is probed first, so when pads in several slots have the button pressed
                // at once, the lowest slot wins.
                GamePadState gamePadListener_temp = GamePad.GetState(PlayerIndex.One);
                if (gamePadListener_temp.IsConnected == true)
                {
                    // playerIndex and playerIdx are set as soon as a slot is connected, before the
                    // button test. If no button is pressed anywhere, they end up naming the last
                    // connected slot scanned, and foundPlayerIdx stays false.
                    playerIndex = PlayerIndex.One;
                    playerIdx = 1;
                    // Stores this slot's state in the shared snapshot. After a scan with no press,
                    // gamePadListener therefore holds the state of the last connected slot probed.
                    gamePadListener = GamePad.GetState(playerIndex);

                    if (gamePadListener.IsConnected == true)
                    {
                        // Either Start or A confirms the slot.
                        if (gamePadListener.Buttons.Start == ButtonState.Pressed ||
                            gamePadListener.Buttons.A == ButtonState.Pressed)
                        {
                            // Both counters are seeded at 1, whichever button was pressed. If the
                            // button is still held at the next readButtonA or readButtonStart, the
                            // counter moves to 2 as a hold. If it is released instead, it goes 1,
                            // then 3, then 0.
                            buttonStart = 1;
                            buttonA = 1;
                            // Once this is set, the remaining slot blocks and every later
                            // detection call skip their scans.
                            foundPlayerIdx = true;
                        }
                    }
                }
            }


            // 2
            if (foundPlayerIdx == false)
            {
                // Slot Two repeats the slot One test and is reached only if no earlier slot was
                // confirmed. A connected pad here overwrites any unconfirmed slot One assignment
                // made above.
                GamePadState gamePadListener_temp = GamePad.GetState(PlayerIndex.Two);
                if (gamePadListener_temp.IsConnected == true)
                {
                    playerIndex = PlayerIndex.Two;
                    playerIdx = 2;
                    gamePadListener = GamePad.GetState(playerIndex);

                    if (gamePadListener.IsConnected == true)
                    {
                        if (gamePadListener.Buttons.Start == ButtonState.Pressed ||
                            gamePadListener.Buttons.A == ButtonState.Pressed)
                        {
                            buttonStart = 1;
                            buttonA = 1;
                            foundPlayerIdx = true;
                        }
                    }
                }
            }


            // 3
            if (foundPlayerIdx == false)
            {
                GamePadState gamePadListener_temp = GamePad.GetState(PlayerIndex.Three);
                if (gamePadListener_temp.IsConnected == true)
                {
                    playerIndex = PlayerIndex.Three;
                    playerIdx = 3;
                    gamePadListener = GamePad.GetState(playerIndex);

                    if (gamePadListener.IsConnected == true)
                    {
                        if (gamePadListener.Buttons.Start == ButtonState.Pressed ||
                            gamePadListener.Buttons.A == ButtonState.Pressed)
                        {
                            buttonStart = 1;
                            buttonA = 1;
                            foundPlayerIdx = true;
                        }
                    }
                }
            }


            // 4
            if (foundPlayerIdx == false)
            {
                GamePadState gamePadListener_temp = GamePad.GetState(PlayerIndex.Four);
                if (gamePadListener_temp.IsConnected == true)
                {
                    playerIndex = PlayerIndex.Four;
                    playerIdx = 4;
                    gamePadListener = GamePad.GetState(playerIndex);

                    if (gamePadListener.IsConnected == true)
                    {
                        if (gamePadListener.Buttons.Start == ButtonState.Pressed ||
                            gamePadListener.Buttons.A == ButtonState.Pressed)
                        {
                            buttonStart = 1;
                            buttonA = 1;
                            foundPlayerIdx = true;
                        }
                    }
                }
            }
        }// closes getPlayerIdx( )


        // this functions returns a bool if decvice has been found
        // this function reads idle bc of x button
        public bool getPlayerIdx_withButtonX( )
        {
            // 1
            if (foundPlayerIdx == false)
            {
                // Same scan as getPlayerIdx, but only the X button confirms a slot; Start or A
                // pressed alone is ignored.
                GamePadState gamePadListener_temp = GamePad.GetState(PlayerIndex.One);
                if (gamePadListener_temp.IsConnected == true)
                {
                    playerIndex = PlayerIndex.One;
                    playerIdx = 1;
                    gamePadListener = GamePad.GetState(playerIndex);

                    if (gamePadListener.IsConnected == true)
                    {
                        if (gamePadListener.Buttons.X == ButtonState.Pressed)
                        {
                            // Seeds Start, A and X at 1 together, so all three read as on their
                            // first pressed frame until the next reader pass.
                            buttonStart = 1;
                            buttonA = 1;
                            buttonX = 1;
                            foundPlayerIdx = true;
                        }
                    }
                }
            }


            // 2
            if (foundPlayerIdx == false)
            {
                GamePadState gamePadListener_temp = GamePad.GetState(PlayerIndex.Two);
                if (gamePadListener_temp.IsConnected == true)
                {
                    playerIndex = PlayerIndex.Two;
                    playerIdx = 2;
                    gamePadListener = GamePad.GetState(playerIndex);

                    if (gamePadListener.IsConnected == true)
                    {
                        if (gamePadListener.Buttons.X == ButtonState.Pressed)
                        {
                            buttonStart = 1;
                            buttonA = 1;
                            buttonX = 1;
                            foundPlayerIdx = true;
                        }
                    }
                }
            }


            // 3
            if (foundPlayerIdx == false)
            {
                GamePadState gamePadListener_temp = GamePad.GetState(PlayerIndex.Three);
                if (gamePadListener_temp.IsConnected == true)
                {
                    playerIndex = PlayerIndex.Three;
                    playerIdx = 3;
                    gamePadListener = GamePad.GetState(playerIndex);

                    if (gamePadListener.IsConnected == true)
                    {
                        if (gamePadListener.Buttons.X == ButtonState.Pressed)
                        {
                            buttonStart = 1;
                            buttonA = 1;
                            buttonX = 1;
                            foundPlayerIdx = true;
                        }
                    }
                }
            }


            // 4
            if (foundPlayerIdx == false)
            {
                GamePadState gamePadListener_temp = GamePad.GetState(PlayerIndex.Four);
                if (gamePadListener_temp.IsConnected == true)
                {
                    playerIndex = PlayerIndex.Four;
                    playerIdx = 4;
                    gamePadListener = GamePad.GetState(playerIndex);

                    if (gamePadListener.IsConnected == true)
                    {
                        if (gamePadListener.Buttons.X == ButtonState.Pressed)
                        {
                            buttonStart = 1;
                            buttonA = 1;
                            buttonX = 1;
                            foundPlayerIdx = true;
                        }
                    }
                }
            }


            // Returns true both when this call found a slot and when one was found earlier, since
            // the scan is skipped once foundPlayerIdx is set.
            return foundPlayerIdx;
        }// closes getPlayerIdx_withButtonX( )


        // this functions returns a bool if decvice has been found
        // this function reads idle bc of A button
        public bool getPlayerIdx_withButtonA( )
        {
            // 1
            if (foundPlayerIdx == false)
            {
                GamePadState gamePadListener_temp = GamePad.GetState(PlayerIndex.One);
                if (gamePadListener_temp.IsConnected == true)
                {
                    playerIndex = PlayerIndex.One;
                    playerIdx = 1;
                    gamePadListener = GamePad.GetState(playerIndex);

                    if (gamePadListener.IsConnected == true)
                    {
                        // Only A confirms the slot here; Start is not tested.
                        if (gamePadListener.Buttons.A == ButtonState.Pressed)
                        {
                            buttonStart = 1;
                            buttonA = 1;
                            // buttonX is seeded at 1 even though X was not required. If
                            // readButtonX then sees X released, that 1 becomes -1 for one frame
                            // and then 0.
                            buttonX = 1;
                            foundPlayerIdx = true;
                        }
                    }
                }
            }


            // 2
            if (foundPlayerIdx == false)
            {
                GamePadState gamePadListener_temp = GamePad.GetState(PlayerIndex.Two);
                if (gamePadListener_temp.IsConnected == true)
                {
                    playerIndex = PlayerIndex.Two;
                    playerIdx = 2;
                    gamePadListener = GamePad.GetState(playerIndex);

                    if (gamePadListener.IsConnected == true)
                    {
                        if (gamePadListener.Buttons.A == ButtonState.Pressed)
                        {
                            buttonStart = 1;
                            buttonA = 1;
                            buttonX = 1;
                            foundPlayerIdx = true;
                        }
                    }
                }
            }


            // 3
            if (foundPlayerIdx == false)
            {
                GamePadState gamePadListener_temp = GamePad.GetState(PlayerIndex.Three);
                if (gamePadListener_temp.IsConnected == true)
                {
                    playerIndex = PlayerIndex.Three;
                    playerIdx = 3;
                    gamePadListener = GamePad.GetState(playerIndex);

                    if (gamePadListener.IsConnected == true)
                    {
                        if (gamePadListener.Buttons.A == ButtonState.Pressed)
                        {
                            buttonStart = 1;
                            buttonA = 1;
                            buttonX = 1;
                            foundPlayerIdx = true;
                        }
                    }
                }
            }


            // 4
            if (foundPlayerIdx == false)
            {
                GamePadState gamePadListener_temp = GamePad.GetState(PlayerIndex.Four);
                if (gamePadListener_temp.IsConnected == true)
                {
                    playerIndex = PlayerIndex.Four;
                    playerIdx = 4;
                    gamePadListener = GamePad.GetState(playerIndex);

                    if (gamePadListener.IsConnected == true)
                    {
                        if (gamePadListener.Buttons.A == ButtonState.Pressed)
                        {
                            buttonStart = 1;
                            buttonA = 1;
                            buttonX = 1;
                            foundPlayerIdx = true;
                        }
                    }
                }
            }


            // Same return rule as the X variant: true whenever a slot has been chosen, in this
            // call or before.
            return foundPlayerIdx;
        }// closes getPlayerIdx_withButtonA( )



        // only checks the player idx, does not update controller
        private void checkPlayerIdx( )
        {
            // Unlike the detection methods, this takes the first connected slot without waiting
            // for a button press and without storing a snapshot in gamePadListener.
            GamePadState padState;

            // Probes slots in order One to Four and returns at the first connected one, so a later
            // slot is chosen only when every earlier slot is empty.
            padState = GamePad.GetState(PlayerIndex.One);
            if (padState.IsConnected == true)
            {
                playerIndex = PlayerIndex.One;
                playerIdx = 1;
                return;
            }

            padState = GamePad.GetState(PlayerIndex.Two);
            if (padState.IsConnected == true)
            {
                playerIndex = PlayerIndex.Two;
                playerIdx = 2;
                return;
            }

            padState = GamePad.GetState(PlayerIndex.Three);
            if (padState.IsConnected == true)
            {
                playerIndex = PlayerIndex.Three;
                playerIdx = 3;
                return;
            }

            padState = GamePad.GetState(PlayerIndex.Four);
            if (padState.IsConnected == true)
            {
                playerIndex = PlayerIndex.Four;
                playerIdx = 4;
                return;
            }

            // With no connected pad, playerIdx becomes 0 while playerIndex keeps its previous
            // slot. readFullController then skips polling until playerIdx is set again.
            playerIdx = 0;
        }// closes private void checkPlayerIdx( ) 



        #region Read The Direction Values of Both Thumbsticks
        // checks whether the left thumbstick rests in its deadzone
        private void readLeftThumbstickDead( )
        {
            // When the snapshot is disconnected, the flag keeps its previous value rather than
            // being set to true.
            if (gamePadListener.IsConnected == true)
            {
                // Dead only when both axes are within floatingPointMIN of center. For example,
                // (0.05, -0.08) is dead, while (0.05, 0.2) is not.
                if (Math.Abs(gamePadListener.ThumbSticks.Left.X) < floatingPointMIN)
                    if (Math.Abs(gamePadListener.ThumbSticks.Left.Y) < floatingPointMIN)
                    {
                        thumbLeftIsDead = true;
                        return;
                    }

                // Reached when either axis is at or beyond the threshold.
                thumbLeftIsDead = false;
            }
        }

        private void readLeftThumbstickX( )
        {
            if (gamePadListener.IsConnected == true)
            {
                // Takes the raw axis first and snaps it afterwards; in XNA, positive X is to the
                // right.
                thumbLeftX = gamePadListener.ThumbSticks.Left.X;
                // Magnitudes strictly below 0.1 become 0, while exactly 0.1 is kept. Values are
                // not rescaled, so the first readable value jumps from 0 to about 0.1.
                if (Math.Abs(thumbLeftX) < floatingPointMIN)
                {
                    thumbLeftX = 0;
                }
            }
        }

        // Y Reads for Y-axis of the left thumbstick
        private void readLeftThumbstickY( )
        {
            if (gamePadListener.IsConnected == true)
            {
                // In XNA positive Y is up, which is why the Up counters test Y >= range and the
                // Down counters test Y <= -range.
                thumbLeftY = gamePadListener.ThumbSticks.Left.Y;
                if (Math.Abs(thumbLeftY) < floatingPointMIN)
                {
                    thumbLeftY = 0;
                }
            }
        }
        #endregion Read The Direction Values of Both Thumbsticks


        #region Read LeftStick As A Button
        // Directional Buttons from Left Thumbstick
        private void readLeftThumbstickButtonUp( )
        {
            // Treats the left stick pushed up past thumbStickRange as a button. The released and
            // pressed tests are exact complements, so exactly one branch runs each connected
            // frame.
            if (gamePadListener.IsConnected == true)
            {
                // Below the threshold, a nonzero counter other than 3 becomes 3 for this frame,
                // and a 3 becomes 0. A counter already at 0 is left alone.
                if (gamePadListener.ThumbSticks.Left.Y < thumbStickRange)
                {
                    // button released
                    if (thumbLeftAsButtonUp == 3)
                    {
                        thumbLeftAsButtonUp = 0;
                    }
                    else if (thumbLeftAsButtonUp == 1 || thumbLeftAsButtonUp >= 2)
                    {
                        // The two tests together cover every positive value except 3, which the
                        // branch above handles.
                        thumbLeftAsButtonUp = 3;
                    }
                }

                // button is being pressed currently
                if (gamePadListener.ThumbSticks.Left.Y >= thumbStickRange)
                {
                    // Worked sequence with the cap of 60: held frames give 1, 2, 3 … 60, 60;
                    // releasing after five held frames gives 5, then 3, then 0. A hold of exactly
                    // three frames goes from 3 straight to 0.
                    if (thumbLeftAsButtonUp == 0)
                    {
                        thumbLeftAsButtonUp++;
                    }
                    else if (thumbLeftAsButtonUp == 1)
                    {
                        thumbLeftAsButtonUp++;
                    }
                    else if (thumbLeftAsButtonUp < button_holdingCap)
                    {
                        // All three branches add one; together they stop the count at
                        // button_holdingCap, so a long hold stays at the cap instead of growing.
                        thumbLeftAsButtonUp++;
                    }
                }// closes if( check if button if being pressed )
            }// closes if( gamePad.IsConnected )
        }


        // Directional Buttons from Left Thumbstick
        private void readLeftThumbstickButtonDown( )
        {
            // Down mirrors Up on the negative side: pressed at Y <= -0.8, released at Y > -0.8.
            if (gamePadListener.IsConnected == true)
            {
                if (gamePadListener.ThumbSticks.Left.Y > -thumbStickRange)
                {
                    // button released
                    if (thumbLeftAsButtonDown == 3)
                    {
                        thumbLeftAsButtonDown = 0;
                    }
                    else if (thumbLeftAsButtonDown == 1 || thumbLeftAsButtonDown >= 2)
                    {
                        thumbLeftAsButtonDown = 3;
                    }
                }

                // button is being pressed currently
                if (gamePadListener.ThumbSticks.Left.Y <= -thumbStickRange)
                {
                    if (thumbLeftAsButtonDown == 0)
                    {
                        thumbLeftAsButtonDown++;
                    }
                    else if (thumbLeftAsButtonDown == 1)
                    {
                        thumbLeftAsButtonDown++;
                    }
                    else if (thumbLeftAsButtonDown < button_holdingCap)
                    {
                        thumbLeftAsButtonDown++;
                    }
                }// closes if( check if button if being pressed )
            }// closes if( gamePad.IsConnected )
        }


        // Directional Buttons from Left Thumbstick
        private void readLeftThumbstickButtonLeft( )
        {
            // Left direction: pressed when X <= -thumbStickRange. A push such as (-0.85, 0.6)
            // presses Left and, since both axes pass 0.5, also UpLeft in the same frame.
            if (gamePadListener.IsConnected == true)
            {
                if (gamePadListener.ThumbSticks.Left.X > -thumbStickRange)
                {
                    // button released
                    if (thumbLeftAsButtonLeft == 3)
                    {
                        thumbLeftAsButtonLeft = 0;
                    }
                    else if (thumbLeftAsButtonLeft == 1 || thumbLeftAsButtonLeft >= 2)
                    {
                        thumbLeftAsButtonLeft = 3;
                    }
                }

                // button is being pressed currently
                if (gamePadListener.ThumbSticks.Left.X <= -thumbStickRange)
                {
                    if (thumbLeftAsButtonLeft == 0)
                    {
                        thumbLeftAsButtonLeft++;
                    }
                    else if (thumbLeftAsButtonLeft == 1)
                    {
                        thumbLeftAsButtonLeft++;
                    }
                    else if (thumbLeftAsButtonLeft < button_holdingCap)
                    {
                        thumbLeftAsButtonLeft++;
                    }
                }// closes if( check if button if being pressed )
            }// closes if( gamePad.IsConnected )
        }


        // Directional Buttons from Left Thumbstick
        private void readLeftThumbstickButtonRight( )
        {
            // Right direction: pressed when X >= thumbStickRange. A push of (0.9, 0.1) presses
            // only Right, since Y is below the diagonal threshold.
            if (gamePadListener.IsConnected == true)
            {
                if (gamePadListener.ThumbSticks.Left.X < thumbStickRange)
                {
                    // button released
                    if (thumbLeftAsButtonRight == 3)
                    {
                        thumbLeftAsButtonRight = 0;
                    }
                    else if (thumbLeftAsButtonRight == 1 || thumbLeftAsButtonRight >= 2)
                    {
                        thumbLeftAsButtonRight = 3;
                    }
                }

                // button is being pressed currently
                if (gamePadListener.ThumbSticks.Left.X >= thumbStickRange)
                {
                    if (thumbLeftAsButtonRight == 0)
                    {
                        thumbLeftAsButtonRight++;
                    }
                    else if (thumbLeftAsButtonRight == 1)
                    {
                        thumbLeftAsButtonRight++;
                    }
                    else if (thumbLeftAsButtonRight < button_holdingCap)
                    {
                        thumbLeftAsButtonRight++;
                    }
                }// closes if( check if button if being pressed )
            }// closes if( gamePad.IsConnected )
        }


        // Directional Buttons from Left Thumbstick
        private void readLeftThumbstickButtonUpRight( )
        {
            // Up-right diagonal: pressed only when Y and X both reach thumbStickRange_angled, and
            // released as soon as either falls below it. At (0.6, 0.6) this counter advances while
            // Up and Right, which need 0.8, stay released.
            if (gamePadListener.IsConnected == true)
            {
                // Released when either axis misses the threshold, the exact complement of the
                // pressed test below.
                if (gamePadListener.ThumbSticks.Left.Y < thumbStickRange_angled ||
                    gamePadListener.ThumbSticks.Left.X < thumbStickRange_angled)
                {
                    // button released
                    if (thumbLeftAsButtonUpRight == 3)
                    {
                        thumbLeftAsButtonUpRight = 0;
                    }
                    else if (thumbLeftAsButtonUpRight == 1 || thumbLeftAsButtonUpRight >= 2)
                    {
                        thumbLeftAsButtonUpRight = 3;
                    }
                }

                // button is being pressed currently
                if (gamePadListener.ThumbSticks.Left.Y >= thumbStickRange_angled &&
                    gamePadListener.ThumbSticks.Left.X >= thumbStickRange_angled)
                {
                    // Because the straight and diagonal thresholds differ, a push like (0.9, 0.6)
                    // advances both this counter and thumbLeftAsButtonRight in the same frame.
                    if (thumbLeftAsButtonUpRight == 0)
                    {
                        thumbLeftAsButtonUpRight++;
                    }
                    else if (thumbLeftAsButtonUpRight == 1)
                    {
                        thumbLeftAsButtonUpRight++;
                    }
                    else if (thumbLeftAsButtonUpRight < button_holdingCap)
                    {
                        thumbLeftAsButtonUpRight++;
                    }
                }// closes if( check if button if being pressed )
            }// closes if( gamePad.IsConnected )
        }



        // Directional Buttons from Left Thumbstick
        private void readLeftThumbstickButtonUpLeft( )
        {
            // Up-left diagonal: needs Y >= 0.5 and X <= -0.5 together, released when either fails.
            if (gamePadListener.IsConnected == true)
            {
                if (gamePadListener.ThumbSticks.Left.Y < thumbStickRange_angled ||
                    gamePadListener.ThumbSticks.Left.X > -thumbStickRange_angled)
                {
                    // button released
                    if (thumbLeftAsButtonUpLeft == 3)
                    {
                        thumbLeftAsButtonUpLeft = 0;
                    }
                    else if (thumbLeftAsButtonUpLeft == 1 || thumbLeftAsButtonUpLeft >= 2)
                    {
                        thumbLeftAsButtonUpLeft = 3;
                    }
                }

                // button is being pressed currently
                if (gamePadListener.ThumbSticks.Left.Y >= thumbStickRange_angled &&
                    gamePadListener.ThumbSticks.Left.X <= -thumbStickRange_angled)
                {
                    if (thumbLeftAsButtonUpLeft == 0)
                    {
                        thumbLeftAsButtonUpLeft++;
                    }
                    else if (thumbLeftAsButtonUpLeft == 1)
                    {
                        thumbLeftAsButtonUpLeft++;
                    }
                    else if (thumbLeftAsButtonUpLeft < button_holdingCap)
                    {
                        thumbLeftAsButtonUpLeft++;
                    }
                }// closes if( check if button if being pressed )
            }// closes if( gamePad.IsConnected )
        }



        // Directional Buttons from Left Thumbstick
        private void readLeftThumbstickButtonDownRight( )
        {
            // Down-right diagonal: needs Y <= -0.5 and X >= 0.5 together. For example, (0.7, -0.7)
            // presses it and no straight direction.
            if (gamePadListener.IsConnected == true)
            {
                if (gamePadListener.ThumbSticks.Left.Y > -thumbStickRange_angled ||
                    gamePadListener.ThumbSticks.Left.X < thumbStickRange_angled)
                {
                    // button released
                    if (thumbLeftAsButtonDownRight == 3)
                    {
                        thumbLeftAsButtonDownRight = 0;
                    }
                    else if (thumbLeftAsButtonDownRight == 1 || thumbLeftAsButtonDownRight >= 2)
                    {
                        thumbLeftAsButtonDownRight = 3;
                    }
                }

                // button is being pressed currently
                if (gamePadListener.ThumbSticks.Left.Y <= -thumbStickRange_angled &&
                    gamePadListener.ThumbSticks.Left.X >= thumbStickRange_angled)
                {
                    if (thumbLeftAsButtonDownRight == 0)
                    {
                        thumbLeftAsButtonDownRight++;
                    }
                    else if (thumbLeftAsButtonDownRight == 1)
                    {
                        thumbLeftAsButtonDownRight++;
                    }
                    else if (thumbLeftAsButtonDownRight < button_holdingCap)
                    {
                        thumbLeftAsButtonDownRight++;
                    }
                }// closes if( check if button if being pressed )
            }// closes if( gamePad.IsConnected )
        }


        // Directional Buttons from Left Thumbstick
        private void readLeftThumbstickButtonDownLeft( )
        {
            // Down-left diagonal: both axes at or below -0.5. A point such as (-0.4, -0.9) presses
            // Down but not this diagonal, because X has not reached -0.5.
            if (gamePadListener.IsConnected == true)
            {
                if (gamePadListener.ThumbSticks.Left.Y > -thumbStickRange_angled ||
                    gamePadListener.ThumbSticks.Left.X > -thumbStickRange_angled)
                {
                    // button released
                    if (thumbLeftAsButtonDownLeft == 3)
                    {
                        thumbLeftAsButtonDownLeft = 0;
                    }
                    else if (thumbLeftAsButtonDownLeft == 1 || thumbLeftAsButtonDownLeft >= 2)
                    {
                        thumbLeftAsButtonDownLeft = 3;
                    }
                }

                // button is being pressed currently
                if (gamePadListener.ThumbSticks.Left.Y <= -thumbStickRange_angled &&
                    gamePadListener.ThumbSticks.Left.X <= -thumbStickRange_angled)
                {
                    if (thumbLeftAsButtonDownLeft == 0)
                    {
                        thumbLeftAsButtonDownLeft++;
                    }
                    else if (thumbLeftAsButtonDownLeft == 1)
                    {
                        thumbLeftAsButtonDownLeft++;
                    }
                    else if (thumbLeftAsButtonDownLeft < button_holdingCap)
                    {
                        thumbLeftAsButtonDownLeft++;
                    }
                }// closes if( check if button if being pressed )
            }// closes if( gamePad.IsConnected )
        }



        // reads values for left thumbstick Stick button
        private void readButtonLeftThumbstick( )
        {
            // Click of the left stick, read from Buttons.LeftStick with the shared counter cycle.
            // Released and Pressed are the only ButtonState values, so one branch runs per
            // connected frame.
            if (gamePadListener.IsConnected == true)
            {
                // 0 means button is idle/released
                if (gamePadListener.Buttons.LeftStick == ButtonState.Released)
                {
                    if (thumbLeftPressed == 3)
                    {
                        thumbLeftPressed = 0;
                    }
                    else if (thumbLeftPressed == 1 || thumbLeftPressed >= 2)
                    {
                        thumbLeftPressed = 3;
                    }
                }

                // button is being pressed currently
                if (gamePadListener.Buttons.LeftStick == ButtonState.Pressed)
                {
                    if (thumbLeftPressed == 0)     // if button was previously idle
                    {
                        thumbLeftPressed++;
                    }
                    else if (thumbLeftPressed == 1)
                    {
                        thumbLeftPressed++;
                    }
                    else if (thumbLeftPressed < button_holdingCap)
                    {
                        thumbLeftPressed++;
                    }
                }// closes if pressed
            } // closes if gamePadListener.IsConnected var
        }// closes public void readButtonLeftThumbstick( )


        // checks whether the right thumbstick rests in its deadzone
        private void readRightThumbstickDead( )
        {
            // Same dead test as the left stick, applied to the right stick axes from the stored
            // snapshot.
            if (gamePadListener.IsConnected == true)
            {
                if (Math.Abs(gamePadListener.ThumbSticks.Right.X) < floatingPointMIN)
                    if (Math.Abs(gamePadListener.ThumbSticks.Right.Y) < floatingPointMIN)
                    {
                        thumbRightIsDead = true;
                        return;
                    }

                thumbRightIsDead = false;
            }
        }

        /// <summary>
        /// Right stick X, snapped to 0 below floatingPointMIN like the left stick.
        /// </summary>
        private void readRightThumbstickX( )
        {
            if (gamePadListener.IsConnected == true)
            {
                thumbRightX = gamePadListener.ThumbSticks.Right.X;
                if (Math.Abs(thumbRightX) < floatingPointMIN)
                {
                    thumbRightX = 0;
                }
            }
        }

        // Y Reads for Y-axis of the right thumbstick
        private void readRightThumbstickY( )
        {
            if (gamePadListener.IsConnected == true)
            {
                // Right stick Y, positive upward, snapped the same way.
                thumbRightY = gamePadListener.ThumbSticks.Right.Y;
                if (Math.Abs(thumbRightY) < floatingPointMIN)
                {
                    thumbRightY = 0;
                }
            }
        }
        #endregion (Thumbstick X, and Y Values)



        #region Read RightStick As A Button
        // Directional Buttons from Right Thumbstick
        private void readRightThumbstickButtonUp( )
        {
            // Right stick up as a button, identical in thresholds and counter cycle to the left
            // stick version. These right stick direction readers run only from
            // readDirectionalsAsButtons.
            if (gamePadListener.IsConnected == true)
            {
                if (gamePadListener.ThumbSticks.Right.Y < thumbStickRange)
                {
                    // button released
                    if (thumbRightAsButtonUp == 3)
                    {
                        thumbRightAsButtonUp = 0;
                    }
                    else if (thumbRightAsButtonUp == 1 || thumbRightAsButtonUp >= 2)
                    {
                        thumbRightAsButtonUp = 3;
                    }
                }

                // button is being pressed currently
                if (gamePadListener.ThumbSticks.Right.Y >= thumbStickRange)
                {
                    if (thumbRightAsButtonUp == 0)
                    {
                        thumbRightAsButtonUp++;
                    }
                    else if (thumbRightAsButtonUp == 1)
                    {
                        thumbRightAsButtonUp++;
                    }
                    else if (thumbRightAsButtonUp < button_holdingCap)
                    {
                        thumbRightAsButtonUp++;
                    }
                }// closes if( check if button if being pressed )
            }// closes if( gamePad.IsConnected )
        }


        // Directional Buttons from Right Thumbstick
        private void readRightThumbstickButtonDown( )
        {
            // Right stick down: pressed at Y <= -0.8, released above it.
            if (gamePadListener.IsConnected == true)
            {
                if (gamePadListener.ThumbSticks.Right.Y > -thumbStickRange)
                {
                    // button released
                    if (thumbRightAsButtonDown == 3)
                    {
                        thumbRightAsButtonDown = 0;
                    }
                    else if (thumbRightAsButtonDown == 1 || thumbRightAsButtonDown >= 2)
                    {
                        thumbRightAsButtonDown = 3;
                    }
                }

                // button is being pressed currently
                if (gamePadListener.ThumbSticks.Right.Y <= -thumbStickRange)
                {
                    if (thumbRightAsButtonDown == 0)
                    {
                        thumbRightAsButtonDown++;
                    }
                    else if (thumbRightAsButtonDown == 1)
                    {
                        thumbRightAsButtonDown++;
                    }
                    else if (thumbRightAsButtonDown < button_holdingCap)
                    {
                        thumbRightAsButtonDown++;
                    }
                }// closes if( check if button if being pressed )
            }// closes if( gamePad.IsConnected )
        }


        // Directional Buttons from Right Thumbstick
        private void readRightThumbstickButtonLeft( )
        {
            // Right stick left: pressed at X <= -0.8, released above it.
            if (gamePadListener.IsConnected == true)
            {
                if (gamePadListener.ThumbSticks.Right.X > -thumbStickRange)
                {
                    // button released
                    if (thumbRightAsButtonLeft == 3)
                    {
                        thumbRightAsButtonLeft = 0;
                    }
                    else if (thumbRightAsButtonLeft == 1 || thumbRightAsButtonLeft >= 2)
                    {
                        thumbRightAsButtonLeft = 3;
                    }
                }

                // button is being pressed currently
                if (gamePadListener.ThumbSticks.Right.X <= -thumbStickRange)
                {
                    if (thumbRightAsButtonLeft == 0)
                    {
                        thumbRightAsButtonLeft++;
                    }
                    else if (thumbRightAsButtonLeft == 1)
                    {
                        thumbRightAsButtonLeft++;
                    }
                    else if (thumbRightAsButtonLeft < button_holdingCap)
                    {
                        thumbRightAsButtonLeft++;
                    }
                }// closes if( check if button if being pressed )
            }// closes if( gamePad.IsConnected )
        }


        // Directional Buttons from Right Thumbstick
        private void readRightThumbstickButtonRight( )
        {
            // Right stick right: pressed at X >= 0.8, so (0.85, 0.0) presses it and (0.7, 0.0)
            // does not.
            if (gamePadListener.IsConnected == true)
            {
                if (gamePadListener.ThumbSticks.Right.X < thumbStickRange)
                {
                    // button released
                    if (thumbRightAsButtonRight == 3)
                    {
                        thumbRightAsButtonRight = 0;
                    }
                    else if (thumbRightAsButtonRight == 1 || thumbRightAsButtonRight >= 2)
                    {
                        thumbRightAsButtonRight = 3;
                    }
                }

                // button is being pressed currently
                if (gamePadListener.ThumbSticks.Right.X >= thumbStickRange)
                {
                    if (thumbRightAsButtonRight == 0)
                    {
                        thumbRightAsButtonRight++;
                    }
                    else if (thumbRightAsButtonRight == 1)
                    {
                        thumbRightAsButtonRight++;
                    }
                    else if (thumbRightAsButtonRight < button_holdingCap)
                    {
                        thumbRightAsButtonRight++;
                    }
                }// closes if( check if button if being pressed )
            }// closes if( gamePad.IsConnected )
        }


        // Directional Buttons from Right Thumbstick
        private void readRightThumbstickButtonUpRight( )
        {
            // Right stick up-right diagonal: both axes at 0.5 or more, released when either drops
            // below.
            if (gamePadListener.IsConnected == true)
            {
                if (gamePadListener.ThumbSticks.Right.Y < thumbStickRange_angled ||
                    gamePadListener.ThumbSticks.Right.X < thumbStickRange_angled)
                {
                    // button released
                    if (thumbRightAsButtonUpRight == 3)
                    {
                        thumbRightAsButtonUpRight = 0;
                    }
                    else if (thumbRightAsButtonUpRight == 1 || thumbRightAsButtonUpRight >= 2)
                    {
                        thumbRightAsButtonUpRight = 3;
                    }
                }

                // button is being pressed currently
                if (gamePadListener.ThumbSticks.Right.Y >= thumbStickRange_angled &&
                    gamePadListener.ThumbSticks.Right.X >= thumbStickRange_angled)
                {
                    if (thumbRightAsButtonUpRight == 0)
                    {
                        thumbRightAsButtonUpRight++;
                    }
                    else if (thumbRightAsButtonUpRight == 1)
                    {
                        thumbRightAsButtonUpRight++;
                    }
                    else if (thumbRightAsButtonUpRight < button_holdingCap)
                    {
                        thumbRightAsButtonUpRight++;
                    }
                }// closes if( check if button if being pressed )
            }// closes if( gamePad.IsConnected )
        }


        // Directional Buttons from Right Thumbstick
        private void readRightThumbstickButtonUpLeft( )
        {
            if (gamePadListener.IsConnected == true)
            {
                if (gamePadListener.ThumbSticks.Right.Y < thumbStickRange_angled ||
                    gamePadListener.ThumbSticks.Right.X > -thumbStickRange_angled)
                {
                    // button released
                    if (thumbRightAsButtonUpLeft == 3)
                    {
                        thumbRightAsButtonUpLeft = 0;
                    }
                    else if (thumbRightAsButtonUpLeft == 1 || thumbRightAsButtonUpLeft >= 2)
                    {
                        thumbRightAsButtonUpLeft = 3;
                    }
                }

                // button is being pressed currently
                if (gamePadListener.ThumbSticks.Right.Y >= thumbStickRange_angled &&
                    gamePadListener.ThumbSticks.Right.X <= -thumbStickRange_angled)
                {
                    if (thumbRightAsButtonUpLeft == 0)
                    {
                        thumbRightAsButtonUpLeft++;
                    }
                    else if (thumbRightAsButtonUpLeft == 1)
                    {
                        thumbRightAsButtonUpLeft++;
                    }
                    else if (thumbRightAsButtonUpLeft < button_holdingCap)
                    {
                        thumbRightAsButtonUpLeft++;
                    }
                }// closes if( check if button if being pressed )
            }// closes if( gamePad.IsConnected )
        }


        // Directional Buttons from Right Thumbstick
        private void readRightThumbstickButtonDownRight( )
        {
            if (gamePadListener.IsConnected == true)
            {
                if (gamePadListener.ThumbSticks.Right.Y > -thumbStickRange_angled ||
                    gamePadListener.ThumbSticks.Right.X < thumbStickRange_angled)
                {
                    // button released
                    if (thumbRightAsButtonDownRight == 3)
                    {
                        thumbRightAsButtonDownRight = 0;
                    }
                    else if (thumbRightAsButtonDownRight == 1 || thumbRightAsButtonDownRight >= 2)
                    {
                        thumbRightAsButtonDownRight = 3;
                    }
                }

                // button is being pressed currently
                if (gamePadListener.ThumbSticks.Right.Y <= -thumbStickRange_angled &&
                    gamePadListener.ThumbSticks.Right.X >= thumbStickRange_angled)
                {
                    if (thumbRightAsButtonDownRight == 0)
                    {
                        thumbRightAsButtonDownRight++;
                    }
                    else if (thumbRightAsButtonDownRight == 1)
                    {
                        thumbRightAsButtonDownRight++;
                    }
                    else if (thumbRightAsButtonDownRight < button_holdingCap)
                    {
                        thumbRightAsButtonDownRight++;
                    }
                }// closes if( check if button if being pressed )
            }// closes if( gamePad.IsConnected )
        }


        // Directional Buttons from Right Thumbstick
        private void readRightThumbstickButtonDownLeft( )
        {
            if (gamePadListener.IsConnected == true)
            {
                if (gamePadListener.ThumbSticks.Right.Y > -thumbStickRange_angled ||
                    gamePadListener.ThumbSticks.Right.X > -thumbStickRange_angled)
                {
                    // button released
                    if (thumbRightAsButtonDownLeft == 3)
                    {
                        thumbRightAsButtonDownLeft = 0;
                    }
                    else if (thumbRightAsButtonDownLeft == 1 || thumbRightAsButtonDownLeft >= 2)
                    {
                        thumbRightAsButtonDownLeft = 3;
                    }
                }

                // button is being pressed currently
                if (gamePadListener.ThumbSticks.Right.Y <= -thumbStickRange_angled &&
                    gamePadListener.ThumbSticks.Right.X <= -thumbStickRange_angled)
                {
                    if (thumbRightAsButtonDownLeft == 0)
                    {
                        thumbRightAsButtonDownLeft++;
                    }
                    else if (thumbRightAsButtonDownLeft == 1)
                    {
                        thumbRightAsButtonDownLeft++;
                    }
                    else if (thumbRightAsButtonDownLeft < button_holdingCap)
                    {
                        thumbRightAsButtonDownLeft++;
                    }
                }// closes if( check if button if being pressed )
            }// closes if( gamePad.IsConnected )
        }



        // reads values for right thumbstick Stick button
        private void readButtonRightThumbstick( )
        {
            // Click of the right stick, read from Buttons.RightStick. readFullController updates
            // it on every poll.
            if (gamePadListener.IsConnected == true)
            {
                // 0 means button is idle/released
                if (gamePadListener.Buttons.RightStick == ButtonState.Released)
                {
                    if (thumbRightPressed == 3)
                    {
                        thumbRightPressed = 0;
                    }
                    else if (thumbRightPressed == 1 || thumbRightPressed >= 2)
                    {
                        thumbRightPressed = 3;
                    }
                }

                // button is being pressed currently
                if (gamePadListener.Buttons.RightStick == ButtonState.Pressed)
                {
                    if (thumbRightPressed == 0)     // if button was previously idle
                    {
                        thumbRightPressed++;
                    }
                    else if (thumbRightPressed == 1)
                    {
                        thumbRightPressed++;
                    }
                    else if (thumbRightPressed < button_holdingCap)
                    {
                        thumbRightPressed++;
                    }
                }// closes if pressed
            } // closes if gamePadListener.IsConnected var
        }// closes public void readButtonRightThumbstick( )
        #endregion (RightStick as Button)




        #region Read DPad As A Button
        // for ModelTest
        private void readDPad( )
        {
            // Builds a text label of the d-pad, with no counters involved. Up is checked before
            // Down, so with both pressed the label starts with up.
            if (gamePadListener.IsConnected == true)
            {
                // Up takes precedence. With Up held, Left is checked before Right, so Up plus Left
                // plus Right gives up + left.
                if (gamePadListener.DPad.Up == ButtonState.Pressed)
                {
                    if (gamePadListener.DPad.Left == ButtonState.Pressed)
                    {
                        dPad = "up + left";
                    }
                    else if (gamePadListener.DPad.Right == ButtonState.Pressed)
                    {
                        dPad = "up + right";
                    }
                    else
                    {
                        dPad = "up";
                    }
                    return;
                }

                // Reached only when Up is released.
                if (gamePadListener.DPad.Down == ButtonState.Pressed)
                {
                    if (gamePadListener.DPad.Left == ButtonState.Pressed)
                    {
                        dPad = "down + left";
                    }
                    else if (gamePadListener.DPad.Right == ButtonState.Pressed)
                    {
                        dPad = "down + right";
                    }
                    else
                    {
                        dPad = "down";
                    }
                    return;
                }

                // At this point Up and Down are both released, so only Left matters here. With
                // Left and Right both pressed, the label is left.
                if (gamePadListener.DPad.Left == ButtonState.Pressed &&
                    gamePadListener.DPad.Up == ButtonState.Released &&
                    gamePadListener.DPad.Down == ButtonState.Released)
                {
                    dPad = "left";
                    return;
                }

                if (gamePadListener.DPad.Right == ButtonState.Pressed &&
                    gamePadListener.DPad.Up == ButtonState.Released &&
                    gamePadListener.DPad.Down == ButtonState.Released)
                {
                    dPad = "right";
                    return;
                }

                // All four arms released gives centered.
                if (gamePadListener.DPad.Up == ButtonState.Released &&
                    gamePadListener.DPad.Down == ButtonState.Released &&
                    gamePadListener.DPad.Left == ButtonState.Released &&
                    gamePadListener.DPad.Right == ButtonState.Released)
                {
                    dPad = "centered";
                    return;
                }

                dPad = "unknown";
            }// closes if gamePadListener is connected
        }


        // Directional Buttons from DPad
        private void readDPadAsButtonUp( )
        {
            // Straight d-pad up. The release branch runs only when Up itself is released, while
            // the press branch also needs Left and Right released.
            if (gamePadListener.IsConnected == true)
            {
                // If Up stays held while Left or Right is added, neither branch runs. The counter
                // then keeps its value, neither advancing nor releasing, until the side arm is let
                // go or Up is released.
                if (gamePadListener.DPad.Up == ButtonState.Released)
                {
                    // button released
                    if (dPadAsButtonUp == 3)
                    {
                        dPadAsButtonUp = 0;
                    }
                    else if (dPadAsButtonUp == 1 || dPadAsButtonUp >= 2)
                    {
                        dPadAsButtonUp = 3;
                    }
                }

                // button is being pressed currently
                if (gamePadListener.DPad.Up == ButtonState.Pressed &&
                    gamePadListener.DPad.Right == ButtonState.Released &&
                    gamePadListener.DPad.Left == ButtonState.Released)
                {
                    // A tap held for two frames gives 1, 2, then 3 on release and 0 after.
                    if (dPadAsButtonUp == 0)                 // if button was previously idle
                    {
                        dPadAsButtonUp++;
                    }
                    else if (dPadAsButtonUp == 1)
                    {
                        dPadAsButtonUp++;
                    }
                    else if (dPadAsButtonUp < button_holdingCap)
                    {
                        dPadAsButtonUp++;
                    }
                }// closes if: check if DPad-button is being pressed
            }// closes if( gamePad.IsConnected )
        }// closes readDPadAsButtonUp()


        // Directional Buttons from DPad
        private void readDPadAsButtonDown( )
        {
            // Straight d-pad down, which likewise keeps its value while a side arm is held
            // together with Down.
            if (gamePadListener.IsConnected == true)
            {
                if (gamePadListener.DPad.Down == ButtonState.Released)
                {
                    if (dPadAsButtonDown == 3)
                    {
                        dPadAsButtonDown = 0;
                    }
                    else if (dPadAsButtonDown == 1 || dPadAsButtonDown >= 2)
                    {
                        dPadAsButtonDown = 3;
                    }
                }

                // button is being pressed currently
                if (gamePadListener.DPad.Down == ButtonState.Pressed &&
                    gamePadListener.DPad.Right == ButtonState.Released &&
                    gamePadListener.DPad.Left == ButtonState.Released)
                {
                    if (dPadAsButtonDown == 0)
                    {
                        dPadAsButtonDown++;
                    }
                    else if (dPadAsButtonDown == 1)
                    {
                        dPadAsButtonDown++;
                    }
                    else if (dPadAsButtonDown < button_holdingCap)
                    {
                        dPadAsButtonDown++;
                    }
                }// closes if( check if button if being pressed )
            }// closes if( gamePad.IsConnected )
        }


        // Directional Buttons from DPad
        private void readDPadAsButtonLeft( )
        {
            // Straight d-pad left; here the perpendicular arms are Up and Down.
            if (gamePadListener.IsConnected == true)
            {
                if (gamePadListener.DPad.Left == ButtonState.Released)
                {
                    // button released
                    if (dPadAsButtonLeft == 3)
                    {
                        dPadAsButtonLeft = 0;
                    }
                    else if (dPadAsButtonLeft == 1 || dPadAsButtonLeft >= 2)
                    {
                        dPadAsButtonLeft = 3;
                    }
                }

                // button is being pressed currently
                if (gamePadListener.DPad.Left == ButtonState.Pressed &&
                    gamePadListener.DPad.Up == ButtonState.Released &&
                    gamePadListener.DPad.Down == ButtonState.Released)
                {
                    if (dPadAsButtonLeft == 0)
                    {
                        dPadAsButtonLeft++;
                    }
                    else if (dPadAsButtonLeft == 1)
                    {
                        dPadAsButtonLeft++;
                    }
                    else if (dPadAsButtonLeft < button_holdingCap)
                    {
                        dPadAsButtonLeft++;
                    }
                }// closes if( check if button if being pressed )
            }// closes if( gamePad.IsConnected )
        }


        // Directional Buttons from DPad
        private void readDPadAsButtonRight( )
        {
            // Straight d-pad right, pressed only with Up and Down released.
            if (gamePadListener.IsConnected == true)
            {
                if (gamePadListener.DPad.Right == ButtonState.Released)
                {
                    // button released
                    if (dPadAsButtonRight == 3)
                    {
                        dPadAsButtonRight = 0;
                    }
                    else if (dPadAsButtonRight == 1 || dPadAsButtonRight >= 2)
                    {
                        dPadAsButtonRight = 3;
                    }
                }

                // button is being pressed currently
                if (gamePadListener.DPad.Right == ButtonState.Pressed &&
                    gamePadListener.DPad.Up == ButtonState.Released &&
                    gamePadListener.DPad.Down == ButtonState.Released)
                {
                    if (dPadAsButtonRight == 0)
                    {
                        dPadAsButtonRight++;
                    }
                    else if (dPadAsButtonRight == 1)
                    {
                        dPadAsButtonRight++;
                    }
                    else if (dPadAsButtonRight < button_holdingCap)
                    {
                        dPadAsButtonRight++;
                    }
                }// closes if: check if DPad-button is being pressed
            }// closes if( gamePad.IsConnected )
        }


        // Directional Buttons from DPad
        private void readDPadAsButtonUpRight( )
        {
            // D-pad up-right as one button: pressed while Up and Right are both held, released
            // when either lets go.
            if (gamePadListener.IsConnected == true)
            {
                // Letting go of either arm starts the release cycle. Rolling from Up+Right to Up
                // alone puts this counter into its release step, while dPadAsButtonUp advances in
                // the same frame from whatever value it held.
                if (gamePadListener.DPad.Up == ButtonState.Released ||
                    gamePadListener.DPad.Right == ButtonState.Released)
                {
                    // button released
                    if (dPadAsButtonUpRight == 3)
                    {
                        dPadAsButtonUpRight = 0;
                    }
                    else if (dPadAsButtonUpRight == 1 || dPadAsButtonUpRight >= 2)
                    {
                        dPadAsButtonUpRight = 3;
                    }
                }

                // button is being pressed currently
                if (gamePadListener.DPad.Up == ButtonState.Pressed &&
                    gamePadListener.DPad.Right == ButtonState.Pressed)
                {
                    // The first frame both arms are held gives 1. Pressing them a frame apart
                    // still starts at 1, on the frame the second arm goes down.
                    if (dPadAsButtonUpRight == 0)
                    {
                        dPadAsButtonUpRight++;
                    }
                    else if (dPadAsButtonUpRight == 1)
                    {
                        dPadAsButtonUpRight++;
                    }
                    else if (dPadAsButtonUpRight < button_holdingCap)
                    {
                        dPadAsButtonUpRight++;
                    }
                }// closes if( check if button if being pressed )
            }// closes if( gamePad.IsConnected )
        }


        // Directional Buttons from DPad
        private void readDPadAsButtonUpLeft( )
        {
            // D-pad up-left: Up and Left held together, released when either lets go.
            if (gamePadListener.IsConnected == true)
            {
                if (gamePadListener.DPad.Up == ButtonState.Released ||
                    gamePadListener.DPad.Left == ButtonState.Released)
                {
                    // button released
                    if (dPadAsButtonUpLeft == 3)
                    {
                        dPadAsButtonUpLeft = 0;
                    }
                    else if (dPadAsButtonUpLeft == 1 || dPadAsButtonUpLeft >= 2)
                    {
                        dPadAsButtonUpLeft = 3;
                    }
                }

                // button is being pressed currently
                if (gamePadListener.DPad.Up == ButtonState.Pressed &&
                    gamePadListener.DPad.Left == ButtonState.Pressed)
                {
                    if (dPadAsButtonUpLeft == 0)
                    {
                        dPadAsButtonUpLeft++;
                    }
                    else if (dPadAsButtonUpLeft == 1)
                    {
                        dPadAsButtonUpLeft++;
                    }
                    else if (dPadAsButtonUpLeft < button_holdingCap)
                    {
                        dPadAsButtonUpLeft++;
                    }
                }// closes if( check if button if being pressed )
            }// closes if( gamePad.IsConnected )
        }


        // Directional Buttons from DPad
        private void readDPadAsButtonDownLeft( )
        {
            // D-pad down-left: Down and Left held together, released when either lets go.
            if (gamePadListener.IsConnected == true)
            {
                if (gamePadListener.DPad.Down == ButtonState.Released ||
                    gamePadListener.DPad.Left == ButtonState.Released)
                {
                    // button released
                    if (dPadAsButtonDownLeft == 3)
                    {
                        dPadAsButtonDownLeft = 0;
                    }
                    else if (dPadAsButtonDownLeft == 1 || dPadAsButtonDownLeft >= 2)
                    {
                        dPadAsButtonDownLeft = 3;
                    }
                }

                // button is being pressed currently
                if (gamePadListener.DPad.Down == ButtonState.Pressed &&
                    gamePadListener.DPad.Left == ButtonState.Pressed)
                {
                    if (dPadAsButtonDownLeft == 0)
                    {
                        dPadAsButtonDownLeft++;
                    }
                    else if (dPadAsButtonDownLeft == 1)
                    {
                        dPadAsButtonDownLeft++;
                    }
                    else if (dPadAsButtonDownLeft < button_holdingCap)
                    {
                        dPadAsButtonDownLeft++;
                    }
                }// closes if( check if button if being pressed )
            }// closes if( gamePad.IsConnected )
        }


        // Directional Buttons from DPad
        private void readDPadAsButtonDownRight( )
        {
            // D-pad down-right: Down and Right held together, released when either lets go.
            if (gamePadListener.IsConnected == true)
            {
                if (gamePadListener.DPad.Down == ButtonState.Released ||
                    gamePadListener.DPad.Right == ButtonState.Released)
                {
                    // button released
                    if (dPadAsButtonDownRight == 3)
                    {
                        dPadAsButtonDownRight = 0;
                    }
                    else if (dPadAsButtonDownRight == 1 || dPadAsButtonDownRight >= 2)
                    {
                        dPadAsButtonDownRight = 3;
                    }
                }

                // button is being pressed currently
                if (gamePadListener.DPad.Down == ButtonState.Pressed &&
                    gamePadListener.DPad.Right == ButtonState.Pressed)
                {
                    if (dPadAsButtonDownRight == 0)
                    {
                        dPadAsButtonDownRight++;
                    }
                    else if (dPadAsButtonDownRight == 1)
                    {
                        dPadAsButtonDownRight++;
                    }
                    else if (dPadAsButtonDownRight < button_holdingCap)
                    {
                        dPadAsButtonDownRight++;
                    }
                }// closes if( check if button if being pressed )
            }// closes if( gamePad.IsConnected )
        }
        #endregion (DPad as Button)



        #region Read X, Y, A, and B Buttons
        // reads values for start button
        private void readButtonStart( )
        {
            // Start counter. Detection seeds buttonStart with 1, so a Start press that chose the
            // slot continues at 2 here if it is still held.
            if (gamePadListener.IsConnected == true)
            {
                if (gamePadListener.Buttons.Start == ButtonState.Released)
                {
                    // A 3 on a released frame means the release frame has passed, so the counter
                    // returns to idle. A press held exactly three frames also goes from 3 straight
                    // to 0 here.
                    if (buttonStart == 3)
                    {
                        buttonStart = 0;
                    }
                    else if (buttonStart == 1 || buttonStart >= 2)
                    {
                        // Any other positive count, from a fresh 1 up to the cap, becomes the
                        // release marker 3.
                        buttonStart = 3;
                    }
                }

                if (gamePadListener.Buttons.Start == ButtonState.Pressed)
                {
                    // Idle goes to first press. A counter still at 3 from a release that is
                    // pressed again skips 1 and continues from 4.
                    if (buttonStart == 0)
                    {
                        buttonStart++;
                    }
                    else if (buttonStart == 1)
                    {
                        buttonStart++;
                    }
                    else if (buttonStart < button_holdingCap)
                    {
                        buttonStart++;
                    }
                }
            }// closes if( gamePad.IsConnected )
        }



        // reads values for back button
        private void readButtonBack( )
        {
            // Back counter, with the same cycle as Start.
            if (gamePadListener.IsConnected == true)
            {
                if (gamePadListener.Buttons.Back == ButtonState.Released)
                {
                    if (buttonBack == 3)
                    {
                        buttonBack = 0;
                    }
                    else if (buttonBack == 1 || buttonBack >= 2)
                    {
                        buttonBack = 3;
                    }
                }

                if (gamePadListener.Buttons.Back == ButtonState.Pressed)
                {
                    if (buttonBack == 0)
                    {
                        buttonBack++;
                    }
                    else if (buttonBack == 1)
                    {
                        buttonBack++;
                    }
                    else if (buttonBack < button_holdingCap)
                    {
                        buttonBack++;
                    }
                }
            }// closes if( gamePad.IsConnected )
        }


        // reads values for a button
        private void readButtonA( )
        {
            // A counter, also run by readConfirmationButtons. Every detection method that finds a
            // slot seeds it with 1.
            if (gamePadListener.IsConnected == true)
            {
                if (gamePadListener.Buttons.A == ButtonState.Released)
                {
                    if (buttonA == 3)
                    {
                        buttonA = 0;
                    }
                    else if (buttonA == 1 || buttonA >= 2)
                    {
                        buttonA = 3;
                    }
                }

                if (gamePadListener.Buttons.A == ButtonState.Pressed)
                {
                    if (buttonA == 0)
                    {
                        buttonA++;
                    }
                    else if (buttonA == 1)
                    {
                        buttonA++;
                    }
                    else if (buttonA < button_holdingCap)
                    {
                        buttonA++;
                    }
                }
            }// closes if( gamePad.IsConnected )
        }



        // reads values for b button
        private void readButtonB( )
        {
            // B counter, with the same cycle as A.
            if (gamePadListener.IsConnected == true)
            {
                if (gamePadListener.Buttons.B == ButtonState.Released)
                {
                    if (buttonB == 3)
                    {
                        buttonB = 0;
                    }
                    else if (buttonB == 1 || buttonB >= 2)
                    {
                        buttonB = 3;
                    }
                }

                if (gamePadListener.Buttons.B == ButtonState.Pressed)
                {
                    if (buttonB == 0)
                    {
                        buttonB++;
                    }
                    else if (buttonB == 1)
                    {
                        buttonB++;
                    }
                    else if (buttonB < button_holdingCap)
                    {
                        buttonB++;
                    }
                }
            }// closes if( gamePad.IsConnected )
        }


        // reads values for x button
        private void readButtonX( )
        {
            // X uses -1 as its release marker, so its count can pass through 3 while held and
            // still report release distinctly.
            if (gamePadListener.IsConnected == true)
            {
                if (gamePadListener.Buttons.X == ButtonState.Released)
                {
                    // -1 means the release frame has passed; return to idle.
                    if (buttonX == -1)
                    {
                        buttonX = 0;
                    }
                    else if (buttonX == 1 || buttonX >= 2)
                    {
                        // Any positive count becomes -1. For example, X held three frames gives 1,
                        // 2, 3, then -1 and 0.
                        buttonX = -1;
                    }
                }

                if (gamePadListener.Buttons.X == ButtonState.Pressed)
                {
                    if (buttonX == 0)
                    {
                        buttonX++;
                    }
                    else if (buttonX == 1)
                    {
                        buttonX++;
                    }
                    else if (buttonX < button_holdingCap)
                    {
                        // A press that lands while the counter is -1 takes this branch and moves
                        // it to 0. The fresh-press value 1 then appears one frame later.
                        buttonX++;
                    }
                }
            }// closes if( gamePad.IsConnected )
        }



        // reads values for y button
        private void readButtonY( )
        {
            // Y counter, with the same cycle as A and B.
            if (gamePadListener.IsConnected == true)
            {
                if (gamePadListener.Buttons.Y == ButtonState.Released)
                {
                    if (buttonY == 3)
                    {
                        buttonY = 0;
                    }
                    else if (buttonY == 1 || buttonY >= 2)
                    {
                        buttonY = 3;
                    }
                }

                if (gamePadListener.Buttons.Y == ButtonState.Pressed)
                {
                    if (buttonY == 0)
                    {
                        buttonY++;
                    }
                    else if (buttonY == 1)
                    {
                        buttonY++;
                    }
                    else if (buttonY < button_holdingCap)
                    {
                        buttonY++;
                    }
                }
            }// closes if( gamePad.IsConnected )
        }

        // reads values for the left bumper (shoulder button)
        private void readButtonBumperLeft( )
        {
            // Left shoulder button (LeftShoulder), counted like the face buttons.
            if (gamePadListener.IsConnected == true)
            {
                // 0 means button is idle/released
                if (gamePadListener.Buttons.LeftShoulder == ButtonState.Released)
                {
                    if (buttonBumperLeft == 3)
                    {
                        buttonBumperLeft = 0;
                    }
                    else if (buttonBumperLeft == 1 || buttonBumperLeft >= 2)
                    {
                        buttonBumperLeft = 3;
                    }
                }

                // button is being pressed currently
                if (gamePadListener.Buttons.LeftShoulder == ButtonState.Pressed)
                {
                    if (buttonBumperLeft == 0)     // if button was previously idle
                    {
                        buttonBumperLeft++;
                    }
                    else if (buttonBumperLeft == 1)
                    {
                        buttonBumperLeft++;
                    }
                    else if (buttonBumperLeft < button_holdingCap)
                    {
                        buttonBumperLeft++;
                    }
                }// closes if pressed
            } // closes if gamePadListener.IsConnected var
        }// closes private void readButtonBumperLeft( )

        // reads values for the right bumper (shoulder button)
        private void readButtonBumperRight( )
        {
            // Right shoulder button (RightShoulder), counted like the face buttons.
            if (gamePadListener.IsConnected == true)
            {
                // 0 means button is idle/released
                if (gamePadListener.Buttons.RightShoulder == ButtonState.Released)
                {
                    if (buttonBumperRight == 3)
                    {
                        buttonBumperRight = 0;
                    }
                    else if (buttonBumperRight == 1 || buttonBumperRight >= 2)
                    {
                        buttonBumperRight = 3;
                    }
                }

                // button is being pressed currently
                if (gamePadListener.Buttons.RightShoulder == ButtonState.Pressed)
                {
                    if (buttonBumperRight == 0)     // if button was previously idle
                    {
                        buttonBumperRight++;
                    }
                    else if (buttonBumperRight == 1)
                    {
                        buttonBumperRight++;
                    }
                    else if (buttonBumperRight < button_holdingCap)
                    {
                        buttonBumperRight++;
                    }
                }// closes if pressed
            } // closes if gamePadListener.IsConnected var
        }// closes private void readButtonBumperRight( )


        // reads values for left trigger
        private void readButtonShoulderLeft( )
        {
            // Left trigger depth from 0 to 1, copied without threshold or counter, so callers
            // compare it against their own level.
            if (gamePadListener.IsConnected == true)
            {
                buttonShoulderLeft = gamePadListener.Triggers.Left;
            }// closes if( gamePad.IsConnected )
        }


        // reads values for right trigger
        private void readButtonShoulderRight( )
        {
            // Right trigger depth, copied the same way with no dead zone.
            if (gamePadListener.IsConnected == true)
            {
                buttonShoulderRight = gamePadListener.Triggers.Right;
            }// closes if( gamePad.IsConnected )
        }



        #endregion (Thumbstick Buttons, Shoulder Buttons, and Left/Right DPad Buttons)


    }// closes public class ControlReader
}// closes namespace Hypotenuse
