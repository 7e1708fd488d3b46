// The host's part in place of the Unity editor and player: builds the scene, runs frames and turns
// typed commands into input.
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Game
{
    /// <summary>
    /// Length of one frame in seconds: Run(1) steps 50 frames and Run(0.1f) steps 5.
    /// </summary>
    const float frame = 0.02f;
    public static GameManager gm;
    public static Buttons attack, team, moreTime, restart, exit;

    /// <summary>
    /// Makes a GameObject named after T and adds one T; with asset true the object stays out of
    /// Engine.objects, so frames, finds and counts skip it and it serves only as a template for
    /// Instantiate.
    /// </summary>
    static T Add<T>(bool asset = false) where T : Component, new() => new GameObject(typeof(T).Name, asset).AddComponent<T>();

    static GameObject EnemyPrefab(int hp, int gold)
    {
        Enemy enemy = Add<Enemy>(true);
        enemy.enemyMaxHp = hp;
        enemy.goldDrop = gold;
        enemy.gameObject.AddComponent<Animator>();
        return enemy.gameObject;
    }

    static Buttons Button(GameObject on, float cost)
    {
        Buttons button = on.AddComponent<Buttons>();
        button.goldCost = cost;
        button.buttonAddCostText = on.AddComponent<Text>();
        return button;
    }

    // The one scene, as the editor would hold it.
    public static void Build()
    {
        gm = Add<GameManager>();
        gm.playerDamage = 1;
        gm.time = 30;
        gm.goldText = Add<Text>();
        gm.damageText = Add<Text>();
        gm.timeText = Add<Text>();
        gm.enemyScoreText = Add<Text>();
        gm.enemySlider = Add<Slider>();
        gm.gameOverPanel = new GameObject("Panel");
        gm.gameOverPanel.SetActive(false);
        gm.spawnPoint = new GameObject("SpawnPoint").transform;
        gm.spawnPoint.position = new Vector2(4, 0);
        gm.goldPrefab = new GameObject("GoldDrop", true);
        gm.enemies = new[] { EnemyPrefab(5, 40), EnemyPrefab(8, 60) };

        Hero hero = Add<Hero>();
        hero.gameObject.AddComponent<Animator>();
        hero.transform.position = new Vector2(-4, 0);
        hero.electroBallSpawnPoint = hero.transform;
        ElectroBall ball = Add<ElectroBall>(true);
        // speed is non-public, so it is set by reflection; if the field were renamed, GetField
        // would return null and this line would throw NullReferenceException.
        typeof(ElectroBall).GetField("speed", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(ball, 40f);
        hero.electroBallPrefab = ball.gameObject;

        TeamBullets bullet = Add<TeamBullets>(true);
        bullet.speed = 20;
        bullet.damage = 1;
        Teammate friend = Add<Teammate>(true);
        friend.bulletPrefab = bullet.gameObject;

        attack = Button(new GameObject("AttackButton"), 100);
        attack.damageAdd = 1;
        team = Button(new GameObject("TeamButton"), 100);
        team.friendPrefab = friend.gameObject;
        moreTime = Button(new GameObject("TimeButton"), 100);
        // Restart and Exit sit on the panel, so they show only with it.
        restart = Button(gm.gameOverPanel, 0);
        // Restart and exit share one object, each with its own Text, so GetComponent<Buttons> on
        // the panel finds restart's script first.
        exit = Button(gm.gameOverPanel, 0);
    }

    public static void Run(float seconds)
    {
        // The frame count is seconds / frame, rounded: 0.5 / 0.02 gives 25 frames, while a span
        // under half a frame, such as 0.005, runs none.
        for (int i = 0; i < Mathf.Round(seconds / frame); i++)
        {
            Engine.Frame(frame);
        }
    }

    static void Press(Buttons button, Action onClick)
    {
        if (button.gameObject.activeSelf)
        {
            onClick();
        }
    }

    // Runs one command and 0.1 s of game time; false when the command is unknown.
    public static bool Command(string line)
    {
        // An empty or blank line splits into no words, so the switch sees "" and the command is
        // unknown.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.Length > 0 ? words[0] : "")
        {
            // OnMouseDown goes to every component of the first active Enemy; with no enemy nothing
            // is sent, yet the command still counts as known.
            case "click": Object.FindObjectOfType<Enemy>()?.gameObject.SendMessage("OnMouseDown"); break;
            case "attack": Press(attack, attack.AttackAdd); break;
            case "team": Press(team, team.SpawnTeam); break;
            case "time": Press(moreTime, moreTime.AddTime); break;
            // The press is only queued; GetKeyDown sees it during the first frame of the Run(0.1f)
            // below, and only in that frame.
            case "esc": Input.Press(KeyCode.Escape); break;
            // The invariant culture makes "0.5" parse whatever the machine's locale; a missing or
            // unparsable number falls through to default.
            case "wait" when words.Length > 1 && float.TryParse(words[1], CultureInfo.InvariantCulture, out float seconds): Run(seconds); break;
            case "restart": Press(restart, restart.Restart); break;
            case "exit": Press(exit, exit.Exit); break;
            default: return false;
        }
        // Every known command is followed by 5 frames, so "wait 2" advances 2.1 s in all.
        Run(0.1f);
        return true;
    }

    public static int Count<T>() where T : Object => Object.FindObjectsOfType<T>().Length;

    static string Screen() => $"{gm.goldText.text} | {gm.damageText.text} | {gm.timeText.text} | enemy {gm.enemySlider.value}/{gm.enemySlider.maxValue}"
        + $" | prices: attack {attack.buttonAddCostText.text}, team {team.buttonAddCostText.text}, time {moreTime.buttonAddCostText.text}"
        + $" | balls {Count<ElectroBall>()}, teammates {Count<Teammate>()}, bullets {Count<TeamBullets>()}"
        + (gm.gameOverPanel.activeSelf ? " | " + gm.enemyScoreText.text : "");

    public static void Start()
    {
        // Loading destroys every earlier object and drops pending timers before Build runs, so
        // calling Start again also serves as a full restart.
        SceneManager.AddScene("Game", Build);
        SceneManager.LoadScene("Game");
        Run(frame);
    }

    static void Main()
    {
        bool quit = false;
        // Application.Quit raises quitting, which ends the loop below once the current line has
        // been handled.
        Application.quitting += () => quit = true;
        Start();
        Console.WriteLine(Screen());
        for (string line; !quit && (line = Console.ReadLine()) != null;)
        {
            Console.WriteLine(Command(line) ? Screen() : "commands: click, attack, team, time, esc, wait SECONDS, restart, exit");
        }
    }
}
