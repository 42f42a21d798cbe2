/*
 * Fills in the per-type stats of a Brick and then spawns its visual shell as a child object. The
 * one static method reads b.type to choose a particle path, a sound key, a score and a starting
 * health. It then reads b.typeMesh to pick one of the empty template objects held by
 * GameMaster.instance and instantiates it under the brick. Both steps write straight into the
 * Brick passed in, so the caller must set type and typeMesh first, and GameMaster.instance must
 * exist with its templates assigned. A type with no case falls to a default branch with fixed
 * numbers and no particle path.
 */
using System;
using UnityEngine;

/// <summary>
/// Deriving from MonoBehaviour is what lets the static method below call Instantiate without a
/// class prefix; the class itself keeps no fields or instance state.
/// </summary>
public class Stat_Default : MonoBehaviour {



	/// <summary>
	/// Changes b in place and returns nothing, in four steps: clear the sound, set stats by b.type,
	/// fall back to a default sound, then build the mesh shell by b.typeMesh. Every call sets
	/// Health back to HealthMax and instantiates a fresh template object into b.emptyBrick.
	/// </summary>
	public static void SetValueParam(Brick b)
	{
		// The sound is cleared before the switch so that cases which assign no sound (the color_*
		// group) reach the empty-string check after the switch and get the default key, rather
		// than keeping a key from an earlier call on the same brick.
		b.sound = string.Empty;
		// Every named case follows one pattern: brickParticle becomes "brickParticles/" plus the
		// text form of b.type, sound gets a key under "Brick/", then score and HealthMax are set
		// and HealthMax is copied into Health so the brick starts at full health. For example,
		// stone_1 gets HealthMax 30, so Health is 30, and it is worth 15 score.
		switch (b.type) 
		{
        // The herbs group (herbs_1 through herbs_8 further down) all share the herb_1 sound, a
        // score of 10 and a health of 10.
        case Consts.Bricks.herbs_1:
			{					
				// Built from the type itself, so a new type needs a particle entry under that
				// exact name for this path to point anywhere.
				b.brickParticle = "brickParticles/"+ b.type;
				b.sound = "Brick/herb_1";
				b.score = 10;
				b.HealthMax = 10f;
				// Health is copied after HealthMax has been set, so the brick starts at its
				// maximum; reversing these two lines would copy the value HealthMax held before
				// this call.
				b.Health = b.HealthMax;
			}
			break;
        // The water group (water_1, water_2, water_3) are the only cases here that set radius and
        // dmg. Every other case leaves those two fields at whatever values b already held. With
        // HealthMax 1 and score 5, water has both the lowest starting health and the lowest score
        // in this table.
        case Consts.Bricks.water_1:
			{					
				b.brickParticle = "brickParticles/" + b.type;
                b.sound = "Brick/water_1";
				b.score = 5;
				b.HealthMax = 1f;
				b.Health = b.HealthMax;
				// Radius 1.5 is set only for water types; the code that reads it is elsewhere.
				b.radius = 1.5f;
				b.dmg = 1f;
			}
			break;
        // The pollen colours (yellow, white, blue, violet, orange, pink, red) all use pollen_1, a
        // score of 30 and HealthMax 25. Score 30 is second only to the metal group's 40.
        case Consts.Bricks.pollen_yellow_1:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.sound = "Brick/pollen_1";
				b.score = 30;
				b.HealthMax = 25f;
				b.Health = b.HealthMax;
			}
			break;
        // The list_* group uses the plant_1 sound and a score of 15. White, violet and red start
        // at 10 health, while list_pink_1 starts at 15.
        case Consts.Bricks.list_white_1:
			{					
				b.brickParticle = "brickParticles/" + b.type;
                b.sound = "Brick/plant_1";
				b.score = 15;
				b.HealthMax = 10f;
				b.Health = b.HealthMax;
			}
			break;
        // The plant group shares the plant_1 sound but not its numbers: plant_1 has 10 score and
        // 15 health, plant_2 has 15 and 15, and plant_3 and plant_4 have 10 and 20.
        case Consts.Bricks.plant_1:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.sound = "Brick/plant_1";
				b.score = 10;
				b.HealthMax = 15f;
				b.Health = b.HealthMax;
			}
			break;
        // The stone group uses "Brick/stone" with a score of 15. stone_1 to stone_4 start at 30
        // health, the highest value in this table, shared only with metal. stone_5 and its yellow
        // and dark_red variants start at 25.
        case Consts.Bricks.stone_1:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.sound = "Brick/stone";
				b.score = 15;
				b.HealthMax = 30f;
				b.Health = b.HealthMax;
			}
			break;
        // berry_pink_1 reuses the pollen_1 sound but has 20 score and 20 health, below the pollen
        // group's 30 and 25.
        case Consts.Bricks.berry_pink_1:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.sound = "Brick/pollen_1";
				b.score = 20;
				b.HealthMax = 20f;
				b.Health = b.HealthMax;
			}
			break;
        // The ground group (ground_1 to ground_5), together with road_1, road_2, road_3 and
        // road_1_dark, all use "Brick/ground" with a score of 10 and a health of 10.
        case Consts.Bricks.ground_3:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.sound = "Brick/ground";
				b.score = 10;
				b.HealthMax = 10f;
				b.Health = b.HealthMax;
			}
			break;
        // Same sound and score as the other list_* types, but with 15 starting health instead of
        // 10.
        case Consts.Bricks.list_pink_1:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.sound = "Brick/plant_1";
				b.score = 15;
				b.HealthMax = 15f;
				b.Health = b.HealthMax;
			}
			break;
        case Consts.Bricks.pollen_white_1:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.sound = "Brick/pollen_1";
				b.score = 30;
				b.HealthMax = 25f;
				b.Health = b.HealthMax;
			}
			break;
        case Consts.Bricks.pollen_blue_1:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.sound = "Brick/pollen_1";
				b.score = 30;
				b.HealthMax = 25f;
				b.Health = b.HealthMax;
			}
			break;
        case Consts.Bricks.pollen_violet_1:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.sound = "Brick/pollen_1";
				b.score = 30;
				b.HealthMax = 25f;
				b.Health = b.HealthMax;
			}
			break;
        case Consts.Bricks.pollen_orange_1:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.sound = "Brick/pollen_1";
				b.score = 30;
				b.HealthMax = 25f;
				b.Health = b.HealthMax;
			}
			break;
        case Consts.Bricks.pollen_pink_1:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.sound = "Brick/pollen_1";
				b.score = 30;
				b.HealthMax = 25f;
				b.Health = b.HealthMax;
			}
			break;
        case Consts.Bricks.list_violet_1:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.sound = "Brick/plant_1";
				b.score = 15;
				b.HealthMax = 10f;
				b.Health = b.HealthMax;
			}
			break;
        case Consts.Bricks.pollen_red_1:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.sound = "Brick/pollen_1";
				b.score = 30;
				b.HealthMax = 25f;
				b.Health = b.HealthMax;
			}
			break;
        case Consts.Bricks.list_red_1:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.sound = "Brick/plant_1";
				b.score = 15;
				b.HealthMax = 10f;
				b.Health = b.HealthMax;
			}
			break;
        // The wood group differs case by case. wood_1 and wood_3 have 15 and 15 with wood_1,
        // wood_4 has 15 and 15 with wood_deaf, wood_2 has 10 and 10 with wood_ring, and wood_5 and
        // wood_5_dark have 10 and 10 with wood_1.
        case Consts.Bricks.wood_1:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.sound = "Brick/wood_1";
				b.score = 15;
				b.HealthMax = 15f;
				b.Health = b.HealthMax;
			}
			break;
        case Consts.Bricks.wood_2:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.sound = "Brick/wood_ring";
				b.score = 10;
				b.HealthMax = 10f;
				b.Health = b.HealthMax;
			}
			break;
        // The wood_tile_1 variants (dark, light, black, dark_2) all use wood_ring with a score of
        // 10 and a health of 10.
        case Consts.Bricks.wood_tile_1_dark:
            {					
                b.brickParticle = "brickParticles/" + b.type;
                b.sound = "Brick/wood_ring";
                b.score = 10;
                b.HealthMax = 10f;
                b.Health = b.HealthMax;
            }
            break;
        // The numbered bricks_* types and all their colour variants, plus rocky_1, share brick_1
        // with a score of 20 and a health of 20. For every type in this group the score equals the
        // starting health.
        case Consts.Bricks.bricks_1:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.sound = "Brick/brick_1";
				b.score = 20;
				b.HealthMax = 20f;
				b.Health = b.HealthMax;
			}
			break;
        case Consts.Bricks.bricks_2:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.sound = "Brick/brick_1";
				b.score = 20;
				b.HealthMax = 20f;
				b.Health = b.HealthMax;
			}
			break;
        case Consts.Bricks.bricks_3:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.sound = "Brick/brick_1";
				b.score = 20;
				b.HealthMax = 20f;
				b.Health = b.HealthMax;
			}
			break;
        case Consts.Bricks.bricks_4:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.sound = "Brick/brick_1";
				b.score = 20;
				b.HealthMax = 20f;
				b.Health = b.HealthMax;
			}
			break;
        case Consts.Bricks.bricks_5:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.sound = "Brick/brick_1";
				b.score = 20;
				b.HealthMax = 20f;
				b.Health = b.HealthMax;
			}
			break;
        case Consts.Bricks.bricks_6:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.sound = "Brick/brick_1";
				b.score = 20;
				b.HealthMax = 20f;
				b.Health = b.HealthMax;
			}
			break;
        case Consts.Bricks.bricks_7:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.sound = "Brick/brick_1";
				b.score = 20;
				b.HealthMax = 20f;
				b.Health = b.HealthMax;
			}
			break;
        case Consts.Bricks.bricks_8:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.sound = "Brick/brick_1";
				b.score = 20;
				b.HealthMax = 20f;
				b.Health = b.HealthMax;
			}
			break;
        case Consts.Bricks.bricks_9:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.sound = "Brick/brick_1";
				b.score = 20;
				b.HealthMax = 20f;
				b.Health = b.HealthMax;
			}
			break;
        // The metal group has the highest score in the table at 40 and starts at 30 health. Each
        // of the three metal types has its own sound key.
        case Consts.Bricks.metal_1:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.sound = "Brick/metal_deaf_2";
				b.score = 40;
				b.HealthMax = 30f;
				b.Health = b.HealthMax;
			}
			break;
        case Consts.Bricks.metal_2:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.sound = "Brick/metal_ring_3";
				b.score = 40;
				b.HealthMax = 30f;
				b.Health = b.HealthMax;
			}
			break;
        case Consts.Bricks.metal_3:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.sound = "Brick/metal_deaf_1";
				b.score = 40;
				b.HealthMax = 30f;
				b.Health = b.HealthMax;
			}
			break;
        // The color_* types (and color_brown_3 further down) assign no sound, so they leave the
        // switch with an empty sound and get "Brick/default" from the check after it. All of them
        // have a score of 10 and a health of 15.
        case Consts.Bricks.color_red:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.score = 10;
				b.HealthMax = 15f;
				b.Health = b.HealthMax;
			}
			break;
        case Consts.Bricks.color_blue:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.score = 10;
				b.HealthMax = 15f;
				b.Health = b.HealthMax;
			}
			break;
        case Consts.Bricks.color_black:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.score = 10;
				b.HealthMax = 15f;
				b.Health = b.HealthMax;
			}
			break;
        case Consts.Bricks.color_gray:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.score = 10;
				b.HealthMax = 15f;
				b.Health = b.HealthMax;
			}
			break;
        case Consts.Bricks.color_brown:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.score = 10;
				b.HealthMax = 15f;
				b.Health = b.HealthMax;
			}
			break;
        case Consts.Bricks.color_orange:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.score = 10;
				b.HealthMax = 15f;
				b.Health = b.HealthMax;
			}
			break;
        case Consts.Bricks.color_pink:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.score = 10;
				b.HealthMax = 15f;
				b.Health = b.HealthMax;
			}
			break;
        case Consts.Bricks.color_light_blue:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.score = 10;
				b.HealthMax = 15f;
				b.Health = b.HealthMax;
			}
			break;
        // asphalt is the only type using default_2; it is worth 15 and starts at 20 health.
        case Consts.Bricks.asphalt:
            {					
                b.brickParticle = "brickParticles/" + b.type;
                b.sound = "Brick/default_2";
                b.score = 15;
                b.HealthMax = 20f;
                b.Health = b.HealthMax;
            }
			break;
        // The sand types (sand_1, sand_2) use pollen_2 and start at 5 health but are worth 15.
        // That gives 3 score per point of starting health, against 1 for the bricks group.
        case Consts.Bricks.sand_1:
            {					
                b.brickParticle = "brickParticles/" + b.type;
                b.sound = "Brick/pollen_2";
                b.score = 15;
                b.HealthMax = 5f;
                b.Health = b.HealthMax;
            }
			break;
        case Consts.Bricks.herbs_2:
			{					
				b.brickParticle = "brickParticles/" + b.type;
                b.sound = "Brick/herb_1";
				b.score = 10;
				b.HealthMax = 10f;
				b.Health = b.HealthMax;
			}
			break;
        case Consts.Bricks.herbs_3:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.sound = "Brick/herb_1";
				b.score = 10;
				b.HealthMax = 10f;
				b.Health = b.HealthMax;
			}
			break;
        case Consts.Bricks.herbs_4:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.sound = "Brick/herb_1";
				b.score = 10;
				b.HealthMax = 10f;
				b.Health = b.HealthMax;
			}
			break;
        case Consts.Bricks.herbs_5:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.sound = "Brick/herb_1";
				b.score = 10;
				b.HealthMax = 10f;
				b.Health = b.HealthMax;
			}
			break;
        case Consts.Bricks.herbs_6:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.sound = "Brick/herb_1";
				b.score = 10;
				b.HealthMax = 10f;
				b.Health = b.HealthMax;
			}
			break;
        case Consts.Bricks.herbs_7:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.sound = "Brick/herb_1";
				b.score = 10;
				b.HealthMax = 10f;
				b.Health = b.HealthMax;
			}
			break;
        // wood_3 copies wood_1's sound and numbers exactly.
        case Consts.Bricks.wood_3:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.sound = "Brick/wood_1";
				b.score = 15;
				b.HealthMax = 15f;
				b.Health = b.HealthMax;
			}
			break;
        case Consts.Bricks.wood_4:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.sound = "Brick/wood_deaf";
				b.score = 15;
				b.HealthMax = 15f;
				b.Health = b.HealthMax;
			}
			break;
        // The wood_tile_2 to wood_tile_6 types pick sounds per variant. tile_2 and tile_6_red use
        // wood_ring, tile_3 and tile_6 use wood_1, and tile_4 and all tile_5 colours use
        // wood_deaf. All are worth 10; tile_6 and tile_6_yellow start at 15 health and the rest at
        // 10.
        case Consts.Bricks.wood_tile_2:
            {					
                b.brickParticle = "brickParticles/" + b.type;
                b.sound = "Brick/wood_ring";
                b.score = 10;
                b.HealthMax = 10f;
                b.Health = b.HealthMax;
            }
			break;
        case Consts.Bricks.wood_tile_3:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.sound = "Brick/wood_1";
				b.score = 10;
				b.HealthMax = 10f;
				b.Health = b.HealthMax;
			}
			break;
        case Consts.Bricks.wood_tile_4:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.sound = "Brick/wood_deaf";
				b.score = 10;
				b.HealthMax = 10f;
				b.Health = b.HealthMax;
			}
			break;
        case Consts.Bricks.wood_tile_5:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.sound = "Brick/wood_deaf";
				b.score = 10;
				b.HealthMax = 10f;
				b.Health = b.HealthMax;
			}
			break;
        case Consts.Bricks.wood_tile_6:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.sound = "Brick/wood_1";
				b.score = 10;
				b.HealthMax = 15f;
				b.Health = b.HealthMax;
			}
			break;
        // plant_2 is the one plant type worth 15 rather than 10.
        case Consts.Bricks.plant_2:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.sound = "Brick/plant_1";
				b.score = 15;
				b.HealthMax = 15f;
				b.Health = b.HealthMax;
			}
			break;
        case Consts.Bricks.wood_tile_1_light:
            {					
                b.brickParticle = "brickParticles/" + b.type;
                b.sound = "Brick/wood_ring";
                b.score = 10;
                b.HealthMax = 10f;
                b.Health = b.HealthMax;
            }
			break;
        // Every floor_* variant, including the coloured floor_2 and floor_3 ones further down,
        // uses breaking_glass with a score of 15 and a health of 15.
        case Consts.Bricks.floor_1:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.sound = "Brick/breaking_glass";
				b.score = 15;
				b.HealthMax = 15f;
				b.Health = b.HealthMax;
			}
			break;
        case Consts.Bricks.floor_2:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.sound = "Brick/breaking_glass";
				b.score = 15;
				b.HealthMax = 15f;
				b.Health = b.HealthMax;
			}
			break;
        case Consts.Bricks.floor_3:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.sound = "Brick/breaking_glass";
				b.score = 15;
				b.HealthMax = 15f;
				b.Health = b.HealthMax;
			}
			break;
        // The crate_1 family uses wood_deaf with 10 and 10. The exceptions are crate_1_blue and
        // crate_1_green, which keep the same numbers but set "Brick/default" directly rather than
        // leaving the sound to the fallback.
        case Consts.Bricks.crate_1:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.sound = "Brick/wood_deaf";
				b.score = 10;
				b.HealthMax = 10f;
				b.Health = b.HealthMax;
			}
			break;
        // The crate_2 family (plain, dark_1, dark_2, light_1, light_2) all use wood_deaf with 10
        // and 10.
        case Consts.Bricks.crate_2:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.sound = "Brick/wood_deaf";
				b.score = 10;
				b.HealthMax = 10f;
				b.Health = b.HealthMax;
			}
			break;
        // The crate_3 family (plain, light_1, white, light_yellow, light_orange, light_green) uses
        // crate_wood with 15 score and 20 health, the sturdiest crates.
        case Consts.Bricks.crate_3:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.sound = "Brick/crate_wood";
				b.score = 15;
				b.HealthMax = 20f;
				b.Health = b.HealthMax;
			}
			break;
        // The crate_4 family (plain, light_1, dark_1) uses wood_deaf with 10 score and 15 health,
        // between crate_1 and crate_3.
        case Consts.Bricks.crate_4:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.sound = "Brick/wood_deaf";
				b.score = 10;
				b.HealthMax = 15f;
				b.Health = b.HealthMax;
			}
			break;
        case Consts.Bricks.crate_2_dark_1:
            {					
                b.brickParticle = "brickParticles/" + b.type;
                b.sound = "Brick/wood_deaf";
                b.score = 10;
                b.HealthMax = 10f;
                b.Health = b.HealthMax;
            }
            break;
        case Consts.Bricks.crate_2_dark_2:
            {					
                b.brickParticle = "brickParticles/" + b.type;
                b.sound = "Brick/wood_deaf";
                b.score = 10;
                b.HealthMax = 10f;
                b.Health = b.HealthMax;
            }
            break;
        case Consts.Bricks.stone_2:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.sound = "Brick/stone";
				b.score = 15;
				b.HealthMax = 30f;
				b.Health = b.HealthMax;
			}
			break;
        case Consts.Bricks.stone_3:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.sound = "Brick/stone";
				b.score = 15;
				b.HealthMax = 30f;
				b.Health = b.HealthMax;
			}
			break;
        case Consts.Bricks.stone_4:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.sound = "Brick/stone";
				b.score = 15;
				b.HealthMax = 30f;
				b.Health = b.HealthMax;
			}
			break;
        // stone_5 drops to 25 health while keeping the stone score of 15; its yellow and dark_red
        // variants copy it.
        case Consts.Bricks.stone_5:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.sound = "Brick/stone";
				b.score = 15;
				b.HealthMax = 25f;
				b.Health = b.HealthMax;
			}
			break;
        case Consts.Bricks.bricks_10:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.sound = "Brick/brick_1";
				b.score = 20;
				b.HealthMax = 20f;
				b.Health = b.HealthMax;
			}
			break;
        case Consts.Bricks.bricks_11:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.sound = "Brick/brick_1";
				b.score = 20;
				b.HealthMax = 20f;
				b.Health = b.HealthMax;
			}
			break;
        case Consts.Bricks.bricks_12:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.sound = "Brick/brick_1";
				b.score = 20;
				b.HealthMax = 20f;
				b.Health = b.HealthMax;
			}
			break;
        case Consts.Bricks.bricks_13:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.sound = "Brick/brick_1";
				b.score = 20;
				b.HealthMax = 20f;
				b.Health = b.HealthMax;
			}
			break;
        case Consts.Bricks.floor_3_yellow:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.sound = "Brick/breaking_glass";
				b.score = 15;
				b.HealthMax = 15f;
				b.Health = b.HealthMax;
			}
			break;
        case Consts.Bricks.wood_tile_6_yellow:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.sound = "Brick/wood_1";
				b.score = 10;
				b.HealthMax = 15f;
				b.Health = b.HealthMax;
			}
			break;
        case Consts.Bricks.crate_2_light_1:
            {					
                b.brickParticle = "brickParticles/" + b.type;
                b.sound = "Brick/wood_deaf";
                b.score = 10;
                b.HealthMax = 10f;
                b.Health = b.HealthMax;
            }
            break;
        case Consts.Bricks.crate_2_light_2:
            {					
                b.brickParticle = "brickParticles/" + b.type;
                b.sound = "Brick/wood_deaf";
                b.score = 10;
                b.HealthMax = 10f;
                b.Health = b.HealthMax;
            }
            break;
        case Consts.Bricks.crate_3_light_1:
            {					
                b.brickParticle = "brickParticles/" + b.type;
                b.sound = "Brick/crate_wood";
                b.score = 15;
                b.HealthMax = 20f;
                b.Health = b.HealthMax;
            }
            break;
        case Consts.Bricks.crate_4_light_1:
            {					
                b.brickParticle = "brickParticles/" + b.type;
                b.sound = "Brick/wood_deaf";
                b.score = 10;
                b.HealthMax = 15f;
                b.Health = b.HealthMax;
            }
            break;
        case Consts.Bricks.crate_4_dark_1:
            {					
                b.brickParticle = "brickParticles/" + b.type;
                b.sound = "Brick/wood_deaf";
                b.score = 10;
                b.HealthMax = 15f;
                b.Health = b.HealthMax;
            }
            break;
        case Consts.Bricks.road_1:
            {					
                b.brickParticle = "brickParticles/" + b.type;
                b.sound = "Brick/ground";
                b.score = 10;
                b.HealthMax = 10f;
                b.Health = b.HealthMax;
            }
            break;
        case Consts.Bricks.road_2:
            {					
                b.brickParticle = "brickParticles/" + b.type;
                b.sound = "Brick/ground";
                b.score = 10;
                b.HealthMax = 10f;
                b.Health = b.HealthMax;
            }
            break;
        case Consts.Bricks.road_3:
            {					
                b.brickParticle = "brickParticles/" + b.type;
                b.sound = "Brick/ground";
                b.score = 10;
                b.HealthMax = 10f;
                b.Health = b.HealthMax;
            }
            break;
        case Consts.Bricks.bricks_14:
            {					
                b.brickParticle = "brickParticles/" + b.type;
                b.sound = "Brick/brick_1";
                b.score = 20;
                b.HealthMax = 20f;
                b.Health = b.HealthMax;
            }
            break;
        case Consts.Bricks.bricks_15:
            {					
                b.brickParticle = "brickParticles/" + b.type;
                b.sound = "Brick/brick_1";
                b.score = 20;
                b.HealthMax = 20f;
                b.Health = b.HealthMax;
            }
            break;
        case Consts.Bricks.bricks_13_light_yellow:
            {					
                b.brickParticle = "brickParticles/" + b.type;
                b.sound = "Brick/brick_1";
                b.score = 20;
                b.HealthMax = 20f;
                b.Health = b.HealthMax;
            }
            break;
        case Consts.Bricks.bricks_13_light_blue:
            {					
                b.brickParticle = "brickParticles/" + b.type;
                b.sound = "Brick/brick_1";
                b.score = 20;
                b.HealthMax = 20f;
                b.Health = b.HealthMax;
            }
            break;
        case Consts.Bricks.bricks_13_light_green:
            {					
                b.brickParticle = "brickParticles/" + b.type;
                b.sound = "Brick/brick_1";
                b.score = 20;
                b.HealthMax = 20f;
                b.Health = b.HealthMax;
            }
            break;
        case Consts.Bricks.bricks_13_light_red:
            {					
                b.brickParticle = "brickParticles/" + b.type;
                b.sound = "Brick/brick_1";
                b.score = 20;
                b.HealthMax = 20f;
                b.Health = b.HealthMax;
            }
            break;
        case Consts.Bricks.bricks_13_light_grey:
            {					
                b.brickParticle = "brickParticles/" + b.type;
                b.sound = "Brick/brick_1";
                b.score = 20;
                b.HealthMax = 20f;
                b.Health = b.HealthMax;
            }
            break;
        case Consts.Bricks.wood_tile_5_orange:
            {					
                b.brickParticle = "brickParticles/" + b.type;
                b.sound = "Brick/wood_deaf";
                b.score = 10;
                b.HealthMax = 10f;
                b.Health = b.HealthMax;
            }
            break;
        case Consts.Bricks.wood_tile_5_blue:
            {					
                b.brickParticle = "brickParticles/" + b.type;
                b.sound = "Brick/wood_deaf";
                b.score = 10;
                b.HealthMax = 10f;
                b.Health = b.HealthMax;
            }
            break;
        case Consts.Bricks.wood_tile_5_red:
            {					
                b.brickParticle = "brickParticles/" + b.type;
                b.sound = "Brick/wood_deaf";
                b.score = 10;
                b.HealthMax = 10f;
                b.Health = b.HealthMax;
            }
            break;
        case Consts.Bricks.wood_tile_5_green:
            {					
                b.brickParticle = "brickParticles/" + b.type;
                b.sound = "Brick/wood_deaf";
                b.score = 10;
                b.HealthMax = 10f;
                b.Health = b.HealthMax;
            }
            break;
        case Consts.Bricks.wood_tile_5_yellow:
            {					
                b.brickParticle = "brickParticles/" + b.type;
                b.sound = "Brick/wood_deaf";
                b.score = 10;
                b.HealthMax = 10f;
                b.Health = b.HealthMax;
            }
            break;
        case Consts.Bricks.bricks_12_yellow:
            {					
                b.brickParticle = "brickParticles/" + b.type;
                b.sound = "Brick/brick_1";
                b.score = 20;
                b.HealthMax = 20f;
                b.Health = b.HealthMax;
            }
            break;
        case Consts.Bricks.bricks_12_orange:
            {					
                b.brickParticle = "brickParticles/" + b.type;
                b.sound = "Brick/brick_1";
                b.score = 20;
                b.HealthMax = 20f;
                b.Health = b.HealthMax;
            }
            break;
        case Consts.Bricks.bricks_12_red:
            {					
                b.brickParticle = "brickParticles/" + b.type;
                b.sound = "Brick/brick_1";
                b.score = 20;
                b.HealthMax = 20f;
                b.Health = b.HealthMax;
            }
            break;
        case Consts.Bricks.bricks_12_blue:
            {					
                b.brickParticle = "brickParticles/" + b.type;
                b.sound = "Brick/brick_1";
                b.score = 20;
                b.HealthMax = 20f;
                b.Health = b.HealthMax;
            }
            break;
        case Consts.Bricks.bricks_12_green:
            {					
                b.brickParticle = "brickParticles/" + b.type;
                b.sound = "Brick/brick_1";
                b.score = 20;
                b.HealthMax = 20f;
                b.Health = b.HealthMax;
            }
            break;
        case Consts.Bricks.bricks_16:
            {					
                b.brickParticle = "brickParticles/" + b.type;
                b.sound = "Brick/brick_1";
                b.score = 20;
                b.HealthMax = 20f;
                b.Health = b.HealthMax;
            }
            break;
        case Consts.Bricks.bricks_16_red:
            {					
                b.brickParticle = "brickParticles/" + b.type;
                b.sound = "Brick/brick_1";
                b.score = 20;
                b.HealthMax = 20f;
                b.Health = b.HealthMax;
            }
            break;
        case Consts.Bricks.bricks_16_green:
            {					
                b.brickParticle = "brickParticles/" + b.type;
                b.sound = "Brick/brick_1";
                b.score = 20;
                b.HealthMax = 20f;
                b.Health = b.HealthMax;
            }
            break;
        case Consts.Bricks.crate_1_light_1:
            {					
                b.brickParticle = "brickParticles/" + b.type;
                b.sound = "Brick/wood_deaf";
                b.score = 10;
                b.HealthMax = 10f;
                b.Health = b.HealthMax;
            }
            break;
        case Consts.Bricks.crate_1_light_2:
            {					
                b.brickParticle = "brickParticles/" + b.type;
                b.sound = "Brick/wood_deaf";
                b.score = 10;
                b.HealthMax = 10f;
                b.Health = b.HealthMax;
            }
            break;
        case Consts.Bricks.crate_1_dark_1:
            {					
                b.brickParticle = "brickParticles/" + b.type;
                b.sound = "Brick/wood_deaf";
                b.score = 10;
                b.HealthMax = 10f;
                b.Health = b.HealthMax;
            }
            break;
        case Consts.Bricks.crate_1_dark_2:
            {					
                b.brickParticle = "brickParticles/" + b.type;
                b.sound = "Brick/wood_deaf";
                b.score = 10;
                b.HealthMax = 10f;
                b.Health = b.HealthMax;
            }
            break;
        case Consts.Bricks.water_2:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.sound = "Brick/water_1";
				b.score = 5;
				b.HealthMax = 1f;
				b.Health = b.HealthMax;
				b.radius = 1.5f;
				b.dmg = 1f;
			}
			break;
        case Consts.Bricks.water_3:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.sound = "Brick/water_1";
				b.score = 5;
				b.HealthMax = 1f;
				b.Health = b.HealthMax;
				b.radius = 1.5f;
				b.dmg = 1f;
			}
			break;

        case Consts.Bricks.sand_2:
            {					
                b.brickParticle = "brickParticles/" + b.type;
                b.sound = "Brick/pollen_2";
                b.score = 15;
                b.HealthMax = 5f;
                b.Health = b.HealthMax;
            }
			break;
        case Consts.Bricks.floor_3_pink:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.sound = "Brick/breaking_glass";
				b.score = 15;
				b.HealthMax = 15f;
				b.Health = b.HealthMax;
			}
			break;
        case Consts.Bricks.bricks_13_yellow:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.sound = "Brick/brick_1";
				b.score = 20;
				b.HealthMax = 20f;
				b.Health = b.HealthMax;
			}
			break;
        // The pattern_1 group (red, yellow, blue) uses default_3 with a score of 25 and a health
        // of 15, the best score-to-health ratio among the non-water, non-sand types.
        case Consts.Bricks.pattern_1_red:
            {					
                b.brickParticle = "brickParticles/" + b.type;
                b.sound = "Brick/default_3";
                b.score = 25;
                b.HealthMax = 15f;
                b.Health = b.HealthMax;
            }
            break;
        case Consts.Bricks.pattern_1_yellow:
            {					
                b.brickParticle = "brickParticles/" + b.type;
                b.sound = "Brick/default_3";
                b.score = 25;
                b.HealthMax = 15f;
                b.Health = b.HealthMax;
            }
            break;
        case Consts.Bricks.wood_tile_5_brown:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.sound = "Brick/wood_deaf";
				b.score = 10;
				b.HealthMax = 10f;
				b.Health = b.HealthMax;
			}
			break;
        case Consts.Bricks.bricks_4_light_yellow:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.sound = "Brick/brick_1";
				b.score = 20;
				b.HealthMax = 20f;
				b.Health = b.HealthMax;
			}
			break;
        case Consts.Bricks.stone_5_yellow:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.sound = "Brick/stone";
				b.score = 15;
				b.HealthMax = 25f;
				b.Health = b.HealthMax;
			}
			break;
        case Consts.Bricks.floor_2_light_green:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.sound = "Brick/breaking_glass";
				b.score = 15;
				b.HealthMax = 15f;
				b.Health = b.HealthMax;
			}
			break;
        case Consts.Bricks.bricks_4_black:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.sound = "Brick/brick_1";
				b.score = 20;
				b.HealthMax = 20f;
				b.Health = b.HealthMax;
			}
			break;
        case Consts.Bricks.stone_5_dark_red:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.sound = "Brick/stone";
				b.score = 15;
				b.HealthMax = 25f;
				b.Health = b.HealthMax;
			}
			break;
        case Consts.Bricks.wood_5:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.sound = "Brick/wood_1";
				b.score = 10;
				b.HealthMax = 10f;
				b.Health = b.HealthMax;
			}
			break;
        case Consts.Bricks.crate_1_dark_3:
            {					
                b.brickParticle = "brickParticles/" + b.type;
                b.sound = "Brick/wood_deaf";
                b.score = 10;
                b.HealthMax = 10f;
                b.Health = b.HealthMax;
            }
            break;
        case Consts.Bricks.wood_tile_1_black:
            {					
                b.brickParticle = "brickParticles/" + b.type;
                b.sound = "Brick/wood_ring";
                b.score = 10;
                b.HealthMax = 10f;
                b.Health = b.HealthMax;
            }
            break;
        case Consts.Bricks.plant_3:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.sound = "Brick/plant_1";
				b.score = 10;
				b.HealthMax = 20f;
				b.Health = b.HealthMax;
			}
			break;
        case Consts.Bricks.wood_5_dark:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.sound = "Brick/wood_1";
				b.score = 10;
				b.HealthMax = 10f;
				b.Health = b.HealthMax;
			}
			break;
        case Consts.Bricks.wood_tile_3_dark:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.sound = "Brick/wood_1";
				b.score = 10;
				b.HealthMax = 10f;
				b.Health = b.HealthMax;
			}
			break;
        case Consts.Bricks.road_1_dark:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.sound = "Brick/ground";
				b.score = 10;
				b.HealthMax = 10f;
				b.Health = b.HealthMax;
			}
			break;
        case Consts.Bricks.bricks_10_yellow:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.sound = "Brick/brick_1";
				b.score = 20;
				b.HealthMax = 20f;
				b.Health = b.HealthMax;
			}
			break;
        case Consts.Bricks.ground_4:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.sound = "Brick/ground";
				b.score = 10;
				b.HealthMax = 10f;
				b.Health = b.HealthMax;
			}
			break;
        case Consts.Bricks.bricks_4_light_blue:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.sound = "Brick/brick_1";
				b.score = 20;
				b.HealthMax = 20f;
				b.Health = b.HealthMax;
			}
			break;
        case Consts.Bricks.crate_3_white:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.sound = "Brick/crate_wood";
				b.score = 15;
				b.HealthMax = 20f;
				b.Health = b.HealthMax;
			}
			break;
        case Consts.Bricks.ground_5:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.sound = "Brick/ground";
				b.score = 10;
				b.HealthMax = 10f;
				b.Health = b.HealthMax;
			}
			break;
        case Consts.Bricks.wood_tile_1_dark_2:
            {					
                b.brickParticle = "brickParticles/" + b.type;
                b.sound = "Brick/wood_ring";
                b.score = 10;
                b.HealthMax = 10f;
                b.Health = b.HealthMax;
            }
            break;
        case Consts.Bricks.bricks_10_light_green:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.sound = "Brick/brick_1";
				b.score = 20;
				b.HealthMax = 20f;
				b.Health = b.HealthMax;
			}
			break;
        case Consts.Bricks.ground_1:
            {					
                b.brickParticle = "brickParticles/" + b.type;
                b.sound = "Brick/ground";
                b.score = 10;
                b.HealthMax = 10f;
                b.Health = b.HealthMax;
            }
			break;
        case Consts.Bricks.ground_2:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.sound = "Brick/ground";
				b.score = 10;
				b.HealthMax = 10f;
				b.Health = b.HealthMax;
			}
			break;
        case Consts.Bricks.bricks_11_light_yellow:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.sound = "Brick/brick_1";
				b.score = 20;
				b.HealthMax = 20f;
				b.Health = b.HealthMax;
			}
			break;
        case Consts.Bricks.wood_tile_6_red:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.sound = "Brick/wood_ring";
				b.score = 10;
				b.HealthMax = 10f;
				b.Health = b.HealthMax;
			}
			break;
        case Consts.Bricks.floor_2_light_yellow:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.sound = "Brick/breaking_glass";
				b.score = 15;
				b.HealthMax = 15f;
				b.Health = b.HealthMax;
			}
			break;
        case Consts.Bricks.bricks_15_light_yellow:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.sound = "Brick/brick_1";
				b.score = 20;
				b.HealthMax = 20f;
				b.Health = b.HealthMax;
			}
			break;
        case Consts.Bricks.crate_1_blue:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				// The key is set directly here; the empty-sound fallback below would give the same
				// key if this line were removed.
				b.sound = "Brick/default";
				b.score = 10;
				b.HealthMax = 10f;
				b.Health = b.HealthMax;
			}
			break;
        case Consts.Bricks.crate_1_green:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.sound = "Brick/default";
				b.score = 10;
				b.HealthMax = 10f;
				b.Health = b.HealthMax;
			}
			break;
        case Consts.Bricks.rocky_1:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.sound = "Brick/brick_1";
				b.score = 20;
				b.HealthMax = 20f;
				b.Health = b.HealthMax;
			}
			break;
        case Consts.Bricks.wood_tile_5_brown_light:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.sound = "Brick/wood_deaf";
				b.score = 10;
				b.HealthMax = 10f;
				b.Health = b.HealthMax;
			}
			break;
        // Like the other color_* types, color_brown_3 sets no sound and relies on the fallback
        // after the switch.
        case Consts.Bricks.color_brown_3:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.score = 10;
				b.HealthMax = 15f;
				b.Health = b.HealthMax;
			}
			break;
        case Consts.Bricks.pattern_1_blue:
            {					
                b.brickParticle = "brickParticles/" + b.type;
                b.sound = "Brick/default_3";
                b.score = 25;
                b.HealthMax = 15f;
                b.Health = b.HealthMax;
            }
            break;
        case Consts.Bricks.plant_4:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.sound = "Brick/plant_1";
				b.score = 10;
				b.HealthMax = 20f;
				b.Health = b.HealthMax;
			}
			break;
        case Consts.Bricks.crate_3_light_yellow:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.sound = "Brick/crate_wood";
				b.score = 15;
				b.HealthMax = 20f;
				b.Health = b.HealthMax;
			}
			break;
        case Consts.Bricks.crate_3_light_orange:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.sound = "Brick/crate_wood";
				b.score = 15;
				b.HealthMax = 20f;
				b.Health = b.HealthMax;
			}
			break;
        case Consts.Bricks.herbs_8:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.sound = "Brick/herb_1";
				b.score = 10;
				b.HealthMax = 10f;
				b.Health = b.HealthMax;
			}
			break;
        case Consts.Bricks.floor_2_light_green_2:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.sound = "Brick/breaking_glass";
				b.score = 15;
				b.HealthMax = 15f;
				b.Health = b.HealthMax;
			}
			break;
        case Consts.Bricks.crate_3_light_green:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.sound = "Brick/crate_wood";
				b.score = 15;
				b.HealthMax = 20f;
				b.Health = b.HealthMax;
			}
			break;
        case Consts.Bricks.bricks_11_light_green:
			{					
				b.brickParticle = "brickParticles/" + b.type;
				b.sound = "Brick/brick_1";
				b.score = 20;
				b.HealthMax = 20f;
				b.Health = b.HealthMax;
			}
			break;
		// Any b.type not listed above ends up here. The particle path is set to empty instead of
		// being built from the type, and the numbers are fixed at 10 score and 10 health. Health
		// is assigned first and copied into HealthMax, which gives the same equal pair as the
		// named cases.
		default:
			{			
				b.brickParticle = string.Empty;
				b.sound = "Brick/default";
				b.score = 10;
				b.Health = 10f; 	
				b.HealthMax = b.Health;
 
			}break;
			
			

		}
		// This catches every case that left the sound empty, mainly the color_* group. Because the
		// sound is cleared at the top, those bricks always end with "Brick/default" and not with
		// an empty key.
		if (string.IsNullOrEmpty(b.sound)) 
		{
			b.sound = "Brick/default";		
		}

		// Starting from the cube template means a typeMesh that matches no case below still gets a
		// cube shell. quarterTurns stays 0 unless the cube case changes it.
		GameObject _empty = GameMaster.instance.emptyCube;
		int quarterTurns = 0;
		switch (b.typeMesh) 
		{
		case Consts.MeshBricks.cube:
			{	
				// This assigns the same template as the starting value above; the case exists so
				// that the cube can get its random turn.
				_empty = GameMaster.instance.emptyCube;
				// Random.Range with int arguments leaves out the upper bound, so this gives 0, 1,
				// 2 or 3. Multiplied by 90 that is a yaw of 0, 90, 180 or 270 degrees, turning the
				// cube shell without changing its outline.
				quarterTurns = UnityEngine.Random.Range(0,4);
			}break;
		// None of the non-cube meshes set quarterTurns, so their shells keep the template's own
		// orientation with zero extra yaw.
		case Consts.MeshBricks.triangle:
			{	
				_empty = GameMaster.instance.emptyTriangle;
			}break;
		case Consts.MeshBricks.triangle_2:
			{	
				_empty = GameMaster.instance.emptyTriangle_2;
			}break;
		case Consts.MeshBricks.triangle_3:
			{	
				_empty = GameMaster.instance.emptyTriangle_3;
			}break;
		case Consts.MeshBricks.romb:
			{	
				_empty = GameMaster.instance.emptyRomb;
			}break;
		case Consts.MeshBricks.pyramide:
			{	
				_empty = GameMaster.instance.emptyPyramide;
			}break;
		case Consts.MeshBricks.sixgran:
			{	
				_empty = GameMaster.instance.emptySixgran;
			}break;
		}

		// The shell is created at the brick's world position, turned quarterTurns times 90 degrees
		// about Y, and parented to b.transform so it moves with the brick. For example,
		// quarterTurns 2 gives Quaternion.Euler(0, 180, 0). With this Instantiate overload the
		// position and rotation are in world space, and the new object is stored in b.emptyBrick.
		b.emptyBrick = Instantiate (_empty,b.transform.position,Quaternion.Euler (0, quarterTurns*90, 0) , b.transform);
	}
}
