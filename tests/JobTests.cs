/*
 * Plays the example's scene through Engine.Frame with no screen, one feature to a test, steering
 * it by setting Input directly and checking objects, tags and Program's static fields. Open clears
 * input and builds scene 0 on the menu, Play presses Play and builds the scene again, Run advances
 * whole frames, and Spawn copies prefabs from the live scene into it. Engine, Input, Time and
 * Program are all static, so each test starts from Open and parallel running is switched off for
 * the assembly.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test a job of ../shared/jobs.md, through the example's scene, then the rules they rest on.
public class JobTests
{
    /// <summary>
    /// These are read through Program.Spawner, so each call gives the current scene's prefab, in
    /// the order BuildScene adds them.
    /// </summary>
    static GameObject EnemyPrefab { get { return Program.Spawner.enemies[0].enemyPrefab; } }
    static GameObject TankPrefab { get { return Program.Spawner.enemies[1].enemyPrefab; } }

    // Opens scene 0 on the menu, as the example starts, with no input.
    static void Open()
    {
        // Input is static and outlives each test, so it is emptied before the scene is built.
        Input.axes.Clear();
        Input.buttons.Clear();
        Input.keys.Clear();
        Input.mousePosition = new Vector3();
        Engine.scenes[0] = Program.BuildScene;
        SceneManager.LoadScene(0);
        Engine.Frame(Program.FrameTime);
    }

    // Presses Play; the spawner only runs when the test wants waves.
    static void Play(bool waves = false)
    {
        Open();
        Program.Ui.PlayGame();
        // PlayGame reloads scene 0, so this frame builds the scene again and Program's fields
        // switch to the new objects.
        Engine.Frame(Program.FrameTime);
        // This is set after the build so it lands on the new spawner. Once inactive, the spawner's
        // scripts get no more messages.
        Program.Spawner.gameObject.SetActive(waves);
    }

    static void Run(float seconds)
    {
        // The loop rounds to whole frames: 0.98 s gives 49, 1.2 s gives 60 and 1.9 s gives 95.
        for (int i = 0; i < System.Math.Round(seconds / Program.FrameTime); i++)
            Engine.Frame(Program.FrameTime);
    }

    static GameObject Spawn(GameObject prefab, Vector3 position)
    {
        return Object.Instantiate(prefab, position, Quaternion.identity);
    }

    /// <summary>
    /// Only the Arm prefab has an Animator, while DogHead also carries a FistScript, so tests find
    /// the arm by its Animator. This returns null when no child has T.
    /// </summary>
    static Transform Limb<T>() where T : Component
    {
        Transform player = Program.Player.transform;
        for (int i = 0; i < player.childCount; i++)
            if (player.GetChild(i).GetComponent<T>() != null)
                return player.GetChild(i);
        return null;
    }

    static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.Equal(expected.x, actual.x, 3);
        Assert.Equal(expected.y, actual.y, 3);
    }

    /// <summary>
    /// Child i must sit at degrees[i] on the ArmConfig.Radius circle. With radius 1, 90 gives (0,
    /// 1) and 360 gives (1, 0).
    /// </summary>
    static void AssertLimbsAt(params float[] degrees)
    {
        Transform player = Program.Player.transform;
        float radius = player.GetComponent<ArmConfig>().Radius;
        Assert.Equal(degrees.Length, player.childCount);
        for (int i = 0; i < degrees.Length; i++)
            Near(new Vector3(Mathf.Cos(degrees[i] * Mathf.PI / 180), Mathf.Sin(degrees[i] * Mathf.PI / 180)) * radius, player.GetChild(i).localPosition);
    }

    [Fact]
    public void MenuOpensPausedAndPlayReloadsTheSceneRunning()
    {
        Open();
        UiManager menu = Program.Ui;
        Assert.Equal(0, Time.timeScale);
        Assert.True(menu.MainMenu.activeSelf);
        menu.PlayGame();
        Engine.Frame(Program.FrameTime);
        Assert.NotSame(menu, Program.Ui);
        Assert.False(Program.Ui.MainMenu.activeSelf);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void TimerCountsGameTimeAndStopsWhilePaused()
    {
        Play();
        Run(0.98f);
        // The text is compared exactly, mspace tags and two decimals included, both before and
        // after a second of paused frames.
        Assert.Equal("Time Survived <mspace=0.600em>01.00</mspace>s", Program.Ui.TimerText.text);
        Program.Ui.Pause();
        Run(1);
        Assert.Equal("Time Survived <mspace=0.600em>01.00</mspace>s", Program.Ui.TimerText.text);
    }

    [Fact]
    public void QuitEndsTheGame()
    {
        Open();
        Program.Ui.CloseGame();
        Assert.False(Engine.running);
        Engine.running = true;
    }

    [Fact]
    public void MusicFollowsTheTimeScaleAndRestartsOnlyOnAChange()
    {
        Open();
        Assert.Equal("Menu", Program.Music.clip.name);
        Assert.True(Program.Music.isPlaying);
        Program.Ui.PlayGame();
        Engine.Frame(Program.FrameTime);
        Assert.Equal("Game", Program.Music.clip.name);
        // isPlaying is cleared by hand; if it stays false over half a second, the clip was not
        // restarted while the time scale held.
        Program.Music.isPlaying = false;
        Run(0.5f);
        Assert.False(Program.Music.isPlaying);
        Program.Ui.Pause();
        Engine.Frame(Program.FrameTime);
        Assert.Equal("Menu", Program.Music.clip.name);
        Assert.True(Program.Music.isPlaying);
    }

    [Fact]
    public void PlayerWalksStopsDeadAndFacesTheMouse()
    {
        Play();
        Rigidbody2D body = Program.Player.GetComponent<Rigidbody2D>();
        PlayerMovement movement = Program.Player.GetComponent<PlayerMovement>();
        Input.axes["Horizontal"] = 1;
        Engine.Frame(Program.FrameTime);
        // One fixed step gives 15 × 1.6 × 0.02 = 0.48.
        Assert.Equal(movement.acceleration * 1.6f * Time.fixedDeltaTime, body.velocity.x, 3);
        Run(2);
        // After 2 s the speed settles at 0.48 / 0.1 = 4.8, checked to two places.
        Assert.Equal(movement.acceleration * 1.6f * Time.fixedDeltaTime / movement.drag, body.velocity.x, 2);
        Assert.False(movement.gåLyd.mute);
        Input.axes["Horizontal"] = 0;
        // Screen point (480, 770) is world point (0, 5) with the camera at the origin, since (770
        // − 270) / 100 = 5.
        Input.mousePosition = new Vector3(480, 770);
        Engine.Frame(Program.FrameTime);
        Assert.Equal(0, body.velocity.x);
        Assert.True(movement.gåLyd.mute);
        Near(Vector3.Normalize(new Vector3(0, 5) - Program.Player.transform.position), Program.Player.transform.up);
    }

    [Fact]
    public void PartsBecomeLimbsEvenlySpacedOnePerTypeAFrame()
    {
        Play();
        // Right after Play only three limbs exist; the fourth arrives a frame later.
        Assert.Equal(3, Program.Player.transform.childCount);
        Engine.Frame(Program.FrameTime);
        // Limbs are spaced 360 / n degrees apart, starting at 360 / n: four limbs give 90 to 360,
        // three give 120 to 360, and two give 180 and 360.
        AssertLimbsAt(90, 180, 270, 360);
        Program.Player.arms = 1;
        Engine.Frame(Program.FrameTime);
        AssertLimbsAt(120, 240, 360);
        Program.Player.heads = 0;
        Engine.Frame(Program.FrameTime);
        AssertLimbsAt(180, 360);
        // The arm and the gun are the two limbs left after one arm and the head are removed.
        Assert.NotNull(Limb<Animator>());
        Assert.NotNull(Limb<PlayerGun>());
    }

    [Fact]
    public void EnemyBulletTakesHpPlaysTheRamSoundAndCostsAPart()
    {
        Play();
        ArmCountManager parts = Program.Player;
        AudioSource ram = parts.GetComponent<PlayerMovement>().RamLyd;
        parts.HP = 20;
        // The bullet is spawned on the player, so its Start and its overlap both happen in the
        // next frame, because Frame starts new scripts before physics.
        GameObject bullet = Spawn(EnemyPrefab.GetComponent<EnemyAttack>().AttackObj, parts.transform.position);
        Engine.Frame(Program.FrameTime);
        Assert.True(ram.isPlaying);
        // This single hit takes HP from 20 to 95 and the parts total from 4 to 3.
        Assert.Equal(95, parts.HP);
        Assert.Equal(3, parts.arms + parts.guns + parts.heads);
        Assert.DoesNotContain(bullet, GameObject.FindGameObjectsWithTag("Bullet"));
    }

    [Fact]
    public void ItemIsPickedUpUnlessThePlayerHasNoArmAndItGivesNone()
    {
        Play();
        ArmCountManager parts = Program.Player;
        GameObject[] drops = EnemyPrefab.GetComponent<EnemyMovement>().Drops;
        parts.arms = 0;
        GameObject gun = Spawn(drops[1], parts.transform.position);
        Engine.Frame(Program.FrameTime);
        Assert.Equal(1, parts.guns);
        Assert.Contains(gun, GameObject.FindGameObjectsWithTag("Item"));
        // The gun item still overlaps the player, but the engine sends no second OnTriggerEnter2D
        // for a pair that is already touching.
        GameObject stick = Spawn(drops[0], parts.transform.position);
        Engine.Frame(Program.FrameTime);
        Assert.Equal(1, parts.arms);
        Assert.DoesNotContain(stick, GameObject.FindGameObjectsWithTag("Item"));
    }

    [Fact]
    public void GunsFireWhileHeldAndBulletsHurtEnemiesAndExpire()
    {
        Play();
        PlayerGun gun = Limb<PlayerGun>().GetComponent<PlayerGun>();
        // Setting timeSinceShot to the cooldown makes the gun ready, so the only thing missing for
        // a shot is the mouse button.
        gun.timeSinceShot = gun.cooldown;
        Engine.Frame(Program.FrameTime);
        Assert.Null(GameObject.FindGameObjectWithTag("Bullet"));
        Input.keys.Add(KeyCode.Mouse0);
        gun.timeSinceShot = gun.cooldown;
        Engine.Frame(Program.FrameTime);
        GameObject first = GameObject.FindGameObjectWithTag("Bullet");
        PlayerBulletScript script = first.GetComponent<PlayerBulletScript>();
        Engine.Frame(Program.FrameTime);
        // The bullet leaves along the gun limb's angle plus 45 degrees: its up vector (−sin, cos)
        // times speed 10.
        float angle = (Limb<PlayerGun>().eulerAngles.z + 45) * Mathf.PI / 180;
        Near(new Vector3(-Mathf.Sin(angle), Mathf.Cos(angle)) * script.speed, first.GetComponent<Rigidbody2D>().velocity);
        Input.keys.Clear();
        GameObject enemy = Spawn(EnemyPrefab, new Vector3(8, 8));
        GameObject shot = Spawn(gun.Bullet, new Vector3(8, 8));
        GameObject missed = Spawn(gun.Bullet, new Vector3(-8, -8));
        Engine.Frame(Program.FrameTime);
        // The enemy's health of 10, less damage 5, leaves 5.
        Assert.Equal(10 - script.Damage, enemy.GetComponent<EnemyMovement>().health);
        Assert.DoesNotContain(shot, GameObject.FindGameObjectsWithTag("Bullet"));
        // lifeTime is 2 s: the missed bullet is still there after 1.9 s of frames and gone 0.2 s
        // later.
        Run(script.lifeTime - 0.1f);
        Assert.Contains(missed, GameObject.FindGameObjectsWithTag("Bullet"));
        Run(0.2f);
        Assert.DoesNotContain(missed, GameObject.FindGameObjectsWithTag("Bullet"));
    }

    [Fact]
    public void FistHitsOncePerCooldownAndStretchesWhileFireIsHeld()
    {
        Play();
        Run(0.6f);
        Transform arm = Limb<Animator>();
        GameObject a = Spawn(EnemyPrefab, arm.position);
        GameObject b = Spawn(EnemyPrefab, arm.position);
        Engine.Frame(Program.FrameTime);
        // The two enemies under the same fist lose 5 health between them, so only one hit lands
        // within the cooldown.
        Assert.Equal(20 - arm.GetComponent<FistScript>().damage, a.GetComponent<EnemyMovement>().health + b.GetComponent<EnemyMovement>().health);
        Run(1.2f);
        // Without Fire1 the Animator is never played; holding Fire1 gives Stretch.
        Assert.Null(arm.GetComponent<Animator>().state);
        Input.buttons.Add("Fire1");
        Run(1.2f);
        Assert.Equal("Stretch", arm.GetComponent<Animator>().state);
    }

    [Fact]
    public void EnemyClosesInFacingThePlayerAndDiesLeavingBloodAndDrops()
    {
        Play();
        Vector3 player = Program.Player.transform.position;
        GameObject enemy = Spawn(EnemyPrefab, player + new Vector3(5, 0));
        EnemyMovement movement = enemy.GetComponent<EnemyMovement>();
        Run(1);
        // 50 steps × 0.05 bring the enemy 2.5 closer, from 5 to 2.5.
        Assert.Equal(5 - 50 * movement.speed, Vector2.Distance(enemy.transform.position, player), 3);
        Near(new Vector3(-1, 0), enemy.transform.up);
        int blood = GameObject.FindGameObjectsWithTag("Blood").Length;
        int items = GameObject.FindGameObjectsWithTag("Item").Length;
        // Chance 1 for the stick and 0 for the rest makes that drop certain, and health 0 kills
        // the enemy on the next frame.
        movement.chances = new float[] { 1, 0, 0 };
        movement.health = 0;
        Engine.Frame(Program.FrameTime);
        Assert.DoesNotContain(enemy, GameObject.FindGameObjectsWithTag("Enemy"));
        Assert.Equal(blood + 1, GameObject.FindGameObjectsWithTag("Blood").Length);
        Assert.Equal(items + 1, GameObject.FindGameObjectsWithTag("Item").Length);
    }

    [Fact]
    public void EnemyFiresWithinRangeShowingItsAttackSpriteAndSound()
    {
        Play();
        GameObject enemy = Spawn(EnemyPrefab, Program.Player.transform.position + new Vector3(4, 0));
        EnemyAttack attack = enemy.GetComponent<EnemyAttack>();
        SpriteRenderer sprite = enemy.GetComponent<SpriteRenderer>();
        GameObject shot = null;
        // Up to 150 frames, or 3 s, covers the enemy's attack cooldown of 2 s.
        for (int i = 0; i < 150 && shot == null; i++)
        {
            Engine.Frame(Program.FrameTime);
            shot = GameObject.FindGameObjectWithTag("Bullet");
        }
        Assert.Equal(0.5f, Vector2.Distance(shot.transform.position, enemy.transform.position), 3);
        Assert.Same(attack.AttackSprite, sprite.sprite);
        Assert.True(enemy.GetComponent<AudioSource>().isPlaying);
        Engine.Frame(Program.FrameTime);
        Near(enemy.transform.up * shot.GetComponent<BulletScript>().speed, shot.GetComponent<Rigidbody2D>().velocity);
        Run(attack.ShootTime);
        // Assert.Same holds because Instantiate copied the prefab's Sprite reference into the
        // enemy.
        Assert.Same(EnemyPrefab.GetComponent<SpriteRenderer>().sprite, sprite.sprite);
        Assert.DoesNotContain(shot, GameObject.FindGameObjectsWithTag("Bullet"));
    }

    [Fact]
    public void WaveSpendsItsBudgetAndReleasesEnemiesOneAtATimeOnTheCircle()
    {
        Play(true);
        EnemySpawner spawner = Program.Spawner;
        Run(1);
        Assert.Equal(1, spawner.currWave);
        // Wave 1 spends a budget of 5, counted by looking up the cost of each queued prefab.
        Assert.Equal(5, spawner.enemiesToSpawn.Sum(e => spawner.enemies.First(kind => kind.enemyPrefab == e).cost));
        int wave = spawner.enemiesToSpawn.Count;
        HashSet<GameObject> released = new HashSet<GameObject>();
        // 500 frames is 10 s. At most one new enemy may appear in a frame, each 20 units from the
        // origin, and at frame 250 (5 s) some must still be waiting.
        for (int i = 0; i < 500; i++)
        {
            Engine.Frame(Program.FrameTime);
            GameObject[] fresh = GameObject.FindGameObjectsWithTag("Enemy").Where(e => !released.Contains(e)).ToArray();
            Assert.True(fresh.Length <= 1);
            foreach (GameObject enemy in fresh)
                Assert.Equal(20, Vector2.Distance(enemy.transform.position, new Vector2()), 3);
            released.UnionWith(fresh);
            if (i == 250)
                Assert.True(released.Count < wave);
        }
        Assert.Equal(wave, released.Count);
        spawner.currWave = 3;
        spawner.GenerateWave();
        Assert.Equal(15, spawner.enemiesToSpawn.Sum(e => spawner.enemies.First(kind => kind.enemyPrefab == e).cost));
        // Wave 1 buys two enemies at cost 2; the point left fits none, and the wave still ends.
        spawner.enemies.RemoveAt(0);
        spawner.enemies[0].cost = 2;
        spawner.currWave = 1;
        // Task.Run with a 2000 ms Wait turns a GenerateWave that never returns into a failed
        // assert instead of a hung run.
        Assert.True(System.Threading.Tasks.Task.Run(spawner.GenerateWave).Wait(2000));
        Assert.Equal(2, spawner.enemiesToSpawn.Count);
    }

    [Fact]
    public void TankHealthFallsToBulletsAndFists()
    {
        Play();
        Run(0.6f);
        GameObject shot = Limb<PlayerGun>().GetComponent<PlayerGun>().Bullet;
        GameObject shotAt = Spawn(TankPrefab, new Vector3(8, 8));
        GameObject hit = Spawn(TankPrefab, Limb<Animator>().position);
        Spawn(shot, new Vector3(8, 8));
        Engine.Frame(Program.FrameTime);
        // Each tank starts at 50 and takes one hit of 5, from the bullet or from the fist, leaving
        // 45.
        Assert.Equal(50 - shot.GetComponent<PlayerBulletScript>().Damage, shotAt.GetComponent<TankMovement>().health);
        Assert.Equal(50 - Limb<Animator>().GetComponent<FistScript>().damage, hit.GetComponent<TankMovement>().health);
    }

    [Fact]
    public void BloodFacesARandomWayAndFadesOutInTenSeconds()
    {
        Play();
        GameObject blood = Spawn(EnemyPrefab.GetComponent<EnemyMovement>().Blod, new Vector3(5, 5));
        SpriteRenderer image = blood.GetComponent<SpriteRenderer>();
        Engine.Frame(Program.FrameTime);
        Assert.NotEqual(0, blood.transform.eulerAngles.z);
        // Alpha falls a tenth a second, so one frame gives 1 − 0.02 / 10 = 0.998.
        Assert.Equal(1 - Program.FrameTime / 10, image.color.a, 4);
        Run(10);
        Assert.True(image.color.a <= 0);
    }

    [Fact]
    public void TreesSortByHeightAndItemsFaceARandomWay()
    {
        Open();
        // Open alone is enough here, since Frame runs Awake, Start and Update even at time scale
        // 0; only the fixed steps stop.
        Assert.Equal(2, Program.Tree.transform.position.y);
        Assert.Equal(3980, Program.Tree.render.sortingOrder);
        GameObject item = Spawn(EnemyPrefab.GetComponent<EnemyMovement>().Drops[1], new Vector3(5, 5));
        Engine.Frame(Program.FrameTime);
        Assert.NotEqual(0, item.transform.eulerAngles.z);
    }

    [Fact]
    public void HpDownDrawsAPartWeightedByCountsAndPausesWithNoneLeft()
    {
        Play();
        ArmCountManager parts = Program.Player;
        int[] lost = new int[3];
        // With counts 1, 1 and 2 out of 4, 4000 draws expect 1000, 1000 and 2000 losses; the
        // ranges allow 200 either way.
        for (int i = 0; i < 4000; i++)
        {
            parts.arms = 1;
            parts.guns = 1;
            parts.heads = 2;
            parts.HPDown();
            lost[0] += 1 - parts.arms;
            lost[1] += 1 - parts.guns;
            lost[2] += 2 - parts.heads;
        }
        Assert.InRange(lost[0], 800, 1200);
        Assert.InRange(lost[1], 800, 1200);
        Assert.InRange(lost[2], 1800, 2200);
        parts.arms = parts.guns = parts.heads = 0;
        parts.HP = 0;
        parts.HPDown();
        Assert.Equal(100, parts.HP);
        Assert.Equal(0, Time.timeScale);
        Assert.True(Program.Ui.MainMenu.activeSelf);
    }

    [Fact]
    public void EnemyBacksOffWhenNearerAndHoldsInsideItsBand()
    {
        Play();
        Vector3 player = Program.Player.transform.position;
        GameObject near = Spawn(EnemyPrefab, player + new Vector3(0, 1));
        GameObject held = Spawn(EnemyPrefab, player + new Vector3(0, -1.48f));
        float speed = near.GetComponent<EnemyMovement>().speed;
        Engine.Frame(Program.FrameTime);
        // The near enemy, 1 unit off and so inside distance 1.5, backs off one step of 0.05, while
        // the one at 1.48 does not move.
        Assert.Equal(1 + speed, Vector2.Distance(near.transform.position, player), 3);
        Assert.Equal(1.48f, Vector2.Distance(held.transform.position, player), 3);
    }
}
