/*
 * Drives an enemy that chases the player by navmesh and hurts them on contact. Struck by a sword
 * with a clear line, or touched by a ragdoll, it becomes a physics ragdoll removed ten seconds
 * later; a Hurt contact destroys it at once. Enter, stay and exit messages all go through
 * Collision, so an overlap is handled every physics step, while BecomeRagdoll's agent check makes
 * the switch happen once.
 */
using UnityEngine;

public class EnemyController : MonoBehaviour {
    NavMeshAgent agent;
    GameObject player;
    float removalTimer = -1;
    public GameObject bloodPrefab;
    /// <summary>
    /// Collision uses index 1 for the slice sound and index 0 for the voice, so at least two
    /// AudioSources are needed.
    /// </summary>
    AudioSource[] audioSource;
    AudioClip[] sounds = new AudioClip[6];
    // Use this for initialization
	void Start () {
        agent = GetComponent<UnityEngine.NavMeshAgent>();
        player = GameObject.Find("Player");
        audioSource = GetComponents<AudioSource>();
        sounds[0] = Resources.Load("Sounds/flesh_slice1") as AudioClip;
        sounds[1] = Resources.Load("Sounds/flesh_slice2") as AudioClip;
        sounds[2] = Resources.Load("Sounds/flesh_slice3") as AudioClip;
        sounds[3] = Resources.Load("Sounds/flesh_slice4") as AudioClip;
        sounds[4] = Resources.Load("Sounds/wilhelm_scream") as AudioClip;
        sounds[5] = Resources.Load("Sounds/smacked_a_guy") as AudioClip;
    }
	
	// Update is called once per frame
	void Update () {
        // removalTimer stays -1 until BecomeRagdoll sets it ten seconds ahead.
        if (removalTimer >0 && removalTimer < Time.time){
            Destroy(gameObject);
        }
        // Ragdolls have a disabled agent, so they stop chasing and dealing contact damage.
        if (player == null || !agent.enabled){
            return;
        }
        agent.SetDestination(player.transform.position);
        if (agent.remainingDistance < 2){
            agent.Stop();
        } else {
            agent.Resume();
        }
        // Runs each frame within 2 units; the player's invincibility window limits how often it
        // lands.
        if ((transform.position - player.transform.position).magnitude < 2){
            player.GetComponent<PlayerController>().TakeDamage(1);
        }
	}
    void BecomeRagdoll () {
        if (agent.enabled == false) {
            return;
        }
        // The tag change stops SpawnManager counting this body as a live enemy.
        gameObject.layer = 10;
        gameObject.tag = "Ragdoll";
        agent.enabled = false;
        GetComponent<Rigidbody>().isKinematic = false;
        GetComponent<Rigidbody>().useGravity = true;
        removalTimer = Time.time + 10;
        Instantiate(bloodPrefab,transform.position,Quaternion.LookRotation(Vector3.right));
    }
    void Collision(Collider other)
    {
        switch (other.gameObject.tag) {
            case "Spawn":
                break;
            case "Sword":
                // The ray starts at the player lowered by half the controller height and aims at
                // this enemy lowered the same amount, 4 units long. Only a first hit on this enemy
                // counts, so anything in between shields it.
                Vector3 half = new Vector3(0, player.GetComponent<CharacterController>().height / 2, 0);
                Vector3 pos = player.transform.position - half;
                RaycastHit hit;
                if (Physics.Raycast(pos, (transform.position - half - pos).normalized, out hit, 4))
                {
                    Debug.DrawRay(pos, (transform.position - half - pos).normalized * 4, (hit.collider.gameObject == gameObject) ? Color.green : Color.red);
                    if (hit.collider.gameObject == gameObject) {
                        if (agent.enabled == true)
                        {
                            // Range(0, 4) excludes 4, picking one of the four slice clips.
                            audioSource[1].clip = sounds[UnityEngine.Random.Range(0, 4)];
                            audioSource[1].pitch = UnityEngine.Random.Range(.95f, 1.05f);
                            audioSource[1].Play();
                            audioSource[0].clip = sounds[5];
                            audioSource[0].pitch = UnityEngine.Random.Range(.95f, 1.05f);
                            audioSource[0].Play();
                            BecomeRagdoll();
                            other.gameObject.GetComponent<SwordController>().PlaySoundHit();
                        }
                        // Applied on every qualifying call, even to an existing ragdoll, pushing
                        // it 10 units per second away from the sword.
                        GetComponent<Rigidbody>().velocity = (transform.position - other.gameObject.transform.position).normalized * 10;
                    }
                }
                break;
            case "Ragdoll":
                // A live enemy touched by a ragdoll is thrown 60 units per second against its up
                // direction, with up to 3 units of random sideways drift and random spin. It then
                // becomes a ragdoll itself, so bodies can chain.
                if (agent.enabled == true)
                {
                    audioSource[0].clip = sounds[4];
                    audioSource[0].pitch = UnityEngine.Random.Range(.95f, 1.05f);
                    audioSource[0].Play();
                    GetComponent<Rigidbody>().velocity = (transform.up * -60) + (new Vector3(UnityEngine.Random.Range(-1f,1f),0,UnityEngine.Random.Range(-1f,1f))*3);
                    GetComponent<Rigidbody>().angularVelocity = new Vector3(UnityEngine.Random.Range(-5f,5f),0,UnityEngine.Random.Range(-5f,5f));
                    BecomeRagdoll();
                }
                break;
            case "Hurt": 
                Destroy(gameObject);
                break;
            default:
                break;
        }
    }
    void OnTriggerEnter (Collider other) {
        Collision(other);
    }
    void OnTriggerStay(Collider other)
    {
        Collision(other);
    }
    void OnTriggerExit(Collider other)
    {
        Collision(other);
    }
}
