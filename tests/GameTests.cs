/*
 * xUnit tests that drive the game through Game's commands and frames on the stub engine, then
 * check the texts, the slider, the counters and how many balls, teammates and bullets are live.
 * xUnit makes a new instance for each test, so the constructor reloads the scene every time,
 * destroying the last test's objects and pending timers. Run and Command advance game time in 0.02
 * s frames, while Engine.Frame(0) runs Start, due timers and Update with no time passing.
 */
using UnityEngine;
using Xunit;
using static Game;
using Object = UnityEngine.Object;

// One class: the tests share the engine, so they run one after another.
public class GameTests
{
    Enemy enemy => Object.FindObjectOfType<Enemy>();

    public GameTests() => Game.Start();

    // A click with a frame of no time after it, so that nothing moves.
    void Click()
    {
        enemy.gameObject.SendMessage("OnMouseDown");
        Engine.Frame(0);
    }

    [Fact]
    public void ClickCastsABallAndHurtsTheEnemy()
    {
        Enemy target = enemy;
        Click();
        Assert.Equal(target.enemyMaxHp - 1, gm.enemySlider.value);
        Assert.Equal("SetHeroAttack", Object.FindObjectOfType<Hero>().GetComponent<Animator>().trigger);
        Assert.Equal(1, Count<ElectroBall>());
        Run(1);
        Assert.Equal(0, Count<ElectroBall>());

        target.enemyHp = 100;
        // Seven zero-time clicks on a 100 hp enemy are expected to land six hits, taking it from
        // 100 down to 94, and to leave six balls in flight.
        for (int i = 0; i < 7; i++)
        {
            Click();
        }
        Assert.Equal(94, target.enemyHp);
        Assert.Equal(6, Count<ElectroBall>());
    }

    [Fact]
    public void KillPaysGoldAndSpawnsTheNextEnemy()
    {
        Enemy first = enemy;
        first.enemyHp = 1;
        first.gameObject.SendMessage("OnMouseDown");
        // Frame(0) lets no ball fly, so the killing hit is dealt by calling EnemyBeingAttacked
        // directly.
        first.EnemyBeingAttacked(1);
        Engine.Frame(0);
        // This holds through the stub's ==, which counts a destroyed object as null; first's
        // fields, such as goldDrop, can still be read.
        Assert.True(first == null);
        Assert.Equal(1, gm.defeatedEnemy);
        Assert.Equal(first.goldDrop, gm.playerGold);
        Assert.Equal(enemy.enemyMaxHp, gm.enemySlider.value);
        Assert.Contains(Object.FindObjectsOfType<GameObject>(), g => g.name == "GoldDrop");
        Run(0.6f);
        Assert.DoesNotContain(Object.FindObjectsOfType<GameObject>(), g => g.name == "GoldDrop");
    }

    [Fact]
    public void AttackUpgradeCostsGoldAndGrowsByAQuarter()
    {
        Command("attack");
        Assert.Equal(1, gm.playerDamage);

        gm.playerGold = 300;
        // Traced: 300 minus 100 leaves 200 and the price rises to 125; 200 minus 125 leaves 75,
        // and 125 times 1.25 is 156.25, shown as 156.
        Command("attack");
        Assert.Equal(200, gm.playerGold);
        Assert.Equal("125", attack.buttonAddCostText.text);
        Command("attack");
        Assert.Equal(75, gm.playerGold);
        Assert.Equal("Урон: 3", gm.damageText.text);
        Assert.Equal("156", attack.buttonAddCostText.text);
    }

    [Fact]
    public void TeammateShootsBulletsThatHurtTheEnemy()
    {
        Command("team");
        Assert.Equal(0, Count<Teammate>());

        enemy.enemyHp = 100;
        gm.playerGold = 100;
        Command("team");
        Assert.Equal("120", team.buttonAddCostText.text);
        Vector2 at = Object.FindObjectOfType<Teammate>().transform.position;
        Assert.InRange(at.x, -6, -3);
        Assert.InRange(at.y, 2, 3);

        // By now 2.1 s have passed since the purchase: one bullet is out but has not yet reached
        // the enemy; the next 0.5 s brings the first hit, and 2 s more bring a second.
        Run(2);
        Assert.Equal(1, Count<TeamBullets>());
        Assert.Equal(100, enemy.enemyHp);
        Run(0.5f);
        Assert.Equal(99, enemy.enemyHp);
        Run(2);
        Assert.Equal(98, enemy.enemyHp);
    }

    [Fact]
    public void MoreTimeAddsTenSeconds()
    {
        gm.playerGold = 100;
        Command("time");
        Assert.Equal(39, gm.time);
        Assert.Equal("116", moreTime.buttonAddCostText.text);
    }

    [Fact]
    public void CountdownEndsTheGame()
    {
        Run(1);
        Assert.Equal("Осталось времени: 28", gm.timeText.text);
        // Game time is now 29.02 s, one frame from Start plus 29 s, and the countdown is expected
        // to have ended the game.
        Run(28);
        Assert.True(gm.gameOverPanel.activeSelf);
        Assert.Equal("Счётчик убитых врагов: 0", gm.enemyScoreText.text);

        Run(5);
        Assert.Equal(0, gm.time);
        Command("esc");
        Assert.True(gm.gameOverPanel.activeSelf);
    }

    [Fact]
    public void EscapePausesAndResumes()
    {
        Command("esc");
        Assert.Equal("Счётчик убитых врагов: 0", gm.enemyScoreText.text);
        Run(3);
        Assert.Equal(29, gm.time);
        Command("esc");
        Assert.False(gm.gameOverPanel.activeSelf);
        Run(1);
        Assert.Equal(28, gm.time);
    }

    [Fact]
    public void RestartBeginsAfresh()
    {
        gm.playerGold = 50;
        Run(30);
        Command("restart");
        Assert.Equal(0, gm.playerGold);
        Assert.False(gm.gameOverPanel.activeSelf);
        Assert.Equal(enemy.enemyMaxHp, gm.enemySlider.value);
        Run(1);
        Assert.Equal(28, gm.time);
    }

    [Fact]
    public void ExitQuits()
    {
        bool quit = false;
        Application.quitting += () => quit = true;
        Command("esc");
        Command("exit");
        Assert.True(quit);
    }
}
