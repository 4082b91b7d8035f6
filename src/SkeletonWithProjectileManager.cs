/*
 * Drives a ranged skeleton that fires a projectile every projectileSpawnDelay seconds and flips
 * its sprite each frame to face the player. When a collider tagged AttackCone enters its trigger,
 * it takes the player's attackValues as a hit: x and y are knockback, z is damage. At zero health
 * it plays a death sound, scatters head, body and leg pieces, and destroys itself 0.05 seconds
 * later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class SkeletonWithProjectileManager : MonoBehaviour
{
    public GameObject projectile;
    private GameObject player;
    public float projectileSpawnDelay;
    private SpriteRenderer skeletonRend;

    private CameraShake camShake;
    public KnockbackHandler kbHandler;
    public DamageFlashing dmgFlash;
    public GameObject head;
    public GameObject body;
    public GameObject leg;
    public ParticleSystem hitParticles;

    private PlayerController pm;

    [SerializeField] private float health = 1;
    [Header("Sound Effects")]
    public SoundManager.Sounds damageSound;
    public SoundManager.Sounds attackSound;
    private GameObject soundFX;
    private SoundManager soundMan;

    void Start()
    {
        // The coroutine suspends at its first wait before it uses soundMan, so assigning soundMan
        // later in Start still comes first.
        StartCoroutine(SpawnProjectile());
        skeletonRend = GetComponent<SpriteRenderer>();

        camShake = gameObject.GetComponent<CameraShake>();
        kbHandler = gameObject.GetComponent<KnockbackHandler>();
        dmgFlash = gameObject.GetComponent<DamageFlashing>();

        player = GameObject.FindGameObjectWithTag("Player");
        pm = player.GetComponent<PlayerController>();

        soundFX = GameObject.FindGameObjectWithTag("Sound Manager");
        soundMan = soundFX.GetComponent<SoundManager>();


    }

    void Update()
    {
        if (gameObject.transform.position.x < GameObject.FindGameObjectWithTag("Player").transform.position.x)
        {
            // flipX is true while the player is to the skeleton's right.
            skeletonRend.flipX = true;
        }

        else
        {
            skeletonRend.flipX = false;
        }

    }


    void TakeHit(Vector3 hit)
    {
        Vector2 hitvect = new Vector2(hit.x, hit.y);

        kbHandler.addKB(hitvect);

        // With the default health of 1, a hit whose z is 1 brings it to 0 and starts the death,
        // and the sound, flash, particles and shake below still run in that frame.
        health -= hit.z;


        if (health <= 0)
        {
            StartCoroutine(SkeletonDeath());
        }

        soundMan.PlaySound(damageSound);

        dmgFlash.DamageFlash();

        hitParticles.Play();

        camShake.StartCamShake(.1f, .05f, hitvect);
    }



    IEnumerator SpawnProjectile()
    {
        yield return new WaitForSeconds(projectileSpawnDelay);

        soundMan.PlaySound(attackSound);
        //spawn projectile
        Instantiate(projectile, gameObject.transform.position, Quaternion.identity);
        // Restarting itself after each shot keeps the firing loop going for as long as this object
        // exists.
        StartCoroutine(SpawnProjectile());

    }

    IEnumerator SkeletonDeath()
    {
        soundMan.PlaySound(SoundManager.Sounds.SkeletonDie);
        Instantiate(head, RandomPos(), Quaternion.Euler(0, 0, Random.Range(-90f, 90f)));
        Instantiate(body, RandomPos(), Quaternion.Euler(0, 0, Random.Range(-90f, 90f)));
        Instantiate(leg, RandomPos(), Quaternion.Euler(0, 0, Random.Range(-90f, 90f)));

        yield return new WaitForSeconds(.05f);

        Destroy(gameObject);
    }

    private Vector3 RandomPos()
    {
        // Offsets each piece by up to 0.7 on x and 0.1 on y, keeping z.
        return new Vector3(transform.position.x + Random.Range(-.7f, .7f), transform.position.y + Random.Range(-.1f, .1f), transform.position.z);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("AttackCone"))
        {
            TakeHit(pm.attackValues);
        }
    }



}
