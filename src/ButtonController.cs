/*
 * A sword-struck switch that, for activationTime seconds, enables its linked trigger colliders,
 * swings each linked door 90 degrees and narrows every Enemy-tagged agent's area mask. Activate
 * stamps the expiry time and runs OnActivate. Update polls that expiry and calls OnDeactivate
 * once, which disables the colliders, restores the full mask and returns the doors to the native
 * angles captured in Start.
 */
using UnityEngine;

public class ButtonController : MonoBehaviour {
    public GameObject[] linkedTriggers;
    public float activationTime = 2;
    public GameObject[] linkedDoors;
    public string[] rotationType;
    Vector3[] defaultRotation;
    bool                returningToDefault = false;
    float               activeTimer = 0;
    float               aiTimer = 0;
    Vector3[] nativeAngles;
    /// <summary>
    /// True until the stamp set by Activate passes; with the default 2 seconds, a hit at t=10 stays
    /// active until t=12.
    /// </summary>
    public bool IsActive(){
        return (activeTimer > Time.time);
    }
    void Start (){
        foreach(GameObject trigger in linkedTriggers){
            trigger.GetComponent<Collider>().enabled = false;
        }
        nativeAngles = new Vector3[linkedDoors.Length];
        for(int i = 0; i < linkedDoors.Length; i++){
            nativeAngles[i] = linkedDoors[i].transform.eulerAngles;
        }
    }
	
    void Update () {
        // Zero before the first activation and -1 after each deactivation, so this branch runs
        // only while a cycle is pending.
        if(activeTimer > 0){
            // From 0.1 seconds after activation, every frame sets each enemy's mask to areas 0 to
            // 2, until OnDeactivate sets -1, meaning all areas.
            if(aiTimer < Time.time){
                GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
                foreach(GameObject e in enemies){
                    e.GetComponent<NavMeshAgent>().areaMask = 0b111;
                }
            }
            if(activeTimer < Time.time){
                activeTimer = -1;
                OnDeactivate();
            }
        }
	}
    void OnActivate(){
        GetComponent<AudioSource>().Play();
        foreach(GameObject trigger in linkedTriggers){
            trigger.GetComponent<Collider>().enabled = true;
        }
        aiTimer = Time.time + 0.1f;
        for (int i = 0; i < linkedDoors.Length; i++){
            // rotationType needs an entry per door, an axis character 'x' or 'z' then '+' or '-'.
            // For example, "x+" on native angles (0, 90, 0) gives (90, 90, 0), and any other code
            // leaves the door at its native angles.
            Vector3 rotation = nativeAngles[i];
            if(rotationType[i][0] == 'x'){
                if (rotationType[i][1] == '+'){
                    rotation.x = nativeAngles[i].x +90;
                }
                if (rotationType[i][1] == '-'){
                    rotation.x = nativeAngles[i].x -90;
                }
            } else if (rotationType[i][0] == 'z'){
                if (rotationType[i][1] == '+'){
                    rotation.z = nativeAngles[i].z +90;
                }
                if (rotationType[i][1] == '-'){
                    rotation.z = nativeAngles[i].z -90;
                }
            }
            iTweenExtensions.RotateTo(linkedDoors[i], rotation, 1, 0);
        }
    }
    void OnDeactivate(){
        foreach(GameObject trigger in linkedTriggers){
            trigger.GetComponent<Collider>().enabled = false;
        }
        GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
        foreach(GameObject e in enemies){
            e.GetComponent<NavMeshAgent>().areaMask = -1;
        }
        for (int i = 0; i < linkedDoors.Length; i++){
            iTweenExtensions.RotateTo(linkedDoors[i], nativeAngles[i], 1, 0);
        }
    }
    public void Activate(){
        activeTimer = Time.time + activationTime;
        OnActivate();
    }
    void OnTriggerEnter(Collider other){
        // The IsActive check keeps repeated sword contact from restarting an active cycle.
        if(other.gameObject.tag == "Sword" && !IsActive()){
            Activate();
        }
    }
}
