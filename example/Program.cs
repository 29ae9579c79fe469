// Does the engine's part with no screen: builds scene 0 from the game's scripts, runs the frame
// loop, and plays one round from the menu to Quit as a person would.
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// BuildScene assigns these again on every load of scene 0. After Play reloads the scene they refer
/// to the new objects, and until the first Engine.Frame they are null.
/// </summary>
public static class Program
{
    public static UiManager Ui;
    public static ArmCountManager Player;
    public static EnemySpawner Spawner;
    public static AudioSource Music;
    public static TræScript Tree;
    /// <summary>
    /// Equals Time.fixedDeltaTime, so at time scale 1 each Engine.Frame runs exactly one fixed step
    /// with physics. At time scale 0, as on the menu, it runs none.
    /// </summary>
    public const float FrameTime = 0.02f;

    public static void Main()
    {
        // LoadScene only marks scene 0 as pending; the first Engine.Frame runs BuildScene, so Ui
        // and Player stay unset until then.
        Engine.scenes[0] = BuildScene;
        SceneManager.LoadScene(0);
        int frame = 0;
        while (Engine.running)
        {
            float seconds = frame * FrameTime;
            if (frame == 50)
            {
                System.Console.WriteLine("Play");
                Ui.PlayGame();
            }
            // Subtracting the second spent on the menu gives time from Play: frame 51 gives 51 ×
            // 0.02 − 1 = 0.02 s.
            if (frame > 50)
                PlayAt(seconds - 1);
            Engine.Frame(FrameTime);
            frame++;
            if (frame % 50 == 0)
                Report();
            // The menu shows again when the player has lost every part; a minute of play is enough.
            if (frame > 100 && Ui.MainMenu.activeSelf || frame == 50 * 61)
            {
                // In the condition above && binds tighter than ||, so the menu check counts only
                // after frame 100. 50 × 61 = 3050 frames is 61 s from start, or 60 s after Play.
                // CloseGame clears Engine.running, which ends the while loop.
                System.Console.WriteLine("Quit");
                Ui.CloseGame();
            }
        }
    }

    // Walks right to the stick, then stands and fights, stepping aside for a second every 8 s,
    // aiming round the player and holding fire.
    static void PlayAt(float seconds)
    {
        // step is −1 except in the first second of each 8 s block, where it cycles 0 to 3. For
        // example 0.5 s gives 0 (right), 8.5 s gives 1 (up), 16.5 s gives 2 (left), 24.5 s gives 3
        // (down) and 32.5 s gives 0 again, while 3 s gives −1, no movement.
        int step = seconds % 8 < 1 ? (int)(seconds / 8) % 4 : -1;
        Input.axes["Horizontal"] = step == 0 ? 1 : step == 2 ? -1 : 0;
        Input.axes["Vertical"] = step == 1 ? 1 : step == 3 ? -1 : 0;
        // The aim point circles the player 3 units out, turning 2 radians a second.
        Vector3 aim = Player.transform.position + new Vector3(System.MathF.Cos(seconds * 2), System.MathF.Sin(seconds * 2)) * 3;
        // This is the inverse of the stub's Camera.ScreenToWorldPoint, 100 pixels a unit about
        // (480, 270), as long as the camera stays at the origin.
        Input.mousePosition = new Vector3(480 + aim.x * 100, 270 + aim.y * 100);
        // The sets are never cleared, so the mouse button and Fire1 stay held for the whole run.
        Input.keys.Add(KeyCode.Mouse0);
        Input.buttons.Add("Fire1");
    }

