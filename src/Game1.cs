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



namespace Hypotenuse {
    public partial class Game1 : Microsoft.Xna.Framework.Game {
        GamerServicesComponent gamerServiceComponent;
        GraphicsDeviceManager graphics; // gfxGamer. 
        SpriteBatch spriteBatch;        // sbGamer.  

        Effect shader_animated,         // Shader for animated character.
          shader_object_dynamic,        // Shader, which constructs objects live.
          shader_traversable_noLoop,    // Shader, which is used to display box for hero control; currently not in use.
          shader_exactTexture;          // Shader, used AFTER shader_object-dynamic MAINTAIN the exact textures provided, without graying things out.
        DepthStencilState depthStencilState_3d; // Used in RenderModels();
        RasterizerState rasterizer_solid;       // Used in RenderModels();
        SkinningData skinningData;      // Doesn't get user, but important to use for animations nonetheless.

        // For camera and models.
        Matrix[] gRender_transforms = new Matrix[59];           // Stored transformation matices for gRender_model;
        Matrix cameraRenderMatrix;                              // What the camera sees.
        Matrix projectionMatrix;                                // Used for special model operations.
        /// <summary>
        /// Starts at the origin pointing up; its position is moved to the point being tested for
        /// map collisions.
        /// </summary>
        Ray ray_collisionChecker = new Ray(new Vector3(0, 0, 0), Vector3.Up); // Used to point and check for map collisions.
        Vector3 cameraPOS = new Vector3(-2705.064f, 321.129f, -8033.896f),
          cameraLookAtPOS = new Vector3(-2816.842f, 297.7872f, -8546.858f);
        float cameraHeight = 65.0f, cameraLookAtHeight = 75.0f, dist_heroToCamera = 245.0f;
        float cameraROT = 0.0f;                                 // The video game camera's rotation variable.
        float cameraROT_hold = 0.0f,                            // Holds the camera rotation for resetting.
          cameraROT_up = 0.7755565f;
        int itemBoxObtainableCountdown;                         // Used when level first starts to have a length of time where hero can't get item box.
        float itemBoxROT = 0.0f, distToItemBox;                 // This is used to make is spin, and to keep it near hero.

        ControlReader controller;       // Interprets the controls, and controls the game.
        World world;
        Hero hero;                      // Hero class.
        /// <summary>
        /// Shared by all enemies, so every roll made for one enemy shifts the sequence the others
        /// get.
        /// </summary>
        Random rand;                    // Random generator.

        AudioEngine audioEngine;
        WaveBank waveBank;              // Gets wavebanks from Content pipeline. Microsoft.Xna.Framework.Audio holds WaveBank, SoundBank, and AudioEngine.
        SoundBank soundBank;            // Enter the cue-names below to use.
        Cue cueFoley_gong_0001,         // Prepare cue of gong.
          cueFoley_gong_0002,           // Prepare cue of gong.
          cueFoley_gong_dead,           // Prepare cue of DEATH.
          cueFoley_ding_0001,           // Used when obtaining.
          cueFoley_ding_0002;           // Used when obtaining.
        /// <summary>
        /// Ten cues per sound. A cue can play only once, so having ten lets up to ten copies of the
        /// same kind of sound overlap.
        /// </summary>
        Cue[] cueFoley_swordClash = new Cue[10],    // For variability. When you play, you load one of 10 variables. VERY BASIC BUT WORKS wAY BETTER WAy FASTER
          cueFoley_ninjaStarClash = new Cue[10],    // Enough for two throws.
          cueFoley_ninjaStarThrow = new Cue[10],
          cueFoley_windAttack = new Cue[10],        // Wind attacks.
          cueFoley_footsteps = new Cue[10],         // Footsteps for boots.
          cueFoley_splat = new Cue[10],             // Splat, when killed.
          cueMusic_ichigenkin = new Cue[10];        // Music notes.
        AudioCategory audioCategory_foley,          // Separate sound levels here.
          audioCategory_ambient;                    // Separate sound levels here.
        int randAudioSel,                           // For reference of CUE selection, and determining RandFoleySound();
          ichigenkin_countDown,                     // This counts down from 60 every time it stops at 0.
          ichigenkin_nextNote;                      // This changes up the idx, so we're not just repeating the same ONE NOTE over and over again O.O

