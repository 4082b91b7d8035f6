/*
 * Builds a fresh scene on the engine for the example program and the tests, and gives them handles
 * to the objects they drive. The constructor empties the engine and then creates objects in order.
 * Templates are pulled out of the scene with Engine.Prefab once their fields are set, so they get
 * no Start or Update and tag lookups skip them until the wave manager clones them. Run advances
 * time in 0.05 s frames, Playing reads one sound's AudioSource by enum index, and Skeletons
 * gathers one component type from the active skeletons.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

/// <summary>
/// Builds the game's scene from its real classes, as a scene file would. The plain and big
/// skeletons, projectile and death pieces are blank placeholders: their scripts are not here.
/// </summary>
public class GameScene
{
    public SoundManager sound;
    public PlayerController player;
    public SwordRotateManager sword;
    public Collider2D attackCone;
    public SkeletonWaveManager waves;
    public ToScene toScene;

    public GameScene()
    {
        // Clears the engine's static lists so that objects left by an earlier GameScene, as in a
        // previous test, stop updating; time and the frame count keep running.
        Engine.Restart();
        new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();

        GameObject soundManager = new GameObject("Sound Manager") { tag = "Sound Manager" };
        sound = soundManager.AddComponent<SoundManager>();
        // Enum.GetValues returns the values sorted by value, so the i-th child belongs to the i-th
        // value; Playing casts a value straight to a child index, which matches only while the
        // values run 0, 1, 2 without gaps.
        foreach (SoundManager.Sounds s in Enum.GetValues<SoundManager.Sounds>())
        {
            Child(soundManager, s.ToString()).AddComponent<AudioSource>();
        }

        GameObject playerObject = new GameObject("Player") { tag = "Player" };
        player = playerObject.AddComponent<PlayerController>();
        player.health = 3;
        player.attackValues = new Vector3(1, 0, .5f);
        player.facingRight = true;
        playerObject.AddComponent<TopDownLayering>();
        sword = Child(playerObject, "Sword").AddComponent<SwordRotateManager>();
        sword.controller = player;
        attackCone = new GameObject("Attack Cone") { tag = "AttackCone" }.AddComponent<Collider2D>();

        // The caster stays in the scene while its fields are filled and becomes a prefab only at
        // the wave manager below; Instantiate remaps fields that point into the copied object, so
        // each clone's hitParticles points at the clone's own child.
        GameObject caster = Skeleton("Caster Skeleton");
        SkeletonWithProjectileManager ranged = caster.AddComponent<SkeletonWithProjectileManager>();
        caster.AddComponent<KnockbackHandler>();
        caster.AddComponent<DamageFlashing>();
        caster.AddComponent<CameraShake>();
        caster.AddComponent<SpriteRenderer>();
        ranged.hitParticles = Child(caster, "Hit Particles").AddComponent<ParticleSystem>();
        ranged.projectile = Prefab("Projectile", "Projectile");
        ranged.head = Prefab("Head", "Skeleton Piece");
        ranged.body = Prefab("Body", "Skeleton Piece");
        ranged.leg = Prefab("Leg", "Skeleton Piece");
        ranged.projectileSpawnDelay = 1;
        ranged.damageSound = SoundManager.Sounds.SkeletonDamageNormal;
        ranged.attackSound = SoundManager.Sounds.SkeletonRangedMagicAttack;

        waves = new GameObject("Wave Manager").AddComponent<SkeletonWaveManager>();
        waves.skeleton = Engine.Prefab(Skeleton("Skeleton"));
        waves.bigSkeleton = Engine.Prefab(Skeleton("Big Skeleton"));
        waves.casterSkeleton = Engine.Prefab(caster);
        waves.spawnDelay = 1;
        // The second entries add up to 3 + 2 + 1 = 6, the skeleton count the tests expect in wave
        // two.
        waves.skeletonsPerWave = new[] { 2, 3 };
        waves.bigSkeletonsPerWave = new[] { 1, 2 };
        waves.casterSkeletonsPerWave = new[] { 1, 1 };
        waves.dialogueBoxPerWaveClear = new[] { new GameObject("Dialogue 1"), new GameObject("Dialogue 2") };
        waves.spawnpositions = new[] { new GameObject("Spawn West").transform, new GameObject("Spawn East").transform };
        waves.spawnpositions[0].position = new Vector3(-4, 2, 0);
        waves.spawnpositions[1].position = new Vector3(4, -2, 0);
        waves.pc = player;
        waves.waveText = new GameObject("Wave Label").AddComponent<TMP_Text>();

        toScene = new GameObject("Play Button").AddComponent<ToScene>();
        toScene.sceneNumber = 1;
    }

    // Frames of 0.05 s for about that many seconds.
    public static void Run(float seconds)
    {
        // Stopping .01 short absorbs float drift in t: Run(.2f) runs at t = 0, .05, .1 and .15,
        // four frames, and Run(2.5f) runs fifty.
        for (float t = 0; t < seconds - .01f; t += .05f)
        {
            Engine.RunFrame(.05f);
        }
    }

    public bool Playing(SoundManager.Sounds s)
    {
        return sound.transform.GetChild((int)s).GetComponent<AudioSource>().isPlaying;
    }

    public static List<T> Skeletons<T>()
    {
        List<GameObject> found = new List<GameObject>(GameObject.FindGameObjectsWithTag("Skeleton"));
        // Only active scene objects are searched, so the templates are never listed; the order
        // follows creation.
        return found.FindAll(o => o.GetComponent<T>() != null).ConvertAll(o => o.GetComponent<T>());
    }

    private static GameObject Prefab(string name, string tag)
    {
        return Engine.Prefab(new GameObject(name) { tag = tag });
    }

    private static GameObject Skeleton(string name)
    {
        GameObject skeleton = new GameObject(name) { tag = "Skeleton" };
        skeleton.AddComponent<TopDownLayering>();
        return skeleton;
    }

    private static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }
}
