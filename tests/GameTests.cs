/*
 * Checks the game's behaviour through the scene GameScene builds, driving it only with Run frames,
 * SendMessage hits, input and field changes, and reading tags, positions, colours and sound state.
 * xUnit makes a new GameTests for each test, so the field initializer builds a new GameScene, and
 * its Engine.Restart clears what the previous test left; time and frame counters keep counting
 * across tests. Two helpers do shared setup: KillAllSkeletons destroys every active skeleton and
 * lets two frames pass, and StartedCaster lets two frames pass so that a caster clone is in the
 * scene, then places it left of the player.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static GameScene;

// One class, so that the tests, which share the engine's scene, run one after another.
public class GameTests
{
    GameScene scene = new GameScene();

    static GameObject[] Tagged(string tag) => GameObject.FindGameObjectsWithTag(tag);

    static void KillAllSkeletons()
    {
        Array.ForEach(Tagged("Skeleton"), UnityEngine.Object.Destroy);
        // Two frames: marked skeletons leave at the end of the first, and scripts get a second
        // frame with the emptied scene.
        Run(.1f);
    }

    [Fact]
    public void WaveLoopSpawnsEachWaveAndWaitsForItsDialogue()
    {
        GameObject[] dialogues = scene.waves.dialogueBoxPerWaveClear;
        Run(.05f);
        KillAllSkeletons();
        Run(2.5f);
        Assert.Equal("Wave: I", scene.waves.waveText.text);
        Assert.Single(Tagged("Skeleton"));
        KillAllSkeletons();
        Assert.Equal("Wave: II", scene.waves.waveText.text);
        Assert.True(dialogues[0].activeSelf && !dialogues[1].activeSelf);
        Run(1);
        Assert.Empty(Tagged("Skeleton"));

        dialogues[0].SetActive(false);
        Run(2.5f);
        // Three plain, two big and one caster skeleton, the second entries of the per-wave arrays.
        Assert.Equal(6, Tagged("Skeleton").Length);
        KillAllSkeletons();
        Assert.Equal("Wave: III", scene.waves.waveText.text);
        Assert.True(!dialogues[0].activeSelf && dialogues[1].activeSelf);
        dialogues[1].SetActive(false);
        // Both per-wave arrays are used up, and the test expects no further skeletons.
        Run(2);
        Assert.Empty(Tagged("Skeleton"));
    }

    [Fact]
    public void PlayersDeathStopsTheWaves()
    {
        Run(.05f);
        scene.player.health = 0;
        Run(2);
        Assert.Equal(3, Tagged("Skeleton").Length);
        KillAllSkeletons();
        Run(2);
        Assert.Empty(Tagged("Skeleton"));
    }

    SkeletonWithProjectileManager StartedCaster()
    {
        Run(.1f);
        // Throws if no caster clone has spawned yet; the player stays at the origin, so the caster
        // starts one unit to its left.
        SkeletonWithProjectileManager caster = Skeletons<SkeletonWithProjectileManager>()[0];
        caster.transform.position = new Vector3(-1, 0, 0);
        return caster;
    }

    [Fact]
    public void CasterFacesThePlayerAndFiresEveryDelay()
    {
        SkeletonWithProjectileManager caster = StartedCaster();
        // After 0.9 s, under the 1 s projectileSpawnDelay, none has appeared; 0.3 s later one sits
        // at the caster's position.
        Run(.8f);
        Assert.True(caster.GetComponent<SpriteRenderer>().flipX);
        Assert.Empty(Tagged("Projectile"));
        Run(.3f);
        Assert.Equal(caster.transform.position, Tagged("Projectile")[0].transform.position);
        Assert.True(scene.Playing(caster.attackSound));

        caster.transform.position = new Vector3(1, 0, 0);
        Run(1);
        Assert.False(caster.GetComponent<SpriteRenderer>().flipX);
        Assert.Equal(2, Tagged("Projectile").Length);
    }

    [Fact]
    public void HitPushesFlashesAndShakesAndOnlyTheAttackConeHits()
    {
        SkeletonWithProjectileManager caster = StartedCaster();
        SpriteRenderer sprite = caster.GetComponent<SpriteRenderer>();
        // A collider tagged Untagged must not count as a hit.
        caster.gameObject.SendMessage("OnTriggerEnter2D", new GameObject("Wall").AddComponent<Collider2D>());
        Assert.False(caster.hitParticles.isPlaying);

        caster.gameObject.SendMessage("OnTriggerEnter2D", scene.attackCone);
        // The hit moves the caster from (-1, 0, 0) to the origin, and shaking moves the camera off
        // the origin until Run(.2f), four frames, has passed.
        Assert.Equal(new Vector3(0, 0, 0), caster.transform.position);
        Assert.Equal(caster.GetComponent<DamageFlashing>().flashColor, sprite.color);
        Assert.True(caster.hitParticles.isPlaying && scene.Playing(caster.damageSound));
        Assert.NotEqual(new Vector3(0, 0, 0), Camera.main.transform.position);

        Run(.2f);
        Assert.Equal(new Color(1, 1, 1, 1), sprite.color);
        Assert.Equal(new Vector3(0, 0, 0), Camera.main.transform.position);
        Assert.Contains(caster.gameObject, Tagged("Skeleton"));
    }

    [Fact]
    public void KillingHitScattersPiecesAndRemovesTheCaster()
    {
        SkeletonWithProjectileManager caster = StartedCaster();
        caster.gameObject.SendMessage("OnTriggerEnter2D", scene.attackCone);
        Run(.05f);
        caster.gameObject.SendMessage("OnTriggerEnter2D", scene.attackCone);
        Assert.True(scene.Playing(SoundManager.Sounds.SkeletonDie));
        // Head, body and leg, one each.
        Assert.Equal(3, Tagged("Skeleton Piece").Length);
        foreach (GameObject piece in Tagged("Skeleton Piece"))
        {
            Assert.InRange(piece.transform.position.x - caster.transform.position.x, -.7f, .7f);
            Assert.InRange(piece.transform.position.y - caster.transform.position.y, -.1f, .1f);
            Assert.InRange(piece.transform.rotation.eulerAngles.z, -90, 90);
        }

        Run(2);
        Assert.DoesNotContain(caster.gameObject, Tagged("Skeleton"));
        Assert.Empty(Tagged("Projectile"));
        Assert.Equal(new Vector3(0, 0, 0), Camera.main.transform.position);
    }

    [Fact]
    public void SoundManagerPlaysAndLoopsItsChildren()
    {
        Run(.05f);
        Assert.False(scene.sound.transform.GetChild(0).gameObject.activeSelf);
        scene.sound.PlaySound(SoundManager.Sounds.PlayerSwing);
        Assert.True(scene.Playing(SoundManager.Sounds.PlayerSwing));
        scene.sound.LoopSound(SoundManager.Sounds.PlayerWalk, true);
        Assert.True(scene.Playing(SoundManager.Sounds.PlayerWalk));
        scene.sound.LoopSound(SoundManager.Sounds.PlayerWalk, false);
        Assert.False(scene.Playing(SoundManager.Sounds.PlayerWalk));
    }

    [Fact]
    public void SwordFollowsTheMouseAndSnapsWhenThePlayerTurns()
    {
        Transform sword = scene.sword.transform;
        Input.mousePosition = new Vector3(500, 200, 0);
        Run(.05f);
        // The last argument rounds both angles to three decimal places before comparing.
        Assert.Equal(-45, sword.rotation.eulerAngles.z, 3);
        scene.player.facingRight = false;
        Run(.05f);
        Assert.Equal(250, sword.rotation.eulerAngles.z, 3);
        Assert.Equal(1, sword.localScale.x);

        Input.mousePosition = new Vector3(200, 400, 0);
        Run(.05f);
        scene.player.facingRight = true;
        Run(.05f);
        Assert.Equal(80, sword.rotation.eulerAngles.z, 3);
        Assert.Equal(-1, sword.localScale.x);
    }

    [Fact]
    public void ChangeSceneLoadsOnALaterFrame()
    {
        scene.toScene.ChangeScene();
        // No frame has run yet, so the load is still pending.
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Run(.05f);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void DepthFollowsHeight()
    {
        scene.player.transform.position = new Vector3(1, 3, 0);
        Run(.05f);
        // A height of 3 expects a depth of 0.003.
        Assert.Equal(.003, scene.player.transform.position.z, 5);
    }
}
