/*
 * Keeps the camera at a fixed diagonal offset from the Player-tagged object, looking at it, and at
 * start hides the renderers of layer-8 objects found by scanning loaded GameObjects.
 */
using UnityEngine;
using System.Collections.Generic;

public class CameraController : MonoBehaviour {
    GameObject player;
    Vector3 camDir;
    public float           camDist = 50;
	// Use this for initialization
	void Start () {
        player = GameObject.FindWithTag("Player");
        camDir = new Vector3(-10.5f, 15, -10.5f);
        // Normalized to about (-0.50, 0.71, -0.50), so with camDist 50 the camera sits near
        // (-24.9, 35.5, -24.9) from the player.
        camDir = camDir.normalized;
        // Hides the renderers of everything on layer 8.
        GameObject[] wallObjs = FindGameObjectsWithLayer(8);
        foreach (GameObject wall in wallObjs){
            wall.GetComponent<MeshRenderer>().enabled = false;
        }
	}
	
	// Update is called once per frame
	void Update () {
        if(player == null){
            return;
        }
        transform.position = player.transform.position + camDir * camDist;
        transform.LookAt(player.transform.position);
	}
    GameObject[] FindGameObjectsWithLayer (int layer) {
        // Only active objects come back here; each match must carry a MeshRenderer for Start.
        Object[] goArray = FindObjectsOfType(typeof(GameObject));
        List<GameObject> goList = new List<GameObject>();
        foreach (GameObject obj in goArray){
            if (obj.layer == layer) {
                goList.Add(obj);
            }
        }
        return goList.ToArray();
    }
}
