/*
 * Picks and starts character death animations and moves the thrown ninja stars each update.
 * calc_deathType reads the angle between a victim and the thing that hit it, then makes a random
 * weighted choice of a death type from 1 to 10 and passes it to char_destroyedType.
 * create_deathAni takes such a type and adjusts it for trial mode and the gore option. It loads
 * one or three skinned animations into the shared thisDeathAP players and queues a DeathAni bound
 * to the victim's position, rotation and light directions. update_ingame_ninjaStars spawns a star
 * when the hero asks to throw one, aiming it at the locked-on enemy if there is one. It then
 * moves, bounces, grounds and culls every star, and hands each remaining star to
 * update_ingame_ninjaStars_collisions. The angle code shares the reusingV3 scratch field, so its X
 * and Z hold only the last vector worked out.
 */
using System;
using System.IO.IsolatedStorage;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using SkinnedModelXbox;
namespace Hypotenuse
{
	/// <summary>
	/// This is the main type for your game
	/// </summary>
	public partial class Game1 : Microsoft.Xna.Framework.Game
	{
		/// <summary>
		/// Maps a cause of death to a death type and hands it to char_destroyedType. For causes 1
		/// and 3–7 the choice depends on which side the hit came from. Causes 2, 8, 9 and 10 ignore
		/// direction. Any other cause value is treated like 3–7 for the angle test, but since no
		/// inner branch matches it, no death type is chosen. ninjaStarIdx is read only when
		/// deathByType is 1. enemyIdx indexes Enemies for an enemy victim and names the attacking
		/// enemy when the hero dies.
		/// </summary>
		private void calc_deathType(bool isHero, int deathByType, int enemyIdx, int ninjaStarIdx)
		{
			float _victimROT;
			float _attackAngle;
			int _deathROLL;

			_attackAngle = 0.0f;
			_victimROT = 0.0f;
			_deathROLL = 0;

			// The vector runs from the star to the victim, with Y ignored, so the angle is the
			// direction the star came in along.
			if (deathByType == 1)
			{
				if (isHero)
				{
					// reusingV3 is a shared field; only X and Z are written here, and its Y keeps
					// whatever value it had before.
					reusingV3.X = hero.POS.X;
					reusingV3.Z = hero.POS.Z;
					reusingV3.X -= this.NinjaStars[ninjaStarIdx].POS.X;
					reusingV3.Z -= this.NinjaStars[ninjaStarIdx].POS.Z;
					_victimROT = hero.ROT;
				}
				else if (!isHero)
				{
					reusingV3.X = this.Enemies[enemyIdx].POS.X;
					reusingV3.Z = this.Enemies[enemyIdx].POS.Z;
					reusingV3.X -= this.NinjaStars[ninjaStarIdx].POS.X;
					reusingV3.Z -= this.NinjaStars[ninjaStarIdx].POS.Z;
					_victimROT = this.Enemies[enemyIdx].ROT;
				}

				// Atan2 is given X first and Z second, so the angle is measured from +Z toward +X:
				// a vector of (0, 1) gives 0 and (1, 0) gives pi/2.
				_attackAngle = (float)Math.Atan2(reusingV3.X, reusingV3.Z);

				//
				// check it diff
				//

				if (MathHelper.Distance(_attackAngle, _victimROT) > MathHelper.Pi)
				{
					// Atan2 returns values in (-pi, pi], so a victim ROT near +pi and an attack
					// near -pi look far apart. Example: attack 3.0 and ROT -3.0 differ by 6.0,
					// which is more than pi. The larger value, the attack, drops by 2pi to about
					// -3.28, leaving a real gap of about 0.28. Only one 2pi shift is made.
					if (_attackAngle > _victimROT)
					{
						_attackAngle -= MathHelper.TwoPi;
					}
					else
					{
						_victimROT -= MathHelper.TwoPi;
					}
				}


				// The window is pi/2 either side of ROT, so half of all directions fall into it;
				// both bounds are strict.
				if
				(
					_attackAngle > _victimROT - (Math.PI / 2.0f) &&
					_attackAngle < _victimROT + (Math.PI / 2.0f)
				)
				{
					// Types 4, 3 and 5 each have a one-in-three chance.
					_deathROLL = rand.Next((3));

					if (_deathROLL == 0)
					{
						this.char_destroyedType(isHero, 4, enemyIdx);
					}
					else if (_deathROLL == 1)
					{
						this.char_destroyedType(isHero, 3, enemyIdx);
					}
					else
					{
						this.char_destroyedType(isHero, 5, enemyIdx);
					}
				}
				else
				{
					// rand.Next(4) gives 0 to 3, so type 2 comes up one time in four and type 1
					// three times in four.
					_deathROLL = rand.Next((4));

					if (_deathROLL == 0)
					{
						this.char_destroyedType(isHero, 2, enemyIdx);
					}
					else
					{
						this.char_destroyedType(isHero, 1, enemyIdx);
					}
				}
			}
			else if (deathByType == 2)
			{
				// Type 1 has a one-in-three chance and type 5 a two-in-three chance, and the hit
				// direction is ignored.
				_deathROLL = rand.Next((3));

				if (_deathROLL == 0)
				{
					this.char_destroyedType(isHero, 1, enemyIdx);
				}
				else
				{
					this.char_destroyedType(isHero, 5, enemyIdx);
				}
			}
			else if (deathByType == 10) //explosives
			{
				// Each of the types 6 to 10 is equally likely, with roll d giving 10 minus d.
				_deathROLL = rand.Next(5);

				if (_deathROLL == 0)
				{
					this.char_destroyedType(isHero, 10, enemyIdx);
				}
				else if (_deathROLL == 1)
				{
					this.char_destroyedType(isHero, 9, enemyIdx);
				}
				else if (_deathROLL == 2)
				{
					this.char_destroyedType(isHero, 8, enemyIdx);
				}
				else if (_deathROLL == 3)
				{
					this.char_destroyedType(isHero, 7, enemyIdx);
				}
				else
				{
					this.char_destroyedType(isHero, 6, enemyIdx);
				}
			}
			else if (deathByType == 8) //falling destruction
			{
				// Every type from 1 to 10 is equally likely here; roll d maps to 10 minus d, so a
				// roll of 3 gives type 7.
				_deathROLL = rand.Next((10));

				if (_deathROLL == 0)
				{
					this.char_destroyedType(isHero, 10, enemyIdx);
				}
				else if (_deathROLL == 1)
				{
					this.char_destroyedType(isHero, 9, enemyIdx);
				}
				else if (_deathROLL == 2)
				{
					this.char_destroyedType(isHero, 8, enemyIdx);
				}
				else if (_deathROLL == 3)
				{
					this.char_destroyedType(isHero, 7, enemyIdx);
				}
				else if (_deathROLL == 4)
				{
					this.char_destroyedType(isHero, 6, enemyIdx);
				}
				else if (_deathROLL == 5)
				{
					this.char_destroyedType(isHero, 5, enemyIdx);
				}
				else if (_deathROLL == 6)
				{
					this.char_destroyedType(isHero, 4, enemyIdx);
				}
				else if (_deathROLL == 7)
				{
					this.char_destroyedType(isHero, 3, enemyIdx);
				}
				else if (_deathROLL == 8)
				{
					this.char_destroyedType(isHero, 2, enemyIdx);
				}
				else
				{
					this.char_destroyedType(isHero, 1, enemyIdx);
				}
			}
			else if (deathByType == 9) //electrical
			{
				// Types 10 and 9 each have a two-in-six chance, and types 3 and 2 each have a
				// one-in-six chance.
				_deathROLL = rand.Next((6));

				if (_deathROLL == 0)
				{
					this.char_destroyedType(isHero, 10, enemyIdx); //external
				}
				else if (_deathROLL == 1)
				{
					this.char_destroyedType(isHero, 10, enemyIdx); //external
				}
				else if (_deathROLL == 2)
				{
					this.char_destroyedType(isHero, 9, enemyIdx);  //internal
				}
				else if (_deathROLL == 3)
				{
					this.char_destroyedType(isHero, 9, enemyIdx);  //internal
				}
				else if (_deathROLL == 4)
				{
					this.char_destroyedType(isHero, 3, enemyIdx);  //normal
				}
				else
				{
					this.char_destroyedType(isHero, 2, enemyIdx);  //normal
				}
			}
			else
			{
				//now you have to test see the forward direction
				//to line up the many possible death animations
				if (isHero)
				{
					// For a hero victim the attacker is Enemies[enemyIdx]; for an enemy victim the
					// attacker is the hero. Either way the vector runs from the attacker to the
					// victim.
					reusingV3.X = hero.POS.X;
					reusingV3.Z = hero.POS.Z;
					reusingV3.X -= this.Enemies[enemyIdx].POS.X;
					reusingV3.Z -= this.Enemies[enemyIdx].POS.Z;
					_victimROT = hero.ROT;
				}
				else if (!isHero)
				{
					reusingV3.X = this.Enemies[enemyIdx].POS.X;
					reusingV3.Z = this.Enemies[enemyIdx].POS.Z;
					reusingV3.X -= hero.POS.X;
					reusingV3.Z -= hero.POS.Z;
					_victimROT = this.Enemies[enemyIdx].ROT;
				}

				_attackAngle = (float)Math.Atan2(reusingV3.X, reusingV3.Z);

				//
				// check it diff
				//

				if (MathHelper.Distance(_attackAngle, _victimROT) > MathHelper.Pi)
				{
					if (_attackAngle > _victimROT)
					{
						_attackAngle -= MathHelper.TwoPi;
					}
					else
					{
						_victimROT -= MathHelper.TwoPi;
					}
				}


				// Same 180-degree window as the ninja star case, and the inner choice then depends
				// on deathByType as well.
				if
				(
					_attackAngle > _victimROT - (Math.PI / 2.0f) &&
					_attackAngle < _victimROT + (Math.PI / 2.0f)
				)
				{
					//they are attacking the hero from behind
					//face falls back & twirl down & quick fall forward

					if (deathByType == 3) //normal fall
					{
						// Each of the types 3, 4 and 7 has a one-in-three chance.
						_deathROLL = rand.Next((3));

						if (_deathROLL == 0)
						{
							this.char_destroyedType(isHero, 3, enemyIdx);
						}
						else if (_deathROLL == 1)
						{
							this.char_destroyedType(isHero, 4, enemyIdx);
						}
						else
						{
							this.char_destroyedType(isHero, 7, enemyIdx);
						}
					}
					else if (deathByType == 4) //spin around
					{
						_deathROLL = rand.Next((4));

						if (_deathROLL == 0)
						{
							this.char_destroyedType(isHero, 3, enemyIdx);
						}
						else if (_deathROLL == 1)
						{
							this.char_destroyedType(isHero, 4, enemyIdx);
						}
						else if (_deathROLL == 2)
						{
							this.char_destroyedType(isHero, 7, enemyIdx);
						}
						else
						{
							this.char_destroyedType(isHero, 8, enemyIdx);
						}
					}
					else if (deathByType == 5) //fall around
					{
						_deathROLL = rand.Next((5));

						if (_deathROLL == 0)
						{
							this.char_destroyedType(isHero, 3, enemyIdx);
						}
						else if (_deathROLL == 1)
						{
							this.char_destroyedType(isHero, 4, enemyIdx);
						}
						else if (_deathROLL == 2)
						{
							this.char_destroyedType(isHero, 7, enemyIdx);
						}
						else if (_deathROLL == 3)
						{
							this.char_destroyedType(isHero, 8, enemyIdx);
						}
						else
						{
							this.char_destroyedType(isHero, 6, enemyIdx);
						}
					}
					else if (deathByType == 6) //sword explored back
					{
						_deathROLL = rand.Next((3));

						if (_deathROLL == 0)
						{
							this.char_destroyedType(isHero, 3, enemyIdx);
						}
						else
						{
							this.char_destroyedType(isHero, 5, enemyIdx);
						}
					}
					else if (deathByType == 7) //goreless full attack
					{
						// Five equal outcomes: types 3, 4, 6, 7 and 8.
						_deathROLL = rand.Next((5));

						if (_deathROLL == 0)
						{
							this.char_destroyedType(isHero, 3, enemyIdx);
						}
						else if (_deathROLL == 1)
						{
							this.char_destroyedType(isHero, 4, enemyIdx);
						}
						else if (_deathROLL == 2)
						{
							this.char_destroyedType(isHero, 6, enemyIdx);
						}
						else if (_deathROLL == 3)
						{
							this.char_destroyedType(isHero, 7, enemyIdx);
						}
						else
						{
							this.char_destroyedType(isHero, 8, enemyIdx);
						}
					}

				}
				else
				{
					//face falls forward & def(quick spin, spiral) & overhead
					if (deathByType == 3) //normal fall
					{
						_deathROLL = rand.Next((3));

						if (_deathROLL == 0)
						{
							this.char_destroyedType(isHero, 2, enemyIdx);
						}
						else if (_deathROLL == 1)
						{
							this.char_destroyedType(isHero, 8, enemyIdx);
						}
						else
						{
							this.char_destroyedType(isHero, 1, enemyIdx);
						}
					}
					else if (deathByType == 4) //spin around
					{
						_deathROLL = rand.Next((5));

						if (_deathROLL == 0)
						{
							this.char_destroyedType(isHero, 2, enemyIdx);
						}
						else if (_deathROLL == 1)
						{
							this.char_destroyedType(isHero, 8, enemyIdx);
						}
						else if (_deathROLL == 2)
						{
							this.char_destroyedType(isHero, 1, enemyIdx);
						}
						else if (_deathROLL == 3)
						{
							this.char_destroyedType(isHero, 9, enemyIdx);
						}
						else
						{
							this.char_destroyedType(isHero, 10, enemyIdx);
						}
					}
					else if (deathByType == 5) //fall around
					{
						_deathROLL = rand.Next((4));

						if (_deathROLL == 0)
						{
							this.char_destroyedType(isHero, 2, enemyIdx);
						}
						else if (_deathROLL == 1)
						{
							this.char_destroyedType(isHero, 8, enemyIdx);
						}
						else if (_deathROLL == 2)
						{
							this.char_destroyedType(isHero, 1, enemyIdx);
						}
						else
						{
							this.char_destroyedType(isHero, 6, enemyIdx);
						}
					}
					else if (deathByType == 6) //sword explored back
					{
						_deathROLL = rand.Next((3));

						if (_deathROLL == 0)
						{
							this.char_destroyedType(isHero, 2, enemyIdx);
						}
						else
						{
							this.char_destroyedType(isHero, 1, enemyIdx);
						}
					}
					else if (deathByType == 7) //goreless full attack
					{
						// Six equal outcomes: types 2, 1, 4, 6, 7 and 8.
						_deathROLL = rand.Next((6));

						if (_deathROLL == 0)
						{
							this.char_destroyedType(isHero, 2, enemyIdx);
						}
						else if (_deathROLL == 1)
						{
							this.char_destroyedType(isHero, 1, enemyIdx);
						}
						else if (_deathROLL == 2)
						{
							this.char_destroyedType(isHero, 4, enemyIdx);
						}
						else if (_deathROLL == 3)
						{
							this.char_destroyedType(isHero, 6, enemyIdx);
						}
						else if (_deathROLL == 4)
						{
							this.char_destroyedType(isHero, 7, enemyIdx);
						}
						else
						{
							this.char_destroyedType(isHero, 8, enemyIdx);
						}
					}
				}
			}
		}
		/// <summary>
		/// Returns true when the direction from the defender to the attacker lies within pi/4
		/// either side of defenderROT. Only the two positions and the defender's rotation are used,
		/// never the attacker's facing. The ref parameters are only read, but reusingV3.X and Z are
		/// overwritten.
		/// </summary>
		bool calc_isAttackFromBehind(ref Vector3 attackerPOS, ref Vector3 defenderPOS, ref float defenderROT)
		{
			bool _atReturn;
			float _defenderROT;
			float _angleToAttacker;

			_atReturn = false;
			_defenderROT = 0.0f;
			_angleToAttacker = 0.0f;

			// This vector points from the defender toward the attacker, the reverse of the
			// direction calc_deathType builds.
			reusingV3.X = attackerPOS.X;
			reusingV3.Z = attackerPOS.Z;
			reusingV3.X -= defenderPOS.X;
			reusingV3.Z -= defenderPOS.Z;
			//
			_defenderROT = defenderROT;
			_angleToAttacker = (float)Math.Atan2(reusingV3.X, reusingV3.Z);

			// This is the same one-off unwrap as in calc_deathType. Angles less than a half turn
			// apart are compared as they are.
			if (MathHelper.Distance(_angleToAttacker, _defenderROT) > MathHelper.Pi)
			{
				if (_angleToAttacker > _defenderROT)
				{
					_angleToAttacker -= MathHelper.TwoPi;
				}
				else
				{
					_defenderROT -= MathHelper.TwoPi;
				}
			}

			//now you have the defender's rot & pos
			//& the attacker's facing direction angle
			//then you just have to see if the attacker,
			//shares about 90degrees

			if
			(
				_angleToAttacker > _defenderROT - (Math.PI / 4.0f) &&
				_angleToAttacker < _defenderROT + (Math.PI / 4.0f)
			)
			{
				// The window is pi/4 either side, 90 degrees in all and half the width of
				// calc_deathType's test; an angle exactly on an edge returns false.
				_atReturn = true; //was a back attack
			}
			else
			{
				_atReturn = false; //not a back attack
			}

			return _atReturn;
		}

