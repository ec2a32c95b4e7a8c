/*
 * Checks enemies and waves in the loaded level: chasing and hurting the player, the sword cutting
 * enemies into ragdolls with sounds and blood splats, and the cap on splats. It also covers how
 * the spawners fill waves one and two, a collider in the way saving an enemy, and spikes working
 * together with the button's area mask. The helper properties search the scene each time they are
 * read, so every assertion sees the state after the last Play.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EnemyTests : LevelTest {
    /// <summary>
    /// Aim the right stick along Horizontal2 for 60 frames, swing with RightShoulder for one frame,
    /// then hold the aim for 10 more.
    /// </summary>
    const string Swipe = "60 Horizontal2=1;1 Horizontal2=1 RightShoulder;10 Horizontal2=1";

    static GameObject[] Enemies => GameObject.FindGameObjectsWithTag("Enemy");
    static GameObject[] Ragdolls => GameObject.FindGameObjectsWithTag("Ragdoll");
    /// <summary>
    /// Searches every GameObject for a BloodSplatter component instead of a tag.
    /// </summary>
    static GameObject[] Splats => Object.FindObjectsOfType(typeof(GameObject)).Cast<GameObject>().Where(g => g.GetComponent<BloodSplatter>() != null).ToArray();
    static int Health => Player.GetComponent<PlayerController>().health;

    [Fact]
    public void EnemiesChaseStopWithinTwoUnitsAndHurtThePlayerOncePerInvincibilityWindow() {
        Play("260");
        Assert.Equal(3, Enemies.Length);
        // Enemies stop between 1.9 and 2 units from the player, and by now one hit has taken
        // health from 10 to 9.
        Assert.All(Enemies, e => Assert.InRange((e.transform.position - Player.position).magnitude, 1.9f, 2));
        Assert.Equal(9, Health);
        Renderer mesh = GameObject.Find("PlayerMesh").GetComponent<Renderer>();
        // Samples the mesh on six single frames. Blinking during the invincibility window shows up
        // as both true and false.
        bool[] shown = Enumerable.Range(0, 6).Select(_ => { Play("1"); return mesh.enabled; }).ToArray();
        Assert.Contains(true, shown);
        Assert.Contains(false, shown);
        // Once the window has passed, the next hit takes health to 8.
        Play("60");
        Assert.Equal(8, Health);
    }

    [Fact]
    public void SwordCutsAnEnemyIntoARagdollThatKnocksTheOthersDownAndIsRemovedAfterTenSeconds() {
        Play("260");
        Vector3 spot = Enemies[0].transform.position;
        Play(Swipe.Split(';'));
        Assert.Equal(3, Ragdolls.Length);
        Assert.All(Ragdolls, r => {
            Assert.Equal(10, r.layer);
            Assert.False(r.GetComponent<NavMeshAgent>().enabled);
            Assert.False(r.GetComponent<Rigidbody>().isKinematic);
        });
        // Every cut enemy plays exactly one of the two death sounds, so three cuts give three in
        // total, and both sounds must appear.
        Assert.True(Plays("Enemy(Clone)", "flesh_slice") > 0 && Plays("Enemy(Clone)", "wilhelm_scream") > 0);
        Assert.Equal(3, Plays("Enemy(Clone)", "flesh_slice") + Plays("Enemy(Clone)", "wilhelm_scream"));
        // Each slice sound comes with one smacked_a_guy from an enemy and one flesh_impact from
        // the sword.
        Assert.Equal(Plays("Enemy(Clone)", "flesh_slice"), Plays("Enemy(Clone)", "smacked_a_guy"));
        Assert.Equal(Plays("Enemy(Clone)", "flesh_slice"), Plays("Sword", "flesh_impact"));
        Assert.Equal(3, Splats.Length);
        // At least one ragdoll ends up more than half a unit from where the first enemy stood,
        // which shows the cut one knocked the others.
        Assert.True(Ragdolls.Max(r => (r.transform.position - spot).magnitude) > 0.5f);
        // The array is kept so the same objects can be checked later. Unity's == null is true for
        // destroyed objects, so 540 frames keeps them and 600 frames, about ten seconds, removes
        // them.
        GameObject[] cut = Ragdolls;
        Play("540");
        Assert.All(cut, r => Assert.True(r != null));
        Play("60");
        Assert.All(cut, r => Assert.True(r == null));
    }

    [Fact]
    public void BloodSplatsLandOnTheFloorWithOneOfThreeMaterialsAndOnlyTheNewest100Stay() {
        // The splat prefab is reached through SpawnManager's enemy prefab.
        GameObject blood = GameObject.Find("SpawnManager").GetComponent<SpawnManager>().enemyPrefab.GetComponent<EnemyController>().bloodPrefab;
        for (int i = 0; i < 105; i++) {
            // Splats are created facing sideways at height 1, one per frame across ten x
            // positions. After 105 of them, only 100 may remain.
            Object.Instantiate(blood, new Vector3(i % 10, 1, 5), Quaternion.LookRotation(Vector3.right));
            Play("1");
        }
        Assert.Equal(100, Splats.Length);
        Assert.All(Splats, splat => {
            // Each splat has settled between 0.01 and 0.1 above the floor and turned its up axis
            // to world up.
            Assert.InRange(splat.transform.position.y, 0.01f, 0.1f);
            Near(Vector3.up, splat.transform.up);
            Assert.InRange(splat.transform.localScale.x, 0.65f, 1.1f);
            Assert.Contains(splat.GetComponent<Renderer>().material.name, new[] { "blood1", "blood2", "blood3" });
        });
        // More than 50 different yaw angles among 100 splats shows that each one is given its own
        // turn.
        Assert.True(Splats.Select(s => s.transform.eulerAngles.y).Distinct().Count() > 50);
    }

    [Fact]
    public void WaveOneComesFromTheFirstSpawnerUpToMaxEnemiesAndWaveTwoFromBothOnceAllAreCut() {
        Play("600");
        Assert.Equal(3, Enemies.Length);
        // Wave one comes only from the spawner on the positive x side and stops at three enemies.
        Assert.All(Enemies, e => Assert.True(e.transform.position.x > 0));
        Assert.Equal("Wave: 1", GameObject.Find("WaveCount").GetComponent<Text>().text);
        Play(Swipe.Split(';'));
        Play("30");
        Assert.Equal("Wave: 2", GameObject.Find("WaveCount").GetComponent<Text>().text);
        // After all three are cut, wave two also brings enemies from the negative x side.
        Assert.Contains(Enemies, e => e.transform.position.x < 0);
    }

    [Fact]
    public void ABusySpawnerKeepsItsQueueUntilItIsClear() {
        // With the player walked down near Spawner2, one queued enemy stays queued while the
        // spawner reports busy.
        Play("75 Vertical=-1", "60");
        EnemySpawner spawner = GameObject.Find("Spawner2").GetComponent<EnemySpawner>();
        spawner.enemiesToSpawn = 1;
        Play("30");
        Assert.True(spawner.IsBusy);
        Assert.Equal(1, spawner.enemiesToSpawn);
        // A box collider on the spawner point keeps it busy after the player leaves. Once the box
        // is destroyed, the queued enemy appears within two frames.
        GameObject block = new GameObject("Block");
        block.transform.position = spawner.transform.position;
        block.AddComponent<BoxCollider>();
        Play("30 Vertical=1", "1");
        Assert.Equal(1, spawner.enemiesToSpawn);
        Object.Destroy(block);
        Play("2");
        Assert.Equal(0, spawner.enemiesToSpawn);
        Assert.Contains(Enemies, e => e.transform.position.x < 0);
    }

    [Fact]
    public void ABlockedLineFromThePlayerSavesTheEnemy() {
        Play("260");
        GameObject block = new GameObject("Block");
        // A small collider just off the player lies in the line to the enemy, so the swipe makes
        // no ragdoll and plays no slice sound.
        block.transform.position = Player.position + new Vector3(0.8f, -0.8f, -0.8f);
        block.AddComponent<BoxCollider>().size = new Vector3(0.4f, 0.6f, 0.4f);
        Play(Swipe.Split(';'));
        Assert.Empty(Ragdolls);
        Assert.Equal(0, Plays("Enemy(Clone)", "flesh_slice"));
    }

    [Fact]
    public void ArmedSpikesRemoveEnemiesAndTheButtonKeepsThemToTheFirstAreas() {
        Play("45 Horizontal=-1", "60");
        GameObject.Find("Button").GetComponent<ButtonController>().Activate();
        Play("10");
        Assert.NotEmpty(Enemies);
        // While the button is active, the enemies' area mask is 7, which is bits 1, 2 and 4, the
        // first three areas. Afterwards it returns to -1, every area.
        Assert.All(Enemies, e => Assert.Equal(7, e.GetComponent<NavMeshAgent>().areaMask));
        Play("120");
        Assert.All(Enemies, e => Assert.Equal(-1, e.GetComponent<NavMeshAgent>().areaMask));
        // When the spikes are forced on, they remove enemies without making ragdolls or hurting
        // the player, and the removed enemies still move the game on to wave 2.
        GameObject.Find("Spikes").GetComponent<Collider>().enabled = true;
        Play("300");
        Assert.Empty(Ragdolls);
        Assert.Equal(10, Health);
        Assert.Equal(2, SpawnManager.currWave);
    }
}