        bool didPlayNotesCloseTogether = false;
        /// <summary>
        /// These are plain int constants rather than an enum. GameState must hold one of these
        /// three values.
        /// </summary>
        const int GameState_loading = 0, GameState_welcome = 1, GameState_ingame = 2;
        int GameState = GameState_loading;
        bool PauseState_isPaused = false;       // This will tell us if we need to turn draw into one where we... 
                                                // just don't draw (there may need to be some type of transfer done for game processes) but stop just about everything...

        #region [Towerstuff]
        // Towerstuff
        bool gameStarted = false;   // Makes sure hero doesn't have an item box until OldMan has spoken already.
        int killsCount = 0;         // Social Gamer Scoreboard: killCount:
        int killsCount_atLevelEnd = 0;

        // Ninja - Star stuff
        Model m_ninjaStar; // Model gets turned on and off for transforms moving forward. When hero is hit, you turn off the model and render a destroyed model; don't move transforms forward.
        Texture2D t_ninjaStar; // Other games have texture on model.
        int ninjaStarsSettled = 0;
        int ninjaStarsCount = 7;
        List<NinjaStar> NinjaStars = new List<NinjaStar>();

        // Enemy-string:
        int enemySpawnCounter = 0;
        /// <summary>
        /// -1 means no enemy is locked on; any other value is an index into Enemies.
        /// </summary>
        int enemyLockedOnIdx = -1; // tho you tap at first possible enemy, if the NINJA STAR beats the enemy, like stated threw 65 yards away, you can turn that enemy into a HealthPiece !
        int enemySpawnCounterMAX = 1; // the enemies spawn as fast as the camera shows them, on the tower...

        int level = 0;              // Hypotenuse v1.2; reset killsCount to Zero and set difficultCurve to new variable; 
        int level_last = -1;        // Hypotenuse v1.2; If level is higher, do some stupid I level-up and initialize level correctly balacning Y gravity...
        int difficultAddKillsNeeded, // depending on the difficulty plan, make ya balance it so you're not too OP haha; at Level One, there should be NO heart gameobjs, to keep the day short and fast paced over the long run
          scrollsCount = 3;
        bool hasReleasedEnemies = false; // if this is true and CE.towerLevelController == 0, reset hasReleasedEnemies to false.

        /// <summary>
        /// Indexed by eIdx; the ref arguments in draw_ingame_enemies_atAction reach this list's
        /// elements directly through the indexer.
        /// </summary>
        List<Enemy> Enemies = new List<Enemy>();
        Model m_enemy; // model of enemies is important

        // ALL NEW -------
        // New death sequences -=
        Model m_death_mid_01, m_death_mid_02, m_death_mid_03,
          m_death_hypotenuse_01, m_death_hypotenuse_02, m_death_hypotenuse_03,
          m_death_head_01, m_death_head_02, m_death_head_03,
          m_death_halvedVertical_01, m_death_halvedVertical_02, m_death_halvedVertical_03,

