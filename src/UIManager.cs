/*
 * Rewrites the wave and health labels every frame from SpawnManager.currWave and the player's
 * PlayerController health, with the labels found once by object name.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour {
    private GameObject waveCount;
    private GameObject healthCount;

    // Use this for initialization
    void Start () {
        healthCount = GameObject.Find("HealthCount");
        waveCount = GameObject.Find("WaveCount");
    }
	
	// Update is called once per frame
	void Update () {
        // A label missing from the scene is skipped instead of throwing every frame.
        if (waveCount != null) {
            waveCount.GetComponent<Text>().text = "Wave: " + SpawnManager.currWave.ToString();
        }

        if (healthCount != null && PlayerController.player != null) {
            healthCount.GetComponent<Text>().text = "Health: " + PlayerController.player.GetComponent<PlayerController>().health.ToString();
        }
    }
}
