/*
 * Moves the player with a CharacterController from camera-relative input, handles jumping and
 * gravity, and turns the child mesh toward horizontal movement. Velocity is a per-frame
 * displacement: input adds to it, Move applies it, then its horizontal parts shrink. TakeDamage
 * serves enemy contact and triggers and opens an invincibility window during which the mesh
 * flickers. At zero health the sword and the player are destroyed.
 */
using UnityEngine;
public class PlayerController : MonoBehaviour {
    GameObject cameraObj;
    Vector3                                         playerVelocity = new Vector3();
    bool                                            jumped = false;
    public GameObject                               mesh
    {
        get;
        set;
    }
    public static GameObject                        player;
    public float                                    playerSpeed = 3;
    public float                                    velocityFalloff = 1.35f;
    public float                                    invincibilityLength = 2;
    public int health = 10;
    float hitTimer = 0;
    AudioClip[] sounds = new AudioClip[5];
    AudioSource voice;
    // Use this for initialization
    void Start () {
        player = gameObject;
        cameraObj = GameObject.FindWithTag("MainCamera");
        // Update needs a direct child named PlayerMesh with a Renderer.
        foreach(Transform t in this.transform)
        {
            if(t.name == "PlayerMesh")
            {
                mesh = t.gameObject;
            }
        }
        voice = GetComponent<AudioSource>();
        sounds[0] = Resources.Load("Sounds/jump1") as AudioClip;
    }
    float fmod (float a, float b)
    {
        // Result lies in [0, b) for positive b, e.g. fmod(-30, 360) = 330.
        return a - b * Mathf.Floor(a/b); 
    }
    // Update is called once per frame
    void Update () {
        // Camera axes are flattened to the ground plane so camera tilt does not slow movement.
        playerVelocity += (new Vector3(cameraObj.transform.forward.x,0,cameraObj.transform.forward.z)).normalized * Input.GetAxis("Vertical") * Time.deltaTime * playerSpeed;
        playerVelocity += (new Vector3(cameraObj.transform.right.x,0,cameraObj.transform.right.z)).normalized * Input.GetAxis("Horizontal") * Time.deltaTime * playerSpeed;
        mesh.GetComponent<Renderer>().enabled = true;
        if (hitTimer > Time.time){
            // Alternates every 1/15 second, hiding the mesh on even slots.
            if ((int)(Time.time*15)%2 == 0){
                mesh.GetComponent<Renderer>().enabled = false;
            }
        }
        if (GetComponent<CharacterController>().isGrounded) {
            playerVelocity.y = 0;
            // jumped latches until Fire1 is released, so holding it gives one jump.
            if (Input.GetButton("Fire1") && !jumped) {
                playerVelocity.y = .25f;
                voice.clip = sounds[0];
                voice.pitch = 1.5f;
                voice.Play();
                jumped = true;
            } else if (!Input.GetButton("Fire1")) {
                jumped = false;
            }
        } else {
            playerVelocity.y += (Physics.gravity.y / 25) * Time.deltaTime;
        }
        GetComponent<CharacterController>().Move(playerVelocity);
        // With steady input a per frame, horizontal speed settles where v = (v + a) / 1.35, so v
        // is about 2.86a and each Move covers about 3.86a.
        playerVelocity.x /= velocityFalloff;
        playerVelocity.z /= velocityFalloff;
        if(playerVelocity != Vector3.zero){
            Vector3 flatVelocity = playerVelocity;
            flatVelocity.y = 0;
            if(flatVelocity != Vector3.zero){
                iTweenExtensions.RotateUpdate(mesh,Quaternion.LookRotation(flatVelocity).eulerAngles,0.5f);
            }
        }
	}
    public void TakeDamage(int amount){
        if(hitTimer > Time.time){
            return;
        }
        health -= amount;
        hitTimer = Time.time + invincibilityLength;
        if(health <= 0){
            Destroy(SwordController.sword);
            Destroy(gameObject);
        }
    }

    void OnTriggerEnter (Collider other)
    {
        if (hitTimer > Time.time){
            return;
        }
        if (other.gameObject.tag == "Hurt"){
            // 10 equals the default health, so at full health one Hurt contact kills.
            TakeDamage(10);
        } else if (other.gameObject.tag == "Enemy"){
            TakeDamage(1);
        }   
    }
}
