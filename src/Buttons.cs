/*
 * Holds the handlers for the shop and menu buttons. The buy handlers spend the GameManager's
 * shared gold to raise click damage, spawn a teammate near the Hero, or add ten seconds to the
 * timer. After each purchase, that button's own goldCost goes up. Update shows the rounded cost on
 * the button's label every frame.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Buttons : MonoBehaviour
{
    public float damageAdd;
    public float goldCost;
    public Text buttonAddCostText;
    private GameManager gm;
    public GameObject friendPrefab;
    private Hero hero;

    void Start()
    {
        gm = FindObjectOfType<GameManager>();
        hero = FindObjectOfType<Hero>();
    }

    void Update()
    {
        buttonAddCostText.text = Mathf.Round(goldCost).ToString();
    }

    public void AttackAdd()
    {
        // The check uses the float cost, but the deduction truncates it, so a cost of 12.5 takes
        // only 12 gold.
        if (gm.playerGold >= goldCost)
        {
            gm.playerDamage += (int)damageAdd;
            gm.playerGold -= (int)goldCost;
            // The cost grows by a quarter each time, so 100 becomes 125.
            goldCost += goldCost / 4f;
        }
    }

    public void SpawnTeam()
    {
        if (gm.playerGold >= goldCost)
        {
            gm.playerGold -= (int)goldCost;
            // This uses integer division, so 100 becomes 120, and any cost below 5 never grows.
            goldCost += (int)goldCost / 5;

            GameObject friend = Instantiate(friendPrefab);
            // The integer Random.Range excludes its maximum, so the x offset is -2 to 1 and the y
            // offset is 2 or 3.
            friend.transform.position = new Vector2(hero.transform.position.x + Random.Range(-2, 2), hero.transform.position.y + Random.Range(2, 4));
        }
    }

    public void Restart()
    {
        SceneManager.LoadScene(SceneManager.GetSceneAt(0).name);
    }

    public void Exit()
    {
        Application.Quit();
    }

    public void AddTime()
    {
        if (gm.playerGold >= goldCost)
        {
            gm.playerGold -= (int)goldCost;
            goldCost += (int)goldCost / 6;
            gm.time += 10;
        }
    }
}
