/*
 * Spawns a ball and plays the attack animation when Enemy calls Attack, as long as fewer than six
 * balls exist.
 */
using UnityEngine;

public class Hero : MonoBehaviour
{
    public GameObject electroBallPrefab;
    public Transform electroBallSpawnPoint;
    private GameManager gm;
     
    void Start()
    {
        gm = FindObjectOfType<GameManager>();
    }

    void Update()
    {

    }

    public void Attack()
    {
        // This is the same cap Enemy checks, so a blocked ball also means the hit was blocked.
        if (gm.electroBallCount < 6)
        {
            GameObject electroBall = Instantiate(electroBallPrefab);
            electroBall.transform.position = electroBallSpawnPoint.position;
            GetComponent<Animator>().SetTrigger("SetHeroAttack");
        }
    }
}
