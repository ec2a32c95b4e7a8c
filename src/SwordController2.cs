/*
 * Orbits a sword around the player and turns right-stick gestures into spin, swipe and jab
 * attacks. Each Update sets reach and angular velocity from the current mode, tracks the stick
 * through GetJoystickDir to start actions, then rotates the sword about the player and snaps it to
 * that radius. The gesture fields are shared between both methods and reset together when an
 * action ends.
 */
using UnityEngine;

public class SwordController2 : MonoBehaviour
{
    private GameObject player;
    public float velocityFalloff = 1.5f;

    private float swordVelocity;
    private float swordDistance;
    public float swordSpeed = 20.0f;

    /// <summary>
    /// Direction of the gesture in progress: 0 up, 1 right, 2 down, 3 left, and -1 when there is
    /// none.
    /// </summary>
    private int currJoystickDir = -1;
    private bool stickCCWRot;
    private bool actionStart = true;
    private float actionTimer;

    private int spinCount;
    private float spinTimer;
    public float spinLength = 1.0f;

    private bool isSwiping;
    public float swipeLength = 0.2f;

    private bool isJabbing;
    public float jabLength = 0.05f;

    // Use this for initialization
    void Start()
    {
        player = GameObject.FindWithTag("Player");
        this.transform.parent = player.transform;
        // Starting the timer in the past keeps the spin branch off until a spin is earned.
        spinTimer = -spinLength;
    }

    /// <summary>
    /// Returns 0-3 for the stick pushed past a_fRange, with vertical checked first, or -1
    /// otherwise. With one previous direction it reads only while the gesture sits there. With two,
    /// it reads only from the side matching the rotation sense, or from either side at action
    /// start.
    /// </summary>
    int GetJoystickDir(float a_fRange, int a_prevJoystickDir = -1, int a_prevJoystickDirTwo = -1) {
        if ((a_prevJoystickDirTwo == -1 && (a_prevJoystickDir == -1 || (currJoystickDir == a_prevJoystickDir))) || (a_prevJoystickDirTwo != -1 && ((currJoystickDir == a_prevJoystickDir && stickCCWRot) || (currJoystickDir == a_prevJoystickDirTwo && !stickCCWRot) || ((currJoystickDir == a_prevJoystickDir || currJoystickDir == a_prevJoystickDirTwo) && actionStart)))) {
            // Only a two-direction check whose step the stick takes, on the first step of an
            // action, fixes the rotation sense for the rest of it.
            if (a_prevJoystickDir != -1 && a_prevJoystickDirTwo != -1 && GetJoystickDir(a_fRange) == (a_prevJoystickDir + 3) % 4) {
                // With prev 1, two 3 and the stick up, (1 + 3) % 4 is 0, so starting from right
                // sets counterclockwise and starting from left sets clockwise.
                if (currJoystickDir == a_prevJoystickDir && actionStart) {
                    stickCCWRot = true;
                } else if (actionStart) {
                    stickCCWRot = false;
                }
            }

            if (Input.GetAxis("Vertical2") > a_fRange) {
                return 0;
            } else if (Input.GetAxis("Horizontal2") > a_fRange) {
                return 1;
            } else if (Input.GetAxis("Vertical2") < -a_fRange) {
                return 2;
            } else if (Input.GetAxis("Horizontal2") < -a_fRange) {
                return 3;
            }
        }

        return -1;
    }

