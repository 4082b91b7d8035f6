using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

/// <summary>
/// Runs the wave loop: spawns the configured counts per wave, detects a clear when all have
/// spawned and no "Skeleton"-tagged objects remain, shows that wave's dialogue, then starts the
/// next wave once the dialogue is closed.
/// </summary>
public class SkeletonWaveManager : MonoBehaviour
{

    public int currentWave;
    private GameObject[] skeletons;
    public bool waveActive;
    private int maxWaves;
    private int spawnsLeft;


    public GameObject skeleton;
    public GameObject bigSkeleton;
    public GameObject casterSkeleton;

    public float spawnDelay;

    /// <summary>
    /// Index is wave minus one; the length of this array sets the number of waves, so the big and
    /// caster arrays need at least as many entries.
    /// </summary>
    public int[] skeletonsPerWave;
    public int[] bigSkeletonsPerWave;
    public int[] casterSkeletonsPerWave;

    /// <summary>
    /// Entry i is shown after wave i+1 is cleared; closing it (deactivating it) is what lets the
    /// next wave start.
    /// </summary>
    public GameObject[] dialogueBoxPerWaveClear;

    public Transform[] spawnpositions;

    public PlayerController pc;

    public TMP_Text waveText;


    void Start()
    {
        currentWave = 1;
        waveText.text = "Wave: " + NumberToRoman(currentWave);
        waveActive = false;
        maxWaves = skeletonsPerWave.Length;

        //disable dialogues
        for (int i = 0; i < dialogueBoxPerWaveClear.Length; i++)
        {
            dialogueBoxPerWaveClear[i].SetActive(false);
        }
        StartWave(currentWave);
    }

    void Update()
    {
        //get count of remaining skeletons
        skeletons = GameObject.FindGameObjectsWithTag("Skeleton");

        // Once the player is dead this object deactivates itself, which stops Update and halts any
        // further waves.
        if (pc.health <= 0 )
        {
            gameObject.SetActive(false);
        }

        // waveActive is true from StartWave on, so a clear is only detected while a wave is
        // running, never between waves, and once all of its skeletons have spawned.
        if (skeletons.Length == 0 && waveActive && spawnsLeft == 0) //on wave clear
        {
            //shows dialogue box related to the wave
            for (int i = 0; i < dialogueBoxPerWaveClear.Length; i++)
            {
                // Only the dialogue for the wave just cleared stays active; all others are hidden.
                dialogueBoxPerWaveClear[i].SetActive(i + 1 == currentWave);

            }

            Debug.Log("done wave " + currentWave);
            //set wave scene with wave counter
            currentWave += 1;
            waveText.text = "Wave: " + NumberToRoman(currentWave);
            waveActive = false;
        }
        else if (waveActive == false && dialogueBoxPerWaveClear[currentWave - 2].activeSelf == false && currentWave <= maxWaves) //if not currently going through wave, and no dialogue is showing, and we are not starting a new wave - we need to start a wave.
        {
            StartWave(currentWave);
        }

    }

    /// <summary>
    /// Spawns one normal skeleton at a random spawn point, then waits spawnDelay before the next;
    /// with 5 skeletons and a 1s delay the last appears at about 4s.
    /// </summary>
    IEnumerator SpawnWaveSkeletons(int wave) //for normal skeles
    {

        for (int i = 0; i < skeletonsPerWave[wave - 1]; ++i) //for wave i, spawn skeletons
        {

            int pos = Random.Range(0, spawnpositions.Length);
            Instantiate(skeleton, spawnpositions[pos].transform.position, Quaternion.identity);
            spawnsLeft--;

            yield return new WaitForSeconds(spawnDelay);

        }
    }

    IEnumerator SpawnWaveBigSkeletons(int wave) //for big skeles
    {
        for (int i = 0; i < bigSkeletonsPerWave[wave - 1]; ++i) //for wave i, spawn skeletons
        {

            int pos = Random.Range(0, spawnpositions.Length);
            Instantiate(bigSkeleton, spawnpositions[pos].transform.position, Quaternion.identity);
            spawnsLeft--;

            yield return new WaitForSeconds(spawnDelay);

        }
    }
    IEnumerator SpawnWaveCasterSkeletons(int wave) //for caster skeles
    {
        for (int i = 0; i < casterSkeletonsPerWave[wave - 1]; ++i) //for wave i, spawn skeletons
        {

            int pos = Random.Range(0, spawnpositions.Length);
            Instantiate(casterSkeleton, spawnpositions[pos].transform.position, Quaternion.identity);
            spawnsLeft--;

            yield return new WaitForSeconds(spawnDelay);

        }
    }
    /// <summary>
    /// The three spawn coroutines run in parallel, so each type keeps its own spawnDelay cadence.
    /// </summary>
    public void StartWave(int wave)
    {
        waveActive = true;
        spawnsLeft = skeletonsPerWave[wave - 1] + bigSkeletonsPerWave[wave - 1] + casterSkeletonsPerWave[wave - 1];
        Debug.Log("start wave " + currentWave);

        StartCoroutine(SpawnWaveSkeletons(wave));
        StartCoroutine(SpawnWaveBigSkeletons(wave));
        StartCoroutine(SpawnWaveCasterSkeletons(wave));
        
    }

    /// <summary>
    /// Covers 0 to 10 only; any other value logs a message and returns an empty string.
    /// </summary>
    private string NumberToRoman(int numToConvert)
    {

        string convertedNum = "";

        if(numToConvert == 0)
        {
            convertedNum = "0";
        }

        switch (numToConvert)
        {
            case 0:
                convertedNum = "0";
                break;
            case 1:
                convertedNum = "I";
                break;
            case 2:
                convertedNum = "II";
                break;
            case 3:
                convertedNum = "III";
                break;
            case 4:
                convertedNum = "IV";
                break;
            case 5:
                convertedNum = "V";
                break;
            case 6:
                convertedNum = "VI";
                break;
            case 7:
                convertedNum = "VII";
                break;
            case 8:
                convertedNum = "VIII";
                break;
            case 9:
                convertedNum = "IX";
                break;
            case 10:
                convertedNum = "X";
                break;


            default:
                Debug.Log("Something went wrong in converting the wave number to roman numerals.");
                break;

        }
        return convertedNum;
    }

}
