/*
 * Holds the shared player state and drives the game loop. Update refreshes the gold and damage
 * labels and recounts live enemies and balls every frame, and the other scripts read those counts.
 * A repeating one-second tick counts the timer down and opens the game-over panel at zero. Each
 * kill adds gold and spawns a random enemy at the spawn point.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    public int playerHp;
    public int playerGold;
    public int playerDamage;
    public Slider enemySlider;
    public Text goldText;
    public Text damageText;
    public GameObject[] enemies;
    public Transform spawnPoint;
    public GameObject goldPrefab;
    public Text timeText;
    public int time = 30;
    private Enemy enemy;
    public int defeatedEnemy;
    public GameObject gameOverPanel;
    public Text enemyScoreText;
    private int enemyCount;
    public int electroBallCount;


    void Start()
    {
        Time.timeScale = 1;
        // At this point enemyCount still holds its default of 0, so the first enemy is spawned.
        SpawnEnemy();
        // InvokeRepeating runs on scaled time, so setting timeScale to 0 also stops the countdown.
        InvokeRepeating("TimeLeft", 0, 1);
        enemy = FindObjectOfType<Enemy>();
    }

    void Update()
    {
        goldText.text = string.Format("Золото: {0}", playerGold);
        damageText.text = string.Format("Урон: {0}", playerDamage);
        enemyCount = FindObjectsOfType<Enemy>().Length;
        electroBallCount = FindObjectsOfType<ElectroBall>().Length;

        // Escape toggles the pause panel only while time remains, so the game-over panel cannot be
        // dismissed.
        if (Input.GetKeyDown(KeyCode.Escape) && gameOverPanel.activeSelf && time > 0)
        {
            gameOverPanel.SetActive(false);
            Time.timeScale = 1;
        }
        else if (Input.GetKeyDown(KeyCode.Escape) && !(gameOverPanel.activeSelf) && time > 0)
        {
            gameOverPanel.SetActive(true);
            enemyScoreText.text = string.Format("Счётчик убитых врагов: {0}", defeatedEnemy);
            Time.timeScale = 0;
        }
    }

    public void GoldDropFromEnemy(int gold)
    {
        GameObject goldDrop = Instantiate(goldPrefab);
        goldDrop.transform.position = spawnPoint.position;
        Destroy(goldDrop, 0.6f);

        playerGold += gold;

        SpawnEnemy();
    }

    public void SpawnEnemy()
    {
        // The count comes from the last Update, when the dying enemy was still alive. So it reads
        // 1 during a kill, and more enemies than that block spawning.
        if(enemyCount == 1 || enemyCount == 0)
        {
            // The integer Random.Range excludes its maximum, so any index from 0 to Length-1 can
            // be picked.
            GameObject newEnemy = Instantiate(enemies[Random.Range(0, enemies.Length)]);
            newEnemy.transform.position = spawnPoint.position;
        }
    }

    void TimeLeft()
    {
        time--;
        if (time <= 0)
        {
            gameOverPanel.SetActive(true);
            timeText.text = string.Format("Осталось времени: {0}", time);
            enemyScoreText.text = string.Format("Счётчик убитых врагов: {0}", defeatedEnemy);
            Time.timeScale = 0;
        }
        else
        {
            timeText.text = string.Format("Осталось времени: {0}", time);
        }
    }
}
