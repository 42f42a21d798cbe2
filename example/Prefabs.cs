/*
 * Load turns a Resources path into a GameObject assembled on the spot with Scenes.Obj, and returns
 * null for any path it does not know. Exact names go first to their own builders. Four name sets
 * then pick plain builds or the trail and shooter builders, and the "brickParticles/" and
 * "Levels/" prefixes come last. The builders also connect the parts later code looks up: the icon
 * Image on an effect drop, the particle system on a shooter, and the Brick type and mesh on each
 * brick of a generated level.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The prefabs of the Resources folder, made when Resources.Load asks for them (everything made
/// here is an asset): the ball, the paddle and its mover, weapons, shapes, trails, auras, shots,
/// particles, the effect drop and icon, the levels, and the records the menu scene instantiates.
/// Unknown paths give null, as in Unity.
/// </summary>
public static class Prefabs
{
    /// <summary>
    /// Each name here is built as a bare object with only a MeshRenderer.
    /// </summary>
    static readonly HashSet<string> Shapes = new HashSet<string> {
        "EmptyCube", "EmptyTriangle", "EmptyTriangle_2", "EmptyTriangle_3", "EmptyRomb", "EmptyPyramide", "EmptySixgran" };

    /// <summary>
    /// Each name here gets only a ParticleSystem; brick particle names are matched separately by
    /// their prefix.
    /// </summary>
    static readonly HashSet<string> Particles = new HashSet<string> {
        "SparksFromPaddle", "DeathPaddle", "explosion_fire", "explosion_balls", "explosion_ice_brick", "explosion_plasma_brick",
        "aura_fire", "aura_omega", "aura_electro", "aura_ice", "shootBall_lightning" };

    /// <summary>
    /// These names go through Trail, so each gets a Trail root with a TrailRenderer child.
    /// </summary>
    static readonly HashSet<string> Trails = new HashSet<string> {
        "trail_default", "trail_fire", "trail_omega", "trail_electro", "trail_ice" };

    /// <summary>
    /// These names go through Shooter, which wires the Shoot script to its own ParticleSystem.
    /// </summary>
    static readonly HashSet<string> Shooters = new HashSet<string> {
        "particle_Pistol", "particle_Automatic", "particle_Rocket", "particle_PlasmaGun", "shootBall_spiral_blue" };

    // One-hit bricks for first levels and the tutorial, and a mixed set with stronger ones.
    static readonly Consts.Bricks[] WeakBricks = {
        Consts.Bricks.brick_default, Consts.Bricks.herbs_1, Consts.Bricks.crate_1, Consts.Bricks.ground_3,
        Consts.Bricks.water_1, Consts.Bricks.wood_tile_2, Consts.Bricks.sand_1, Consts.Bricks.road_1 };
    /// <summary>
    /// Twelve entries. Levels index into this array with a modulo, so changing its length changes
    /// which brick lands where in every level after level 1.
    /// </summary>
    static readonly Consts.Bricks[] MixedBricks = {
        Consts.Bricks.herbs_1, Consts.Bricks.color_red, Consts.Bricks.bricks_1, Consts.Bricks.water_1,
        Consts.Bricks.stone_1, Consts.Bricks.pollen_yellow_1, Consts.Bricks.wood_1, Consts.Bricks.metal_1,
        Consts.Bricks.crate_3, Consts.Bricks.plant_1, Consts.Bricks.floor_2, Consts.Bricks.brick_default };

    /// <summary>
    /// Order matters: the exact names are checked before the sets, and the prefixes are checked
    /// last. A name placed in two sets is built by the first set that matches.
    /// </summary>
    public static GameObject Load(string path)
    {
        switch (path)
        {
            case "Ball": return Ball();
            case "Paddle": return Paddle();
            case "paddleMove": return PaddleMove();
            case "shootBall_omega": return ShotBall();
            case "Effect_go": return EffectDrop();
            case "Effect_active_ui": return EffectIcon();
            case "UI/Shop_Item": return Record<Shop_Item_Record>(path);
            case "UI/Shop_Item_Currency": return Record<Shop_Item_Currency_Record>(path);
            case "UI/Help_Record": return Record<Help_Effects_Record>(path);
            case "UI/PanelLevel": return PanelLevel();
        }
        if (Shapes.Contains(path))
            return Scenes.Obj(path, null, typeof(MeshRenderer));
        if (Particles.Contains(path))
            return Scenes.Obj(path, null, typeof(ParticleSystem));
        if (Trails.Contains(path))
            return Trail(path);
        if (Shooters.Contains(path))
            return Shooter(path);
        Consts.Bricks type;
        // "brickParticles/" is 15 characters long, so "brickParticles/wood_1" gives "wood_1". That
        // name must parse as a Consts.Bricks value, otherwise the path falls through and the
        // result is null.
        if (path.StartsWith("brickParticles/") && Enum.TryParse(path.Substring(15), out type))
            return Scenes.Obj(path.Substring(15), null, typeof(ParticleSystem));
        if (path.StartsWith("Levels/"))
            return Level(path.Substring(7));
        return null;
    }

    static GameObject Ball()
    {
        GameObject go = Scenes.Obj("Ball", null, typeof(Rigidbody), typeof(SphereCollider), typeof(MeshRenderer), typeof(Ball));
        // A kinematic rigidbody is not moved by gravity or collisions, so the ball stays where it
        // is put until something else moves it.
        go.GetComponent<Rigidbody>().isKinematic = true;
        return go;
    }

    // The points where weapons are mounted and the segments that tell the ball where it hit.
    static GameObject Paddle()
    {
        GameObject go = Scenes.Obj("Paddle", null, typeof(BoxCollider), typeof(MeshRenderer), typeof(Animation), typeof(Paddle));
        // Mount points sit at local (x, 0, z): the outer ones at x ±1, the inner ones at ±0.5, and
        // the centre one furthest forward at z 0.4.
        Point("point_Left", go, -1f, 0.2f);
        Point("point_Right", go, 1f, 0.2f);
        Point("point_Center_Left", go, -0.5f, 0.3f);
        Point("point_Center_Right", go, 0.5f, 0.3f);
        Point("point_Center", go, 0f, 0.4f);
        string[] names = { "Collider_Left_Edge", "Collider_Left", "Collider_Center", "Collider_Right", "Collider_Right_Edge" };
        for (int i = 0; i < names.Length; i++)
        {
            // For i from 0 to 4, (i - 2) * 0.4 puts the segments at x -0.8, -0.4, 0, 0.4 and 0.8.
            GameObject seg = Point(names[i], go, (i - 2) * 0.4f, 0f);
            seg.AddComponent<BoxCollider>().isTrigger = true;
            // Each segment stores (i - 2) * 1.5, giving -3, -1.5, 0, 1.5 and 3 from the left edge
            // to the right edge. Its collider is a trigger, so it reports contacts without pushing
            // the ball.
            seg.AddComponent<PaddleCollider>().value = (i - 2) * 1.5f;
        }
        return go;
    }

    static GameObject Point(string name, GameObject parent, float x, float z)
    {
        // Called with no component types, so the result is an empty child placed at local y 0.
        GameObject go = Scenes.Obj(name, parent);
        go.transform.localPosition = new Vector3(x, 0, z);
        return go;
    }

    static GameObject PaddleMove()
    {
        GameObject go = Scenes.Obj("paddleMove", null, typeof(PaddleMove));
        // The trigger area is a child of the mover, not a sibling of it.
        GameObject area = Scenes.Obj("PaddleArea", go, typeof(BoxCollider), typeof(PaddleArea));
        area.GetComponent<BoxCollider>().isTrigger = true;
        return go;
    }

    static GameObject Shooter(string name)
    {
        GameObject go = Scenes.Obj(name, null, typeof(ParticleSystem), typeof(Shoot));
        go.GetComponent<Shoot>().particle = go.GetComponent<ParticleSystem>();
        return go;
    }

    static GameObject ShotBall()
    {
        GameObject go = Scenes.Obj("shootBall_omega", null, typeof(Rigidbody), typeof(SphereCollider), typeof(ShootByBall));
        go.GetComponent<SphereCollider>().isTrigger = true;
        return go;
    }

    static GameObject Trail(string name)
    {
        GameObject go = Scenes.Obj(name, null, typeof(Trail));
        // The TrailRenderer sits on a child named "trail", with a trail time of 0.3 seconds.
        Scenes.Obj("trail", go, typeof(TrailRenderer)).GetComponent<TrailRenderer>().time = 0.3f;
        return go;
    }

    static GameObject EffectDrop()
    {
        GameObject go = Scenes.Obj("Effect_go", null, typeof(Rigidbody), typeof(BoxCollider), typeof(Effect));
        go.GetComponent<BoxCollider>().isTrigger = true;
        // EffectMaster.Get_Effect_GO only searches for the "icon" child by name when myImg is
        // still unset, so setting it here saves that lookup.
        go.GetComponent<Effect>().myImg = Scenes.Obj("icon", go, typeof(Image)).GetComponent<Image>();
        return go;
    }

    static GameObject EffectIcon()
    {
        return Scenes.Fill(Scenes.Obj("Effect_active_ui", null, typeof(RectTransform), typeof(EffectActive)).GetComponent<EffectActive>()).gameObject;
    }

    static GameObject Record<T>(string path) where T : Component
    {
        // Substring(3) removes "UI/": "UI/Shop_Item" builds an object named "Shop_Item" that holds
        // the record type T.
        return Scenes.Fill(Scenes.Obj(path.Substring(3), null, typeof(RectTransform), typeof(T)).GetComponent<T>()).gameObject;
    }

    static GameObject PanelLevel()
    {
        GameObject go = Scenes.Obj("PanelLevel", null, typeof(Image), typeof(Button), typeof(PanelLevel));
        Scenes.Fill(go.GetComponent<PanelLevel>(), "snapScrolling", "imgCurrent");
        return go;
    }

    /// <summary>
    /// Placeholder levels: chapter 0 level 1 (the tutorial, 64 one-hit bricks) and chapters 1-9
    /// levels 1-5 (8 to 24 bricks; level 1 one-hit types, later levels mixed types, from level 3
    /// some bricks carry another on top). Bricks are named Brick_1, Brick_2... (Brick_N_top for
    /// the stacked ones), rows of 8 from the far end of the field.
    /// </summary>
    static GameObject Level(string name)
    {
        int c, l;
        string[] p = name.Split('_');
        // "Chapter_3_level_2" splits into {"Chapter", "3", "level", "2"}, which gives c 3 and l 2.
        // Any other shape, or a number that does not parse, gives null.
        if (p.Length != 4 || p[0] != "Chapter" || p[2] != "level" || !int.TryParse(p[1], out c) || !int.TryParse(p[3], out l))
            return null;
        // Chapter 0 allows only level 1. Chapters 1 to Consts.cntChapters allow levels 1 to 5.
        // Everything else is null.
        if (!(c == 0 && l == 1) && !(c >= 1 && c <= Consts.cntChapters && l >= 1 && l <= 5))
            return null;

        GameObject level = new GameObject(name);
        // Chapter 0 has 64 bricks. Otherwise the count grows by 4 per level: level 1 has 8 and
        // level 5 has 24.
        int count = c == 0 ? 64 : 8 + 4 * (l - 1);
        Consts.Bricks[] types = (c == 0 || l == 1) ? WeakBricks : MixedBricks;
        for (int i = 0; i < count; i++)
        {
            // Adding the row (i / 8), c and l shifts the type pattern for each row and each level.
            // For example, c 1, l 2 and i 9 give 9 + 1 + 1 + 2 = 13, and 13 % 12 = 1 picks
            // color_red from MixedBricks. The mesh is the column number cast to Consts.MeshBricks.
            GameObject b = Brick("Brick_" + (i + 1), level, types[(i + i / 8 + c + l) % types.Length], (Consts.MeshBricks)(i % 8));
            // Columns run from x 3 to x 17 in steps of 2, and rows step back by 1.1 from z 16.
            // Brick 10 (i 9) sits at (5, 0.5, 14.9).
            b.transform.localPosition = new Vector3(3 + 2 * (i % 8), 0.5f, 16f - 1.1f * (i / 8));
            // From level 3 on, bricks with i = 0, 6, 12 and so on get a cube child one unit up,
            // named for example "Brick_1_top". Its type is picked by i alone, without the row and
            // level shift.
            if (l >= 3 && i % 6 == 0)
                Brick(b.name + "_top", b, types[i % types.Length], Consts.MeshBricks.cube).transform.localPosition = new Vector3(0, 1f, 0);
        }
        return level;
    }

    static GameObject Brick(string name, GameObject parent, Consts.Bricks type, Consts.MeshBricks mesh)
    {
        GameObject go = Scenes.Obj(name, parent, typeof(Rigidbody), typeof(BoxCollider), typeof(MeshRenderer), typeof(Brick));
        go.GetComponent<Brick>().type = type;
        go.GetComponent<Brick>().typeMesh = mesh;
        return go;
    }
}
