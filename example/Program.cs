/*
 * Plays the built scene from start to end, printing what a player would see: two waves of 2.5 s,
 * each with its label and skeleton positions, then two attack-cone hits on every caster with the
 * effects after each, then the remaining skeletons destroyed and the wave's dialogue closed. It
 * ends by turning the player, setting its health to zero and pressing the play button.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

// Does the engine's part: builds the scene, runs its frames and plays as a player would.
GameScene scene = new GameScene();
Transform cam = Camera.main.transform, sword = scene.sword.transform;
Input.mousePosition = new Vector3(500, 200, 0);
for (int wave = 1; wave <= 2; wave++)
{
    GameScene.Run(2.5f);
    Console.WriteLine("label: " + scene.waves.waveText.text);
    foreach (GameObject skeleton in GameObject.FindGameObjectsWithTag("Skeleton"))
    {
        Console.WriteLine(skeleton.name + " at " + skeleton.transform.position);
    }
    foreach (SkeletonWithProjectileManager caster in GameScene.Skeletons<SkeletonWithProjectileManager>())
    {
        SpriteRenderer sprite = caster.GetComponent<SpriteRenderer>();
        Console.WriteLine($"projectiles: {GameObject.FindGameObjectsWithTag("Projectile").Length}, attack sound {scene.Playing(caster.attackSound)}, caster flipX: {sprite.flipX}");
        // Calls OnTriggerEnter2D on every component of the caster that has one, with the attack
        // cone as the other collider; the first hit leaves it alive and the second kills it.
        caster.gameObject.SendMessage("OnTriggerEnter2D", scene.attackCone);
        Console.WriteLine($"hit: caster at {caster.transform.position}, green {sprite.color.g}, particles {caster.hitParticles.isPlaying}, camera at {cam.position}, damage sound {scene.Playing(caster.damageSound)}");
        GameScene.Run(.2f);
        Console.WriteLine($"later: green {sprite.color.g}, camera at {cam.position}");
        caster.gameObject.SendMessage("OnTriggerEnter2D", scene.attackCone);
        Console.WriteLine($"killing hit: pieces {GameObject.FindGameObjectsWithTag("Skeleton Piece").Length}");
    }
    GameScene.Run(.1f);
    // The plain and big skeletons' own scripts are not part of this code.
    Array.ForEach(GameObject.FindGameObjectsWithTag("Skeleton"), UnityEngine.Object.Destroy);
    GameScene.Run(.1f);
    Console.WriteLine($"label: {scene.waves.waveText.text}, dialogue {wave} shown: {scene.waves.dialogueBoxPerWaveClear[wave - 1].activeSelf}; closed");
    scene.waves.dialogueBoxPerWaveClear[wave - 1].SetActive(false);
    GameScene.Run(.05f);
}
Console.WriteLine($"wave running: {scene.waves.waveActive}; sword: rotation {sword.rotation.eulerAngles.z}, scale x {sword.localScale.x}");
scene.player.facingRight = false;
GameScene.Run(.05f);
Console.WriteLine($"player turns left, sword: rotation {sword.rotation.eulerAngles.z}, scale x {sword.localScale.x}");
scene.player.health = 0;
GameScene.Run(.05f);
Console.WriteLine("player dead, wave manager active: " + scene.waves.gameObject.activeSelf);
// The load is only requested here and happens at the end of the next frame, so the first print
// still shows the old index.
scene.toScene.ChangeScene();
Console.Write("button pressed, scene " + SceneManager.GetActiveScene().buildIndex);
GameScene.Run(.05f);
Console.WriteLine(", next frame " + SceneManager.GetActiveScene().buildIndex);