    /// <summary>
    /// The tag counts skip objects that are inactive in hierarchy, so the prefabs under Prefabs are
    /// never counted.
    /// </summary>
    static void Report()
    {
        List<string> limbs = new List<string>();
        for (int i = 0; i < Player.transform.childCount; i++)
            limbs.Add(Player.transform.GetChild(i).gameObject.name);
        System.Console.WriteLine(Ui.TimerText.text + " | HP " + Player.HP + ", arms " + Player.arms + ", guns " + Player.guns
            + ", heads " + Player.heads + " | limbs " + string.Join(" ", limbs)
            + " | wave " + Spawner.currWave + ", enemies " + GameObject.FindGameObjectsWithTag("Enemy").Length
            + ", bullets " + GameObject.FindGameObjectsWithTag("Bullet").Length
            + ", blood " + GameObject.FindGameObjectsWithTag("Blood").Length
            + " | music " + Music.clip.name);
    }

    static GameObject Make(string name, string tag, GameObject parent)
    {
        GameObject gameObject = new GameObject(name) { tag = tag };
        if (parent != null)
            gameObject.transform.parent = parent.transform;
        return gameObject;
    }

    /// <summary>
    /// The circle collider lets Engine.Physics send this script OnTriggerEnter2D when a new overlap
    /// begins; the radius replaces the default of 0.5.
    /// </summary>
    static T Add<T>(GameObject gameObject, float radius) where T : Component
    {
        gameObject.AddComponent<Collider2D>().radius = radius;
        return gameObject.AddComponent<T>();
    }