    // Update is called once per frame
    void Update()
    {
        this.GetComponent<Collider>().enabled = true;

        if (spinTimer > Time.time) {
            swordVelocity = (!stickCCWRot) ? 2000 : -2000;
            swordDistance = 2.15f;
        } else if (isSwiping) {
            // actionTimer is start plus swipeLength, so with 0.2 this flips about 0.107 s in: a
            // short push one way, then a stronger sweep back.
            if (actionTimer < Time.time + swipeLength / 2.15f) {
                swordVelocity = (!stickCCWRot) ? -1250 : 1250;
            } else {
                swordVelocity = (!stickCCWRot) ? 750 : -750;
            }

            swordDistance = 3.15f;
        } else if(isJabbing) {
            // With jabLength 0.05 the sword reaches out 1.25 per frame for about 0.017 s, then
            // draws in 0.6 per frame.
            if (actionTimer < Time.time + jabLength / 1.5f) {
                swordDistance -= 0.6f;
            } else {
                swordDistance += 1.25f;
            }
        } else {
            swordVelocity += Input.GetAxis("Horizontal2") * Time.deltaTime * swordSpeed * 750;
            // Stick up gives 3, centre gives 1.5 and down clamps to 0.01, and the collider stays
            // off during free movement.
            swordDistance = Mathf.Clamp((Input.GetAxis("Vertical2") * 2) + 1.5f, 0.01f, 3.0f);

            this.GetComponent<Collider>().enabled = false;
        }

        if (currJoystickDir != -1) {
            if (GetJoystickDir(0.75f, 1, 3) == 0) {
                currJoystickDir = 0;
                spinCount++;
            } else if (GetJoystickDir(0.75f, 2, 0) == 1) {
                currJoystickDir = 1;
                spinCount++;
            } else if (GetJoystickDir(0.75f, 3, 1) == 2) {
                currJoystickDir = 2;
                spinCount++;
            } else if (GetJoystickDir(0.75f, 0, 2) == 3) {
                currJoystickDir = 3;
                spinCount++;
            } else if (GetJoystickDir(0.75f, 3, -1) == 1) {
                // Swipes are tried after quarter turns, so passing through a neighbouring
                // direction counts as a spin step instead.
                currJoystickDir = 1;
                stickCCWRot = true;
                isSwiping = true;
                actionTimer = Time.time + swipeLength;
            } else if (GetJoystickDir(0.75f, 1, -1) == 3) {
                currJoystickDir = 3;
                stickCCWRot = false;
                isSwiping = true;
                actionTimer = Time.time + swipeLength;
            } else if (GetJoystickDir(0.75f, 2, -1) == 0) {
                currJoystickDir = 0;
                isJabbing = true;
                actionTimer = Time.time + jabLength;
            }

            // The first spin step, swipe or jab ends the action's start.
            if (spinCount > 0 || isSwiping || isJabbing) {
                actionStart = false;
            }

            // Holding the stick before any step keeps the deadline 1 s ahead, and releasing it
            // lets the deadline lapse.
            if (!isSwiping && !isJabbing && spinCount == 0 && GetJoystickDir(0.5f, -1, -1) != -1) {
                actionTimer = Time.time + 1f;
            }

            // A third quarter step starts a spin lasting spinLength, and either way all gesture
            // state resets.
            if (actionTimer < Time.time || spinCount > 2) {
                if (spinCount > 2)
                {
                    spinTimer = Time.time + spinLength;
                }

                actionTimer = 0;
                spinCount = 0;
                actionStart = true;
                currJoystickDir = -1;

                isSwiping = false;
                isJabbing = false;
            }
        } else {
            // A new gesture begins only when the stick is pushed past 0.95.
            currJoystickDir = GetJoystickDir(0.95f, -1, -1);
        }

        transform.RotateAround(player.transform.position, Vector3.up, swordVelocity * Time.deltaTime);
        // Velocity falls by velocityFalloff each frame, so with 1.5 it drops to 0.44 of its value
        // after two frames.
        swordVelocity /= velocityFalloff;

        Vector3 pointOffset = transform.position - player.transform.position;
        pointOffset.y = 0;
        pointOffset = pointOffset.normalized * swordDistance;
        transform.position = player.transform.position + pointOffset + new Vector3(0.0f, 0.65f, 0.0f);
    }

    void OnTriggerStay(Collider other)
    {
        if (other.gameObject.tag == "Enemy")
        {
            RaycastHit hit;
            Vector3 yOff = new Vector3(0.0f, player.GetComponent<CharacterController>().height / 2.0f, 0.0f);
            Vector3 start = player.transform.position - yOff;

            // Both ends of the ray sit half the controller height down and it reaches 4 units. The
            // enemy dies only if its own collider is hit first, so anything in between blocks the
            // strike.
            if (Physics.Raycast(start, (other.transform.position - yOff - start).normalized, out hit, 4.0f))
            {
                Debug.DrawRay(start, (other.transform.position - yOff - start).normalized * 4.0f, Color.red);

                if (hit.collider == other)
                {
                    Destroy(other.gameObject);
                }
            }
        }
    }
}
