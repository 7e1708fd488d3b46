/*
 * Clicking the enemy makes the Hero attack and applies the player's damage, and the enemy's health
 * is mirrored on the GameManager slider. At zero health it rewards gold, counts the kill, and
 * removes itself, which leads GameManager to spawn the next enemy.
 */
using UnityEngine;
using UnityEngine.UI;


public class Enemy : MonoBehaviour
{
    public float enemyHp;
    public int enemyMaxHp;
    public int goldDrop;
    private GameManager gm;
    private Animator animator;
    private Hero hero;
    private bool dead;


    void Start()
    {
        enemyHp = enemyMaxHp;
        gm = FindObjectOfType<GameManager>();
        gm.enemySlider.maxValue = enemyMaxHp;
        gm.enemySlider.value = enemyHp;
        animator = GetComponent<Animator>();
        hero = FindObjectOfType<Hero>();
    }

    void Update()
    {
    }

    private void OnMouseDown()
    {
        hero.Attack();
        EnemyBeingAttacked(gm.playerDamage);
    }

    public void EnemyBeingAttacked(float damage)
    {
        // Hits are ignored while six or more balls exist; GameManager refreshes that count each
        // frame.
        if (gm.electroBallCount < 6)
        {
            animator.SetTrigger("SetDamage");
            enemyHp -= damage;
            gm.enemySlider.value = enemyHp;
        }
        // The dead flag stops a second reward when another hit arrives before Destroy takes effect
        // at the end of the frame.
        if (enemyHp <= 0 && !dead)
        {
            dead = true;
            gm.defeatedEnemy++;
            gm.GoldDropFromEnemy(goldDrop);
            Destroy(gameObject);
        }
    }
}
