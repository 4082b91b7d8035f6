/*
 * Plays sounds held as child objects, which Start deactivates; each Sounds value is used as a
 * child index, so the enum order must match the children's order.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{

    public enum Sounds
    {
        //list of sound names, in child order
        PlayerDamage,
        PlayerWalk,
        PlayerSwing,
        SkeletonDamageNormal,
        SkeletonDamageHeavy,
        SkeletonRangedAttack,
        SkeletonRangedMagicAttack,
        SkeletonDie,
        PlayerDie,
    };

    private GameObject GetSound(Sounds s)
    {
        return transform.GetChild((int)s).gameObject;
    }

    public void PlaySound(Sounds s)
    {
        GetSound(s).SetActive(true);
        GetSound(s).GetComponent<AudioSource>().Play();
    }


    public void LoopSound(Sounds s, bool b)
    {
        AudioSource sound = GetSound(s).GetComponent<AudioSource>();

        // With b true, playOnAwake starts the clip when the child is activated below, and loop
        // keeps it repeating until b is false.
        sound.loop = b;
        sound.playOnAwake = b;

        if (GetSound(s).activeSelf != b)
        {
            GetSound(s).SetActive(b);
        }
    }
    void Start()
    {
        for(int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }
    }

    void Update()
    {
        
    }
}
