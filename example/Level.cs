/*
 * Builds the whole playable scene in code. Load empties the host scene, then creates the camera,
 * the player with a mesh child, a sword, a walled floor, a spike trap, and a button wired to a
 * door and to the spikes. It also makes two prefabs kept out of the scene, a blood splatter and an
 * enemy that points at it, plus a spawn manager with one spawner per wave and the HUD text
 * objects. Every object is created through Make, and Box gives an object a sized box collider.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>The level, built in code with the objects that the scripts look up by name and tag.</summary>
public static class Level {
    public const int FloorLayer = 9;

    /// <summary>Clears the scene and builds the level; orbitSword gives the sword SwordController2.</summary>
    public static void Load(bool orbitSword) {
        // Empties the scene list, pending destroys and remembered trigger pairs, so a second Load
        // starts from nothing; Time.time is not reset.
        Host.Clear();
        Make("Main Camera", Vector3.zero, "MainCamera").AddComponent<CameraController>();

        GameObject player = Make("Player", new Vector3(0, 1, 0), "Player");
        player.AddComponent<CharacterController>().height = 2;
        player.AddComponent<AudioSource>();
        player.AddComponent<PlayerController>();
        GameObject mesh = Make("PlayerMesh", player.transform.position);
        mesh.AddComponent<MeshRenderer>();
        // The mesh is placed at the player's position before parenting, and moving a parent shifts
        // its children by the same offset, so the mesh stays on the player.
        mesh.transform.parent = player.transform;

        GameObject sword = Make("Sword", new Vector3(0, 1, 1.1f));
        Box(sword, new Vector3(0.3f, 0.3f, 2), true);
        sword.AddComponent<AudioSource>();
        if (orbitSword) {
            sword.transform.position = new Vector3(1, 1.65f, 0);
            sword.AddComponent<SwordController2>();
        } else {
            // Only the plain sword gets the "Sword" tag; Program.Screen finds the sword by name,
            // so both variants still show up there.
            sword.tag = "Sword";
            sword.AddComponent<SwordController>();
        }

        GameObject floor = Make("Floor", new Vector3(0, -0.5f, 0));
        floor.layer = FloorLayer;
        Box(floor, new Vector3(40, 1, 40), false);
        foreach (Vector3 at in new[] { new Vector3(20, 1.5f, 0), new Vector3(-20, 1.5f, 0), new Vector3(0, 1.5f, 20), new Vector3(0, 1.5f, -20) }) {
            GameObject wall = Make("Wall", at);
            // Walls use layer 8, outside the floor-only mask the blood splatter raycasts with.
            wall.layer = 8;
            wall.AddComponent<MeshRenderer>();
            // A wall on the x axis is thin in x and long in z; for example (20, 1.5, 0) gets size
            // (1, 3, 40), spanning z from -20 to 20.
            Box(wall, at.x != 0 ? new Vector3(1, 3, 40) : new Vector3(40, 3, 1), false);
        }

        GameObject spikes = Make("Spikes", new Vector3(-4, 0.5f, 4), "Hurt");
        Box(spikes, new Vector3(2, 1, 2), true);
        GameObject button = Make("Button", new Vector3(4, 1, 4));
        Box(button, new Vector3(0.5f, 1, 0.5f), true);
        // Resources.Load gives null when the sound file is absent, and the cast keeps it null, so
        // the button then plays nothing.
        button.AddComponent<AudioSource>().clip = Resources.Load("Sounds/button") as AudioClip;
        ButtonController buttonController = button.AddComponent<ButtonController>();
        buttonController.linkedDoors = new[] { Make("Door", new Vector3(6, 1.5f, 6)) };
        buttonController.rotationType = new[] { "z+" };
        buttonController.linkedTriggers = new[] { spikes };

        GameObject blood = Make("Blood", Vector3.zero);
        blood.AddComponent<MeshRenderer>();
        BloodSplatter splatter = blood.AddComponent<BloodSplatter>();
        // 1 << 9 = 512, so raycasts with this mask hit only colliders on layer 9, which here means
        // the floor alone.
        splatter.layerMask = 1 << FloorLayer;
        splatter.bloodSplats = new[] { new Material { name = "blood1" }, new Material { name = "blood2" }, new Material { name = "blood3" } };
        // Removed from the scene, the blood object is skipped by Find and by Host.Frame, so its
        // scripts never run; it serves only as a template to copy.
        Host.Prefab(blood);
        GameObject enemy = Make("Enemy", Vector3.zero, "Enemy");
        Box(enemy, new Vector3(1, 2, 1), true);
        enemy.AddComponent<Rigidbody>().isKinematic = true;
        enemy.AddComponent<NavMeshAgent>();
        enemy.AddComponent<AudioSource>();
        enemy.AddComponent<AudioSource>();
        // Copies of components are shallow, so every spawned enemy refers to this same blood
        // prefab.
        enemy.AddComponent<EnemyController>().bloodPrefab = blood;
        Host.Prefab(enemy);

        // A new game: the wave count is static and outlives the last level.
        SpawnManager.currWave = 0;
        SpawnManager spawnManager = Make("SpawnManager", Vector3.zero).AddComponent<SpawnManager>();
        spawnManager.enemyPrefab = enemy;
        spawnManager.maxEnemies = 3;
        for (int wave = 1; wave <= 2; wave++) {
            // Wave 1 spawns at (10, 1, -10) and wave 2 at (-10, 1, -10); as children of the
            // manager they move with it.
            GameObject spawner = Make("Spawner" + wave, new Vector3(wave == 1 ? 10 : -10, 1, -10));
            spawner.transform.parent = spawnManager.transform;
            Box(spawner, new Vector3(1, 1.5f, 1), true);
            spawner.AddComponent<EnemySpawner>().targetWave = wave;
        }

        // Screen reads these two texts by name, so they must exist before the first Screen call.
        Make("HealthCount", Vector3.zero).AddComponent<Text>();
        Make("WaveCount", Vector3.zero).AddComponent<Text>();
        Make("HUD", Vector3.zero).AddComponent<UIManager>();
    }

    static GameObject Make(string name, Vector3 position, string tag = "Untagged") {
        GameObject obj = new GameObject(name) { tag = tag };
        obj.transform.position = position;
        return obj;
    }

    /// <summary>
    /// A trigger box reports overlaps but is skipped when bodies land, so only non-trigger boxes
    /// such as the floor hold things up.
    /// </summary>
    static BoxCollider Box(GameObject obj, Vector3 size, bool isTrigger) {
        BoxCollider box = obj.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = isTrigger;
        return box;
    }
}