          m_sdDeath_fallForward, m_sdDeath_quickFallForward, m_sdDeath_quickFallBackward,  // 3 css
          m_sdDeath_twirlDown, // 1 css
          m_sdDeath_delayedFallFaceFlat, m_sdDeath_delayedMidSlice, m_sdDeath_splitPushMid, // 3 css
          m_sdDeath_decapForward, m_sdDeath_cheeseSlice, m_sdDeath_cheeseSlice_a2, m_sdDeath_deliHalved
          ; // f.a. 11 css
        Texture2D t_enemy, t_enemy_lockedOnto,
          t_enemyDark, t_enemyDark_lockedOnto,
          t_enemyLight, t_enemyLight_lockedOnto,
          t_enemyDeath_midAngled, t_enemyDarkDeath_midAngled, t_enemyLightDeath_midAngled, t_heroDeath_midAngled,
          t_enemyDeath_hypotenuse, t_enemyDarkDeath_hypotenuse, t_enemyLightDeath_hypotenuse, t_heroDeath_hypotenuse,
          t_enemyDeath_head, t_enemyDarkDeath_head, t_enemyLightDeath_head, t_heroDeath_head,
          t_enemyDeath_halvedVertical, t_enemyDarkDeath_halvedVertical, t_enemyLightDeath_halvedVertical, t_heroDeath_halvedVertical;
        List<DeathModel> DeathModels = new List<DeathModel>();
        List<DeathAni> DeathAnis = new List<DeathAni>(); // deathing enemies added to this post-Update ({graphicsUpdate)
        AnimationPlayer thisDeathAP, thisDeathAP2, thisDeathAP3, // These are for watching animation progress
          thisNewAP;

        // end of death sequence ---

        Model m_itemBox_ninjaStars, m_itemBox_scroll; // items only fall in DS.
        Texture2D t_itemBox; // spin mechanism, visual apply...
        /// <summary>
        /// Values like 9.69509e-06 are near zero and only matter as tiny offsets.
        /// </summary>
        Vector3 itemBoxPOS = new Vector3(0, 168.314f, 9.69509e-06f),
          toriiPostLPOS = new Vector3(257.354f, 0, 3.21937e-05f),
          toriiPostRPOS = new Vector3(-257.354f, 0, 3.21937e-05f);
        bool itemBoxIsNinjaStars = true;
        int itemBox_lastKillCount;
        bool didUseScrollLastSegment;

        // To render the OLD MAN...
        AnimationPlayer ap_oldMan; // Goes through play and stop animations using SkinningData
        // Texture animations are voice-over augmentations, which ALSO DISABLE voice-box strokes.
        Vector3 infoManPOS = new Vector3(0, 974.519f, 0);
        Texture2D t_oldMan, t_infoBoard, t_heroBoard;
        /// <summary>
        /// Fifty frames each for the talking textures; talkingIdx values must stay below 50.
        /// </summary>
        Texture2D[] t_oldManTalking = new Texture2D[50], t_heroTalking = new Texture2D[50],
          t_numbers = new Texture2D[10];
        int talkingIdx_oldMan,
          talkingCounter,
          talkingIdx_hero = -1,
          talkingSelectionIdx, filmCameraIdx,
          talkingIdx_oldMan_hold, // for the end of a idx; [1] lets an idx + 1 for a talking texture with TALKING_IDX_RESPONSE
          talkingIdx_hero_hold; // for the end of a idx; [0] doesn't do much, but lets idx == -1 when its done
                                //character_talkingAnimations are +1 from their enums.

        Vector3 reusingV3 = new Vector3(0, 0, 0),
          cameraPOS_forRendering = new Vector3(0, 0, 0), // Just CameraPOS, but it can be moved on the Y so that the tooltips will fit without overhanging.
          screenPOS = new Vector3(0, 0, 0); // Screen position stored here after projecting a world position.
        Vector2 dataNumbersOffset = new Vector2(0, 0);
        /// <summary>
        /// Fifty positions in all; anything that indexes into this array must stay below 50.
        /// </summary>
        Vector3[] basePOSs = new Vector3[50];

        #endregion

        #region Lighting Effects
        //Lighting Effects
        Vector3 LightDir_blue = new Vector3(25000.0f, -50000.0f, 25000.0f),
          LightDir_peach = new Vector3(-25000.0f, 50000.0f, -25000.0f);
        Texture2D t_overlayTexture;
        Texture2D t_white, t_red;
        // Always lighter on top, and if facing south or east, dark on the right pixel. Bottom is always base.

        Texture2D pix_black, pix_white, pix_red, pix_green, pix_blue;

