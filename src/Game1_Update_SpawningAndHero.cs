/*
 * Runs the per-frame gameplay steps for Game1: level-driven enemy spawning, spawn placement on a
 * ring, separation pushes, the play-area boundary, item-box rewards, scroll timing, hero
 * collision, resolution of the hero's attack hits and lock-on targeting. Spawning, attack
 * resolution and lock-on share the Enemies list, while level, killsCount, killsCount_atLevelEnd
 * and hasReleasedEnemies carry progress between frames. Attack resolution removes enemies and
 * raises killsCount through calc_deathType, and spawning reads that count on later frames to
 * decide when a level ends. Enemy creation assigns the shared skinningData field just before
 * load_setupAnimationPlayer, and block breaking does the same with a different clip.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using SkinnedModelXbox;

namespace Hypotenuse {
public partial class Game1 : Microsoft.Xna.Framework.Game {

	/// <summary>
	/// Drives level progression. Even levels 0 to 12 are wave levels: one fixed group is released
	/// once, and the level ends when the field is empty again. Odd levels trickle one enemy per
	/// spawn tick while fewer than 10 are alive, and end after a kill threshold counted from
	/// killsCount_atLevelEnd. Level 12 loops back to 11 with a higher threshold, so play never runs
	/// out of levels.
	/// </summary>
	private void update_ingame_enemySpawning() {
		if (!gameStarted || hero.isDead) return;
		this.enemySpawnCounter++;



		// Level changes made below are only seen here on the next frame, so the gong plays one
		// frame after the change, and once per change.
		if (level_last != level) {
			level_last = level;
			this.audio_play_gong();
		}

		// trial-mode be different (cause no controls for spawn enemies on purpose)
		if (Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode) {
			// The trial branch ignores the spawn counter, so it adds one enemy every frame until
			// 10 exist and then tops the field back up as enemies die.
			if (Enemies.Count < 10) {
				enemySpawnCounterMAX = 150;

				// rand.Next(5) gives 0 to 4: 0 spawns type 4, 1 spawns type 2, and 2 to 4 spawn
				// type 6, so three spawns in five are type 6.
				variationInt = rand.Next(5);
				if (variationInt == 0) {
					create_enemy(4);
				} else if (variationInt == 1) {
					create_enemy(2);
				} else {
					create_enemy(6);
				}
			}


			// Strictly more than 15: with the mark at 0, the 16th kill raises the level and moves
			// the mark to 16.
			if (killsCount - killsCount_atLevelEnd > 15) {
				killsCount_atLevelEnd = killsCount;
				level += 1;
			}


			return;
		}


		// Setting the maximum to 1 on a level change makes the next level run soon. The counter is
		// reset to 0 here, reaches 1 next frame (not above 1) and 2 the frame after. An empty
		// field skips that wait entirely.
		if (enemySpawnCounter > enemySpawnCounterMAX || Enemies.Count == 0) {
			this.enemySpawnCounter = 0;

			switch (level) {
				case 0: {
						// #0
						if (hasReleasedEnemies && Enemies.Count == 0) { // has released, and killed them
							level += 1;
							enemySpawnCounterMAX = 1;
							hasReleasedEnemies = false;
						} else if (!hasReleasedEnemies) { // first release....
							hasReleasedEnemies = true;
							enemySpawnCounterMAX = 50;

							// Each of the three variations sends three enemies, and all include
							// type 2.
							variationInt = rand.Next(3);
							if (variationInt == 0) {
								create_enemy(2);
								create_enemy(1);
								create_enemy(4);
							} else if (variationInt == 1) {
								create_enemy(2);
								create_enemy(3);
								create_enemy(4);
							} else {
								create_enemy(2);
								create_enemy(4);
								create_enemy(4);
							}
						}
					}
					break;
				case 1: {
						// Level 1 compares the total kill count rather than kills since a mark, so
						// the three kills from level 0 count toward its 10 (more than 9).
						if (killsCount > 9) {
                            level += 1;
                            enemySpawnCounterMAX = 1;
							killsCount_atLevelEnd = killsCount;
							hasReleasedEnemies = false;
						} else {
							// The cap is checked before spawning, so at most one regular enemy is
							// added per tick, about every 200 frames.
							if (Enemies.Count < 10) {
								enemySpawnCounterMAX = 200;

								// Values 0, 1 and 2 each give one type, and 3 to 5 all give type
								// 4, so half the spawns are type 4.
								variationInt = rand.Next(6);
								if (variationInt == 0) {
									create_enemy(1);
								} else if (variationInt == 1) {
									create_enemy(3);
								} else if (variationInt == 2) {
									create_enemy(2);
								} else {
									create_enemy(4);
								}


								// On trickle levels hasReleasedEnemies instead marks a one-time
								// extra enemy. Here there is a 1 in 9 chance per tick of adding a
								// type 7 beside the regular spawn, and the flag is cleared again
								// on level exit.
								if (!hasReleasedEnemies) {
									if (rand.Next(9) == 0) {
										hasReleasedEnemies = true;
										create_enemy(7);
									}
								}
							}
						}
					}
					break;
				case 2: {
						if (hasReleasedEnemies && Enemies.Count == 0) { // has released, and killed them
							level += 1;
							enemySpawnCounterMAX = 1;
							killsCount_atLevelEnd = killsCount;
							hasReleasedEnemies = false;
						} else if (!hasReleasedEnemies) { // first release....
							hasReleasedEnemies = true;
							enemySpawnCounterMAX = 50;

							variationInt = rand.Next(3);
							if (variationInt == 0) {
								create_enemy(2);
								create_enemy(3);
								create_enemy(1);
								create_enemy(5);
								create_enemy(5);
							} else if (variationInt == 1) {
								create_enemy(2);
                                create_enemy(1);
                                create_enemy(4);
                                create_enemy(5);
                                create_enemy(5);
							} else {
                                create_enemy(2);
                                create_enemy(4);
                                create_enemy(4);
                                create_enemy(5);
                                create_enemy(5);
							}
						}
					}
					break;
				case 3: {
						// Needs 11 kills after the mark set when level 2 ended.
						if (killsCount - killsCount_atLevelEnd > 10) {
							level += 1;
							enemySpawnCounterMAX = 1;
							killsCount_atLevelEnd = killsCount;
							hasReleasedEnemies = false;
						} else {
							if (Enemies.Count < 10) {
								enemySpawnCounterMAX = 175;

								variationInt = rand.Next(6);
								if (variationInt == 0) {
									create_enemy(4);
								} else if (variationInt == 1) {
									create_enemy(3);
								} else if (variationInt == 2) {
									create_enemy(2);
								} else {
									create_enemy(5);
								}


								// The extra enemy comes with a 1 in 3 chance per tick. Once it
								// comes, it is type 8 one time in three and type 7 otherwise.
								if (!hasReleasedEnemies) {
									if (rand.Next(3) == 0) {
										hasReleasedEnemies = true;

										if (rand.Next(3) == 0) {
											create_enemy(8);
										} else {
											create_enemy(7);
										}
									}
								}
							}
						}
					}
					break;
				case 4: {
						if (hasReleasedEnemies && Enemies.Count == 0) { // has released, and killed them
							level += 1;
							enemySpawnCounterMAX = 1;
							killsCount_atLevelEnd = killsCount;
							hasReleasedEnemies = false;
						} else if (!hasReleasedEnemies) { // first release....
							hasReleasedEnemies = true;
							enemySpawnCounterMAX = 50;

							variationInt = rand.Next(3);
							if (variationInt == 0) {
								create_enemy(2);
								create_enemy(3);
                                create_enemy(3);
                                create_enemy(5);
                                create_enemy(5);
                                create_enemy(6);
                                create_enemy(6);
							} else if (variationInt == 1) {
								create_enemy(2);
                                create_enemy(3);
                                create_enemy(3);
                                create_enemy(6);
                                create_enemy(5);
                                create_enemy(5);
                                create_enemy(6);
                            } else {
                                create_enemy(2);
                                create_enemy(3);
                                create_enemy(6);
                                create_enemy(6);
                                create_enemy(6);
                                create_enemy(5);
                                create_enemy(5);
							}
						}
					}
					break;
				case 5: {
					    // Needs 16 kills since the mark. Spawns come every 150 frames.
					    if (killsCount - killsCount_atLevelEnd > 15) {
							level += 1;
							enemySpawnCounterMAX = 1;
							killsCount_atLevelEnd = killsCount;
							hasReleasedEnemies = false;
						} else {
							if (Enemies.Count < 10) {
								enemySpawnCounterMAX = 150;

								// Value 2 splits between types 2 and 4, so each of those is 1 in
								// 8, while types 6, 3 and 5 are 1 in 4 each.
								variationInt = rand.Next(4);
								if (variationInt == 0) {
									create_enemy(6);
								} else if (variationInt == 1) {
									create_enemy(3);
								} else if (variationInt == 2) {
									if (rand.Next(2) == 0) {
										create_enemy(2);
									} else {
										create_enemy(4);
									}
								} else {
									create_enemy(5);
								}


								if (!hasReleasedEnemies) {
									if (rand.Next(3) == 0) {
										hasReleasedEnemies = true;

										if (rand.Next(2) == 0) {
											create_enemy(8);
										} else {
											create_enemy(7);
										}
									}
								}
							}
						}
					}
					break;
				case 6: {
						if (hasReleasedEnemies && Enemies.Count == 0) { // has released, and killed them
							level += 1;
							enemySpawnCounterMAX = 1;
							killsCount_atLevelEnd = killsCount;
							hasReleasedEnemies = false;
						} else if (!hasReleasedEnemies) { // first release....
							hasReleasedEnemies = true;
							enemySpawnCounterMAX = 50;

							variationInt = rand.Next(3);
							if (variationInt == 0) {
								create_enemy(2);
                                create_enemy(3);
                                create_enemy(5);
                                create_enemy(5);
                                create_enemy(6);
                                create_enemy(7);
							} else if (variationInt == 1) {
								create_enemy(2);
                                create_enemy(3);
                                create_enemy(5);
                                create_enemy(6);
                                create_enemy(6);
                                create_enemy(7);
							} else {
                                create_enemy(2);
                                create_enemy(3);
                                create_enemy(6);
                                create_enemy(6);
                                create_enemy(6);
                                create_enemy(7);
							}
						}
					}
					break;
				case 7: {
						// Needs 21 kills. This trickle level has no one-time extra enemy. Type 5
						// comes from value 2 and half of value 3, which makes 3 in 8.
						if (killsCount - killsCount_atLevelEnd > 20) {
							level += 1;
							enemySpawnCounterMAX = 1;
							killsCount_atLevelEnd = killsCount;
							hasReleasedEnemies = false;
						} else {
							if (Enemies.Count < 10) {
								enemySpawnCounterMAX = 125;

								variationInt = rand.Next(4);
								if (variationInt == 0) {
									create_enemy(7);
								} else if (variationInt == 1) {
									create_enemy(3);
								} else if (variationInt == 2) {
									create_enemy(5);
								} else {
									if (rand.Next(2) == 0) {
										create_enemy(6);
									} else {
										create_enemy(5);
									}
								}
							}
						}
					}
					break;
				case 8: {
						if (hasReleasedEnemies && Enemies.Count == 0) { // has released, and killed them
							level += 1;
							enemySpawnCounterMAX = 1;
							killsCount_atLevelEnd = killsCount;
							hasReleasedEnemies = false;
						} else if (!hasReleasedEnemies) { // first release....
							hasReleasedEnemies = true;
							enemySpawnCounterMAX = 50;

							variationInt = rand.Next(3);
							if (variationInt == 0) {
								create_enemy(2);
                                create_enemy(3);
                                create_enemy(6);
                                create_enemy(6);
                                create_enemy(7);
                                create_enemy(8);
							} else if (variationInt == 1) {
								create_enemy(2);
                                create_enemy(3);
                                create_enemy(6);
                                create_enemy(7);
                                create_enemy(7);
                                create_enemy(8);
							} else {
                                create_enemy(2);
                                create_enemy(3);
                                create_enemy(7);
                                create_enemy(7);
                                create_enemy(8);
                                create_enemy(8);
							}
						}
					}
					break;
				case 9: {
						// Needs 26 kills. Type 7 gets 1/4 plus 1/8, so 3 in 8 of spawns.
						if (killsCount - killsCount_atLevelEnd > 25) {
							level += 1;
							enemySpawnCounterMAX = 1;
							killsCount_atLevelEnd = killsCount;
							hasReleasedEnemies = false;
						} else {
							if (Enemies.Count < 10) {
								enemySpawnCounterMAX = 100;

								variationInt = rand.Next(4);
								if (variationInt == 0) {
									create_enemy(8);
								} else if (variationInt == 1) {
									create_enemy(3);
								} else if (variationInt == 2) {
									create_enemy(7);
								} else {
									if (rand.Next(2) == 0) {
										create_enemy(6);
									} else {
										create_enemy(7);
									}
								}
							}
						}
					}
					break;
				case 10: {
						if (hasReleasedEnemies && Enemies.Count == 0) { // has released, and killed them
							level += 1;
							enemySpawnCounterMAX = 1;
							killsCount_atLevelEnd = killsCount;
							hasReleasedEnemies = false;
						} else if (!hasReleasedEnemies) { // first release....
							hasReleasedEnemies = true;
							enemySpawnCounterMAX = 50;

							variationInt = rand.Next(3);
							if (variationInt == 0) {
								create_enemy(6);
                                create_enemy(7);
                                create_enemy(8);
                                create_enemy(8);
                                create_enemy(8);
                                create_enemy(8);
							} else if (variationInt == 1) {
								create_enemy(6);
                                create_enemy(8);
                                create_enemy(7);
                                create_enemy(7);
                                create_enemy(7);
                                create_enemy(7);
							} else {
                                create_enemy(7);
                                create_enemy(7);
                                create_enemy(7);
                                create_enemy(8);
                                create_enemy(8);
                                create_enemy(8);
							}
						}
					}
					break;
				case 11: {
					    // The threshold grows by 5 on each pass through level 12. The first visit
					    // needs 31 kills, the next 36, then 41.
					    if (killsCount - killsCount_atLevelEnd > 30 + difficultAddKillsNeeded) {
							level += 1;
							enemySpawnCounterMAX = 1;
							killsCount_atLevelEnd = killsCount;
							hasReleasedEnemies = false;
						} else {
							if (Enemies.Count < 10) {
								enemySpawnCounterMAX = 100;

								variationInt = rand.Next(3);
								if (variationInt == 0) {
									create_enemy(7);
								} else if (variationInt == 1) {
									create_enemy(8);
								} else {
									// This branch adds two enemies, so with 9 alive the field can
									// reach 11, because the cap is tested before spawning.
									create_enemy(6);

									if (rand.Next(2) == 0) {
										create_enemy(7);
									} else {
										create_enemy(8);
									}
								}
							}
						}
					}
					break;
				case 12: {
						if (hasReleasedEnemies && Enemies.Count == 0) { // has released, and killed them
							// Returning to 11 instead of advancing keeps level within 0 to 12. The
							// three wave variations hold 7, 7 and 8 enemies.
							level = 11;
							difficultAddKillsNeeded += 5;
							enemySpawnCounterMAX = 1;
							killsCount_atLevelEnd = killsCount;
							hasReleasedEnemies = false;
						} else if (!hasReleasedEnemies) { // first release....
							hasReleasedEnemies = true;
							enemySpawnCounterMAX = 50;

							variationInt = rand.Next(3);
							if (variationInt == 0) {
								create_enemy(7);
                                create_enemy(8);
                                create_enemy(8);
                                create_enemy(8);
                                create_enemy(8);
                                create_enemy(8);
                                create_enemy(8);
							} else if (variationInt == 1) {
								create_enemy(8);
                                create_enemy(7);
                                create_enemy(7);
                                create_enemy(7);
                                create_enemy(7);
                                create_enemy(7);
                                create_enemy(7);
                            } else {
                                create_enemy(7);
                                create_enemy(7);
                                create_enemy(7);
                                create_enemy(7);
                                create_enemy(8);
                                create_enemy(8);
                                create_enemy(8);
                                create_enemy(8);
							}
						}
					}
					break;
			}
		}
	}

	/// <summary>
	/// Places a new enemy on a circle of radius 16000 around the world origin in the X/Z plane,
	/// which is outside the 11000 hero boundary.
	/// </summary>
	private void create_enemy(int enemyType) {
		const float spawnRadius = 16000.0f;

		float rotV1 = hero.spawnRangeCenter.X;
		float rotV2 = hero.spawnRangeCenter.Y;

		// rand.Next(15) yields 0 to 14, and each value picks one of 15 preset diagonal direction
		// pairs.
		int variationInt_rot2 = rand.Next(15);
		if (variationInt_rot2 == 0) {
			rotV1 = 1.0f;
			rotV2 = 1.0f;
		} else if (variationInt_rot2 == 1) {
			rotV1 = -1.0f;
			rotV2 = 1.0f;
		} else if (variationInt_rot2 == 2) {
			rotV1 = 1.0f;
			rotV2 = -1.0f;
		} else if (variationInt_rot2 == 3) {
			rotV1 = -1.0f;
			rotV2 = -1.0f;
		} else if (variationInt_rot2 == 4) {
			rotV1 = 0.5f;
			rotV2 = 0.5f;
		} else if (variationInt_rot2 == 5) {
			rotV1 = -0.5f;
			rotV2 = 0.5f;
		} else if (variationInt_rot2 == 6) {
			rotV1 = 0.5f;
			rotV2 = -0.5f;
		} else if (variationInt_rot2 == 7) {
			rotV1 = -0.5f;
			rotV2 = -0.5f;
		} else if (variationInt_rot2 == 8) {
			rotV1 = 0.25f;
			rotV2 = 0.25f;
		} else if (variationInt_rot2 == 9) {
			rotV1 = -0.25f;
			rotV2 = 0.25f;
		} else if (variationInt_rot2 == 10) {
			rotV1 = 0.25f;
			rotV2 = -0.25f;
		} else if (variationInt_rot2 == 11) {
			rotV1 = -0.25f;
			rotV2 = -0.25f;
		} else if (variationInt_rot2 == 12) {
            rotV1 = 0.75f;
            rotV2 = 0.75f;
        } else if (variationInt_rot2 == 13) {
            rotV1 = -0.75f;
            rotV2 = 0.75f;
        } else if (variationInt_rot2 == 14) {
            rotV1 = 0.75f;
            rotV2 = -0.75f;
        }

		// Each component is scaled by an independent factor from 0.00 to 0.99, which skews the
		// preset direction before only its angle is kept.
		rotV1 *= (float)rand.Next(100) / 100.0f;
		rotV2 *= (float)rand.Next(100) / 100.0f;

		// Atan2 keeps only the direction. For example, 0.5 and 0.5 give π/4, and sin and cos of
		// about 0.7071 put the spawn near (-11314, -11314). If both factors are 0, Atan2(0, 0)
		// returns 0 and the spawn lands at (0, -16000).
		float angle = (float)System.Math.Atan2(rotV1, rotV2);

		rotV1 = 0; rotV2 = 0;
		rotV1 = -(float)System.Math.Sin(angle);
		rotV2 = -(float)System.Math.Cos(angle);

		rotV1 *= spawnRadius;
		rotV2 *= spawnRadius;

		// rotV1 becomes the X coordinate and rotV2 the Z coordinate. The ref parameters are only
		// read by the callee.
		create_enemy_ofType(ref enemyType, ref rotV1, ref rotV2);
	}

	void create_enemy_ofType(ref int enemyType, ref float spawnX, ref float spawnZ) {
		// skinningData must hold the idle clip's data at the time load_setupAnimationPlayer runs,
		// so this assignment has to stay first. ContentManager returns its cached asset on repeat
		// loads of the same name.
		skinningData = (SkinnedModelXbox.SkinningData)Content.Load<Model>("Models/Characters/Animations/ap_char_idle").Tag;


		load_setupAnimationPlayer(ref thisNewAP, true);
		// Spawns 100 units above the hero's current height, with the shared random generator
		// passed through to the enemy.
		Enemies.Add(new Enemy(enemyType, new Microsoft.Xna.Framework.Vector3(spawnX, hero.POS.Y + 100.0f, spawnZ), thisNewAP, ref rand));
	}


	/// <summary>
	/// Applies separation pushes each frame. The hero is pushed only by the two posts. Each enemy
	/// is pushed by the hero, by every other enemy and by both posts, each source having its own
	/// range.
	/// </summary>
	private void update_ingame_heroAndEnemiesTooClose() {
		float distToObject_2 = 0.0f;

		Microsoft.Xna.Framework.Vector3.Distance(ref hero.POS, ref toriiPostLPOS, out distToObject_2);
		// Below 2 units the push source is offset by a random 0 to 9 units on X and Z, so the
		// source no longer sits on the pushed object.
		if (distToObject_2 < 2.0f) {
			hero.help_getForceFromPOS(toriiPostLPOS + new Microsoft.Xna.Framework.Vector3(rand.Next(10), 0.0f, rand.Next(10)), distToObject_2);
		} else if (distToObject_2 < 125.0f) {
			hero.help_getForceFromPOS(ref toriiPostLPOS, distToObject_2);
		}
		Microsoft.Xna.Framework.Vector3.Distance(ref hero.POS, ref toriiPostRPOS, out distToObject_2);
		if (distToObject_2 < 2.0f) {
			hero.help_getForceFromPOS(toriiPostRPOS + new Microsoft.Xna.Framework.Vector3(rand.Next(10), 0.0f, rand.Next(10)), distToObject_2);
		} else if (distToObject_2 < 125.0f) {
			hero.help_getForceFromPOS(ref toriiPostRPOS, distToObject_2);
		}

		if (Enemies.Count > 0) {
			float distToObject = 0.0f;

			for (int i = 0; i < Enemies.Count; i++) {
				Microsoft.Xna.Framework.Vector3.Distance(ref Enemies[i].POS, ref hero.POS, out distToObject);
				if (distToObject < 75.0f) {
					// Only the enemy is moved here, and the hero is not pushed back by enemies.
					Enemies[i].help_getForceFromPOS(ref hero.POS, distToObject);
				}

				// Every ordered pair is visited, so in a close pair each enemy is pushed once by
				// the other. The work grows with the square of the enemy count.
				for (int j = 0; j < Enemies.Count; j++) {
					if (j != i) {
						Microsoft.Xna.Framework.Vector3.Distance(ref Enemies[i].POS, ref Enemies[j].POS, out distToObject);
						if (distToObject < 2.0f) {
							Enemies[i].help_getForceFromPOS(Enemies[j].POS + new Microsoft.Xna.Framework.Vector3(rand.Next(10), 0.0f, rand.Next(10)), distToObject);
						} else if (distToObject < 75.0f) {
							Enemies[i].help_getForceFromPOS(ref Enemies[j].POS, distToObject);
						}
					}
				}

				// The post checks run once per enemy, after the pushes between enemies.
				Microsoft.Xna.Framework.Vector3.Distance(ref Enemies[i].POS, ref toriiPostLPOS, out distToObject);
				if (distToObject < 2.0f) {
					Enemies[i].help_getForceFromPOS(toriiPostLPOS + new Microsoft.Xna.Framework.Vector3(rand.Next(10), 0.0f, rand.Next(10)), distToObject);
				} else if (distToObject < 125.0f) {
					Enemies[i].help_getForceFromPOS(ref toriiPostLPOS, distToObject);
				}
				Microsoft.Xna.Framework.Vector3.Distance(ref Enemies[i].POS, ref toriiPostRPOS, out distToObject);
				if (distToObject < 2.0f) {
					Enemies[i].help_getForceFromPOS(toriiPostRPOS + new Microsoft.Xna.Framework.Vector3(rand.Next(10), 0.0f, rand.Next(10)), distToObject);
				} else if (distToObject < 125.0f) {
					Enemies[i].help_getForceFromPOS(ref toriiPostRPOS, distToObject);
				}
			}
		}
	}

	/// <summary>
	/// Distances are measured on the X/Z plane from the origin. Past 8000 the player gets a single
	/// warning, and past 11000 the hero dies.
	/// </summary>
	private void check_gameBoundary() {

		float leftBorderDistance = 11000.0f;
		float lookAtOldManDistance = 8000.0f;


		// The warning runs once per hasBeenBoundaryWarned reset. It pauses play and sets the talk
		// indices before options_lookAtOldMan is called.
		if (!hasBeenBoundaryWarned && Microsoft.Xna.Framework.Vector2.Distance(new Microsoft.Xna.Framework.Vector2(hero.POS.X, hero.POS.Z), Microsoft.Xna.Framework.Vector2.Zero) > lookAtOldManDistance) {
			hasBeenBoundaryWarned = true;

			talkingCounter = 10;
			talkingIdx_hero = -1;
			talkingIdx_oldMan = 18;
			{
				this.PauseState_isPaused = true;
				options_lookAtOldMan();
			}
		}


		// The isDead guard makes sure the death runs on one frame only. Death type 10 is used only
		// for this boundary death.
		if (!hero.isDead && Microsoft.Xna.Framework.Vector2.Distance(new Microsoft.Xna.Framework.Vector2(hero.POS.X, hero.POS.Z), Microsoft.Xna.Framework.Vector2.Zero) > leftBorderDistance) {
			screenFlash_disqualified = true;

			hero.isDead = true;
			hero.help_stopAttack();
			hero.help_clearAttack();

			calc_deathType(true, 10, 0, 0);
		}
	}


    /// <summary>
    /// Every 10 kills an item box becomes collectable for 600 frames, and the hero picks it up by
    /// coming within 230 units of itemBoxPOS.
    /// </summary>
    private void update_ingame_itemBoxes() {
		if (Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode) return;


        if (!hero.isDead) {
            // The mark moves to the current count, not to the mark plus 10. If kills jump from 28
            // to 33 past a mark of 23, the box opens at 33 and the next one at 43. A new box also
            // restarts the timer of any pending box.
            if (itemBox_lastKillCount <= (killsCount - 10)) {
				// With 3 or more scrolls the box is always stars. Otherwise a scroll comes 1 time
				// in 9 if a scroll was used since the last box, and 1 time in 3 if not.
				if (scrollsCount < 3) {
					if (didUseScrollLastSegment) {
						if (rand.Next(9) == 0) {
							itemBoxIsNinjaStars = false;
						} else {
							itemBoxIsNinjaStars = true;
						}
					} else {
						if (rand.Next(3) == 0) {
							itemBoxIsNinjaStars = false;
						} else {
							itemBoxIsNinjaStars = true;
						}
					}
				} else {
					itemBoxIsNinjaStars = true;
				}

				itemBox_lastKillCount = killsCount;
				didUseScrollLastSegment = false;
				itemBoxObtainableCountdown = 600; // 600 (10 seconds)


				// ===========
                // audio play
                audio_play_ding();
            }
        }


        // The timer counts down even while the hero is dead. On the frame it reaches 0, no pickup
        // check is made.
        if (itemBoxObtainableCountdown != 0) {
            itemBoxObtainableCountdown--;


			if (itemBoxObtainableCountdown <= 0) {
				itemBoxObtainableCountdown = 0;
			} else {
				Microsoft.Xna.Framework.Vector3.Distance(ref hero.POS, ref itemBoxPOS, out distToItemBox);

				if (distToItemBox <= 230.0f) {
					itemBoxObtainableCountdown = 0;


					// A stars box gives 3 stars, and any other box gives 1 scroll.
					if (itemBoxIsNinjaStars) {
						ninjaStarsCount += 3;
					} else if (!itemBoxIsNinjaStars) {
						scrollsCount += 1;
					}

					
					audio_play_dingCollected();
				}
			}
        }
    }


	/// <summary>
	/// Ends the scroll effect once its per-frame count runs down to 0 or below.
	/// </summary>
	private void update_ingame_scrollUsage() {
		if (hero.isUsingScroll) {
			hero.scrollUseCount--;
			if (hero.scrollUseCount <= 0) {
				hero.isUsingScroll = false;
			}
		}
	}


	private void update_ingame_hero_collisionGround() {
		hero.Implement_gravity();
		// The world query works on hero.POS_possible using the hero's jump-clear and ledge-grab
		// heights, and the hero then reads world.platformReturn. The three calls therefore depend
		// on this order.
		world.CollisionDetect_PositionToPlatformGround(ref hero.POS_possible, CommonVars.hero_stat_jumpClearedHeight, CommonVars.hero_stat_ledgeGrabHeight);
		hero.Check_platformGround(ref world.platformReturn); // must do AFTER hero.Implement_gravity();
	}
	private void update_ingame_hero_collisionWalls() {
		hero.Ext_PlatformWallMovement(true);
	}
	/// <summary>
	/// Resolves the hero's active attack triangles against every enemy, then against ninja stars. A
	/// block or clash ends the pass before the stars are checked.
	/// </summary>
	private void update_ingame_hero_attacking() {
		bool didBlockAttack = false;

		if (hero.L_attackingTris.Count > 0) {

			// didPlayAudioCue limits the swing sound to once per attack while triangles exist.
			if (!hero.didPlayAudioCue) {
				hero.didPlayAudioCue = true;

				// ===========
				// audio play
				audio_play_windAttack();
			}


			if (Enemies.Count > 0) {
				// Iterates backwards because hit enemies are removed with RemoveAt(i), which would
				// otherwise skip the element after each removal.
				for (int i = Enemies.Count - 1; i >= 0; i--) {

					if (Enemies[i].Check_CollisionDetect_AttackList(ref hero.L_attackingTris)) {
						// An enemy blocks only if the hero is not doing a charge release, the
						// enemy is in its block action, and the hero is not behind it.
						if (hero.Action != CommonVars.Action_attack_chargeRelease && Enemies[i].Action == CommonVars.Action_block && !calc_isAttackFromBehind(ref hero.POS, ref Enemies[i].POS, ref Enemies[i].ROT)) {

							// =================
							// hero got blocked
							if (Enemies[i].blockHoldCounter < 30) { // block success
								// A block raised less than 30 frames ago counts as a fresh block.
								// It stuns the hero with a full-strength push and stops the loop,
								// so no other enemy is hit by this swing.
								screenFlash_swordsClashed = true;

								// ===========
								// audio play
								audio_play_swordClash();


								shakeScreen(30);


								Enemies[i].ExtAction_blockHit();

								Enemies[i].blockHoldCounter = 0;
								Enemies[i].block_keepHoldingCounter = 0;

								hero.ExtAction_blockBroken();

								hero.help_getForceFromPOS(ref Enemies[i].POS, hero.attackStrength);

								// trigger hero the hit-reaction
								didBlockAttack = true;
								hero.attackWasBlocked = true;
								hero.L_attackingTris.Clear();

								break;
							} else { // block was poorly healding
								// A block held longer than that is broken. Both sides get
								// half-strength pushes, and the hero's triangles are cleared
								// without leaving the loop.
								screenFlash_swordsClashed = true;

								// ===========
								// audio play
								audio_play_swordClash();


								shakeScreen(15);

								Enemies[i].ExtAction_blockBroken();
								Enemies[i].help_getForceFromPOS(ref hero.POS, hero.attackStrength * 0.5f);


								Enemies[i].blockHoldCounter = 0;
								Enemies[i].block_keepHoldingCounter = 0;

								// Same order rule as in enemy creation: skinningData is set before
								// the enemy's animation player is rebuilt.
								skinningData = (SkinnedModelXbox.SkinningData)Content.Load<Model>("Models/Characters/Animations/ap_char_blockBroken").Tag;
								load_setupAnimationPlayer(ref Enemies[i].ap, false);

								Enemies[i].Action = CommonVars.Action_blockBroken;
								Enemies[i].TryAction = -1;

								hero.help_getForceFromPOS(ref Enemies[i].POS, hero.attackStrength * 0.50f);


								// trigger hero the hit-reaction
								didBlockAttack = true;
								hero.attackWasBlocked = true;
								hero.L_attackingTris.Clear();
							}
						} else if (hero.Action == CommonVars.Action_attack_chargeRelease) {
							// A charge release kills the enemy through blocks with death type 8.
							// calc_deathType gets index i before RemoveAt so it can still reach
							// the enemy.
							calc_deathType(false, 8, i, 0);


							Enemies.RemoveAt(i);
						} else if (hero.Action != CommonVars.Action_attack_chargeRelease && Enemies[i].L_attackingTris.Count > 0) {
							// When both swings connect they clash. Both attacks are cancelled and
							// each side is pushed at half strength.
							if (hero.Check_CollisionDetect_AttackList(ref Enemies[i].L_attackingTris)) {
								screenFlash_swordsClashed = true;

								// ===========
								// audio play
								audio_play_swordClash();

								shakeScreen(15);

								Enemies[i].help_getForceFromPOS(ref hero.POS, hero.attackStrength * 0.5f);

								Enemies[i].attackWasBlocked = true;
								Enemies[i].L_attackingTris.Clear();


								hero.help_getForceFromPOS(ref Enemies[i].POS, hero.attackStrength * 0.5f);

								// trigger hero the hit-reaction
								didBlockAttack = true;
								hero.attackWasBlocked = true;
								hero.L_attackingTris.Clear();
							} else {
								shakeScreen(15); // force screenshake, as these attacks removes the hero.attackStrength-shakescreen

								// Maps the hero's action to a death type: combo01 gives 3, combo02
								// 4, combo03 5, lunge 6, spin 7 and air landing 9. Any other
								// action falls back to 3.
								if (hero.Action == CommonVars.Action_attack_combo01) {
									calc_deathType(false, 3, i, 0);
								} else if (hero.Action == CommonVars.Action_attack_combo02) {
									calc_deathType(false, 4, i, 0);
								} else if (hero.Action == CommonVars.Action_attack_combo03) {
									calc_deathType(false, 5, i, 0);
								} else if (hero.Action == CommonVars.Action_attack_lunge) {
									calc_deathType(false, 6, i, 0);
								} else if (hero.Action == CommonVars.Action_attack_spin) {
									calc_deathType(false, 7, i, 0);
								} else if (hero.Action == CommonVars.Action_attack_airLanding) {
									calc_deathType(false, 9, i, 0);
								} else {
									calc_deathType(false, 3, i, 0);
								}

								Enemies.RemoveAt(i);
							}
						} else {
							// An enemy of type Dumb caught running or holding a charge is turned
							// to face the hero and parries, with the same result as a fresh block
							// but without a break.
							if (Enemies[i].enemyType == CommonVars.EnemyType_Dumb &&
								(Enemies[i].Action == CommonVars.Action_run || Enemies[i].Action == CommonVars.Action_attack_chargeHold)) {
								// almost strike it is..
								Enemies[i].ROT = -hero.ROT;
								screenFlash_swordsClashed = true;

								// ===========
								// audio play
								audio_play_swordClash();


								shakeScreen(30);


								Enemies[i].ExtAction_blockHit();

								Enemies[i].blockHoldCounter = 0;
								Enemies[i].block_keepHoldingCounter = 0;

								hero.ExtAction_blockBroken();

								hero.help_getForceFromPOS(ref Enemies[i].POS, hero.attackStrength);

								// trigger hero the hit-reaction
								didBlockAttack = true;
								hero.attackWasBlocked = true;
								hero.L_attackingTris.Clear();
							} else {
								shakeScreen(15); // force screenshake, as these attacks removes the hero.attackStrength-shakescreen

								if (hero.Action == CommonVars.Action_attack_combo01) {
									calc_deathType(false, 3, i, 0);
								} else if (hero.Action == CommonVars.Action_attack_combo02) {
									calc_deathType(false, 4, i, 0);
								} else if (hero.Action == CommonVars.Action_attack_combo03) {
									calc_deathType(false, 5, i, 0);
								} else if (hero.Action == CommonVars.Action_attack_lunge) {
									calc_deathType(false, 6, i, 0);
								} else if (hero.Action == CommonVars.Action_attack_spin) {
									calc_deathType(false, 7, i, 0);
								} else if (hero.Action == CommonVars.Action_attack_airLanding) {
									calc_deathType(false, 9, i, 0);
								} else {
									calc_deathType(false, 3, i, 0);
								}

								Enemies.RemoveAt(i);
							}
						}
					}

				}
			}

			// A block or clash anywhere above returns here, so stars are not deflected on that
			// frame.
			if (didBlockAttack) return;


			if (NinjaStars.Count > 0) {
				for (int i = NinjaStars.Count - 1; i >= 0; i--) {
					// Only stars still in flight can be deflected by the swing.
					if (!NinjaStars[i].hasSettled && check_CollisionDetect_AttackList(ref hero.L_attackingTris, ref NinjaStars[i].POS)) {
						NinjaStars[i].hasBeenBlocked = true;

						// ===========
						// audio play
						audio_play_ninjaStarBlock();


						shakeScreen(15);
						// 0.5 × TwoPi is π, so the star is sent back opposite to the hero's
						// facing.
						NinjaStars[i].ROT = hero.ROT + 0.5f * MathHelper.TwoPi;
						// A lunge sends the star back three times faster (150 against 50) on a
						// flatter bounce of 8 units instead of 50.
						if (hero.Action == CommonVars.Action_attack_lunge) {
							NinjaStars[i].bounceUpToY = NinjaStars[i].POS.Y + 8.0f;
							NinjaStars[i].speed = 150.0f; // stars bounce back very fast at the enemy...
							NinjaStars[i].speedY = 0.0f;
						} else {
							NinjaStars[i].bounceUpToY = NinjaStars[i].POS.Y + 50.0f;
							NinjaStars[i].speed = 50.0f;
							NinjaStars[i].speedY = 0.0f;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// While the right shoulder is held past 0.2, this keeps enemyLockedOnIdx pointing at an enemy.
	/// Letting go clears the lock.
	/// </summary>
	private void update_ingame_hero_lockon() {
		if (controller.buttonShoulderRight > 0.2f) {
			float distToEnemy = 0.0f;

			// With no lock yet, this picks the nearest enemy. The value -1 marks that no distance
			// has been recorded, and with no enemies no lock is taken.
			if (enemyLockedOnIdx == -1) {
				if (Enemies.Count > 0) {
					int theEnemy = 0;
					float distInLockOn = -1.0f;

					for (int i = 0; i < Enemies.Count; i++) {
						Microsoft.Xna.Framework.Vector3.Distance(ref hero.POS, ref Enemies[i].POS, out distToEnemy);
						if (distInLockOn == -1.0f) {
							distInLockOn = distToEnemy;
							theEnemy = i;
						} else {
							if (distToEnemy < distInLockOn) {
								distInLockOn = distToEnemy;
								theEnemy = i;
							}
						}
					}

					enemyLockedOnIdx = theEnemy;
					hero.isLockedOn = true;
				}
			} else {
				// Switches targets only to an enemy more than 50 units closer than the current
				// one, which stops the lock from flipping between enemies at similar range.
				int enemyClosestIdx = enemyLockedOnIdx;

				Microsoft.Xna.Framework.Vector3.Distance(ref hero.POS, ref Enemies[enemyLockedOnIdx].POS, out distToEnemy);
				float distInLockOn = distToEnemy;

				if (Enemies.Count > 0) {

					int enemyRaplaceWith = -1;

					for (int i = 0; i < Enemies.Count; i++) {
						Microsoft.Xna.Framework.Vector3.Distance(ref hero.POS, ref Enemies[i].POS, out distToEnemy);
						// The last qualifying index wins, not the nearest. Locked at 300 with
						// enemies at 200 (index 1) and 240 (index 3), both are under 250 and index
						// 3 is chosen.
						if (enemyClosestIdx != i && distToEnemy < (distInLockOn - 50.0f)) {
							enemyRaplaceWith = i;
						}
					}

					if (enemyRaplaceWith != -1) {
						enemyLockedOnIdx = enemyRaplaceWith;
					}
				}
			}
		} else {
			enemyLockedOnIdx = -1;
			hero.isLockedOn = false;
		}
	}
}
}
