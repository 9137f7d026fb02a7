// The level's prefabs, kept under an inactive holder of "02_game" and wired into its Prefabs object by the indices
// the code uses: plants by PLANT_TYPE, enemies by ENEMY_TYPE, bosses as Enemies picks them, parachutes, effects, texts.
using System;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Parent for every prefab object made here; Plant, Ammo, Enemy, GoodPilot, Parachute and Frog
    /// all place their objects under it, so it must be set before they are called.
    /// </summary>
    static Transform _prefabs;
    /// <summary>
    /// Three gadget objects, one array shared by every plant.
    /// </summary>
    static GameObject[] _gadgets;

    static Prefabs GamePrefabs(Transform holder)
    {
        // Assigned first because every helper below places its objects under it.
        _prefabs = holder;
        Prefabs p = Obj("Prefabs").AddComponent<Prefabs>();
        Bonus bonus = Obj("Bonus", holder).AddComponent<Bonus>();
        bonus.gameObject.AddComponent<MeshRenderer>();
        bonus.startSpeed = 1f;
        // The bonus prefab is made first, so the box parachute and the frog can both carry it.
        Fill(bonus);

        // Plants by PLANT_TYPE with their upgrade entity; ammo ids by the BOX_* order (AeroEnemy._id = type - 21).
        _gadgets = new[] { Obj("Gadget1", holder), Obj("Gadget2", holder), Obj("Gadget3", holder) };
        // Ten slots indexed by PLANT_TYPE; any slot not assigned below stays null.
        p._plantPrefabs = new BasePlant[10];
        // Ammo ids: pepper 0, cucumber 1, tomato 2, sunflower 3, peas 4, corn 5; pumpkin and
        // eggplant get no ammo.
        p._plantPrefabs[(int)PLANT_TYPE.PEAS] = Plant<Peas>("Peas", UPGRADE_ENTITY.PEAS, Ammo<PeasAmmo>("PeasAmmo", 4));
        p._plantPrefabs[(int)PLANT_TYPE.PUMPKIN] = Plant<Pumpkin>("Pumpkin", UPGRADE_ENTITY.PUMPKIN, null);
        p._plantPrefabs[(int)PLANT_TYPE.TOMATO] = Plant<Tomato>("Tomato", UPGRADE_ENTITY.TOMATO, Ammo<TomatoAmmo>("TomatoAmmo", 2));
        p._plantPrefabs[(int)PLANT_TYPE.CUCUMBER] = Plant<Cucumber>("Cucumber", UPGRADE_ENTITY.CUCUMBER, Ammo<CucumberAmmo>("CucumberAmmo", 1));
        PepperAmmo pepperAmmo = Ammo<PepperAmmo>("PepperAmmo", 0);
        // The pepper's ammo gets a Fire object under the holder.
        pepperAmmo.fire = Obj("Fire", holder).AddComponent<Fire>();
        p._plantPrefabs[(int)PLANT_TYPE.PEPPER] = Plant<Pepper>("Pepper", UPGRADE_ENTITY.PEPPER, pepperAmmo);
        p._plantPrefabs[(int)PLANT_TYPE.CORN] = Plant<Corn>("Corn", UPGRADE_ENTITY.CORN, Ammo<CornAmmo>("CornAmmo", 5));
        p._plantPrefabs[(int)PLANT_TYPE.SUNFLOWER] = Plant<SunflowerAG>("Sunflower", UPGRADE_ENTITY.SUNFLOWER, Ammo<SunflowerAmmo>("SunflowerAmmo", 3));
        // The eggplant only sits in BossPlant's cage; it has no upgrade of its own and shoots nothing.
        p._plantPrefabs[(int)PLANT_TYPE.EGGPLANT] = Plant<Eggplant>("Eggplant", UPGRADE_ENTITY.FERTILIZER, null);
        p._fertilizerPrefab = Obj("Fertilizer", holder).AddComponent<Fertilizer>();

        // Sized by the count of ENEMY_TYPE values; a type not assigned below keeps a null slot.
        p._enemyPrefabs = new BaseEnemy[Enum.GetValues(typeof(ENEMY_TYPE)).Length];
        BaseEnemy[] e = p._enemyPrefabs;
        e[(int)ENEMY_TYPE.INFANTRY] = Enemy<Infantry>("Infantry");
        // The infantry throws its grenade at the fertilizer and is gone (Infantry.NextPhase): its art has no attack loop.
        foreach (string clip in new[] { "land_loop", "land_end", "mov", "jump_start", "jump", "jump_end", "mov2", "jump_start2", "jump2", "jump_end2", "spc_start", "spc_end", "at", "at2", "death", "death_loop", "death2", "death_loop2" })
        {
            // The clips are added by name only; each AnimationClip added is empty.
            e[(int)ENEMY_TYPE.INFANTRY].anim.AddClip(new AnimationClip(), clip);
        }
        e[(int)ENEMY_TYPE.HEAVY_INFANTRY] = Enemy<HeavyInfantry>("HeavyInfantry");
        Kamikaze kamikaze = Enemy<Kamikaze>("Kamikaze");
        // The wick and the kamikaze refer to each other, and Fill runs on the wick only once its
        // back reference is set.
        kamikaze.wick = Obj("wick", kamikaze.transform).AddComponent<KamikazeWick>();
        kamikaze.wick.kamikaze = kamikaze;
        Fill(kamikaze.wick);
        e[(int)ENEMY_TYPE.KAMIKAZE] = kamikaze;
        e[(int)ENEMY_TYPE.PILOT] = Enemy<Pilot>("Pilot");
        Gravedigger gravedigger = Enemy<Gravedigger>("Gravedigger");
        gravedigger.plate = Plate(gravedigger.transform);
        e[(int)ENEMY_TYPE.GRAVEDIGGER] = gravedigger;
        // CARROT_BOMBER_GADGET and _COIN both take prefab 6 (Enemies.NewEnemy).
        e[(int)ENEMY_TYPE.CARROT_BOMBER_GADGET] = e[(int)ENEMY_TYPE.CARROT_BOMBER_COIN] = Enemy<CarrotBomber>("CarrotBomber");
        e[(int)ENEMY_TYPE.RED_BARON] = Enemy<RedBaron>("RedBaron");
        e[(int)ENEMY_TYPE.INTELLIGENT] = Enemy<Intelligent>("Intelligent");
        e[(int)ENEMY_TYPE.ELUSIVE] = Enemy<Elusive>("Elusive");
        e[(int)ENEMY_TYPE.STURDY_FELLOW] = Enemy<SturdyFellow>("SturdyFellow");
        e[(int)ENEMY_TYPE.PYROTECHNIST] = Pyrotechnist();
        SeniorGravedigger senior = Enemy<SeniorGravedigger>("SeniorGravedigger");
        senior.plate = Plate(senior.transform);
        // The senior gravedigger's two extra skins replace the empty smrAdd array that Enemy gives
        // it.
        senior.smrAdd = new[] { Skin("smrAdd0", senior.transform), Skin("smrAdd1", senior.transform) };
        e[(int)ENEMY_TYPE.SENIOR_GRAVEDIGGER] = senior;
        e[(int)ENEMY_TYPE.JACKSON] = Enemy<Jackson>("Jackson");
        e[(int)ENEMY_TYPE.GORILLA] = Gorilla("Gorilla", false);
        e[(int)ENEMY_TYPE.GORILLA_BIG] = Gorilla("GorillaBig", true);
        e[(int)ENEMY_TYPE.CARROT] = Enemy<Carrot>("Carrot");
        // AGENT: the carrot bomb that walks back to the boss (Dracula is hurt only by it); pilots drop it too.
        e[(int)ENEMY_TYPE.AGENT] = Enemy<CarrotBombNew>("Agent");
        // CarrotBomber drops a PILOT_GOOD and casts it to CarrotBox.
        CarrotBox box = Enemy<CarrotBox>("CarrotBox");
        box.glows = new[] { Obj("glow1", box.transform), Obj("glow2", box.transform), Obj("glow3", box.transform) };
        box.box = Obj("box", box.transform).AddComponent<MeshFilter>();
        // The box's mesh is a quad with 4 UV entries, as the boom meshes below are.
        box.box.sharedMesh = Quad(4);
        e[(int)ENEMY_TYPE.PILOT_GOOD] = box;
        // The six BOX_* types all take prefab 21 as AeroEnemy.
        AeroEnemy aero = Enemy<AeroEnemy>("AeroEnemy", holder, false);
        aero.box = Obj("box", aero.transform).AddComponent<MeshRenderer>().transform;
        aero.box.gameObject.AddComponent<AlignRotate>(); // the box hangs upright while its parachute swings
        e[(int)ENEMY_TYPE.BOX_PEPPER] = aero;
        Dyson dyson = Enemy<Dyson>("Dyson");
        // Two blank sounds for Dyson; below, three for the captain, three for Zombopoleon, eight
        // for the king and four for Dracula.
        dyson.sounds = Assets<AudioClip>(2);
        e[(int)ENEMY_TYPE.DYSON] = dyson;

        // Enemies.StartLevel: 1 DEFAULT, 2 the caged plants and frog, 3 ZOMBOPOLEON, 4 KING, 5 DRACULA.
        Captain captain = Enemy<Captain>("Captain");
        captain.sounds = Assets<AudioClip>(3);
        BossPlant bossPlant = Enemy<BossPlant>("BossPlant", holder, false);
        // The cage material is made with a null shader, as Skin makes its materials.
        bossPlant.cageMat = new Material((Shader)null);
        bossPlant.effect = Obj("CageEffect", holder).transform;
        bossPlant.cage = Obj("cage", bossPlant.transform);
        Zombopoleon zombopoleon = Enemy<Zombopoleon>("Zombopoleon");
        zombopoleon.sounds = Assets<AudioClip>(3);
        // The bosses' bullets are made as non-animated enemies under the holder.
        zombopoleon.bullet = Enemy<ZombopoleonBullet>("ZombopoleonBullet", holder, false);
        KingBoss king = Enemy<KingBoss>("King");
        king.sounds = Assets<AudioClip>(8);
        king.bulletPrefab = Enemy<KingBullet>("KingBullet", holder, false);
        Dracula dracula = Enemy<Dracula>("Dracula");
        dracula.sounds = Assets<AudioClip>(4);
        // Index 0 stays null, so the bosses sit at indices 1 to 5 in the order the comment above
        // gives.
        p._bossPrefabs = new DefaultBoss[] { null, captain, bossPlant, zombopoleon, king, dracula };

        // Two good pilots, each with its own ammo keeping the default id of -1.
        p._goodPilotBase = new[] { GoodPilot<PilotGood>("PilotGood", Ammo<PilotAmmo>("PilotAmmo")), GoodPilot<RedBaronGood>("RedBaronGood", Ammo<RedBaronAmmo>("RedBaronAmmo")) };
        // The bomb parachute gets no bonus; the box parachute's cargo carries the bonus prefab.
        p._aeroPrafab = new[] { Parachute<Aerobomb>("ParachuteBomb", null), Parachute<Aerobox>("ParachuteBox", bonus) };

        // Four explosion prefabs, each with a 4-UV quad mesh and a renderer.
        p._boom = new Boom[4];
        for (int i = 0; i < p._boom.Length; i++)
        {
            GameObject o = Obj("Boom" + i, holder);
            o.AddComponent<MeshFilter>().sharedMesh = Quad(4);
            o.AddComponent<MeshRenderer>();
            p._boom[i] = o.AddComponent<Boom>();
        }
        // Seven blank effect objects named "Effect0" to "Effect6".
        p._fertelizerEffect = new GameObject[7];
        for (int i = 0; i < p._fertelizerEffect.Length; i++)
        {
            p._fertelizerEffect[i] = Obj("Effect" + i, holder);
        }
        // The frog drops the same bonus prefab as the box parachute.
        p._frog = Frog(bonus);
        p._comicsTextPrefab = Obj("ComicsText", holder).AddComponent<ComicsText>();
        // One sprite for each COMICS_TEXT value.
        p._comicsTextPrefab.sprites = Assets<Sprite>(Enum.GetValues(typeof(COMICS_TEXT)).Length);
        Fill(p._comicsTextPrefab);
        // Five speech-bubble text prefabs.
        p._bubleTexts = new BubleText[5];
        for (int i = 0; i < p._bubleTexts.Length; i++)
        {
            p._bubleTexts[i] = Obj("BubleText" + i, holder).AddComponent<BubleText>();
        }
        p._pointText = Add<PointText>("PointText", holder);
        // Fill receives the Prefabs object only after all its arrays and fields are set.
        Fill(p);
        return p;
    }

    // A plant: its ammo, ammo info, mouth (Tomato hides the mouth's renderer), upgrade parts and gadget glows.
    static T Plant<T>(string name, UPGRADE_ENTITY entity, BaseAmmo ammo) where T : BasePlant
    {
        // Placed under _prefabs, so GamePrefabs must have set it before any plant is made.
        T plant = Obj(name, _prefabs).AddComponent<T>();
        Transform t = plant.transform;
        plant.upgradeEntity = entity;
        plant.ammo = ammo;
        plant.ammoInfo = Add<AmmoInfo>("ammoInfo", t);
        plant.ammoInfo.reload = Add<CircleFillMesh>("reload", plant.ammoInfo.transform);
        plant.mouth = Obj("mouth", t).AddComponent<MeshRenderer>().transform;
        // Two upgrade parts, and the three shared gadget objects.
        plant.upgrade = new[] { Obj("upgrade1", t).transform, Obj("upgrade2", t).transform };
        plant.gadgets = _gadgets;
        // Type-specific parts: Corn gets a head skin with 61 UV entries, Pumpkin its own skin and
        // two quad meshes, Peas an AudioSource.
        Corn corn = plant as Corn;
        if (corn != null)
        {
            corn.head = Skin("head", t, 61);
        }
        Pumpkin pumpkin = plant as Pumpkin;
        if (pumpkin != null)
        {
            pumpkin.smr = Skin("smr", t);
            pumpkin.meshes = new[] { Quad(4), Quad(4) };
        }
        if (plant is Peas)
        {
            plant.gameObject.AddComponent<AudioSource>();
        }
        // Fill runs after all the plant's fields and type-specific parts are set.
        Fill(plant);
        return plant;
    }

    static T Ammo<T>(string name, int id = -1) where T : BaseAmmo
    {
        // Without an id the ammo keeps -1, as the rock, bomb and pilot ammo do.
        T ammo = Add<T>(name, _prefabs);
        ammo.ammoId = id;
        return ammo;
    }

    // An enemy; one with animations gets a skinned mesh and its freeze, thaw and poison effects. Those without
    // (items, bullets, boxes, the caged plant) have no Animation.
    static T Enemy<T>(string name, Transform parent = null, bool animated = true) where T : BaseEnemy
    {
        // With no parent given, the enemy goes under _prefabs.
        T e = Obj(name, parent ?? _prefabs).AddComponent<T>();
        // Every enemy starts with an empty smrAdd array; the senior gravedigger's is replaced
        // afterwards.
        e.smrAdd = new SkinnedMeshRenderer[0];
        // A non-animated enemy gets no skin, no effects and no Fill call.
        if (animated)
        {
            Transform t = e.transform;
            e.smr = Skin("smr", t);
            e.freezeObject = Obj("freeze", t);
            e.freezeObject.AddComponent<ParticleSystem>();
            e.freezeDestroyObject = Obj("freezeDestroy", t);
            e.freezeDestroyObject.AddComponent<ParticleSystem>();
            e.poisonObject = Obj("poison", t);
            // The poison effect uses a ParticleEmitter, while the two freeze effects use
            // ParticleSystems.
            e.poisonObject.AddComponent<ParticleEmitter>();
            Fill(e);
        }
        return e;
    }

    // The gravedigger's plate, thrown onto a shelf; shown when thrown.
    static PlateEnemy Plate(Transform parent)
    {
        // The plate is a non-animated enemy under the gravedigger, with its renderer disabled
        // until it is shown.
        PlateEnemy plate = Enemy<PlateEnemy>("plate", parent, false);
        plate.gameObject.AddComponent<MeshFilter>().sharedMesh = Quad(4);
        plate.gameObject.AddComponent<MeshRenderer>().enabled = false;
        return plate;
    }

    static Pyrotechnist Pyrotechnist()
    {
        Pyrotechnist p = Enemy<Pyrotechnist>("Pyrotechnist");
        Transform t = p.transform;
        // The rocket is a non-animated enemy under the pyrotechnist, with its renderer disabled.
        p.rocket = Enemy<PyrotechnistRocket>("rocket", t, false);
        p.rocket.gameObject.AddComponent<MeshRenderer>().enabled = false;
        p.rocket.stars = Obj("stars", p.rocket.transform).AddComponent<ParticleSystem>();
        p.rocket.fire = Obj("fire", p.rocket.transform).AddComponent<ParticleEmitter>();
        p.itemBones = new[] { Obj("item", t).transform };
        p.spec_sounds = Assets<AudioClip>(3);
        // Fill runs before the wick is added; the wick then gets its back reference to the
        // pyrotechnist.
        Fill(p);
        Obj("wick", t).AddComponent<PyrotechnistWick>().pyrotechnist = p;
        return p;
    }

    static GorillaEnemy Gorilla(string name, bool big)
    {
        GorillaEnemy g = Enemy<GorillaEnemy>(name);
        // The liana starts disabled; isBig is set only for the big gorilla.
        g.liana = Obj("liana", g.transform).AddComponent<Liana>();
        g.liana.isBig = big;
        g.liana.enabled = false;
        return g;
    }

    static GoodPilotBase GoodPilot<T>(string name, BaseAmmo ammo) where T : GoodPilotBase
    {
        T pilot = Add<T>(name, _prefabs);
        pilot.ammo = ammo;
        // GoodPilotClick sits on the pilot's own object and points back to it as its owner.
        pilot.gameObject.AddComponent<GoodPilotClick>().owner = pilot;
        return pilot;
    }

    // A parachute carrying its bomb or box (with the bonus it drops) as a child.
    static Parachute Parachute<T>(string name, Bonus bonus) where T : AeroBase
    {
        Parachute parachute = Obj(name, _prefabs).AddComponent<Parachute>();
        // The cargo is a child named "cargo"; only an Aerobox cargo gets the bonus prefab.
        T cargo = Obj("cargo", parachute.transform).AddComponent<T>();
        if (cargo is Aerobox)
        {
            (cargo as Aerobox).bonusPrefab = bonus;
        }
        return parachute;
    }

    static Frog Frog(Bonus bonus)
    {
        Frog frog = Obj("Frog", _prefabs).AddComponent<Frog>();
        frog.bonusPrefab = bonus;
        Fill(frog);
        return frog;
    }

    static SkinnedMeshRenderer Skin(string name, Transform parent, int uvs = 4)
    {
        // Each skin gets a fresh quad with uvs UV entries, 4 by default, and a new material with a
        // null shader.
        SkinnedMeshRenderer smr = Obj(name, parent).AddComponent<SkinnedMeshRenderer>();
        smr.sharedMesh = Quad(uvs);
        smr.sharedMaterial = new Material((Shader)null);
        return smr;
    }

    static Mesh Quad(int uvs)
    {
        Mesh mesh = new Mesh();
        // The UV array holds the given count of default (zero) vectors, and no vertices are set.
        mesh.uv = new Vector2[uvs];
        return mesh;
    }

    // Blank art or sound assets for an array the code indexes up to count - 1.
    static T[] Assets<T>(int count) where T : UnityEngine.Object
    {
        T[] assets = new T[count];
        for (int i = 0; i < count; i++)
        {
            // CreateInstance with nonPublic set to true can use a parameterless constructor that
            // is not public; the names run "Sprite0", "Sprite1" and so on.
            assets[i] = (T)Activator.CreateInstance(typeof(T), true);
            assets[i].name = typeof(T).Name + i;
        }
        return assets;
    }
}
