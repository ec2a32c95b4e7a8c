using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Spawns queued enemies one per frame, pausing while any collider occupies its trigger.
/// </summary>
public class EnemySpawner : MonoBehaviour {
    private bool spawnerBusy = false;
    // What stands in the trigger; the spawner is busy while any of it is there.
    private List<Collider> occupants = new List<Collider>();

    public int enemiesToSpawn {
        get;
        set;
    }

    public bool IsBusy {
        get {
            return spawnerBusy;
        }
        set {
            spawnerBusy = value;
        }
    }
    public SpawnManager spawnManager;
    public int                      targetWave = 1;
	// Use this for initialization
	void Start () {
        spawnManager = transform.parent.GetComponent<SpawnManager>(); 
    }
	// Update is called once per frame
	void Update () {
	   // A collider destroyed or disabled in the trigger leaves it with no exit message.
	   occupants.RemoveAll(c => c == null || !c.enabled);
	   spawnerBusy = occupants.Count > 0;
	   // A busy spawner keeps its queue, and the enemies spawn once the trigger is clear.
	   if (!spawnerBusy && enemiesToSpawn > 0){
            enemiesToSpawn--;
            Instantiate(spawnManager.enemyPrefab,transform.position,Quaternion.identity);
        }
	}
    void OnTriggerEnter(Collider other){
        occupants.Add(other);
        spawnerBusy = true;
    }
    void OnTriggerExit(Collider other){
        occupants.Remove(other);
        spawnerBusy = occupants.Count > 0;
    }
}