		/// <summary>
		/// Loads the animation players for a death type and adds a DeathAni for the victim. Types
		/// 1–5 set up only thisDeathAP. With gore on, types 6–10 set up thisDeathAP, thisDeathAP2
		/// and thisDeathAP3. With gore off, those types are turned back into one of 2, 4 or 5 and
		/// set up a single player. The type, once changed, is what goes to the sound and to the
		/// DeathAni.
		/// </summary>
		private void create_deathAni(int aniType, bool isHero, int enemyIdx)
		{

			// In trial mode, 5 and 8 become 2 and 6, 7 and 10 become 3, so trial players never
			// reach the three-part gore sets except through type 9. Types 1–4 and 9 pass through
			// unchanged.
			if (Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode)
			{
				if (aniType == 5) //fall front - so it wont be so bumpy
				{
					aniType = 2;
				}
				else if (aniType == 6) //back
				{
					aniType = 3;
				}
				else if (aniType == 7) //back
				{
					aniType = 3;
				}
				else if (aniType == 8) //front
				{
					aniType = 2;
				}
				else if (aniType == 10) //front
				{
					aniType = 3;
				}
			}

			// Each Content.Load result is stored in the shared skinningData field just before the
			// setup call for one player, and the next load replaces it. thisDeathAP2 and
			// thisDeathAP3 are passed on as they stand for these single-player types.
			if (aniType == 1)
			{
				this.skinningData = this.Content.Load<Model>("Models/Characters/DeathAnis/apD_fallForward").Tag as SkinningData;
				this.load_setupAnimationPlayer(ref this.thisDeathAP, false);
			}
			else if (aniType == 2)
			{
				this.skinningData = this.Content.Load<Model>("Models/Characters/DeathAnis/apD_quickFallForward").Tag as SkinningData;
				this.load_setupAnimationPlayer(ref this.thisDeathAP, false);
			}
			else if (aniType == 3)
			{
				this.skinningData = this.Content.Load<Model>("Models/Characters/DeathAnis/apD_quickFallBackward").Tag as SkinningData;
				this.load_setupAnimationPlayer(ref this.thisDeathAP, false);
			}
			else if (aniType == 4)
			{
				this.skinningData = this.Content.Load<Model>("Models/Characters/DeathAnis/apD_twirlDown").Tag as SkinningData;
				this.load_setupAnimationPlayer(ref this.thisDeathAP, false);
			}
			else if (aniType == 5)
			{
				this.skinningData = this.Content.Load<Model>("Models/Characters/DeathAnis/ap_char_death_delayedFallFaceFlat").Tag as SkinningData;
				this.load_setupAnimationPlayer(ref this.thisDeathAP, false);
			}
			else
			{
				// Gore types load three parts, _01, _02 and _03, into the three players in that
				// order.
				if (this.optionBool_gore) //its on, then look up the gore ones
				{
					if (aniType == 6)
					{
						//
						// from a strong attack
						//
						this.skinningData = this.Content.Load<Model>("Models/Characters/DeathAnis/apD_delayedSlice_mid_01").Tag as SkinningData;
						this.load_setupAnimationPlayer(ref this.thisDeathAP, false);

						this.skinningData = this.Content.Load<Model>("Models/Characters/DeathAnis/apD_delayedSlice_mid_02").Tag as SkinningData;
						this.load_setupAnimationPlayer(ref this.thisDeathAP2, false);

						this.skinningData = this.Content.Load<Model>("Models/Characters/DeathAnis/apD_delayedSlice_mid_03").Tag as SkinningData;
						this.load_setupAnimationPlayer(ref this.thisDeathAP3, false);


					}
					else if (aniType == 7)
					{
						//
						// from behind (raining weak + strong)
						//
						this.skinningData = this.Content.Load<Model>("Models/Characters/DeathAnis/apD_splitPush_mid_01").Tag as SkinningData;
						this.load_setupAnimationPlayer(ref this.thisDeathAP, false);

						this.skinningData = this.Content.Load<Model>("Models/Characters/DeathAnis/apD_splitPush_mid_02").Tag as SkinningData;
						this.load_setupAnimationPlayer(ref this.thisDeathAP2, false);

						this.skinningData = this.Content.Load<Model>("Models/Characters/DeathAnis/apD_splitPush_mid_03").Tag as SkinningData;
						this.load_setupAnimationPlayer(ref this.thisDeathAP3, false);
					}
					else if (aniType == 8)
					{
						//
						// from a falling attack
						//
						this.skinningData = this.Content.Load<Model>("Models/Characters/DeathAnis/apD_decapForward_head_01").Tag as SkinningData;
						this.load_setupAnimationPlayer(ref this.thisDeathAP, false);

						this.skinningData = this.Content.Load<Model>("Models/Characters/DeathAnis/apD_decapForward_head_02").Tag as SkinningData;
						this.load_setupAnimationPlayer(ref this.thisDeathAP2, false);

						this.skinningData = this.Content.Load<Model>("Models/Characters/DeathAnis/apD_decapForward_head_03").Tag as SkinningData;
						this.load_setupAnimationPlayer(ref this.thisDeathAP3, false);

					}
					else if (aniType == 9) //was an electrical shocker
					{
						// Half the time the first part is the _01_a2 variant, and aniType becomes
						// 11 so that the sound and the DeathAni can tell the two apart.
						if (this.rand.Next((2)) == 0)
						{
							this.skinningData = this.Content.Load<Model>("Models/Characters/DeathAnis/apD_cheese_hypotenuse_01").Tag as SkinningData;
						}
						else
						{
							aniType = 11;
							this.skinningData = this.Content.Load<Model>("Models/Characters/DeathAnis/apD_cheese_hypotenuse_01_a2").Tag as SkinningData;
						}


						this.load_setupAnimationPlayer(ref this.thisDeathAP, false);

						this.skinningData = this.Content.Load<Model>("Models/Characters/DeathAnis/apD_cheese_hypotenuse_02").Tag as SkinningData;
						this.load_setupAnimationPlayer(ref this.thisDeathAP2, false);

						this.skinningData = this.Content.Load<Model>("Models/Characters/DeathAnis/apD_cheese_hypotenuse_03").Tag as SkinningData;
						this.load_setupAnimationPlayer(ref this.thisDeathAP3, false);

					}
					else if (aniType == 10) //was an cannon strapped (explosion )
					{
						this.skinningData = this.Content.Load<Model>("Models/Characters/DeathAnis/apD_deli_halved_01").Tag as SkinningData;
						this.load_setupAnimationPlayer(ref this.thisDeathAP, false);

						this.skinningData = this.Content.Load<Model>("Models/Characters/DeathAnis/apD_deli_halved_02").Tag as SkinningData;
						this.load_setupAnimationPlayer(ref this.thisDeathAP2, false);

						this.skinningData = this.Content.Load<Model>("Models/Characters/DeathAnis/apD_deli_halved_03").Tag as SkinningData;
						this.load_setupAnimationPlayer(ref this.thisDeathAP3, false);
					}
					else  //who knows what it was???
					{
						// With gore on, any type outside 1–10, including 11 or 0, loads twirlDown
						// but keeps its number for the sound and the DeathAni.
						this.skinningData = this.Content.Load<Model>("Models/Characters/DeathAnis/apD_twirlDown").Tag as SkinningData;
						this.load_setupAnimationPlayer(ref this.thisDeathAP, false);
					}
				}
				else if (!this.optionBool_gore) //its off, then change every uppity gore to a none-gore
				{
					// Each replacement loads the same file that type 5, 4 or 2 would load and
					// renumbers aniType to match, so the sound and the DeathAni never see a gore
					// number.
					if (aniType == 6)
					{
						this.skinningData = this.Content.Load<Model>("Models/Characters/DeathAnis/ap_char_death_delayedFallFaceFlat").Tag as SkinningData;
						this.load_setupAnimationPlayer(ref this.thisDeathAP, false);

						aniType = 5;

					}
					else if (aniType == 7)
					{
						this.skinningData = this.Content.Load<Model>("Models/Characters/DeathAnis/apD_twirlDown").Tag as SkinningData;
						this.load_setupAnimationPlayer(ref this.thisDeathAP, false);

						aniType = 4;
					}
					else if (aniType == 8)
					{
						this.skinningData = this.Content.Load<Model>("Models/Characters/DeathAnis/apD_quickFallForward").Tag as SkinningData;
						this.load_setupAnimationPlayer(ref this.thisDeathAP, false);

						aniType = 2;
					}
					else if (aniType == 9)
					{
						this.skinningData = this.Content.Load<Model>("Models/Characters/DeathAnis/ap_char_death_delayedFallFaceFlat").Tag as SkinningData;
						this.load_setupAnimationPlayer(ref this.thisDeathAP, false);

						aniType = 5;
					}
					else if (aniType == 10)
					{
						this.skinningData = this.Content.Load<Model>("Models/Characters/DeathAnis/ap_char_death_delayedFallFaceFlat").Tag as SkinningData;
						this.load_setupAnimationPlayer(ref this.thisDeathAP, false);

						aniType = 5;
					}
					else  //who knows what it was???
					{
						this.skinningData = this.Content.Load<Model>("Models/Characters/DeathAnis/apD_twirlDown").Tag as SkinningData;
						this.load_setupAnimationPlayer(ref this.thisDeathAP, false);

						// With gore off, any unknown type is forced to 4, the twirlDown number.
						aniType = 4;
					}

				}

			}


			// The sound is chosen from the final aniType, after the trial, gore and variant
			// changes.
			audio_play_splat(aniType);


			if (!isHero) //enemy
			{
				// The three players and the victim's POS, ROT and light directions are passed by
				// ref to the DeathAni constructor.
				this.DeathAnis.Add(new DeathAni(aniType, false, ref this.thisDeathAP, ref this.thisDeathAP2, ref this.thisDeathAP3, ref Enemies[enemyIdx].POS, ref Enemies[enemyIdx].ROT, ref Enemies[enemyIdx].lightDir_blue, ref Enemies[enemyIdx].lightDir_peach));
				// The entry just added is the last one in the list, so the index Count - 1 reaches
				// it.
				this.DeathAnis[this.DeathAnis.Count - 1].charType = Enemies[enemyIdx].enemyType;
			}
			else if (isHero ) //hero
			{
				this.DeathAnis.Add(new DeathAni(aniType, true, ref this.thisDeathAP, ref this.thisDeathAP2, ref this.thisDeathAP3, ref hero.POS, ref hero.ROT,ref hero.lightDir_blue,ref hero.lightDir_peach));
				// -1 takes the place of an enemy type when the victim is the hero.
				this.DeathAnis[this.DeathAnis.Count - 1].charType = -1; //heroindex
			}

		}
		/// <summary>
		/// Runs once per update. It first turns a pending throw request into a new star, aimed at
		/// the locked-on enemy if there is one, or else along the hero's ROT. It then moves each
		/// unsettled star and lets at most about 10 stars rest on the ground, deleting any that
		/// land beyond that. The collision routine runs for each star still in the list, settled or
		/// not.
		/// </summary>
		private void update_ingame_ninjaStars()
		{
			//update the ninjaStars
			//which there might be milltiple ones
			//on the ground and picked up & all

			if (this.hero.wantsToThrowNinjaStar && this.ninjaStarsCount <= 0)
			{
				// With no stars left, the request is cleared so that it does not fire once stars
				// are picked up.
				this.hero.wantsToThrowNinjaStar = false;
			}
			else if (this.hero.wantsToThrowNinjaStar && this.ninjaStarsCount > 0)
			{
				this.hero.wantsToThrowNinjaStar = false;

				//spawn it
				this.ninjaStarsCount -= 1;


				audio_play_ninjaStarThrow();


				// -1 means no enemy is locked on.
				if (this.enemyLockedOnIdx != -1)
				{
					float _atX = hero.POS.X;
					float _atZ = hero.POS.Z;

					//get the direction to enemy
					_atX -= Enemies[enemyLockedOnIdx].POS.X;
					_atZ -= Enemies[enemyLockedOnIdx].POS.Z;

					// The vector is the hero minus the enemy, and stars move along (-sin ROT, -cos
					// ROT), so this angle sends the star toward the enemy. Example: an enemy 100
					// units further along +Z gives Atan2(0, -100) = pi, and the heading (-sin pi,
					// -cos pi) is (0, 1).
					float rotToEnemy = (float)Math.Atan2(_atX, _atZ);

					this.NinjaStars.Add(new NinjaStar(new Vector3(hero.POS.X, hero.POS.Y + CommonVars.ninjaStar_height, hero.POS.Z), ref rotToEnemy));


					// [-] we also have to predict where this bastard is going to move into!!!
					//     just so when it inevitable dies it wont be dead...
					if
					(
						this.hero.Action == CommonVars.Action_jump_fromRun_inAirUp ||
						this.hero.Action == CommonVars.Action_jump_fromRun_inAirDown ||
						Enemies[this.enemyLockedOnIdx].Action == CommonVars.Action_jump_fromRun_inAirUp ||
						Enemies[this.enemyLockedOnIdx].Action == CommonVars.Action_jump_fromRun_inAirDown
					)
					{
						float _predictY;
						// Vertical aim applies only while the hero or the target is in the air
						// from a running jump. The height gap is divided by the distance minus the
						// gap. Example: a gap of 300 and distToHero of 1000 give 300 / 700, about
						// 0.43. A distToHero equal to or below the gap makes the divisor zero or
						// negative.
						_predictY = MathHelper.Distance(Enemies[this.enemyLockedOnIdx].POS.Y, this.hero.POS.Y);

						_predictY = _predictY / (Enemies[this.enemyLockedOnIdx].distToHero - _predictY);

						// An enemy below the hero gets a negative ratio, so the star descends; an
						// enemy above keeps a positive one.
						if (Enemies[this.enemyLockedOnIdx].POS.Y < this.hero.POS.Y)
						{
							_predictY = _predictY * -1; //when you are smaller then me it means up!!!
						}


						// speedY becomes the ratio times the star's speed, read before speed is
						// negated below; with the 0.43 example and a speed of 10, the star moves
						// 4.3 units in Y each update.
						NinjaStars[NinjaStars.Count - 1].speedY = _predictY * NinjaStars[NinjaStars.Count - 1].speed;

						if (_predictY > 0)
						{
							// Negating speed and marking the star blocked sends it through the
							// blocked branch. That branch subtracts the step, so the negative
							// speed still carries it toward the enemy. It rises while speedY is
							// positive and then falls under gravity.
							NinjaStars[NinjaStars.Count - 1].speed = NinjaStars[NinjaStars.Count - 1].speed * -1;
							NinjaStars[NinjaStars.Count - 1].hasBeenBlocked = true;

							NinjaStars[NinjaStars.Count - 1].bounceUpToY = this.hero.POS.Y + CommonVars.ninjaStar_height + 600.0f; //i forget where the matched height is, just give a ballpark for this!!! was 1200
						}
					}

				}
				else
				{
					// hero.ROT is passed by ref, so the star flies in the direction the hero
					// faces.
					this.NinjaStars.Add(new NinjaStar(new Vector3(hero.POS.X, hero.POS.Y + CommonVars.ninjaStar_height, hero.POS.Z), ref hero.ROT));
				}
			}


			//
			//first count the amount that are
			//already settled for perf opt
			//
			this.ninjaStarsSettled = 0;
			// The count is taken once before the move loop and is not raised when a star settles
			// during it, so the cap of 10 below compares against this starting count.
			if (this.NinjaStars.Count > 0)
			{
				for (int a = this.NinjaStars.Count - 1; a >= 0; a--)
				{
					if (this.NinjaStars[a].hasSettled)
					{
						this.ninjaStarsSettled += 1;
					}
				}
			}

			if (this.NinjaStars.Count > 0)
			{
				// The loop runs backward so that RemoveAt(a) does not shift stars that are still
				// to be visited.
				for (int a = this.NinjaStars.Count - 1; a >= 0; a--)
				{
					if (!this.NinjaStars[a].hasSettled)
					{
						// Each update turns the spin by 0.7 radians; ROT_spin does not affect the
						// path.
						this.NinjaStars[a].ROT_spin -= 0.7f;
						//calculate rotation

						float _atDirX = (float)-Math.Sin(this.NinjaStars[a].ROT);
						// This is the unit heading in X and Z; it is scaled by speed in both
						// branches below.
						float _atDirZ = (float)-Math.Cos(this.NinjaStars[a].ROT);

						if (!this.NinjaStars[a].hasBeenBlocked)
						{
							_atDirX = _atDirX * this.NinjaStars[a].speed;
							_atDirZ = _atDirZ * this.NinjaStars[a].speed;

							this.NinjaStars[a].POS.X += _atDirX;
							this.NinjaStars[a].POS.Z += _atDirZ;
							this.NinjaStars[a].POS.Y += this.NinjaStars[a].speedY;

							// A star launched level or rising is never tested against the ground
							// here, so only descending stars can land on this path.
							if (this.NinjaStars[a].speedY < 0) //only check if we are falling
							{
								//update if it collides on downward thrust
								this.world.CollisionDetect_PositionToPlatformGround(ref this.NinjaStars[a].POS, 10.0f, 20.0f);

								if (this.world.platformReturn.didDetectColission)
								{
									this.NinjaStars[a].POS.Y = world.platformReturn.snapPOS_Y;

									// Below the cap, a landed star rests and is no longer moved;
									// at 10 or more it is removed instead.
									if (this.ninjaStarsSettled < 10)
									{
										this.NinjaStars[a].hasSettled = true;
									}
									else
									{
										this.NinjaStars.RemoveAt(a);
										// continue skips the collision call, because index a no
										// longer refers to this star.
										continue;
									}
								}
							}
						}
						else if (this.NinjaStars[a].hasBeenBlocked)
						{
							_atDirX = _atDirX * this.NinjaStars[a].speed;
							_atDirZ = _atDirZ * this.NinjaStars[a].speed;

							// Subtracting the step reverses the heading for a positive speed; a
							// speed negated at spawn makes this a forward move.
							this.NinjaStars[a].POS.X -= _atDirX;
							this.NinjaStars[a].POS.Z -= _atDirZ;


							if (!this.NinjaStars[a].isFalling)
							{
								//guide it on up
								float _maxToSpeedDiff = 5.2f;
								// With speedY at 0, the star eases toward bounceUpToY, closing 22
								// percent of the remaining gap each update. Example: a gap of 600
								// rises 132, then about 103, and so on. It starts to fall once the
								// gap is under 5.2 or the star is above the target.
								float _speedControl = 0.22f;

								float _distanceToTarget ;
								_distanceToTarget = MathHelper.Distance(this.NinjaStars[a].bounceUpToY, this.NinjaStars[a].POS.Y);

								if (this.NinjaStars[a].speedY == 0)
								{
									if
									(
										this.NinjaStars[a].POS.Y < this.NinjaStars[a].bounceUpToY &&
										_distanceToTarget >= _maxToSpeedDiff
									)
									{
										this.NinjaStars[a].POS.Y += _distanceToTarget * _speedControl;
									}
									else
									{
										this.NinjaStars[a].isFalling = true;
									}
								}
								else if (this.NinjaStars[a].speedY < 0.04f)
								{
									//guide it on up a little bit long
									this.NinjaStars[a].isFalling = true;
								}
								else if (this.NinjaStars[a].speedY > 0)
								{
									// A rising star loses 3 percent of speedY per update. Once
									// speedY drops below 0.04, or if it is negative, the branch
									// above switches the star to falling.
									this.NinjaStars[a].POS.Y += this.NinjaStars[a].speedY;
									this.NinjaStars[a].speedY -= this.NinjaStars[a].speedY * 0.03f;
								}

							}
							else
							{
								//decrement it down
								this.NinjaStars[a].POS.Y -= this.NinjaStars[a].fallingRate;

								// Fall speed grows by gravityIncreasingRate each update and is
								// capped at gravityForce.
								this.NinjaStars[a].fallingRate = this.NinjaStars[a].fallingRate * CommonVars.gravityIncreasingRate;

								if (this.NinjaStars[a].fallingRate > CommonVars.gravityForce)
								{
									this.NinjaStars[a].fallingRate = CommonVars.gravityForce;
								}

								// Falling stars test the ground on every update and land under the
								// same cap of 10 as unblocked stars.
								this.world.CollisionDetect_PositionToPlatformGround(ref this.NinjaStars[a].POS, 10.0f, 20.0f);
								if (this.world.platformReturn.didDetectColission)
								{
									//also for down
									this.NinjaStars[a].POS.Y = this.world.platformReturn.snapPOS_Y;

									if (this.ninjaStarsSettled < 10)
									{
										this.NinjaStars[a].hasSettled = true;
									}
									else
									{
										this.NinjaStars.RemoveAt(a);
										continue;
									}
								}
							}
						}
					}

					// a is passed by ref, so the collision routine can change the loop index, and
					// hasSettled by ref, so it can change the star's settled state.
					this.update_ingame_ninjaStars_collisions(ref a, ref this.NinjaStars[a].hasSettled);
				}
			}
		}
	}
}
