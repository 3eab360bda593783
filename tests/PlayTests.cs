/*
 * Drives the game through the stub engine and checks its behaviours end to end. Play.Start
 * rebuilds the scene, sets mode and level on PlayerData, runs an optional setup and then the first
 * Host.Step, so every test calls it before reading Waves or any other Instance. Time moves only
 * through Host.Step and Wait, touches through Host.Down, Move and Up, and results are read from
 * singleton fields, GameObject.Find and the text of Host.Show. Parallel runs are switched off
 * because all tests share Host's static object list and the game's singletons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using PathologicalGames;
using UnityEngine;
using Xunit;
using static Play;
using static UnityEngine.Host;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the scene that example/ builds, as the finger, a button or the inspector would.
public static class Play
{
    public static CreateEnemyManager Waves => CreateEnemyManager.Instance;
    /// <summary>
    /// Assertions expect "WaveGroup:" followed by the id of the wave loaded last.
    /// </summary>
    public static string LastWaveGroup => Waves.waveTransList.Last().name;

    // Builds the scene, sets what the menu or inspector would before the first frame, and runs that frame;
    // the fighter's own shooting is stopped unless asked for, so that only the test kills enemies.
    public static void Start(string mode = "Level", int level = 1, Action setup = null, bool shooting = false)
    {
        // Rebuilding on each call lets a test Start again for a fresh run, as the loop at the end
        // of the level test does.
        Scene.Build();
        PlayerData.Instance.SetGameMode(mode);
        PlayerData.Instance.selectedLevel = level;
        // setup runs after mode and level are set but before the first frame, which already loads
        // the first wave, so run-model changes apply to it.
        setup?.Invoke();
        Host.Step();
        if (!shooting) PlayerController.Instance.StopLaunch();
    }

    /// <summary>
    /// Gives Start a setup that makes the wave manager play the given ids in order, so a test can
    /// reach a chosen wave, such as the boss, in one kill.
    /// </summary>
    public static Action TestIDList(params string[] ids) => () =>
    {
        Waves.runModel = CreateEnemyManager.RunModel.TestIDList;
        Waves.waveIdList = ids.ToList();
    };

    public static void KillWave()
    {
        // Iterates a copy, so enemies that leave curWaveEnemy while being hit do not disturb the
        // loop; damage equal to maxHP kills.
        foreach (BaseEnemy enemy in Waves.curWaveEnemy.ToArray()) enemy.BeAttack(enemy.maxHP);
    }

    public static void Drag(float fromX, float fromY, float toX, float toY)
    {
        // Press, move and release each get their own frame, so the game sees a touch begin, move
        // and end separately.
        Host.Down(fromX, fromY); Host.Step();
        Host.Move(toX, toY); Host.Step();
        Host.Up(); Host.Step();
    }

    /// <summary>
    /// True only for an object that exists and is active in the hierarchy, since GameObject.Find
    /// skips inactive ones.
    /// </summary>
    public static bool Active(string name) => GameObject.Find(name) != null;
    /// <summary>
    /// Counts the name followed by " (" in the Host.Show text, where objects appear as in "Boss1
    /// (0.0, 3.0, 0.0)"; the leading \b keeps longer names ending in the same word from counting.
    /// </summary>
    public static int Count(string name) => Regex.Matches(Host.Show(), "\\b" + name + " \\(").Count;
}

// One test for each thing the game does.
public class PlayTests
{

    [Fact]
    public void LevelRun_SpawnsScrollsAndAdvancesEachWaveThenWins()
    {
        Start("Level", 2);
        // Here and below, waveIndex is expected to point one past the id loaded last.
        Assert.Equal(new[] { "2", "4", "5", "6" }, Waves.waveIdList);
        BaseEnemy[] wave = Waves.curWaveEnemy.ToArray();
        Assert.Equal((3, 0.5f, 1.2f), (wave.Length, wave[0].delayShowTime, wave[1].transform.localScale.x));
        Assert.Same(Waves.transform, wave[1].transform.parent);
        Wait(1);
        // The first enemy has scrolled down from y 7 at 4 units a second for 1.02 s, the start
        // frame's 0.02 s plus the wait; the second holds y 5.
        Assert.Equal(7 - 4 * 1.02f, wave[0].transform.position.y, 2);
        Assert.Equal(5, wave[1].transform.position.y, 3);

        KillWave();
        // The dead wave's group is gone within 0.9 s and the group for id 4 arrives within 0.2 s
        // more.
        Wait(0.9);
        Assert.Empty(Waves.waveTransList);
        Wait(0.2);
        Assert.Equal("WaveGroup:4", LastWaveGroup);
        KillWave();
        Wait(1.1);
        Assert.Empty(Waves.curWaveEnemy);
        Wait(0.5);
        Assert.Equal(2, Waves.curWaveEnemy.Count);
        KillWave();
        Wait(1.1);
        // 4 is one past the last of the four ids, so every wave has loaded; the game still runs 31
        // s later and has ended with WinHint 2.1 s after that.
        Assert.Equal(4, Waves.waveIndex);
        Wait(31);
        Assert.True(GameData.Instance.IsStartGame);
        Wait(2.1);
        Assert.False(GameData.Instance.IsStartGame);
        Assert.True(Active("WinHint"));

        foreach (double killedAt in new[] { 29.5, 30.3 }) // the last enemy goes just before or after the 30 s limit: one wave comes
        {
            Start("Level", 2);
            Wait(killedAt);
            KillWave();
            Wait(2);
            Assert.Equal(2, Waves.waveIndex);
        }
    }

    [Fact]
    public void EndlessRun_StepsBackByTheBackCountPastTheEndButNotPastTheStart()
    {
        Start("WuJin");
        Assert.Equal(new[] { "1", "3", "2", "5", "4" }, Waves.waveIdList);
        // Index 5 is one past the end; the expected WaveGroup:5 is waveIdList[3] and the index
        // after loading is 4, so the run steps back two places, loads index 3 and moves on by one.
        Waves.waveIndex = 5;
        KillWave();
        Wait(1.1);
        Assert.Equal(4, Waves.waveIndex);
        Assert.Equal("WaveGroup:5", LastWaveGroup);

        Waves.waveIdList = new List<string> { "2" }; // stepping back past the start stops at 0
        Waves.waveIndex = 1;
        KillWave();
        Wait(1.1);
        // Stepping back two from 1 would give -1; it stops at 0, loads id 2 and leaves the index
        // at 1.
        Assert.Equal(1, Waves.waveIndex);
        Assert.Equal("WaveGroup:2", LastWaveGroup);
    }

    [Fact]
    public void TestRunModels_LoadTheLevelTheEndlessListOrTheInspectorList()
    {
        // TestLevel loads level 2 despite the endless start and leaves endless mode off;
        // TextWujing below turns a Level start into an endless run.
        Start("WuJin", 1, () => { Waves.runModel = CreateEnemyManager.RunModel.TestLevel; Waves.curLevel = 2; });
        Assert.Equal("WaveGroup:2", LastWaveGroup);
        Assert.False(PlayerData.Instance.IsWuJinGameMode());

        Start("Level", 1, () => Waves.runModel = CreateEnemyManager.RunModel.TextWujing);
        Assert.Equal("WaveGroup:1", LastWaveGroup);
        Assert.True(Waves.isWujingModel && PlayerData.Instance.IsWuJinGameMode());

        Start(setup: TestIDList("5", "1"));
        Assert.Equal("WaveGroup:5", LastWaveGroup);
        KillWave();
        Wait(1.1);
        Assert.Equal("WaveGroup:1", LastWaveGroup);
        KillWave();
        Wait(1.1);
        // After its last id the inspector list starts over at id 5, with waveIndex 0.
        Assert.Equal("WaveGroup:5", LastWaveGroup);
        Assert.Equal(0, Waves.waveIndex);
    }

    [Fact]
    public void BossWave_ShowsTheHintCyclesItsAttacksAndLaunchesWithNoTimeLimit()
    {
        Start(setup: TestIDList("1", "4"));
        KillWave();
        Wait(1.1);
        BossEnemy boss = Assert.IsType<BossEnemy>(Waves.curWaveEnemy.Single());
        Assert.True(Active("BossHint") && PlayerController.Instance.BossFightModel && Waves.isBossWave);
        Wait(1.1);
        // About 1.1 s into the boss wave the first attack fires from LeftGun with a 0.5 s delay, a
        // second later from RightGun with 0.3 s, and a second after that the second attack puts
        // Bullet2 on screen.
        Assert.Contains("Boss1 (0.0, 3.0, 0.0) anim:AttackTrigger1", Host.Show());
        Assert.Equal(("LeftGun", 0.5f), (boss.curBulletStartPos.name, boss.curBulletDalayTime));
        Wait(1);
        Assert.Equal(("RightGun", 0.3f), (boss.curBulletStartPos.name, boss.curBulletDalayTime));
        Wait(1);
        Assert.Contains("anim:AttackTrigger2", Host.Show());
        Assert.True(Active("Bullet2"));
        // 31 s pass the limit that ends other waves, yet no wave loads and the same boss remains.
        Wait(31);
        Assert.Equal(2, Waves.waveIndex);
        Assert.Same(boss, Waves.curWaveEnemy.Single());
    }

    [Fact]
    public void RewardStage_RunsItsTimeWithPickupsThenGivesTheGameBackInEndlessMode()
    {
        Start("WuJin", shooting: true);
        KillWave();
        PlayerController.Instance.StartUltimate();
        // The reward stage begins between 1.4 and 1.6 s after the kill and the beam, and lasts 7
        // s.
        Wait(1.4);
        Assert.False(RewardSpace.Instance.isRewardSpace);
        Wait(0.2);
        Assert.True(RewardSpace.Instance.isRewardSpace);
        Assert.Equal(7, RewardSpace.Instance.rewardTime, 3);
        Assert.False(Active("SkillBoard") || Active("Background") || PlayerController.Instance.UltimateState);
        Assert.True(Active("RewardBackground"));
        Assert.Contains("FX_suduxian01 (0.0, -4.0, 0.0) particles:playing", Host.Show());
        Assert.Contains("FX_chongci01 (0.0, -5.5, -0.6) particles:playing", Host.Show());
        Assert.Equal(5, Count("Coin")); // the layout's four and the killed wave's drop
        Wait(0.5);
        // Bullet1 objects are gone 0.5 s into the stage and come back within 0.4 s after it ends.
        Assert.False(Active("Bullet1"));
        Wait(6.5);
        Assert.False(RewardSpace.Instance.isRewardSpace || Active("RewardBackground") || Active("FX_suduxian01") || Active("FX_chongci01"));
        Assert.True(Active("SkillBoard") && Active("Background"));
        Wait(0.4);
        Assert.True(Active("Bullet1"));
    }

    [Fact]
    public void Invincibility_SpeedsTheSceneryUpAndEndsAfterItsWaveLoads()
    {
        Start();
        Waves.StartInvincible(2);
        Assert.True(PlayerController.Instance.isInvincible && Active("InvincibleEffect") && Active("FX_chongci01"));
        Wait(1.1);
        // Scenery runs at 5 and 10 while invincible, against 1 and 2 once it has ended.
        Assert.Equal((5f, 10f), (BackgroundTypeManager.Instance.move.speed, CloudMoveManager.Instance.speed));
        Waves.StartInvincible(2); // again while invincible: only the count is renewed
        KillWave();
        Wait(2.1);
        Assert.True(PlayerController.Instance.isInvincible);
        KillWave();
        Wait(1.1);
        // Invincibility lasts through the first new wave and ends once the second has loaded.
        Assert.False(PlayerController.Instance.isInvincible || Active("InvincibleEffect") || Active("FX_chongci01"));
        Wait(1.1);
        Assert.Equal((1f, 2f), (BackgroundTypeManager.Instance.move.speed, CloudMoveManager.Instance.speed));
    }

    [Fact]
    public void KillAll_DarkensFiresTheBeamAndTurnsTheRestIntoCoins()
    {
        Start();
        Drag(360, 640, 0, 640); // the fighter to x = -3: its beam takes the left enemy only
        BaseEnemy right = Waves.curWaveEnemy[1];
        Waves.KillAll();
        Assert.True(PlayerController.Instance.isInvincible && PlayerController.Instance.UltimateState && Active("Black"));
        Assert.Contains("GameManager (0.0, 0.0, 0.0) sound:MustKill", Host.Show());
        Wait(0.3);
        // The paused second does not count: the right enemy still stands after 0.3 s of running
        // time and is gone 0.32 s later, replaced by a Coin at its x.
        GameData.Instance.IsPause = true;
        Wait(1);
        GameData.Instance.IsPause = false;
        Vector3 stood = right.transform.position;
        Assert.Same(right, Waves.curWaveEnemy.Single());
        Wait(0.32);
        Assert.Empty(Waves.curWaveEnemy);
        Assert.Equal(stood.x, GameObject.Find("Coin").transform.position.x);
        Wait(0.4);
        Assert.False(PlayerController.Instance.isInvincible || Active("Black"));

        // During the reward stage KillAll neither makes the player invincible nor darkens the
        // screen.
        RewardSpace.Instance.isRewardSpace = true;
        Waves.KillAll();
        Assert.False(PlayerController.Instance.isInvincible || Active("Black"));

        RewardSpace.Instance.isRewardSpace = false;
        // With invincibility already started, KillAll ending leaves it on.
        Waves.StartInvincible();
        Waves.KillAll();
        Wait(1.1);
        Assert.True(PlayerController.Instance.isInvincible); // invincible waves remain
    }

    [Fact]
    public void Drag_MovesTheFighterByTheFingersDeltaWithinThePlayArea()
    {
        Start();
        Transform player = PlayerController.Instance.transform;
        Drag(360, 640, 360, 740);
        // 2 × 10 × tan 30° ≈ 11.547 units over 1280 pixels ≈ 0.00902 a pixel, so the 100 px drag
        // lifts y from -4 to about -3.098.
        float unitsPerPixel = 2 * 10 * MathF.Tan(MathF.PI / 6) / 1280;
        Assert.Equal(-4 + 100 * unitsPerPixel, player.position.y, 3);
        // Drags far past the screen clamp x to -3..3 and y to -6..3.5.
        Drag(0, 0, 2000, 2000);
        Assert.Equal("(3.0, 3.5, 0.0)", player.position.ToString());
        Drag(2000, 2000, 0, 0);
        Assert.Equal("(-3.0, -6.0, 0.0)", player.position.ToString());

        // With the guide on, the game waits; it hides within 1 s of a short drag and the game
        // starts between 1 and 1.5 s after it.
        Start(setup: () => PlayerMoveController.Instance.isGuideing = true);
        Assert.True(Active("MoveGuide"));
        Assert.False(GameData.Instance.IsStartGame);
        Drag(360, 640, 380, 640);
        Wait(1);
        Assert.False(Active("MoveGuide") || GameData.Instance.IsStartGame);
        Wait(0.5);
        Assert.True(GameData.Instance.IsStartGame);
    }

    [Fact]
    public void Beam_AimsHurtsPausesAndEndsAfterItsTime()
    {
        Start(setup: TestIDList("4"));
        BaseEnemy boss = Waves.curWaveEnemy.Single();
        UltimateController beam = PlayerController.Instance.ultimate;
        PlayerController.Instance.StartUltimate();
        Assert.True(beam.gameObject.activeSelf);
        // Smoothing drops from 200 to 30 while the beam runs and returns to 200 when it ends.
        Assert.Equal(30, PlayerMoveController.Instance.smooth);
        Wait(1);
        // One second of beam takes 60 of the boss's 200 hp and moves the main camera off x and y
        // zero.
        Assert.Equal(200 - 60, boss.hp, 1);
        Vector3 shaken = Camera.main.transform.position;
        Assert.NotEqual(0, Mathf.Abs(shaken.x) + Mathf.Abs(shaken.y));

        GameData.Instance.IsPause = true;
        Wait(0.5);
        Assert.Equal(200 - 60, boss.hp, 1);
        Assert.Equal((false, 0f), (beam.particle.isPlaying, beam.anim.speed));
        GameData.Instance.IsPause = false;
        // Asserted with no frame in between, so clearing IsPause restarts the particles and
        // animation at once.
        Assert.Equal((true, 1f), (beam.particle.isPlaying, beam.anim.speed));

        Host.Down(360, 640); Host.Step();
        // 200 px at about 0.009 units a pixel is the 1.8 units named below; the beam's up vector
        // leans right toward it.
        Host.Move(560, 640); Host.Step();
        Assert.True(beam.transform.up.x > 0.1f);
        float x = PlayerController.Instance.transform.position.x;
        Assert.InRange(x, 0.3f, 1.5f); // trails the finger's 1.8 units
        // The beam still runs 3.9 s later and is off 0.1 s after that.
        Wait(3.9);
        Assert.True(PlayerController.Instance.UltimateState);
        Wait(0.1);
        Assert.False(beam.gameObject.activeSelf || PlayerController.Instance.UltimateState);
        Assert.Equal(200, PlayerMoveController.Instance.smooth);
    }

    [Fact]
    public void CraftPerks_FollowTheSelectedTypeAndLevel()
    {
        Start(setup: () => { GameData.Instance.selectedModelType = 3; GameData.Instance.selectedModelLevel = 10; });
        Assert.True(PlayerSelfSkill.Instance.recoverHP && PlayerSelfSkill.Instance.addForverHP);
        Assert.Equal(130, GameData.Instance.maxHP, 3);
    }

    [Fact]
    public void PlayerEffects_AreSpawnedOnceAndToggled()
    {
        Start();
        PlayerParticleController fx = PlayerParticleController.Instance;
        Transform pool = PoolManager.Pools["PlayerParticlePool"].transform;
        fx.PlayShieldParticle();
        fx.PlayMechaParticle();
        fx.PlayAddBloodParticle();
        Transform red = fx.PlayRedLaserMouthParticle(), blue = fx.PlayBlueLaserMouthParticle();
        fx.PlayBlueLaserMouthDisplayParticle();
        Assert.True(Active("FX_feijihudun01") && Active("FX_xuepin") && Active("FX_jiguangkou02"));
        Assert.Contains("FX_chibang01 (0.0, -3.5, 0.5) particles:playing", Host.Show());
        Assert.Equal(3, pool.childCount);
        // Stopping the red mouth effect hides only that transform; the blue one keeps running.
        fx.StopLaserMouthParticle(red);
        Assert.False(red.gameObject.activeSelf);
        Assert.True(blue.gameObject.activeSelf);
        Wait(1.1);
        // FX_xuepin ends by itself within 1.1 s, while FX_feijihudun01 and FX_chibang01 last until
        // their stop calls.
        Assert.False(Active("FX_xuepin"));
        fx.StopShieldParticle();
        fx.StopMechaParticle();
        Assert.False(Active("FX_feijihudun01") || Active("FX_chibang01"));
    }

    [Fact]
    public void SettingsString_PacksAnEnemysSettingsAndAppliesTheOnesGiven()
    {
        Start();
        EnemyPrefabsCollection prefabs = GameObject.Find("EnemyPool").GetComponent<EnemyPrefabsCollection>();
        Transform from = prefabs.getItemTransformByName("Enemy1"), to = prefabs.getItemTransformByName("Enemy2");
        BaseEnemy enemy = from.GetComponent<BaseEnemy>();
        (enemy.id, enemy.delayShowTime, enemy.movePathAnima, enemy.isMoveWithWave) = (3, 0.5f, "zig", false);
        (enemy.stayAnima, enemy.isAutoAttack, enemy.dropProp) = ("hover", true, "Coin");
        string info = ItemOtherInfo.Instance.CreateOtherInfo(from);
        // Fields are joined with & in the order assigned above, id through dropProp, with bools
        // printed as False and True.
        Assert.Equal("3&0.5&zig&False&hover&True&Coin", info);
        ItemOtherInfo.Instance.SetOtherInfoOfTrans(to, info);
        Assert.Equal(info, ItemOtherInfo.Instance.CreateOtherInfo(to));

        ItemOtherInfo.Instance.SetOtherInfoOfTrans(to, "");
        // Neither the empty string nor this three-field one resets the last four fields, which
        // still read False&hover&True&Coin.
        ItemOtherInfo.Instance.SetOtherInfoOfTrans(to, "7&1.5&up"); // fields 3 to 6 are optional
        Assert.Equal("7&1.5&up&False&hover&True&Coin", ItemOtherInfo.Instance.CreateOtherInfo(to));
        Transform coin = prefabs.getItemTransformByName("Coin");
        ItemOtherInfo.Instance.SetOtherInfoOfTrans(coin, info);
        // The Coin prefab ignores the string and packs to an empty one.
        Assert.Equal("", ItemOtherInfo.Instance.CreateOtherInfo(coin));
    }

    [Fact]
    public void PrefabLookup_GivesAFreshCopyOfTheNamedPrefabOrNull()
    {
        Start();
        EnemyPrefabsCollection prefabs = GameObject.Find("EnemyPool").GetComponent<EnemyPrefabsCollection>();
        Transform boss = prefabs.getItemTransformByName("Boss1");
        Assert.NotSame(PoolManager.Pools["EnemyPool"]._perPrefabPoolOptions[2].prefab, boss);
        Assert.Equal("Boss1", boss.name);
        // Inner references of the copy, such as the third bullet start point's parent, point into
        // the copy rather than the prefab.
        Assert.Same(boss, boss.GetComponent<BossEnemy>().bulletStartPos[2].parent);
        Assert.Null(prefabs.getItemTransformByName("Nothing"));
    }

    [Fact]
    public void Escorts_ShootWithTheirTableStatsAndKilledEnemiesDropTheirProp()
    {
        Start(shooting: true);
        BaseBulletLaunch wing = PlayerController.Instance.wingPlanes[1].bulletLaunch;
        Assert.Equal((3f, 0.3f, 1), (wing.bulletDamage, wing.coolTime, wing.id));
        BaseEnemy right = Waves.curWaveEnemy[1];
        Wait(0.8);
        // The right enemy has 7 hp left after 0.8 s; the wave is dead within 2.3 s, leaving one
        // Coin shown.
        Assert.Equal(7, right.hp);
        Wait(1.5);
        Assert.Empty(Waves.curWaveEnemy);
        Assert.Equal(1, Count("Coin"));
    }

    [Fact]
    public void SceneryAndClock_RunOnPausableTime()
    {
        Start();
        TimeManager clock = TimeManager.Instance;
        TextureAnim texture = GameObject.Find("Background").GetComponent<TextureAnim>();
        Material material = texture.GetComponent<MeshRenderer>().sharedMaterials[0];
        (texture.smoon, texture.dt, texture.shift, material.mainTextureScale) = (true, 1, new Vector2(0.5f, 0.75f), new Vector2(0, 1));
        Wait(1.5);
        // 1.52 is the start frame's 0.02 s plus the 1.5 s waited.
        Assert.Equal(1.52f, clock.RealTotalTime, 3);
        float t = clock.RealTotalTime;
        Host.Step();
        // With smoon on, offset y is the clock's total time times shift.y, wrapped below 1, and x
        // stays 0; with it off, y is shift.y itself.
        Assert.Equal((0f, t * 0.75f % 1), (material.mainTextureOffset.x, material.mainTextureOffset.y));
        texture.smoon = false;
        Host.Step();
        Assert.Equal(0.75f, material.mainTextureOffset.y, 3);
        GameData.Instance.IsPause = true;
        Wait(1);
        // Only the two single steps before the pause add time, 0.02 s each; the paused second adds
        // none.
        Assert.Equal(t + 0.04f, clock.RealTotalTime, 3);

        Transform propeller = GameObject.Find("Wing1Propeller").transform;
        Vector3 forward = propeller.forward;
        Wait(0.1);
        // IsPause is still set, yet the propeller is expected to turn half round within 0.1 s,
        // reversing its forward.
        Assert.Equal(-1, Vector3.Dot(forward, propeller.forward), 3);
    }

    [Fact]
    public void Pause_StopsScrollingAndEnemyAnimationUntilResumed()
    {
        Start();
        Transform group = Waves.waveTransList[0];
        Animator anim = Waves.curWaveEnemy[0].GetComponent<Animator>();
        GameData.Instance.IsPause = true;
        Vector3 at = group.position;
        Wait(31);
        // 31 paused seconds move nothing: the group stays, animation speed is 0 and no new wave
        // loads despite the time limit.
        Assert.Equal((at, 0f, 1), (group.position, anim.speed, Waves.waveIndex));
        GameData.Instance.IsPause = false;
        Wait(1);
        // After resuming, the group scrolls 4 units in one second and the animation runs at speed
        // 1 again.
        Assert.Equal(at.y - 4, group.position.y, 3);
        Assert.Equal(1, anim.speed);
    }
}
