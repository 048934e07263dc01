/*
 * Loads the game's textures and models through the XNA content pipeline and stores each one in a
 * field of the partial Game1 class, where drawing and update code can use it. The method runs
 * straight through from top to bottom. It makes one branch, on TrialMode, to pick between two sets
 * of menu dialogue textures, and partway down it calls load_assets_enemyAnimations. Arrays filled
 * by index here (t_heroTalking, t_oldManTalking, t_numbers) must already be allocated with enough
 * slots before this method runs, or the first indexed store throws.
 */
#region includes
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
#endregion

#region Game1
namespace Hypotenuse
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        #region Load Content
        /// <summary>
        /// XNA calls this from the base Game.Initialize once the graphics device exists. If an
        /// asset is missing, Content.Load throws ContentLoadException and the method stops there,
        /// so every field assigned after that point stays null.
        /// </summary>
        protected override void LoadContent()
        {
            // The sprite batch is tied to the GraphicsDevice, which is only ready by the time
            // LoadContent runs. That is why it is created here rather than in the constructor.
            spriteBatch = new SpriteBatch(this.GraphicsDevice);

            #region extra version controls
            // Asset names are paths relative to Content.RootDirectory, written without a file
            // extension. The content pipeline resolves each name to its compiled .xnb file at load
            // time.
            t_fullVersionBanner = Content.Load<Texture2D>("Images/Textures/t_fullVersionBanner");
            t_fullVersionBanner_thankYou = Content.Load<Texture2D>("Images/Textures/t_fullVersionBanner_thankYou");

            // These four are loaded outside the TrialMode branch below, so the same textures are
            // used in both modes.
            t_menu_on = Content.Load<Texture2D>("Images/Textures/Talking/t_menu_on");
            t_menu_off = Content.Load<Texture2D>("Images/Textures/Talking/t_menu_off");
            t_menu_volBG = Content.Load<Texture2D>("Images/Textures/Talking/t_menu_volBG");
            t_menu_volTick = Content.Load<Texture2D>("Images/Textures/Talking/t_menu_volTick");
            #endregion

            #region object
            m_ninjaStar = Content.Load<Model>("Models/Objects/m_ninjaStar");
            // The star is textured with a one-color image from the PixelColors folder rather than
            // a texture of its own. That image is reached only through t_ninjaStar, since no pix_
            // field holds it.
            t_ninjaStar = Content.Load<Texture2D>("Images/PixelColors/pix_greyDark");

            #region item box
            // The two item box models are separate meshes but share the single texture t_itemBox
            // loaded just after them.
            m_itemBox_ninjaStars = Content.Load<Model>("Models/Objects/m_itemBox_ninjaStars");
            m_itemBox_scroll = Content.Load<Model>("Models/Objects/m_itemBox_scroll");
            t_itemBox = Content.Load<Texture2D>("Images/Textures/t_itemBox");
            #endregion
            #endregion

            #region characters
            // The enemy Model comes from the idle animation asset in the Animations folder rather
            // than from a static mesh.
            m_enemy = Content.Load<Model>("Models/Characters/Animations/ap_char_idle");
            // Each of the three enemy variants (plain, Dark, Light) gets a pair of textures: a
            // normal one and a lockedOnto one. That makes six loads in total.
            t_enemy = Content.Load<Texture2D>("Images/Textures/t_enemy");
            t_enemy_lockedOnto = Content.Load<Texture2D>("Images/Textures/t_enemy_lockedOnto");
            t_enemyDark = Content.Load<Texture2D>("Images/Textures/t_enemyDark");
            t_enemyDark_lockedOnto = Content.Load<Texture2D>("Images/Textures/t_enemyDark_lockedOnto");
            t_enemyLight = Content.Load<Texture2D>("Images/Textures/t_enemyLight");
            t_enemyLight_lockedOnto = Content.Load<Texture2D>("Images/Textures/t_enemyLight_lockedOnto");
            
            // Each death group loads one texture per variant plus one for the hero, so there are
            // four fields per group.
            t_enemyDeath_midAngled = Content.Load<Texture2D>("Images/Textures/t_enemy_sliced_mid");
            t_enemyDarkDeath_midAngled = Content.Load<Texture2D>("Images/Textures/t_enemyDark_sliced_mid");
            t_enemyLightDeath_midAngled = Content.Load<Texture2D>("Images/Textures/t_enemyLight_sliced_mid");
            t_heroDeath_midAngled = Content.Load<Texture2D>("Images/Textures/t_hero_sliced_mid");
            
            // These load the same asset names as the midAngled group above. ContentManager caches
            // by asset name, so these four fields receive the very same Texture2D instances, not
            // copies. Pointing the head group at different art means changing these names, and
            // disposing a texture through one field also disposes it for the other.
            t_enemyDeath_head = Content.Load<Texture2D>("Images/Textures/t_enemy_sliced_mid");
            t_enemyDarkDeath_head = Content.Load<Texture2D>("Images/Textures/t_enemyDark_sliced_mid");
            t_enemyLightDeath_head = Content.Load<Texture2D>("Images/Textures/t_enemyLight_sliced_mid");
            t_heroDeath_head = Content.Load<Texture2D>("Images/Textures/t_hero_sliced_mid");
            
            t_enemyDeath_hypotenuse = Content.Load<Texture2D>("Images/Textures/t_enemy_sliced_hypotenuse");
            t_enemyDarkDeath_hypotenuse = Content.Load<Texture2D>("Images/Textures/t_enemyDark_sliced_hypotenuse");
            t_enemyLightDeath_hypotenuse = Content.Load<Texture2D>("Images/Textures/t_enemyLight_sliced_hypotenuse");
            t_heroDeath_hypotenuse = Content.Load<Texture2D>("Images/Textures/t_hero_sliced_hypotenuse");

            // Same sharing as above: the halvedVertical fields load the hypotenuse asset names, so
            // each one holds the same cached instance as its hypotenuse counterpart.
            t_enemyDeath_halvedVertical = Content.Load<Texture2D>("Images/Textures/t_enemy_sliced_hypotenuse");
            t_enemyDarkDeath_halvedVertical = Content.Load<Texture2D>("Images/Textures/t_enemyDark_sliced_hypotenuse");
            t_enemyLightDeath_halvedVertical = Content.Load<Texture2D>("Images/Textures/t_enemyLight_sliced_hypotenuse");
            t_heroDeath_halvedVertical = Content.Load<Texture2D>("Images/Textures/t_hero_sliced_hypotenuse");
            #endregion

            // The overlay and the plain white and red textures are loaded once here, whatever mode
            // the game is in.
            t_overlayTexture = Content.Load<Texture2D>("Images/Textures/t_overlay");

            t_white = Content.Load<Texture2D>("Images/Textures/t_white");
            t_red = Content.Load<Texture2D>("Images/Textures/t_red");

            #region options
            // TrialMode is read only once, here, so the choice between the two texture sets is
            // fixed when loading runs, and nothing in this method reloads them later. Slots are
            // laid out in blocks. The whatToGoOver, gameOver and paused blocks start at 0, 6 and
            // 12, and within each block the offsets are start 0, rules 1, howToPlay 2, options 3,
            // buyFullVersion 4, quit 5. For example, the paused menu's options entry is 12 + 3 =
            // 15.
            if (TrialMode == true)
            {
                t_heroTalking[0] = Content.Load<Texture2D>("Images/Textures/Talking/t_menu_whatToGoOver_start");
                t_heroTalking[1] = Content.Load<Texture2D>("Images/Textures/Talking/t_menu_whatToGoOver_rules");
                t_heroTalking[2] = Content.Load<Texture2D>("Images/Textures/Talking/t_menu_whatToGoOver_howToPlay");
                t_heroTalking[3] = Content.Load<Texture2D>("Images/Textures/Talking/t_menu_whatToGoOver_options");
                // Slots 4, 10 and 16 load the same buyFullVersion asset in both branches, as do
                // slots 19 to 27.
                t_heroTalking[4] = Content.Load<Texture2D>("Images/Textures/Talking/t_menu_whatToGoOver_buyFullVersion");
                t_heroTalking[5] = Content.Load<Texture2D>("Images/Textures/Talking/t_menu_whatToGoOver_quit");

                t_heroTalking[6] = Content.Load<Texture2D>("Images/Textures/Talking/t_menu_gameOver_start");
                t_heroTalking[7] = Content.Load<Texture2D>("Images/Textures/Talking/t_menu_gameOver_rules");
                t_heroTalking[8] = Content.Load<Texture2D>("Images/Textures/Talking/t_menu_gameOver_howToPlay");
                t_heroTalking[9] = Content.Load<Texture2D>("Images/Textures/Talking/t_menu_gameOver_options");
                t_heroTalking[10] = Content.Load<Texture2D>("Images/Textures/Talking/t_menu_gameOver_buyFullVersion");
                t_heroTalking[11] = Content.Load<Texture2D>("Images/Textures/Talking/t_menu_gameOver_quit");

                t_heroTalking[12] = Content.Load<Texture2D>("Images/Textures/Talking/t_menu_paused_start");
                t_heroTalking[13] = Content.Load<Texture2D>("Images/Textures/Talking/t_menu_paused_rules");
                t_heroTalking[14] = Content.Load<Texture2D>("Images/Textures/Talking/t_menu_paused_howToPlay");
                t_heroTalking[15] = Content.Load<Texture2D>("Images/Textures/Talking/t_menu_paused_options");
                t_heroTalking[16] = Content.Load<Texture2D>("Images/Textures/Talking/t_menu_paused_buyFullVersion");
                t_heroTalking[17] = Content.Load<Texture2D>("Images/Textures/Talking/t_menu_paused_quit");
                // The paused block has a seventh entry, cancel at 18, so the howToPlay block
                // starts at 19 rather than 18.
                t_heroTalking[18] = Content.Load<Texture2D>("Images/Textures/Talking/t_menu_paused_cancel");

                // How-to-play uses two slots, 19 and 20; quit confirmation uses 21 for no and 22
                // for yes; options use 23 to 27. All of these are identical in both branches.
                t_heroTalking[19] = Content.Load<Texture2D>("Images/Textures/Talking/t_menu_howToPlay_controls");
                t_heroTalking[20] = Content.Load<Texture2D>("Images/Textures/Talking/t_menu_howToPlay_class");

                t_heroTalking[21] = Content.Load<Texture2D>("Images/Textures/Talking/t_menu_quit_no");
                t_heroTalking[22] = Content.Load<Texture2D>("Images/Textures/Talking/t_menu_quit_yes");

                t_heroTalking[23] = Content.Load<Texture2D>("Images/Textures/Talking/t_menu_options_volEffects");
                t_heroTalking[24] = Content.Load<Texture2D>("Images/Textures/Talking/t_menu_options_volAmbient");
                t_heroTalking[25] = Content.Load<Texture2D>("Images/Textures/Talking/t_menu_options_gore");
                t_heroTalking[26] = Content.Load<Texture2D>("Images/Textures/Talking/t_menu_options_vibration");
                // The highest index filled is 27, so t_heroTalking needs at least 28 slots.
                t_heroTalking[27] = Content.Load<Texture2D>("Images/Textures/Talking/t_menu_options_screenFX");
            }
            else if (TrialMode == false)
            {
                // The full-version branch fills the same slot numbers with the F-suffixed
                // variants. Code that indexes t_heroTalking therefore finds the same layout and
                // does not need to check TrialMode itself.
                t_heroTalking[0] = Content.Load<Texture2D>("Images/Textures/Talking/t_menu_whatToGoOver_startF");
                t_heroTalking[1] = Content.Load<Texture2D>("Images/Textures/Talking/t_menu_whatToGoOver_rulesF");
                t_heroTalking[2] = Content.Load<Texture2D>("Images/Textures/Talking/t_menu_whatToGoOver_howToPlayF");
                t_heroTalking[3] = Content.Load<Texture2D>("Images/Textures/Talking/t_menu_whatToGoOver_optionsF");
                t_heroTalking[4] = Content.Load<Texture2D>("Images/Textures/Talking/t_menu_whatToGoOver_buyFullVersion");
                t_heroTalking[5] = Content.Load<Texture2D>("Images/Textures/Talking/t_menu_whatToGoOver_quitF");

                t_heroTalking[6] = Content.Load<Texture2D>("Images/Textures/Talking/t_menu_gameOver_startF");
                t_heroTalking[7] = Content.Load<Texture2D>("Images/Textures/Talking/t_menu_gameOver_rulesF");
                t_heroTalking[8] = Content.Load<Texture2D>("Images/Textures/Talking/t_menu_gameOver_howToPlayF");
                t_heroTalking[9] = Content.Load<Texture2D>("Images/Textures/Talking/t_menu_gameOver_optionsF");
                t_heroTalking[10] = Content.Load<Texture2D>("Images/Textures/Talking/t_menu_gameOver_buyFullVersion");
                t_heroTalking[11] = Content.Load<Texture2D>("Images/Textures/Talking/t_menu_gameOver_quitF");

                t_heroTalking[12] = Content.Load<Texture2D>("Images/Textures/Talking/t_menu_paused_startF");
                t_heroTalking[13] = Content.Load<Texture2D>("Images/Textures/Talking/t_menu_paused_rulesF");
                t_heroTalking[14] = Content.Load<Texture2D>("Images/Textures/Talking/t_menu_paused_howToPlayF");
                t_heroTalking[15] = Content.Load<Texture2D>("Images/Textures/Talking/t_menu_paused_optionsF");
                t_heroTalking[16] = Content.Load<Texture2D>("Images/Textures/Talking/t_menu_paused_buyFullVersion");
                t_heroTalking[17] = Content.Load<Texture2D>("Images/Textures/Talking/t_menu_paused_quitF");
                t_heroTalking[18] = Content.Load<Texture2D>("Images/Textures/Talking/t_menu_paused_cancelF");

                t_heroTalking[19] = Content.Load<Texture2D>("Images/Textures/Talking/t_menu_howToPlay_controls");
                t_heroTalking[20] = Content.Load<Texture2D>("Images/Textures/Talking/t_menu_howToPlay_class");

                t_heroTalking[21] = Content.Load<Texture2D>("Images/Textures/Talking/t_menu_quit_no");
                t_heroTalking[22] = Content.Load<Texture2D>("Images/Textures/Talking/t_menu_quit_yes");

                t_heroTalking[23] = Content.Load<Texture2D>("Images/Textures/Talking/t_menu_options_volEffects");
                t_heroTalking[24] = Content.Load<Texture2D>("Images/Textures/Talking/t_menu_options_volAmbient");
                t_heroTalking[25] = Content.Load<Texture2D>("Images/Textures/Talking/t_menu_options_gore");
                t_heroTalking[26] = Content.Load<Texture2D>("Images/Textures/Talking/t_menu_options_vibration");
                t_heroTalking[27] = Content.Load<Texture2D>("Images/Textures/Talking/t_menu_options_screenFX");
            }
            #endregion

            #region talking
            // These slots are filled the same way in both modes, with indices 0 to 20, so
            // t_oldManTalking needs at least 21 slots. Slots 13 and 14 load the _trial-named rule
            // assets even when TrialMode is false.
            t_oldManTalking[0] = Content.Load<Texture2D>("Images/Textures/Talking/t_talk_title");
            t_oldManTalking[1] = Content.Load<Texture2D>("Images/Textures/Talking/t_talk_titleAgain");
            t_oldManTalking[2] = Content.Load<Texture2D>("Images/Textures/Talking/t_talk_doSomething");
            t_oldManTalking[3] = Content.Load<Texture2D>("Images/Textures/Talking/t_talk_niceForm");
            t_oldManTalking[4] = Content.Load<Texture2D>("Images/Textures/Talking/t_talk_whatShouldWeGoOver");
            t_oldManTalking[5] = Content.Load<Texture2D>("Images/Textures/Talking/t_talk_startWittyComment_0001");
            t_oldManTalking[6] = Content.Load<Texture2D>("Images/Textures/Talking/t_talk_startTheChallenge");
            t_oldManTalking[7] = Content.Load<Texture2D>("Images/Textures/Talking/t_talk_gameOver");
            t_oldManTalking[8] = Content.Load<Texture2D>("Images/Textures/Talking/t_talk_restartTheChallenge");
            t_oldManTalking[9] = Content.Load<Texture2D>("Images/Textures/Talking/t_talk_howToPlaywhich");
            t_oldManTalking[10] = Content.Load<Texture2D>("Images/Textures/Talking/t_talk_controlsView");
            t_oldManTalking[11] = Content.Load<Texture2D>("Images/Textures/Talking/t_talk_rule0001");
            t_oldManTalking[12] = Content.Load<Texture2D>("Images/Textures/Talking/t_talk_rule0002");
            t_oldManTalking[13] = Content.Load<Texture2D>("Images/Textures/Talking/t_talk_rule0003_trial");
            t_oldManTalking[14] = Content.Load<Texture2D>("Images/Textures/Talking/t_talk_rule0004_trial");
            t_oldManTalking[15] = Content.Load<Texture2D>("Images/Textures/Talking/t_talk_rule0005");
            t_oldManTalking[16] = Content.Load<Texture2D>("Images/Textures/Talking/t_talk_rule0006");
            t_oldManTalking[17] = Content.Load<Texture2D>("Images/Textures/Talking/t_talk_controllerMalfunc");
            t_oldManTalking[18] = Content.Load<Texture2D>("Images/Textures/Talking/t_talk_goingTooFar");
            t_oldManTalking[19] = Content.Load<Texture2D>("Images/Textures/Talking/t_talk_areYouSure");
            t_oldManTalking[20] = Content.Load<Texture2D>("Images/Textures/Talking/t_talk_thankYou");
            #endregion           
            
            #region numbers and information
            // Each index equals the digit in its asset name, so a digit value from 0 to 9 can be
            // used directly as the index. For example, the digit 3 selects t_numbers[3], which
            // holds t_numbersMed_3. A value outside 0 to 9 throws IndexOutOfRangeException, and
            // t_numbers needs at least 10 slots.
            t_numbers[0] = Content.Load<Texture2D>("Images/Info/t_numbersMed_0");
            t_numbers[1] = Content.Load<Texture2D>("Images/Info/t_numbersMed_1");
            t_numbers[2] = Content.Load<Texture2D>("Images/Info/t_numbersMed_2");
            t_numbers[3] = Content.Load<Texture2D>("Images/Info/t_numbersMed_3");
            t_numbers[4] = Content.Load<Texture2D>("Images/Info/t_numbersMed_4");
            t_numbers[5] = Content.Load<Texture2D>("Images/Info/t_numbersMed_5");
            t_numbers[6] = Content.Load<Texture2D>("Images/Info/t_numbersMed_6");
            t_numbers[7] = Content.Load<Texture2D>("Images/Info/t_numbersMed_7");
            t_numbers[8] = Content.Load<Texture2D>("Images/Info/t_numbersMed_8");
            t_numbers[9] = Content.Load<Texture2D>("Images/Info/t_numbersMed_9");

            // The old man texture and the two board textures are single fields loaded once; only
            // the pause version of the hero board is loaded here.
            t_oldMan = Content.Load<Texture2D>("Images/Textures/t_oldMan");
            t_infoBoard = Content.Load<Texture2D>("Images/Info/t_infoBoard");
            t_heroBoard = Content.Load<Texture2D>("Images/Info/t_heroBoard_pause");
            #endregion
            
            #region screen
            // Five full-screen flash textures, one per color name, each loaded into its own field.
            screenFlash_blue = Content.Load<Texture2D>("Images/Textures/t_screenFlash_blue");
            screenFlash_brown = Content.Load<Texture2D>("Images/Textures/t_screenFlash_brownGrey");
            screenFlash_red = Content.Load<Texture2D>("Images/Textures/t_screenFlash_red");
            screenFlash_redFaded = Content.Load<Texture2D>("Images/Textures/t_screenFlash_redFaded");
            screenFlash_yellow = Content.Load<Texture2D>("Images/Textures/t_screenFlash_yellow");
            #endregion

            #region animations
            // This runs after every field above is assigned and before the pixel colors below. If
            // it throws, the pix_ fields are left unassigned.
            load_assets_enemyAnimations();
            #endregion            

            #region pixel
            // These pixel textures come from the same folder as the image used for the ninja star,
            // but each one gets its own pix_ field.
            pix_black = Content.Load<Texture2D>("Images/PixelColors/pix_black");
            pix_white = Content.Load<Texture2D>("Images/PixelColors/pix_white");

            pix_red = Content.Load<Texture2D>("Images/PixelColors/pix_red");
            pix_green = Content.Load<Texture2D>("Images/PixelColors/pix_green");
            pix_blue = Content.Load<Texture2D>("Images/PixelColors/pix_blue");            
            #endregion
        }
        #endregion
    }
}
#endregion
