using UnityEngine;

/// <summary>
/// Spawns queued enemies one per frame, pausing while any collider occupies its trigger.
/// </summary>
public class EnemySpawner : MonoBehaviour {
    private bool spawnerBusy = false;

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
	   // A busy spawner keeps its queue, and the enemies spawn once the trigger is clear.
	   if (!spawnerBusy && enemiesToSpawn > 0){
            enemiesToSpawn--;
            Instantiate(spawnManager.enemyPrefab,transform.position,Quaternion.identity);
        }
	}
    void OnTriggerEnter(Collider other){
        spawnerBusy = true;
    }
    void OnTriggerExit(Collider other){
        spawnerBusy = false;
    }
}