        int generalCounter = 0;
        bool hasBeenBoundaryWarned = false;

        Vector2 windowOffset;                                                   // Taken off graphics Viewport boundaries
        Rectangle screenRect;
        Texture2D screenFlash_blue,                                                 // Every time, when used as scope or what not
          screenFlash_brown,                                                    // Every time touch up at all
          screenFlash_red,                                                      // Every time remove dice 
          screenFlash_redFaded,                                                 // Every time DS starts
          screenFlash_yellow;                                                   // Every time blocked
        bool screenFlash_blocked = false, screenFlash_swordsClashed = false, screenFlash_died = false,
          screenFlash_scrollUsed = false, screenFlash_disqualified = false;
        int screenFlashCounter = 0;
        float fadeIn = 0;
        int cameraShake = 0;

        bool optionBool_gore = true, optionBool_vibration = true, optionBool_screenFX = true;
        /// <summary>
        /// The two categories have separate volumes, 0 to 1, so sound effects and ambience can be
        /// set apart; ambience starts lower, at 0.4.
        /// </summary>
        float optionVolumeEffects = 1.0f, optionVolumeAmbient = 0.4f; // Keep Ambient at a low level o.O on default
        #endregion

        Texture2D t_fullVersionBanner, t_fullVersionBanner_thankYou,
          t_menu_on, t_menu_off, t_menu_volBG, t_menu_volTick;
        bool isShowingFullVersionBanner;
        int variationInt;

        bool TrialMode = true;
        /// <summary>
        /// Changes to the trial state are ignored until the player has pressed Zoom In once.
        /// </summary>
        bool trialCheckTooEarly = true; // Don't process any changes UNLESS player presses Zoom IN once.

        public Game1() {
            graphics = new GraphicsDeviceManager(this);
            graphics.PreparingDeviceSettings += new EventHandler<PreparingDeviceSettingsEventArgs>(graphics_PreparingDeviceSettings);
            // Set before ApplyChanges so the back buffer is created at 1280x720 with multisampling
            // asked for.
            graphics.PreferMultiSampling = true;
            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;
            graphics.ApplyChanges();

            gamerServiceComponent = new GamerServicesComponent(this);
            Components.Add(gamerServiceComponent);
            // Read after GamerServicesComponent has been added; Guide requires gamer services to
            // be set up first.
            TrialMode = Guide.IsTrialMode;

            Content.RootDirectory = "Content";
        }

        /// <summary>
        /// Runs while the device is being created and forces 4x multisampling; PreferMultiSampling
        /// alone leaves the sample count up to the device.
        /// </summary>
        void graphics_PreparingDeviceSettings(object sender, PreparingDeviceSettingsEventArgs e) {
            PresentationParameters pp = e.GraphicsDeviceInformation.PresentationParameters;
            pp.MultiSampleCount = 4;
        }

        protected override void Initialize() {
            controller = new ControlReader();
            rand = new Random();

            // The effects load first because they use projectionMatrix and cameraRenderMatrix,
            // which are built inside this call.
            Initialize_effectParams();
            Initialize_rasterStencils();
            Initialize_audio();

            // Taken from the viewport after the device exists; screenRect covers the whole
            // viewport and is used for full-screen overlays.
            screenRect = new Rectangle(0, 0, GraphicsDevice.Viewport.Width, GraphicsDevice.Viewport.Height);
            windowOffset = new Vector2(graphics.GraphicsDevice.Viewport.X, graphics.GraphicsDevice.Viewport.Y);

            // Hero takes the controller and random generator by ref, so it shares the same
            // instances Game1 holds.
            hero = new Hero(Content, ref controller, ref rand);
            world = new World(Content, GraphicsDevice);
            // Prepare the StartUp, also the TutAttack...
            hero.Start();

            // First, try using 10000 - 10000 as the matrix POS -- just to throw far away and give itself time to get properly loaded.
            for (int i = 0; i < 50; i++) basePOSs[i] = new Vector3(10000, 10000, 10000);

            // base.Initialize runs last; in XNA it calls LoadContent, which can then rely on
            // everything set up above.
            base.Initialize();
        }

