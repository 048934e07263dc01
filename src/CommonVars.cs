/*
 * Holds the game's shared tuning numbers and integer codes as compile-time constants: gravity and
 * hero measurements, enemy speeds and ranges, and codes for actions, thoughts, enemy types, death
 * animations and killers. The codes are plain ints, so groups reuse values (Action_idle and
 * Thought_wait are both 0), and a value means something only within its own group. Because each
 * value is const, it is copied into any code that uses it, and that code must be rebuilt after a
 * change.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Hypotenuse
{
    class CommonVars
    {
        public const float gravityForce = 9.342f;
        public const float gravityIncreasingRate = 1.2f;

        public const float hero_stat_jumpHeight = 150;
        public const float hero_stat_jumpClearedHeight = 67.3483f;
        /// <summary>
        /// At 87.9046 the ledge grab height sits just above the 86 hero height and well below the
        /// 150 jump height.
        /// </summary>
        public const float hero_stat_ledgeGrabHeight = 87.9046f;
        public const float hero_stat_height = 86;

        public const float hero_stat_runSpeed = 18.0f;

        public const float ninjaStar_height = 70f;

        public const float speedAccelerationRate = 0.13f;

        public const float stunnedHealthDepletion = 5f;
        public const float stunnedForce = 20.0f;

        /// <summary>
        /// Adds up to 97 and is kept as three parts.
        /// </summary>
        public const float orbToFloatingPlatformHeight = 70f + 15f + 12f;

        /// <summary>
        /// Action codes leave gaps: 6 to 11 are unused, attacks start at 101 and blockBroken is
        /// 200, so a new code must avoid the values already taken.
        /// </summary>
        public const int Action_idle = 0;
        public const int Action_run = 1;
        public const int Action_jump_fromRun_takeOff = 2;
        public const int Action_jump_fromRun_inAirUp = 3;
        public const int Action_jump_fromRun_inAirDown = 4;
        public const int Action_jump_fromRun_landing = 5;
        public const int Action_block = 12;
        public const int Action_blockToIdle = 13;
        public const int Action_blockBroken = 200;

        public const int Action_attack_combo01 = 101;
        public const int Action_attack_combo02 = 102;
        public const int Action_attack_combo03 = 103;
        public const int Action_attack_lunge = 104;
        public const int Action_attack_airLanding = 105;
        public const int Action_attack_spin = 106;
        public const int Action_attack_chargeHold = 107;
        public const int Action_attack_chargeRelease = 108;

        public const int Thought_wait = 0;
        public const int Thought_moveCloser = 1;
        public const int Thought_moveAway = 2;

        /// <summary>
        /// The enemy distances nest in the same units: 200 for attackRange, then 400, 700, 1200 and
        /// 2000, up to 8000 for too far.
        /// </summary>
        public const float Enemy_rangeTooFar = 8000.0f;

        public const float Enemy_rangeTimidDist = 2000.0f;
        public const float Enemy_attackRange = 200.0f;
        public const float Enemy_attackRange_closeEnough = 400.0f;
        public const float Enemy_attackRange_mid = 1200f;
        public const float Enemy_attackRange_midTooClose = 700f;

        public const float enemy_runSpeed_timidNoob = 14.0f;
        public const float enemy_runSpeed_timid = 14.0f;
        public const float enemy_runSpeed_timidCrazy = 16.0f;
        public const float enemy_runSpeed_dumb = 20.0f;
        public const float enemy_runSpeed_normal = 18.0f;
        /// <summary>
        /// At 15 the aggressive speed is below the normal speed of 18 and the hero's run speed of
        /// 18.
        /// </summary>
        public const float enemy_runSpeed_aggressive = 15.0f;
        public const float enemy_runSpeed_blackKnight = 20.0f;

        public const float enemy_runSpeed_whiteKnight = 30.0f;

        /// <summary>
        /// Enemy types run from 1 to 8, and 0 is not a type.
        /// </summary>
        public const int EnemyType_TimidNoob = 1;
        public const int EnemyType_Timid = 2;
        public const int EnemyType_TimidCrazy = 3;
        public const int EnemyType_Dumb = 4;
        public const int EnemyType_Normal = 5;
        public const int EnemyType_Aggressive = 6;
        public const int EnemyType_BlackKnight = 7;
        public  const int EnemyType_WhiteKnight = 8;

        /// <summary>
        /// 2π is computed in double and then cast, giving about 6.2832.
        /// </summary>
        public const float MPI2 = (float)Math.PI * 2.0f;

        public const int DeathAni_FallForward = 1;
        public const int DeathAni_QuickFallForward = 2;
        public const int DeathAni_QuickFallBackward = 3;
        public const int DeathAni_TwirlDown = 4;
        public const int DeathAni_DelayedFallFaceFlat = 5;
        public const int DeathAni_DelayedMidSlice = 6;
        public const int DeathAni_SplitPushMid = 7;
        public const int DeathAni_DecapForward = 8;
        public const int DeathAni_CheeseSlice = 9;
        /// <summary>
        /// CheeseSlice_a2 is 11, while DeliHalved, declared after it, is 10, so the numeric order
        /// differs from the listed order.
        /// </summary>
        public const int DeathAni_CheeseSlice_a2 = 11;
        public const int DeathAni_DeliHalved = 10;

        /// <summary>
        /// Killed-by causes run from 1 to 10, and none uses 0.
        /// </summary>
        public const int KilledBy_NinjaStar = 1;
        public const int KilledBy_NinjaStar_steppedOn = 2;
        public const int KilledBy_Attack01 = 3;
        public const int KilledBy_Attack02 = 4;
        public const int KilledBy_Attack03 = 5;
        public const int KilledBy_Lunge = 6;
        public const int KilledBy_Spin = 7;
        public const int KilledBy_ChargeRelease = 8;
        public const int KilledBy_JumpLanded = 9;
        public const int KilledBy_Boundary = 10;
    }
}
