/*
 * Places the sword each frame from a 2D point in stick space, in one of three modes: aiming with
 * the second stick, a short swipe, or a spin started by InputHandler's circling check. The point
 * is scaled, turned 45 degrees onto the ground and pushed out by one unit. The sword is then eased
 * toward that offset around the player through iTweenExtensions. Its box collider is off while
 * aiming and on during a swipe or spin, so only those hit.
 */
using UnityEngine;

public class SwordController : MonoBehaviour {
    float               spinTimer = 0;
    float               swipeTimer = 0;
    Vector3             currJoystickPoint = new Vector3();
    bool                isSwiping = false;
    bool                isSpinning = false;
    bool                swipeRight = false;
    bool                spinRight = false;
    public static       GameObject sword = null;
    public float        swordLengthModifier = 1.5f;
    public float        swordLag = 0.5f;
    public float        spinSpeed = 20;
    public float        swipeSpeed = 40;
    public float        spinLength = 2;
    public float        swipeLength = 0.1f;
    public float        spinSize = 2;
    public float        swipeSize = 2.5f;
    bool rotationLock = false;
    AudioSource voice;
    AudioClip[] sounds = new AudioClip[5];
	// Use this for initialization
	void Start () {
        sword = gameObject;
        voice = GetComponent<AudioSource>();
        sounds[0] = Resources.Load("Sounds/swipe") as AudioClip;
        sounds[1] = Resources.Load("Sounds/flesh_impact1") as AudioClip;
        sounds[2] = Resources.Load("Sounds/flesh_impact2") as AudioClip;
    }

    int GetRotation (){
        return 0;
    }
	// Update is called once per frame
	void Update () {
        currJoystickPoint.z = 0;
        GetComponent<BoxCollider>().enabled = true;
        rotationLock = false;
        if (!isSwiping && !isSpinning){
            currJoystickPoint.x = Input.GetAxis("Horizontal2");
            currJoystickPoint.y = Input.GetAxis("Vertical2");
            if(currJoystickPoint == Vector3.zero) {
                // With the stick neutral, the player mesh's facing, turned -45 degrees to undo the
                // later +45, becomes the aim, and rotationLock pulls the sword in close.
                Vector3 temp = Quaternion.Euler(0, -45, 0) * PlayerController.player.GetComponent<PlayerController>().mesh.transform.rotation * Vector3.forward;
                currJoystickPoint.x = temp.x;
                currJoystickPoint.y = temp.z;
                currJoystickPoint = currJoystickPoint.normalized;
                rotationLock = true;
            }
            GetComponent<BoxCollider>().enabled = false;
            int ret = InputHandler.isRotating();
            if (ret != 0){
                isSpinning = true;
                if(ret == 1){
                    spinRight = true;
                } else if (ret == -1){
                    spinRight = false;
                }
                spinTimer = Time.time + spinLength;
            }
            if (Input.GetButtonDown("RightShoulder") && currJoystickPoint != Vector3.zero){
                voice.clip = sounds[0];
                voice.Play();
                isSwiping = true;
                int ranDir = UnityEngine.Random.Range(0, 2);
                // ranDir 0 offsets the point +100 degrees, then sweeps it back at -40 degrees per
                // frame for 0.1 seconds by default; ranDir 1 mirrors this.
                currJoystickPoint = RotateAroundPivot(currJoystickPoint, Vector3.zero, new Vector3(0, 0, ((ranDir == 0)? 100 : -100))).normalized;
                swipeRight = ranDir == 0;
                swipeTimer = Time.time + swipeLength;
            }
        } else if (isSwiping){

            isSwiping = swipeTimer > Time.time;
            Vector3 swordRot = Vector3.forward;
            if (swipeRight) {
                swordRot.z = -1;
            }
            swordRot *= swipeSpeed;
            currJoystickPoint = RotateAroundPivot(currJoystickPoint, Vector3.zero, swordRot);
            currJoystickPoint = currJoystickPoint.normalized * swipeSize;
        }else if (isSpinning){
            isSpinning = spinTimer > Time.time;
            Vector3 swordRot = Vector3.forward;
            if (spinRight) {
                swordRot.z = -1;
            }
            // By default a spin turns 20 degrees per frame for spinLength seconds at radius
            // spinSize.
            swordRot *= spinSpeed;
            currJoystickPoint = currJoystickPoint.normalized;
            currJoystickPoint = RotateAroundPivot(currJoystickPoint, Vector3.zero, swordRot);
            currJoystickPoint = currJoystickPoint.normalized * spinSize; 
        }
        Vector3 flat = currJoystickPoint;
        flat.x *= swordLengthModifier;
        // Stick y maps to world z. For example, point (0, 1) gives (0, 0, 1.5), then (1.06, 0,
        // 1.06) after the turn and (1.77, 0, 1.77) after the push, 2.5 units out.
        flat.z = flat.y * swordLengthModifier;
        flat.y = 0;
        flat = (Quaternion.Euler(0,45,0) * flat);
        if (rotationLock){
            // A locked aim ends 1.1 units from the player: 0.1 plus the one-unit push.
            flat = flat.normalized*0.1f;
        }
        flat += flat.normalized;
        iTweenExtensions.RotateUpdate(gameObject, Quaternion.LookRotation(flat).eulerAngles, swordLag);
        iTweenExtensions.MoveUpdate(gameObject, PlayerController.player.transform.position + flat, swordLag);
	}
    Vector3 RotateAroundPivot (Vector3 point, Vector3 pivot, Vector3 angles) {
        Vector3 dir = point - pivot;
        // With a zero pivot this is a plain rotation, here about the z axis.
        dir = Quaternion.Euler(angles) * dir;
        point = dir + pivot;
        return point;
    }
    public void PlaySoundHit(){
        // Range(1, 3) picks index 1 or 2, the two impact clips.
        voice.clip = sounds[UnityEngine.Random.Range(1, 3)];
        voice.pitch = UnityEngine.Random.Range(.95f, 1.05f);
        voice.Play();
    }
}
