/*
 * Fires a bullet from its own position every two seconds, starting two seconds after it spawns.
 */
using UnityEngine;

public class Teammate : MonoBehaviour
{
    public GameObject bulletPrefab;

    void Start()
    {
        Invoke("ShootBullet", 2f);
    }

    void Update()
    {
        
    }

    void ShootBullet()
    {
            GameObject teamBullet = Instantiate(bulletPrefab);
            teamBullet.transform.position = transform.position;
            // Each shot schedules the next one, and this repeats until the teammate is destroyed.
            Invoke("ShootBullet", 2f);
    }


}
