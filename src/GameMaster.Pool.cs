using System.Collections;
using System.Linq;
using UnityEngine;

public partial class GameMaster : MonoBehaviour
{
    // How many inactive objects of each kind wait in the pool when a level starts.
    const int
        poolEffects = 5,
        poolEffectsActive = 10,
        poolExplosions = 3,
        poolBrickParticles = 2;

    /// <summary>
    /// Fills the pool with what a level takes from it: effect drops, effect icons, explosions and
    /// the break particles of the level's bricks. Everything waits inactive.
    /// </summary>
    public IEnumerator AdditingToPoll() {
        PoolManager pool = PoolManager.instance;

        pool.AddObjects(s_effectPrefab, poolEffects);
        pool.AddObjects(s_effectActivePrefab, poolEffectsActive);

        pool.AddObjects(s_explosion_fire, poolExplosions);
        pool.AddObjects(s_explosion_balls, poolExplosions);
        pool.AddObjects(s_explosion_ice_brick, poolExplosions);
        pool.AddObjects(s_explosion_plasma_brick, poolExplosions);

        foreach (string particle in list_bricks.Where(b => b).Select(b => b.brickParticle).Where(p => !string.IsNullOrEmpty(p)).Distinct()) {
            pool.AddObjects(particle, poolBrickParticles);
        }

        yield return null;
    }
}
