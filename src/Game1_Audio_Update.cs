/*
 * Loads the skinned death models and animation clips, plays pooled sound cues, and drives the
 * per-frame update. Each animation load overwrites the shared skinningData field, and
 * load_setupAnimationPlayer consumes and then clears it, so a clip must be loaded right before the
 * player built from it. Each pooled audio_play_* method scans a ten-slot cue array for a slot that
 * is prepared or stopped, puts a cue from the sound bank in it, plays it and returns; if all ten
 * slots are busy, no sound plays. Update runs gamer services, the trial check and audio on every
 * frame, then branches on GameState. In-game frames handle the purchase banner, pause, camera and
 * dialogue before the hero, world and enemy steps.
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
        /// Loads every death model and skinned clip through the ContentManager. The manager caches
        /// each asset by name, so loading the same name again returns the cached Model. Casting Tag
        /// to SkinningData yields null for a null Tag and throws for a Tag of another type. Every
        /// cast overwrites skinningData, so only the last one, the old man idle clip, is still
        /// there when load_setupAnimationPlayer runs at the end.
        /// </summary>
        public void load_assets_enemyAnimations()
        {
            m_sdDeath_fallForward = Content.Load<Model>("Models/Characters/DeathModels/m_sdDeath_fallForward");
            m_sdDeath_quickFallForward = Content.Load<Model>("Models/Characters/DeathModels/m_sdDeath_quickFallForward");
            m_sdDeath_quickFallBackward = Content.Load<Model>("Models/Characters/DeathModels/m_sdDeath_quickFallBackward");
            m_sdDeath_twirlDown = Content.Load<Model>("Models/Characters/DeathModels/m_sdDeath_twirlDown");
            m_sdDeath_delayedFallFaceFlat = Content.Load<Model>("Models/Characters/DeathModels/m_sdDeath_delayedFallFaceFlat");
            m_sdDeath_delayedMidSlice = Content.Load<Model>("Models/Characters/DeathModels/m_sdDeath_delayedMidSlice");
            m_sdDeath_splitPushMid = Content.Load<Model>("Models/Characters/DeathModels/m_sdDeath_splitPushMid");
            m_sdDeath_decapForward = Content.Load<Model>("Models/Characters/DeathModels/m_sdDeath_decapForward");
            m_sdDeath_cheeseSlice = Content.Load<Model>("Models/Characters/DeathModels/m_sdDeath_cheeseSlice");
            m_sdDeath_cheeseSlice_a2 = Content.Load<Model>("Models/Characters/DeathModels/m_sdDeath_cheeseSlice_a2");
            m_sdDeath_deliHalved = Content.Load<Model>("Models/Characters/DeathModels/m_sdDeath_deliHalved");
            // These loads keep nothing but the skinning data, which the next line overwrites.
            // Their value is that the Model now sits in the content cache, so later loads of the
            // same name skip the disk.
            skinningData = (SkinningData)Content.Load<Model>("Models/Characters/Animations/ap_char_idle").Tag;
            skinningData = (SkinningData)Content.Load<Model>("Models/Characters/Animations/ap_char_run").Tag;
            skinningData = (SkinningData)Content.Load<Model>("Models/Characters/Animations/ap_char_jumpTakeOff").Tag;
            skinningData = (SkinningData)Content.Load<Model>("Models/Characters/Animations/ap_char_jumpInAir").Tag;
            skinningData = (SkinningData)Content.Load<Model>("Models/Characters/Animations/ap_char_jumpLanded").Tag;
            skinningData = (SkinningData)Content.Load<Model>("Models/Characters/Animations/ap_char_idle").Tag;
            skinningData = (SkinningData)Content.Load<Model>("Models/Characters/Animations/ap_char_idle").Tag;
            skinningData = (SkinningData)Content.Load<Model>("Models/Characters/Animations/ap_char_recoil").Tag;
            skinningData = (SkinningData)Content.Load<Model>("Models/Characters/Animations/ap_char_blockFromIdle").Tag;
            skinningData = (SkinningData)Content.Load<Model>("Models/Characters/Animations/ap_char_blockToIdle").Tag;
            skinningData = (SkinningData)Content.Load<Model>("Models/Characters/Animations/ap_char_attack01").Tag;
            skinningData = (SkinningData)Content.Load<Model>("Models/Characters/Animations/ap_char_attack01").Tag;
            skinningData = (SkinningData)Content.Load<Model>("Models/Characters/Animations/ap_char_attack01").Tag;
            skinningData = (SkinningData)Content.Load<Model>("Models/Characters/DeathAnis/ap_char_death_delayedFallFaceFlat").Tag;
            skinningData = (SkinningData)Content.Load<Model>("Models/Characters/DeathAnis/apD_fallForward").Tag;
            skinningData = (SkinningData)Content.Load<Model>("Models/Characters/DeathAnis/apD_twirlDown").Tag;
            skinningData = (SkinningData)Content.Load<Model>("Models/Characters/DeathAnis/apD_quickFallForward").Tag;
            skinningData = (SkinningData)Content.Load<Model>("Models/Characters/DeathAnis/apD_quickFallBackward").Tag;
            skinningData = (SkinningData)Content.Load<Model>("Models/Characters/DeathAnis/apD_splitPush_mid_01").Tag;
            skinningData = (SkinningData)Content.Load<Model>("Models/Characters/DeathAnis/apD_splitPush_mid_02").Tag;
            skinningData = (SkinningData)Content.Load<Model>("Models/Characters/DeathAnis/apD_splitPush_mid_03").Tag;
            // From here on, the delayed-slice, cheese, decap and deli models are also stored in
            // fields, and their skinning data is read from the stored Model.
            m_death_mid_01 = Content.Load<Model>("Models/Characters/DeathAnis/apD_delayedSlice_mid_01");
            skinningData = (SkinningData)m_death_mid_01.Tag;
            m_death_mid_02 = Content.Load<Model>("Models/Characters/DeathAnis/apD_delayedSlice_mid_02");
            skinningData = (SkinningData)m_death_mid_02.Tag;
            m_death_mid_03 = Content.Load<Model>("Models/Characters/DeathAnis/apD_delayedSlice_mid_03");
            skinningData = (SkinningData)m_death_mid_03.Tag;
            m_death_hypotenuse_01 = Content.Load<Model>("Models/Characters/DeathAnis/apD_cheese_hypotenuse_01");
            m_death_hypotenuse_01 = Content.Load<Model>("Models/Characters/DeathAnis/apD_cheese_hypotenuse_01_a2");
            skinningData = (SkinningData)m_death_hypotenuse_01.Tag;
            m_death_hypotenuse_02 = Content.Load<Model>("Models/Characters/DeathAnis/apD_cheese_hypotenuse_02");
            skinningData = (SkinningData)m_death_hypotenuse_02.Tag;
            m_death_hypotenuse_03 = Content.Load<Model>("Models/Characters/DeathAnis/apD_cheese_hypotenuse_03");
            skinningData = (SkinningData)m_death_hypotenuse_03.Tag;
            m_death_head_01 = Content.Load<Model>("Models/Characters/DeathAnis/apD_decapForward_head_01");
            skinningData = (SkinningData)m_death_head_01.Tag;
            m_death_head_02 = Content.Load<Model>("Models/Characters/DeathAnis/apD_decapForward_head_02");
            skinningData = (SkinningData)m_death_head_02.Tag;
            m_death_head_03 = Content.Load<Model>("Models/Characters/DeathAnis/apD_decapForward_head_03");
            skinningData = (SkinningData)m_death_head_03.Tag;
            m_death_halvedVertical_01 = Content.Load<Model>("Models/Characters/DeathAnis/apD_deli_halved_01");
            skinningData = (SkinningData)m_death_halvedVertical_01.Tag;
            m_death_halvedVertical_02 = Content.Load<Model>("Models/Characters/DeathAnis/apD_deli_halved_02");
            skinningData = (SkinningData)m_death_halvedVertical_02.Tag;
            m_death_halvedVertical_03 = Content.Load<Model>("Models/Characters/DeathAnis/apD_deli_halved_03");
            skinningData = (SkinningData)m_death_halvedVertical_03.Tag;
            // This clip is loaded last, so its skinning data is the input for the ap_oldMan setup
            // call that follows.
            skinningData = (SkinningData)Content.Load<Model>("Models/Characters/Animations/ap_oldMan_idle").Tag;
            load_setupAnimationPlayer(ref ap_oldMan, true);
        }
        /// <summary>
        /// Replaces the caller's field, which is passed by ref, with a new player built from
        /// skinningData. It sets looping and starts the clip named "Take 001". The field must hold
        /// data loaded just before the call, and its clip dictionary must contain that name.
        /// </summary>
        void load_setupAnimationPlayer(ref AnimationPlayer this_ap, bool loopable)
        {
            this_ap = new AnimationPlayer(skinningData);
            this_ap.shouldLoopAnimation = loopable;
            this_ap.StartClip(skinningData.AnimationClips["Take 001"]);
            // Clearing the field means each player needs its own fresh load. A second setup call
            // without a new load gets null rather than stale data from the previous clip.
            skinningData = null;
        }
        /// <summary>
        /// Finds the first of the ten slots that is prepared or stopped and gives it a new cue
        /// chosen at random from six clash variants. rand.Next(6) yields 0 to 5, and 5 falls to the
        /// final else. Every slot must already hold a Cue, because both checks dereference it. A
        /// slot that is still playing is skipped, so up to ten clashes can overlap.
        /// </summary>
        void audio_play_swordClash()
        {
            for (int i = 0; i < 10; i++)
            {
                if (cueFoley_swordClash[i].IsPrepared || cueFoley_swordClash[i].IsStopped)
                {
                    randAudioSel = rand.Next(6);
                    if (randAudioSel == 0)
                        cueFoley_swordClash[i] = soundBank.GetCue("SwordClash_0001");
                    else if (randAudioSel == 1)
                        cueFoley_swordClash[i] = soundBank.GetCue("SwordClash_0002");
                    else if (randAudioSel == 2)
                        cueFoley_swordClash[i] = soundBank.GetCue("SwordClash_0003");
                    else if (randAudioSel == 3)
                        cueFoley_swordClash[i] = soundBank.GetCue("SwordClash_0004");
                    else if (randAudioSel == 4)
                        cueFoley_swordClash[i] = soundBank.GetCue("SwordClash_0005");
                    else
                        cueFoley_swordClash[i] = soundBank.GetCue("SwordClash_0006");
                    // Playing the first free slot and returning right away means each call starts
                    // one sound at most.
                    cueFoley_swordClash[i].Play();
                    return;
                }
            }
        }
        /// <summary>
        /// Unlike the other pools, a prepared slot is played as it is, with no new cue fetched.
        /// Only a stopped slot, whose Cue cannot be played again, gets a fresh cue chosen from four
        /// variants.
        /// </summary>
        void audio_play_ninjaStarBlock()
        {
            for (int i = 0; i < 10; i++)
            {
                if (cueFoley_ninjaStarClash[i].IsPrepared)
                {
                    cueFoley_ninjaStarClash[i].Play();
                    return;
                }
                else if (cueFoley_ninjaStarClash[i].IsStopped)
                {
                    // rand.Next(4) gives 0 to 3. The value 3 falls to the final else and picks the
                    // fourth variant.
                    randAudioSel = rand.Next(4);
                    if (randAudioSel == 0)
                        cueFoley_ninjaStarClash[i] = soundBank.GetCue("NinjaStarClash_0001");
                    else if (randAudioSel == 1)
                        cueFoley_ninjaStarClash[i] = soundBank.GetCue("NinjaStarClash_0002");
                    else if (randAudioSel == 2)
                        cueFoley_ninjaStarClash[i] = soundBank.GetCue("NinjaStarClash_0003");
                    else
                        cueFoley_ninjaStarClash[i] = soundBank.GetCue("NinjaStarClash_0004");
                    cueFoley_ninjaStarClash[i].Play();
                    return;
                }
            }
        }
        /// <summary>
        /// Same pooling as the sword clash. It picks one of six throw variants for the first
        /// prepared or stopped slot, and skips busy slots.
        /// </summary>
        void audio_play_ninjaStarThrow()
        {
            for (int i = 0; i < 10; i++)
            {
                if (cueFoley_ninjaStarThrow[i].IsPrepared || cueFoley_ninjaStarThrow[i].IsStopped)
                {
                    randAudioSel = rand.Next(6);
                    if (randAudioSel == 0)
                        cueFoley_ninjaStarThrow[i] = soundBank.GetCue("NinjaStarThrow_0001");
                    else if (randAudioSel == 1)
                        cueFoley_ninjaStarThrow[i] = soundBank.GetCue("NinjaStarThrow_0002");
                    else if (randAudioSel == 2)
                        cueFoley_ninjaStarThrow[i] = soundBank.GetCue("NinjaStarThrow_0003");
                    else if (randAudioSel == 3)
                        cueFoley_ninjaStarThrow[i] = soundBank.GetCue("NinjaStarThrow_0004");
                    else if (randAudioSel == 4)
                        cueFoley_ninjaStarThrow[i] = soundBank.GetCue("NinjaStarThrow_0005");
                    else
                        cueFoley_ninjaStarThrow[i] = soundBank.GetCue("NinjaStarThrow_0006");
                    cueFoley_ninjaStarThrow[i].Play();
                    return;
                }
            }
        }
        /// <summary>
        /// Picks one of five wind variants. rand.Next(5) gives 0 to 4, and 4 falls to the else
        /// branch.
        /// </summary>
        void audio_play_windAttack()
        {
            for (int i = 0; i < 10; i++)
            {
                if (cueFoley_windAttack[i].IsPrepared || cueFoley_windAttack[i].IsStopped)
                {
                    randAudioSel = rand.Next(5);
                    if (randAudioSel == 0)
                        cueFoley_windAttack[i] = soundBank.GetCue("WindAttack_0001");
                    else if (randAudioSel == 1)
                        cueFoley_windAttack[i] = soundBank.GetCue("WindAttack_0002");
                    else if (randAudioSel == 2)
                        cueFoley_windAttack[i] = soundBank.GetCue("WindAttack_0003");
                    else if (randAudioSel == 3)
                        cueFoley_windAttack[i] = soundBank.GetCue("WindAttack_0004");
                    else
                    {
                        cueFoley_windAttack[i] = soundBank.GetCue("WindAttack_0005");
                    }
                    cueFoley_windAttack[i].Play();
                    return;
                }
            }
        }
        /// <summary>
        /// Picks one of three footsteps for the first free slot. update_audio calls this once for
        /// each time the hero raises its footstep flag.
        /// </summary>
        void audio_play_footstep()
        {
            for (int i = 0; i < 10; i++)
            {
                if (cueFoley_footsteps[i].IsPrepared || cueFoley_footsteps[i].IsStopped)
                {
                    randAudioSel = rand.Next(3);
                    if (randAudioSel == 0)
                        cueFoley_footsteps[i] = soundBank.GetCue("Footstep_0001");
                    else if (randAudioSel == 1)
                        cueFoley_footsteps[i] = soundBank.GetCue("Footstep_0002");
                    else
                        cueFoley_footsteps[i] = soundBank.GetCue("Footstep_0003");
                    cueFoley_footsteps[i].Play();
                    return;
                }
            }
        }
        /// <summary>
        /// Chooses the splat cue from deathType instead of at random. For example, 4 gives
        /// Splat_0006, and both 9 and 11 give Splat_0003. Both -1 (used by audio_select_back) and
        /// any value not listed give Splat_0001.
        /// </summary>
        void audio_play_splat(int deathType)
        {
            for (int i = 0; i < 10; i++)
            {
                if (cueFoley_splat[i].IsPrepared || cueFoley_splat[i].IsStopped)
                {
                    if (deathType == 1)
                        cueFoley_splat[i] = soundBank.GetCue("Splat_0002");
                    else if (deathType == 9)
                        cueFoley_splat[i] = soundBank.GetCue("Splat_0003");
                    else if (deathType == 11)
                        cueFoley_splat[i] = soundBank.GetCue("Splat_0003");
                    else if (deathType == 3)
                        cueFoley_splat[i] = soundBank.GetCue("Splat_0004");
                    else if (deathType == 2)
                        cueFoley_splat[i] = soundBank.GetCue("Splat_0005");
                    else if (deathType == 4)
                        cueFoley_splat[i] = soundBank.GetCue("Splat_0006");
                    else if (deathType == 5)
                        cueFoley_splat[i] = soundBank.GetCue("Splat_0007");
                    else if (deathType == 6)
                        cueFoley_splat[i] = soundBank.GetCue("Splat_0008");
                    else if (deathType == 7)
                        cueFoley_splat[i] = soundBank.GetCue("Splat_0009");
                    else if (deathType == 8)
                        cueFoley_splat[i] = soundBank.GetCue("Splat_0010");
                    else if (deathType == 10)
                        cueFoley_splat[i] = soundBank.GetCue("Splat_0011");
                    else if (deathType == -1)
                    {
                        cueFoley_splat[i] = soundBank.GetCue("Splat_0001");
                    }
                    else
                    {
                        cueFoley_splat[i] = soundBank.GetCue("Splat_0001");
                    }
                    cueFoley_splat[i].Play();
                    return;
                }
            }
        }
        /// <summary>
        /// Uses two gong cue fields in turn, both filled from "Gong_0001". The first field is used
        /// if it is prepared or stopped. Otherwise, while it is still playing, the second field is
        /// tried the same way. If both are playing, the call does nothing.
        /// </summary>
        void audio_play_gong()
        {
            if (cueFoley_gong_0001.IsPrepared)
            {
                // A prepared cue has not been played yet, so it is played as it is. Only a stopped
                // cue is replaced with a new one from the sound bank.
                cueFoley_gong_0001.Play();
                return;
            }
            else if (cueFoley_gong_0001.IsStopped)
            {
                cueFoley_gong_0001 = soundBank.GetCue("Gong_0001");
                cueFoley_gong_0001.Play();
                return;
            }
            else if (cueFoley_gong_0002.IsPrepared)
                cueFoley_gong_0002.Play();
            else if (cueFoley_gong_0002.IsStopped)
            {
                cueFoley_gong_0002 = soundBank.GetCue("Gong_0001");
                cueFoley_gong_0002.Play();
            }
        }
        /// <summary>
        /// Uses a single cue, so a call made while the previous dead gong is still playing is
        /// dropped.
        /// </summary>
        void audio_play_gongDead()
        {
            if (cueFoley_gong_dead.IsPrepared)
                cueFoley_gong_dead.Play();
            else if (cueFoley_gong_dead.IsStopped)
            {
                cueFoley_gong_dead = soundBank.GetCue("Gong_0002");
                cueFoley_gong_dead.Play();
            }
        }
        /// <summary>
        /// Uses one cue, like the dead gong. Calls that overlap a ding that is still playing make
        /// no sound.
        /// </summary>
        void audio_play_ding()
        {
            if (cueFoley_ding_0001.IsPrepared)
                cueFoley_ding_0001.Play();
            else if (cueFoley_ding_0001.IsStopped)
            {
                cueFoley_ding_0001 = soundBank.GetCue("Ding_0001");
                cueFoley_ding_0001.Play();
            }
        }
        /// <summary>
        /// Uses a separate single cue from audio_play_ding, so a collected ding and a plain ding
        /// can sound at the same time.
        /// </summary>
        void audio_play_dingCollected()
        {
            if (cueFoley_ding_0002.IsPrepared)
                cueFoley_ding_0002.Play();
            else if (cueFoley_ding_0002.IsStopped)
            {
                cueFoley_ding_0002 = soundBank.GetCue("Ding_0002");
                cueFoley_ding_0002.Play();
            }
        }
        /// <summary>
        /// Plays the next note of a random walk over the ichigenkin notes. ichigenkin_nextNote is a
        /// field, so each call moves on from the previous note. rand.Next(5) steps down on 0 or 1
        /// (2 in 5), steps up on 2 or 3 (2 in 5), and jumps to a random note on 4.
        /// </summary>
        void audio_play_ichigenkin()
        {
            for (int i = 0; i < 10; i++)
            {
                if (cueMusic_ichigenkin[i].IsPrepared || cueMusic_ichigenkin[i].IsStopped)
                {
                    randAudioSel = rand.Next(5);
                    if (randAudioSel == 0 || randAudioSel == 1)
                    {
                        ichigenkin_nextNote--;
                        // Stepping below 0 or above 9 re-draws with rand.Next(9), which gives 0 to
                        // 8. For example, from 8 a step up gives 9, which is kept, and a further
                        // step up gives 10, which is re-drawn.
                        if (ichigenkin_nextNote < 0)
                        {
                            ichigenkin_nextNote = rand.Next(9);
                        }
                    }
                    else if (randAudioSel == 2 || randAudioSel == 3)
                    {
                        ichigenkin_nextNote++;
                        if (ichigenkin_nextNote > 9)
                        {
                            ichigenkin_nextNote = rand.Next(9);
                        }
                    }
                    else
                    {
                        ichigenkin_nextNote = rand.Next(9);
                    }
                    // Indexes 0 to 8 each pick their own note. Index 9 also falls to the final
                    // else, so it plays the same ichigenkin_0009 cue as index 8.
                    if (ichigenkin_nextNote == 0)
                        cueMusic_ichigenkin[i] = soundBank.GetCue("ichigenkin_0001");
                    else if (ichigenkin_nextNote == 1)
                        cueMusic_ichigenkin[i] = soundBank.GetCue("ichigenkin_0002");
                    else if (ichigenkin_nextNote == 2)
                        cueMusic_ichigenkin[i] = soundBank.GetCue("ichigenkin_0003");
                    else if (ichigenkin_nextNote == 3)
                        cueMusic_ichigenkin[i] = soundBank.GetCue("ichigenkin_0004");
                    else if (ichigenkin_nextNote == 4)
                        cueMusic_ichigenkin[i] = soundBank.GetCue("ichigenkin_0005");
                    else if (ichigenkin_nextNote == 5)
                        cueMusic_ichigenkin[i] = soundBank.GetCue("ichigenkin_0006");
                    else if (ichigenkin_nextNote == 6)
                        cueMusic_ichigenkin[i] = soundBank.GetCue("ichigenkin_0007");
                    else if (ichigenkin_nextNote == 7)
                        cueMusic_ichigenkin[i] = soundBank.GetCue("ichigenkin_0008");
                    else
                        cueMusic_ichigenkin[i] = soundBank.GetCue("ichigenkin_0009");
                    cueMusic_ichigenkin[i].Play();
                    return;
                }
            }
        }
        /// <summary>
        /// The menu sounds reuse the combat foley pools, so menu clicks and in-game sounds share
        /// the same ten slots in each pool.
        /// </summary>
        void audio_select_forward()
        {
            audio_play_windAttack();
        }
        void audio_select_backward()
        {
            audio_play_ninjaStarThrow();
        }
        void audio_select_accept()
        {
            audio_play_ninjaStarBlock();
        }
        void audio_select_back()
        {
            audio_play_splat(-1);
        }
        protected override void UnloadContent()
        {
        }
        /// <summary>
        /// Gamer services, the trial check and the audio engine update on every frame, whatever the
        /// state. Only the in-game state reads the controller and updates vibration before its
        /// update logic, so controller fields stay unchanged in the other states.
        /// </summary>
        protected override void Update(GameTime gameTime)
        {
            gamerServiceComponent.Update(gameTime);
            checkForTrialMode();
            update_audio();
            switch (GameState)
            {
                case GameState_ingame:
                    controller.readFullController();
                    controller.vibrationUpdate();
                    update_ingame(ref gameTime);
                    break;
                case GameState_loading:
                    update_loading();
                    break;
                case GameState_welcome:
                    update_welcome();
                    break;
                default:
                    // Any state without its own case forces a full collection, then waits for one
                    // again through GetTotalMemory(true). It then sleeps 100 ms on the game
                    // thread, so frames in such a state take at least 100 ms each.
                    GC.Collect();
                    GC.GetTotalMemory(true);
                    System.Threading.Thread.Sleep(100);
                    break;
            }
            // base.Update runs last, so registered game components update after this frame's game
            // logic.
            base.Update(gameTime);
        }
        /// <summary>
        /// audioEngine.Update is called on every frame so that XACT can advance cue states. The
        /// IsPrepared and IsStopped checks in the play methods depend on this.
        /// </summary>
        void update_audio()
        {
            audioEngine.Update();
            if (GameState == GameState_ingame)
            {
                if (hero.needToPlayAudioFootstepCue)
                {
                    // The flag is cleared before the sound plays. This turns each request from the
                    // hero into exactly one footstep, even if no slot is free to play it.
                    hero.needToPlayAudioFootstepCue = false;
                    audio_play_footstep();
                }
                // The wind sound plays once each time the hero resets initialAttackWindPlayed to
                // false, because it is set back to true here.
                if (!hero.initialAttackWindPlayed)
                {
                    hero.initialAttackWindPlayed = true;
                    audio_play_windAttack();
                }
                // The countdown drops by one each in-game frame. When it reaches zero, a new gap
                // is drawn and one note plays. During play, a close gap is 30 to 59 frames and a
                // normal gap is 70 to 139. Before play starts, they are 30 to 79 and 70 to 169.
                ichigenkin_countDown--;
                if (ichigenkin_countDown <= 0)
                {
                    ichigenkin_countDown = 0;
                    if (gameStarted)
                    {
                        // A close gap has a 1 in 9 chance and sets didPlayNotesCloseTogether. The
                        // next draw is therefore always a normal gap, so two close gaps never come
                        // in a row.
                        if (!didPlayNotesCloseTogether && rand.Next(9) == 0)
                        {
                            didPlayNotesCloseTogether = true;
                            ichigenkin_countDown = 30 + rand.Next(30);
                        }
                        else
                        {
                            didPlayNotesCloseTogether = false;
                            ichigenkin_countDown = 70 + rand.Next(70);
                        }
                    }
                    else if (!gameStarted)
                    {
                        if (!didPlayNotesCloseTogether && rand.Next(9) == 0)
                        {
                            didPlayNotesCloseTogether = true;
                            ichigenkin_countDown = 30 + rand.Next(50);
                        }
                        else
                        {
                            didPlayNotesCloseTogether = false;
                            ichigenkin_countDown = 70 + rand.Next(100);
                        }
                    }
                    // The note plays after the gap is set, and gameStarted is a bool, so one of
                    // the two branches always reassigns the countdown before this call.
                    audio_play_ichigenkin();
                }
            }
        }
        /// <summary>
        /// Loading finishes at once. The next frame goes to the welcome state, which has no update
        /// logic here.
        /// </summary>
        void update_loading()
        {
            GameState = GameState_welcome;
        }
        void update_welcome()
        {
        }
        /// <summary>
        /// Runs one gameplay frame. While the purchase banner is shown, only banner input is
        /// handled and the rest of the frame is skipped. Pause, camera, shake and dialogue then
        /// update even while paused. After that, the hero, world, collision, combat and item steps
        /// run in a fixed order.
        /// </summary>
        void update_ingame(ref GameTime gameTime)
        {
            if (isShowingFullVersionBanner)
            {
                if (Guide.IsTrialMode)
                {
                    // In trial mode, a buttonA value of 1 starts the purchase and a buttonB value
                    // of 1 exits. Any other input leaves the banner up.
                    if (controller.buttonA == 1)
                    {
                        buyFullVersion();
                        return;
                    }
                    else if (controller.buttonB == 1)
                    {
                        Exit();
                        return;
                    }
                }
                else if (!Guide.IsTrialMode)
                {
                    // In the full version, a buttonA value of 1 hides the banner and hands control
                    // to the scripted dialogue and camera indexes set here. The frame still
                    // returns at the end of this block, so gameplay resumes on the next frame.
                    if (controller.buttonA == 1)
                    {
                        isShowingFullVersionBanner = false;
                        hero.IsOverridingControls = true;
                        talkingIdx_hero = -1;
                        talkingIdx_oldMan = 8;
                        filmCameraIdx = 2;
                    }
                    else if (controller.buttonB == 1)
                    {
                        Exit();
                        return;
                    }
                }
                return;
            }
            // These four steps run before the pause check, so the camera, screen shake and
            // dialogue keep moving while the game is paused.
            update_ingame_pauseState();
            update_ingame_camera();
            update_shakeScreen();
            update_talking();
            if (PauseState_isPaused)
                return;
            // generalCounter advances only on unpaused frames.
            generalCounter++;
            if (gameStarted && !PauseState_isPaused)
            {
                // While film camera index 0 is active, hero input is locked whenever
                // talkingCounter is nonzero and unlocked when it reaches zero.
                if (filmCameraIdx == 0)
                {
                    if (talkingCounter != 0)
                        hero.IsOverridingControls = true;
                    else if (talkingCounter == 0)
                        hero.IsOverridingControls = false;
                }
            }
            // The collision, attack, lock-on, enemy, star and item steps all run after hero.Update
            // and world.Update, in this fixed order, once per unpaused frame.
            hero.Update(ref gameTime);
            world.Update(ref gameTime);
            update_ingame_scrollUsage();
            update_ingame_hero_collisionGround();
            update_ingame_hero_collisionWalls();
            update_ingame_hero_attacking();
            update_ingame_hero_lockon();
            update_ingame_enemySpawning();
            update_ingame_enemies();
            update_ingame_enemies_attacking();
            update_ingame_heroAndEnemiesTooClose();
            update_ingame_ninjaStars();
            update_ingame_itemBoxes();
            check_gameBoundary();
        }
        /// <summary>
        /// Moves PauseState_isPaused between its two values. Before the game has started, pausing
        /// follows the Guide and controller state on its own. After it has started, the game pauses
        /// on the Guide, a controller fault or Start, but it unpauses only on Start.
        /// </summary>
        void update_ingame_pauseState()
        {
            if (gameStarted && !PauseState_isPaused)
            {
                if (Guide.IsVisible)
                {
                    PauseState_isPaused = true;
                    talkingIdx_hero = 18;
                    talkingSelectionIdx = 6;
                }
                else if (controller.checkForControllerMalfunc())
                {
                    PauseState_isPaused = true;
                    controller.foundPlayerIdx = false;
                    talkingIdx_hero_hold = 18;
                    talkingIdx_oldMan_hold = talkingIdx_oldMan;
                    talkingSelectionIdx = 6;
                    options_lookAtOldMan();
                    talkingIdx_hero = -1;
                    talkingIdx_oldMan = 17;
                }
                else if (gameStarted && controller.buttonStart == 1)
                {
                    PauseState_isPaused = true;
                    talkingIdx_hero = 18;
                    talkingSelectionIdx = 6;
                }
            }
            else if (gameStarted && PauseState_isPaused)
            {
                // A controller fault while paused saves the current dialogue indexes, not fixed
                // ones, and keeps the game paused.
                if (controller.checkForControllerMalfunc())
                {
                    controller.foundPlayerIdx = false;
                    talkingIdx_hero_hold = talkingIdx_hero;
                    talkingIdx_oldMan_hold = talkingIdx_oldMan;
                    options_lookAtOldMan();
                    talkingIdx_hero = -1;
                    talkingIdx_oldMan = 17;
                }
                else if (controller.buttonStart == 1 && talkingIdx_oldMan != 15)
                {
                    talkingIdx_hero = -1;
                    talkingIdx_oldMan = -1;
                    talkingSelectionIdx = 0;
                    PauseState_isPaused = false;
                    hero.IsOverridingControls = false;
                }
            }
            else if (!gameStarted)
            {
                // Before the game starts, no dialogue changes for the Guide. The game stays paused
                // only while the Guide is visible or the controller reports a fault, and
                // checkForControllerMalfunc can be called twice in one frame here.
                if (Guide.IsVisible && !PauseState_isPaused)
                {
                    PauseState_isPaused = true;
                }
                else if (controller.checkForControllerMalfunc() && !PauseState_isPaused)
                {
                    PauseState_isPaused = true;
                    controller.foundPlayerIdx = false;
                    talkingIdx_hero_hold = talkingIdx_hero;
                    talkingIdx_oldMan_hold = talkingIdx_oldMan;
                    options_lookAtOldMan();
                    talkingIdx_hero = -1;
                    talkingIdx_oldMan = 17;
                }
                else if (!Guide.IsVisible && !controller.checkForControllerMalfunc() && PauseState_isPaused)
                {
                    PauseState_isPaused = false;
                }
            }
        }
    }
}