        void Initialize_audio() {
            // The engine must exist before the sound bank and wave bank, because both take it in
            // their constructors; the order of these three lines matters.
            audioEngine = new AudioEngine("Content\\Audio\\HypotenuseAudio.xgs");
            soundBank = new SoundBank(audioEngine, "Content\\Audio\\soundBank.xsb");
            // The wave bank is loaded in memory rather than streamed, because streaming plays the
            // sounds late.
            waveBank = new WaveBank(audioEngine, "Content\\Audio\\waveBank.xwb"); // The stream mode ends up playing sounds late.

            // Category names must match the names set in the XACT project. Volumes are applied
            // here so the default option values take effect before any cue plays.
            audioCategory_foley = audioEngine.GetCategory("Foley");
            audioCategory_foley.SetVolume(optionVolumeEffects);
            audioCategory_ambient = audioEngine.GetCategory("Ambient");
            audioCategory_ambient.SetVolume(optionVolumeAmbient);

            cueFoley_gong_0001 = soundBank.GetCue("Gong_0001");
            // Both gong cues come from the same "Gong_0001" entry. Keeping two separate Cue
            // instances lets the same gong start again while the first is still sounding, since
            // one Cue object plays only once.
            cueFoley_gong_0002 = soundBank.GetCue("Gong_0001");
            cueFoley_gong_dead = soundBank.GetCue("Gong_0002");
            cueFoley_ding_0001 = soundBank.GetCue("Ding_0001");
            cueFoley_ding_0002 = soundBank.GetCue("Ding_0002");

            // Load foley 1000 and rand them based on idx. FOR LOOP
            for (int i = 0; i < 10; i++) {
                // Each of the 10 slots gets one of six clash sounds at random, picked once at
                // startup. The pool is fixed for the session, so the same variant may fill several
                // slots or none.
                randAudioSel = rand.Next(6);
                if (randAudioSel == 0) {
                    cueFoley_swordClash[i] = soundBank.GetCue("SwordClash_0001");
                } else if (randAudioSel == 1) {
                    cueFoley_swordClash[i] = soundBank.GetCue("SwordClash_0002");
                } else if (randAudioSel == 2) {
                    cueFoley_swordClash[i] = soundBank.GetCue("SwordClash_0003");
                } else if (randAudioSel == 3) {
                    cueFoley_swordClash[i] = soundBank.GetCue("SwordClash_0004");
                } else if (randAudioSel == 4) {
                    cueFoley_swordClash[i] = soundBank.GetCue("SwordClash_0005");
                } else {
                    cueFoley_swordClash[i] = soundBank.GetCue("SwordClash_0006");
                }
            }
            // Same pooling as the sword clashes, but with five wind variants; rand.Next(5) gives 0
            // to 4 and the else branch takes 4.
            for (int i = 0; i < 10; i++) {
                randAudioSel = rand.Next(5);
                if (randAudioSel == 0) {
                    cueFoley_windAttack[i] = soundBank.GetCue("WindAttack_0001");
                } else if (randAudioSel == 1) {
                    cueFoley_windAttack[i] = soundBank.GetCue("WindAttack_0002");
                } else if (randAudioSel == 2) {
                    cueFoley_windAttack[i] = soundBank.GetCue("WindAttack_0003");
                } else if (randAudioSel == 3) {
                    cueFoley_windAttack[i] = soundBank.GetCue("WindAttack_0004");
                } else {
                    cueFoley_windAttack[i] = soundBank.GetCue("WindAttack_0005");
                }
            }
            for (int i = 0; i < 10; i++) {
                // All ten footstep slots hold the same sound. They are still separate Cue objects
                // so steps can overlap without waiting on one another.
                cueFoley_footsteps[i] = soundBank.GetCue("Footstep_0001"); // Load the Cue here, but execute its reference time later...
            }
            for (int i = 0; i < 10; i++) {
                // Builds names with four-digit padding, e.g. i = 0 gives "Splat_0001" and i = 9
                // gives "Splat_0010".
                cueFoley_splat[i] = soundBank.GetCue("Splat_" + (i + 1).ToString("0000")); // Load the Cue here, but execute its reference time later...
            }
            // Overrides slot 0 after the loop, so the array holds Splat_0011 and Splat_0002
            // through Splat_0010; Splat_0001 is fetched and then dropped from the array.
            cueFoley_splat[0] = soundBank.GetCue("Splat_0011");
            for (int i = 0; i < 10; i++) {
                // rand.Next(4) yields 0 to 3, so the else branch stands for 3; adding a fifth
                // clash sound means raising this bound as well as adding a branch.
                randAudioSel = rand.Next(4);
                if (randAudioSel == 0) {
                    cueFoley_ninjaStarClash[i] = soundBank.GetCue("NinjaStarClash_0001");
                } else if (randAudioSel == 1) {
                    cueFoley_ninjaStarClash[i] = soundBank.GetCue("NinjaStarClash_0002");
                } else if (randAudioSel == 2) {
                    cueFoley_ninjaStarClash[i] = soundBank.GetCue("NinjaStarClash_0003");
                } else { // 3
                    cueFoley_ninjaStarClash[i] = soundBank.GetCue("NinjaStarClash_0004");
                }
            }
            for (int i = 0; i < 10; i++) {
                randAudioSel = rand.Next(6);
                if (randAudioSel == 0) {
                    cueFoley_ninjaStarThrow[i] = soundBank.GetCue("NinjaStarThrow_0001");
                } else if (randAudioSel == 1) {
                    cueFoley_ninjaStarThrow[i] = soundBank.GetCue("NinjaStarThrow_0002");
                } else if (randAudioSel == 2) {
                    cueFoley_ninjaStarThrow[i] = soundBank.GetCue("NinjaStarThrow_0003");
                } else if (randAudioSel == 3) {
                    cueFoley_ninjaStarThrow[i] = soundBank.GetCue("NinjaStarThrow_0004");
                } else if (randAudioSel == 4) {
                    cueFoley_ninjaStarThrow[i] = soundBank.GetCue("NinjaStarThrow_0005");
                } else {
                    cueFoley_ninjaStarThrow[i] = soundBank.GetCue("NinjaStarThrow_0006");
                }
            }

            // Music
            for (int i = 0; i < 10; i++) {
                // Nine note variants, 0 to 8, spread across 10 slots. ichigenkin_nextNote walks
                // these slots so the same note isn't repeated every time.
                randAudioSel = rand.Next(9);
                if (randAudioSel == 0) {
                    cueMusic_ichigenkin[i] = soundBank.GetCue("ichigenkin_0001");
                } else if (randAudioSel == 1) {
                    cueMusic_ichigenkin[i] = soundBank.GetCue("ichigenkin_0002");
                } else if (randAudioSel == 2) {
                    cueMusic_ichigenkin[i] = soundBank.GetCue("ichigenkin_0003");
                } else if (randAudioSel == 3) {
                    cueMusic_ichigenkin[i] = soundBank.GetCue("ichigenkin_0004");
                } else if (randAudioSel == 4) {
                    cueMusic_ichigenkin[i] = soundBank.GetCue("ichigenkin_0005");
                } else if (randAudioSel == 5) {
                    cueMusic_ichigenkin[i] = soundBank.GetCue("ichigenkin_0006");
                } else if (randAudioSel == 6) {
                    cueMusic_ichigenkin[i] = soundBank.GetCue("ichigenkin_0007");
                } else if (randAudioSel == 7) {
                    cueMusic_ichigenkin[i] = soundBank.GetCue("ichigenkin_0008");
                } else {
                    cueMusic_ichigenkin[i] = soundBank.GetCue("ichigenkin_0009");
                }
            }
        }
        void Initialize_effectParams() {
            cameraRenderMatrix = new Matrix();
            cameraRenderMatrix = Matrix.CreateLookAt(cameraPOS, cameraLookAtPOS, Vector3.Up);

            // Uses the display mode's aspect ratio, not the back buffer's, so the projection
            // follows the screen shape rather than 1280x720.
            float aspectRatio = graphics.GraphicsDevice.DisplayMode.AspectRatio;
            // Near 20 and far 20000 give a depth range of 1000:1. Lowering the near plane greatly
            // reduces depth precision at a distance.
            float nearCLip = 20.0f;
            float farClip = 20000.0f;
            // A 45 degree vertical field of view. Every shader below gets this same projection, so
            // changing it here changes all of them.
            projectionMatrix = Matrix.CreatePerspectiveFieldOfView(
                MathHelper.ToRadians(45.0f), aspectRatio, nearCLip, farClip);

            shader_animated = Content.Load<Effect>("Shaders/SkinnedModel");
            shader_animated.CurrentTechnique = shader_animated.Techniques[0];
            // All four shaders start with identity World and the same View and Projection; the
            // per-model values are set when rendering.
            shader_animated.Parameters["World"].SetValue(Matrix.Identity);
            shader_animated.Parameters["Projection"].SetValue(projectionMatrix);
            shader_animated.Parameters["View"].SetValue(cameraRenderMatrix);
            // Starts at the origin until the camera sets it while rendering.
            shader_animated.Parameters["cameraPosition"].SetValue(Vector3.Zero);

            shader_object_dynamic = Content.Load<Effect>("Shaders/Shader_Object_Dynamic");
            shader_object_dynamic.CurrentTechnique = shader_object_dynamic.Techniques[0];
            shader_object_dynamic.Parameters["World"].SetValue(Matrix.Identity);
            shader_object_dynamic.Parameters["View"].SetValue(cameraRenderMatrix);
            shader_object_dynamic.Parameters["Projection"].SetValue(projectionMatrix);

            // For traversable floor need world view projection, since we're overriding IdentityMatrix.
            shader_traversable_noLoop = Content.Load<Effect>("Shaders/Shader_Traversable_NoLoop");
            shader_traversable_noLoop.CurrentTechnique = shader_traversable_noLoop.Techniques[0];
            shader_traversable_noLoop.Parameters["World"].SetValue(Matrix.Identity);
            shader_traversable_noLoop.Parameters["View"].SetValue(cameraRenderMatrix);
            shader_traversable_noLoop.Parameters["Projection"].SetValue(projectionMatrix);
            // The hero base is parked 100000 units up so the traversable-box highlight shows
            // nowhere until a real position is set.
            shader_traversable_noLoop.Parameters["heroBasePOS"].SetValue(new Vector3(0, 100000f, 0));

            // Exact_Texture is EXACTLY that, exact, so that textures will not be altered via shaders
            shader_exactTexture = Content.Load<Effect>("Shaders/Shader_Exact");
            shader_exactTexture.CurrentTechnique = shader_exactTexture.Techniques[0];
            shader_exactTexture.Parameters["World"].SetValue(Matrix.Identity);
            shader_exactTexture.Parameters["Projection"].SetValue(projectionMatrix);
            shader_exactTexture.Parameters["View"].SetValue(cameraRenderMatrix);
        }
        void Initialize_rasterStencils() {
            // Built once and reused, so rendering doesn't allocate a new state object every frame.
            depthStencilState_3d = new DepthStencilState();
            depthStencilState_3d.DepthBufferEnable = true;
            depthStencilState_3d.DepthBufferWriteEnable = true;
            // Less means a pixel is drawn only when it is strictly nearer than what is already in
            // the depth buffer, so surfaces at equal depth keep the first one drawn.
            depthStencilState_3d.DepthBufferFunction = CompareFunction.Less;
            rasterizer_solid = new RasterizerState();
            rasterizer_solid.FillMode = FillMode.Solid;
        }
    }
}