    // Scene 0. Prefabs wait under an inactive object, as the engine keeps them out of the scene.
    public static void BuildScene()
    {
        // Instantiate assigns public and SerializeField fields, so values set on the prefabs below
        // reach every copy. Fields that name another prefab (Bullet, Blod, Drops, AttackObj) still
        // name that prefab in the copy.
        GameObject prefabs = Make("Prefabs", "Untagged", null);
        // This takes every child out of the engine's live lists, so prefab scripts get no messages
        // and their colliders no contacts.
        prefabs.SetActive(false);

        GameObject camera = Make("Main Camera", "MainCamera", null);
        camera.AddComponent<Camera>();
        Music = camera.AddComponent<AudioSource>();
        MusicManager musicManager = camera.AddComponent<MusicManager>();
        musicManager.MenuMusic = new AudioClip { name = "Menu" };
        musicManager.GameMusic = new AudioClip { name = "Game" };

        GameObject canvas = Make("Canvas", "Canvas", null);
        Ui = canvas.AddComponent<UiManager>();
        Ui.TimerText = Make("Timer", "Untagged", canvas).AddComponent<TextMeshProUGUI>();
        Ui.MainMenu = Make("MainMenu", "Untagged", canvas);

        GameObject playerBullet = Make("PlayerBullet", "Bullet", prefabs);
        playerBullet.AddComponent<Rigidbody2D>();
        PlayerBulletScript playerBulletScript = Add<PlayerBulletScript>(playerBullet, 0.1f);
        playerBulletScript.speed = 10;
        playerBulletScript.Damage = 5;
        playerBulletScript.lifeTime = 2;

        GameObject arm = Make("Arm", "Untagged", prefabs);
        FistScript fist = Add<FistScript>(arm, 0.3f);
        fist.damage = 5;
        fist.HitCooldown = 0.5f;
        arm.AddComponent<Animator>();
        arm.AddComponent<AttackAnim>();
        GameObject gun = Make("Gun", "Untagged", prefabs);
        PlayerGun playerGun = gun.AddComponent<PlayerGun>();
        playerGun.Bullet = playerBullet;
        playerGun.cooldown = 0.5f;
        GameObject head = Make("DogHead", "Untagged", prefabs);
        FistScript bite = Add<FistScript>(head, 0.3f);
        bite.damage = 10;
        bite.HitCooldown = 1;

        GameObject player = Make("Player", "Player", null);
        player.AddComponent<Rigidbody2D>();
        PlayerMovement movement = Add<PlayerMovement>(player, 0.5f);
        movement.acceleration = 15;
        movement.drag = 0.1f;
        movement.gåLyd = player.AddComponent<AudioSource>();
        movement.RamLyd = player.AddComponent<AudioSource>();
        ArmConfig armConfig = player.AddComponent<ArmConfig>();
        armConfig.Limb = arm;
        armConfig.GunLimb = gun;
        armConfig.DogLimb = head;
        // The player's four limbs (2 arms, 1 gun, 1 head) end up on a circle of this radius, at
        // 90, 180, 270 and 360 degrees.
        armConfig.Radius = 1;
        Player = player.AddComponent<ArmCountManager>();
        Player.HP = 100;
        Player.arms = 2;
        Player.guns = 1;
        Player.heads = 1;

        GameObject enemyBullet = Make("EnemyBullet", "Bullet", prefabs);
        enemyBullet.AddComponent<Rigidbody2D>();
        BulletScript bulletScript = Add<BulletScript>(enemyBullet, 0.1f);
        bulletScript.speed = 6;
        bulletScript.Damage = 25;
        bulletScript.lifeTime = 3;

        GameObject blood = Make("Blood", "Blood", prefabs);
        blood.AddComponent<SpriteRenderer>();
        blood.AddComponent<BlodScript>();

        GameObject stick = Item("Stick", 1, 0, 0, prefabs);
        stick.AddComponent<PindScript>();
        GameObject gunItem = Item("GunItem", 0, 1, 0, prefabs);
        GameObject headItem = Item("HeadItem", 0, 0, 1, prefabs);
        // This is the only live item at the start: a stick 3 units right of the player, who starts
        // at the origin, the way the first second of PlayAt walks.
        Object.Instantiate(stick, new Vector3(3, 0), Quaternion.identity);

        GameObject enemy = Make("Enemy", "Enemy", prefabs);
        enemy.AddComponent<SpriteRenderer>().sprite = new Sprite();
        enemy.AddComponent<AudioSource>();
        EnemyMovement enemyMovement = Add<EnemyMovement>(enemy, 0.4f);
        enemyMovement.health = 10;
        enemyMovement.speed = 0.05f;
        enemyMovement.distance = 1.5f;
        enemyMovement.Blod = blood;
        enemyMovement.Drops = new GameObject[] { stick, gunItem, headItem };
        enemyMovement.chances = new float[] { 0.4f, 0.2f, 0.2f };
        EnemyAttack enemyAttack = enemy.AddComponent<EnemyAttack>();
        enemyAttack.AttackObj = enemyBullet;
        enemyAttack.range = 8;
        enemyAttack.cooldown = 2;
        enemyAttack.AttackSprite = new Sprite();
        enemyAttack.ShootTime = 0.3f;

        // TankMovement declares no messages, so a tank has health and a collider but never moves
        // or attacks by itself.
        GameObject tank = Make("Tank", "Enemy", prefabs);
        tank.AddComponent<SpriteRenderer>().sprite = new Sprite();
        Add<TankMovement>(tank, 0.8f).health = 50;

        for (int i = 0; i < 4; i++)
        {
            GameObject tree = Make("Tree", "Untagged", null);
            // i = 0 gives (−6, 2), the tree kept as Tree.
            tree.transform.position = new Vector3(i * 4 - 6, i % 2 == 0 ? 2 : -3);
            tree.AddComponent<SpriteRenderer>().sprite = new Sprite();
            TræScript træScript = tree.AddComponent<TræScript>();
            if (i == 0)
                Tree = træScript;
        }

        Spawner = Make("EnemySpawner", "Untagged", null).AddComponent<EnemySpawner>();
        // JobTests reads index 0 as the enemy and index 1 as the tank.
        Spawner.enemies.Add(new Enemy { enemyPrefab = enemy, cost = 1 });
        Spawner.enemies.Add(new Enemy { enemyPrefab = tank, cost = 3 });
        Spawner.spawnLocation = new Transform[0];
        Spawner.waveTimer = 1;
        Spawner.waveCooldown = 10;
    }

    static GameObject Item(string name, int arms, int guns, int heads, GameObject prefabs)
    {
        ItemScript item = Add<ItemScript>(Make(name, "Item", prefabs), 0.3f);
        item.armValue = arms;
        item.gunValue = guns;
        item.headValue = heads;
        return item.gameObject;
    }
}
