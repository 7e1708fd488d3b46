/*
 * Moves a ball toward the current Enemy and removes it on arrival. If no enemy exists, it looks
 * for one again each frame.
 */
using UnityEngine;

public class ElectroBall : MonoBehaviour
{
    private Enemy enemy;
    [SerializeField]
    private float speed;

    void Start()
    {
        enemy = FindObjectOfType<Enemy>();
    }

    void Update()
    {
        if (enemy != null)
        {
            transform.position = Vector2.MoveTowards(transform.position, enemy.transform.position, speed * Time.deltaTime);

            // The ball does no damage. The click damage is applied at once in Enemy, and the live
            // ball count only caps further attacks.
            if (Vector2.Distance(transform.position, enemy.transform.position) < 0.2f)
            {
                Destroy(gameObject);
            }
        }
        else
        {
            enemy = FindObjectOfType<Enemy>();
        }
    }
}
