// The host's part: builds what the game's Unity scene would hold, as blank placeholders, joined as the
// scene joins them. Unity loads this from a scene file; here it is code.
using PathologicalGames;
using UnityEngine;

public static class Scene
{
    /// <summary>
    /// Bullet's default mask, 1 &lt;&lt; 23, is the enemy layer, and each bullet prefab below gets
    /// the other side's layer as its mask.
    /// </summary>
    public const int PlayerLayer = 8, EnemyLayer = 23;

    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.position = new Vector3(x, y);
        go.SetActive(active);
        return go;
    }

    static GameObject Pool(string name, params GameObject[] prefabs)
    {
        // Setting poolName after AddComponent is in time: Awake, which registers the pool in
        // PoolManager.Pools under that name, waits until EndLoad. Prefab names are those later
        // passed to Spawn, such as Bullet1 or Coin.
        SpawnPool pool = Make(name).AddComponent<SpawnPool>();
        pool.poolName = name;
        foreach (GameObject prefab in prefabs)
            pool._perPrefabPoolOptions.Add(new PrefabPool { prefab = prefab.transform });
        return pool.gameObject;
    }

    // Prefabs are assets, not in the scene: inactive until a pool spawns a copy.
    static GameObject Enemy(string name, bool boss)
    {
        GameObject go = Make(name, active: false);
        go.layer = EnemyLayer;
        // This radius adds to the bullet's in the hit test: a bullet path within 0.2 + 0.5 = 0.7
        // units hits a normal enemy, and within 1.7 a boss.
        go.AddComponent<SphereCollider>().radius = boss ? 1.5f : 0.5f;
        go.AddComponent<Animator>();
        BaseEnemy enemy = boss ? go.AddComponent<BossEnemy>() : go.AddComponent<BaseEnemy>();
        enemy.animManager = go.AddComponent<EnemyAnimManager>();
        enemy.parentAnchor = go.transform;
        // Normal enemies end here with 10 hp. The boss gets 200 hp, three firing points and a
        // launcher turned 180 degrees so its up points down, firing Bullet2 at the player layer
        // once a second.
        if (!boss) return go;
        enemy.type = EnemyType.Boss;
        enemy.maxHP = 200;
        ((BossEnemy)enemy).bulletStartPos = new[] { Make("Mouth", go.transform, 0, -1).transform, Make("LeftGun", go.transform, -1, -1).transform, Make("RightGun", go.transform, 1, -1).transform };
        GameObject launcher = Make("Launcher", go.transform, 0, -1);
        launcher.transform.localEulerAngles = new Vector3(0, 0, 180);
        BaseBulletLaunch launch = launcher.AddComponent<BaseBulletLaunch>();
        launch.id = 2;
        launch.coolTime = 1;
        return go;
    }

    static GameObject Prefab<T>(string name) where T : Component, new()
    {
        GameObject go = Make(name, active: false);
        go.AddComponent<T>();
        return go;
    }

    static GameObject BulletPrefab(string name, int targetLayer)
    {
        GameObject go = Prefab<Bullet>(name);
        go.GetComponent<Bullet>().targetLayers = 1 << targetLayer;
        return go;
    }

    static WingPlane Wing(string name, Transform player, float x)
    {
        // Wings are children of the player at y -4.5 with a launcher of default id 1.
        GameObject go = Make(name, player, x, -4.5f);
        go.AddComponent<BaseBulletLaunch>();
        Make(name + "Propeller", go.transform, x, -4.5f).AddComponent<PropellerAnim>();
        return go.AddComponent<WingPlane>();
    }

    public static void Build()
    {
        // Reset must come first: it drops any earlier scene and holds Awake and OnEnable back
        // until EndLoad, so every reference set below is in place when they run.
        Host.Reset();
        GameObject camera = Make("Camera");
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraController>();

        // Coin belongs to the enemy pool because ChangeToCoin and BeAttack's drops spawn from
        // EnemyPool.
        GameObject enemyPool = Pool("EnemyPool", Enemy("Enemy1", false), Enemy("Enemy2", false), Enemy("Boss1", true), Prefab<DropProp>("Coin"));
        enemyPool.AddComponent<EnemyPrefabsCollection>();
        Pool("PlayerParticlePool", Prefab<ParticleSystem>("FX_jiguangkou"), Prefab<ParticleSystem>("FX_jiguangkou02"), Prefab<ParticleSystem>("FX_chibang01"),
            Prefab<ParticleSystem>("FX_feijihudun01"), Prefab<ParticleSystem>("FX_xuepin"), Prefab<ParticleSystem>("FX_chongci01"), Prefab<ParticleSystem>("FX_suduxian01"));
        Pool("BulletPool", BulletPrefab("Bullet1", EnemyLayer), BulletPrefab("Bullet2", PlayerLayer));

        GameObject background = Make("Background");
        background.AddComponent<MeshRenderer>().sharedMaterials = new[] { new Material() };
        background.AddComponent<TextureAnim>();
        GameObject rewardBackground = Make("RewardBackground", active: false);
        BackgroundTypeManager backgrounds = Make("Backgrounds").AddComponent<BackgroundTypeManager>();
        // The manager swaps the normal background, with its Move, for the inactive reward
        // background on SwitchRewardSpace.
        backgrounds.move = background.AddComponent<Move>();
        backgrounds.BlackGO = Make("Black", active: false);
        backgrounds.normalBackground = background;
        backgrounds.rewardSpaceBackground = rewardBackground;
        Make("Clouds").AddComponent<CloudMoveManager>().speed = 2;

        GameObject ui = Make("UI");
        GamePlayerUIControllor playerUI = ui.AddComponent<GamePlayerUIControllor>();
        playerUI.skillBoard = Make("SkillBoard", ui.transform);
        // The arrays follow their enums: BossHint is BossIsComming (0), WinHint is Win (1), and
        // MoveGuide is GamePlayerMoveGuide (0).
        playerUI.levelHints = new[] { Make("BossHint", ui.transform, active: false), Make("WinHint", ui.transform, active: false) };
        ui.AddComponent<UIGuideControllor>().guides = new[] { Make("MoveGuide", ui.transform, active: false) };
        GameObject invincible = Make("InvincibleEffect", active: false);

        GameObject player = Make("Player", null, 0, -4);
        player.layer = PlayerLayer;
        player.AddComponent<PlayerMoveController>();
        player.AddComponent<PlayerSelfSkill>();
        player.AddComponent<PlayerParticleController>();
        BaseBulletLaunch launch = player.AddComponent<BaseBulletLaunch>();
        // The player's launcher keeps id 1 and cool time 0.2, so it fires Bullet1 for 5 damage
        // about five times a second of game time.
        launch.bulletDamage = 5;
        PlayerController playerController = player.AddComponent<PlayerController>();
        GameObject beam = Make("Beam", player.transform, 0, -4);
        playerController.ultimate = beam.AddComponent<UltimateController>();
        playerController.ultimate.particle = beam.AddComponent<ParticleSystem>();
        playerController.ultimate.anim = beam.AddComponent<Animator>();
        playerController.wingPlanes = new[] { Wing("Wing1", player.transform, -1), Wing("Wing2", player.transform, 1) };

        // The game manager comes last, and its GameController last of all.
        GameObject manager = Make("GameManager");
        manager.AddComponent<GameData>();
        manager.AddComponent<TimeManager>();
        CreateEnemyManager enemyManager = manager.AddComponent<CreateEnemyManager>();
        enemyManager.runModel = CreateEnemyManager.RunModel.Run;
        enemyManager.invincibleGO = invincible;
        manager.AddComponent<RewardSpace>();
        manager.AddComponent<AudioSource>();
        // Clips follow SoundName order, so index 0 is MustKill.
        manager.AddComponent<AudioManger>().clips = new[] { new AudioClip { name = "MustKill" } };
        // GameController.Start calls into the player, skill, move and enemy managers, and Start
        // runs in scene order. Being last lets PlayerController.Start init its launcher before
        // StartGame starts it.
        manager.AddComponent<GameController>();
        // Ending the load runs Awake and OnEnable on every active behaviour, which fills the
        // Instance fields and registers the pools.
        Host.EndLoad();
    }
}
