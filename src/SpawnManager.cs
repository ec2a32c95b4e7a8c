/*
 * Runs waves over its child EnemySpawners: when no Enemy-tagged object remains, currWave advances
 * and a wave opens. While the wave is open and below maxEnemies, one enemy per frame is queued on
 * the first free child whose targetWave has been reached. Reaching maxEnemies closes the wave
 * until all enemies are gone.
 */
using UnityEngine;

public class SpawnManager : MonoBehaviour {
    int                                   enemyCount = 0;
    public static int                     currWave;
    bool                                  waveBegin = false;
    public int                            enemySpawnChance = 100;
    public int                            maxEnemies = 20;
    public GameObject                     enemyPrefab;
    // Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        GameObject[] allEnemies = GameObject.FindGameObjectsWithTag("Enemy");
        if (allEnemies.Length == 0 && !waveBegin){
            currWave++;
            waveBegin = true;
        }
        if (allEnemies.Length < maxEnemies && waveBegin){
            // Every child needs an EnemySpawner.
            foreach(Transform spawner in transform){
                EnemySpawner eSpawner = spawner.GetComponent<EnemySpawner>();
                if(currWave >= eSpawner.targetWave && !eSpawner.IsBusy){
                    spawner.GetComponent<EnemySpawner>().enemiesToSpawn++;
                    break;
                }
            }
        } else {
            waveBegin = false;
        }
	}
}
