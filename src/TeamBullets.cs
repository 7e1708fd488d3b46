/*
 * Moves a teammate's bullet toward an Enemy and applies its own damage when it comes within 0.2
 * units. It finds a new target whenever the current one is gone.
 */
using UnityEngine;

public class TeamBullets : MonoBehaviour
{
    private Enemy enemy;
    public float speed;
    private Teammate teammate;
    public GameObject bulletPrefab;
    public float damage;

    void Start()
    {
        enemy = FindObjectOfType<Enemy>();
        teammate = FindObjectOfType<Teammate>();
    }

    void Update()
    {
        if(enemy != null)
        {
            transform.position = Vector2.MoveTowards(transform.position, enemy.transform.position, speed * Time.deltaTime);

            if (Vector2.Distance(transform.position, enemy.transform.position) < 0.2f)
            {
                // Damage goes through EnemyBeingAttacked, so it is also ignored while six or more
                // balls exist.
                enemy.EnemyBeingAttacked(damage);
                Destroy(gameObject);
            }
        }
        else
        {
            enemy = FindObjectOfType<Enemy>();
        }
    }
}
