using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Projects each splat onto the surface below it and keeps a shared history so that only the newest
/// 100 stay alive.
/// </summary>
public class BloodSplatter : MonoBehaviour {
    public LayerMask layerMask;
    Vector3 startPos;
    public Material[] bloodSplats = new Material[3];
    public static List<GameObject> bloodSplatters = new List<GameObject>();
    static int bloodSplatCount = 0;
    static int bloodSplatsDestroyed = 0;
	void Start () {
        // Random.Range with int bounds excludes the upper bound, so this picks index 0, 1 or 2 and
        // needs at least three materials.
        GetComponent<Renderer>().material = bloodSplats[Random.Range(0,3)];
        startPos = transform.position;
		RaycastHit hit;
        if (Physics.Raycast(transform.position, -transform.up, out hit, 6, layerMask)){
            Debug.DrawRay(transform.position, -transform.up * 6, Color.green);
            // Stopping at 90 to 99 percent of the hit distance keeps the splat just above the
            // surface so it does not clip into it.
            transform.position += -transform.up * hit.distance * Random.Range(0.9f, 0.99f);
            transform.up = hit.normal;
            transform.RotateAround(hit.point, hit.normal, Random.Range(-180.0f, 180.0f));
            transform.localScale = transform.localScale * Random.Range(0.65f, 1.1f);
        }
        else{
            Destroy(gameObject);
        }
        // Even a splat destroyed for missing a surface is counted, so the list index stays aligned
        // with the count.
        bloodSplatters.Add(gameObject);
        bloodSplatCount++;
    }
    void Update (){
	   Debug.DrawRay(startPos, -transform.up * 6, Color.green); 
        while(bloodSplatCount - bloodSplatsDestroyed > 100){
            // Destroys, oldest first, every entry that is 100 or more behind the newest, e.g. count
            // 105 destroys up to index 4, even when several splats came in one frame; the list
            // itself never shrinks.
            Destroy(bloodSplatters[bloodSplatsDestroyed++]);
        }
    }
}
