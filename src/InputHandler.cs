/*
 * Detects a circling motion of the second stick by comparing each direction with the last accepted
 * one turned a quarter turn either way. Five such steps, each within 0.5 seconds of the previous,
 * return 1 or -1. State is static, so all callers share one count.
 */
using UnityEngine;

public class InputHandler : MonoBehaviour {
    static Vector2      currPoint;
    static Vector2      prevPoint;
    static Vector2      perpLeft;
    static Vector2      perpRight;
    static int          spinCount;
    static float        spinTimer;
    static bool         spinRight = true;
    public static int isRotating () {
        currPoint.x = Input.GetAxis("Horizontal2");
        currPoint.y = Input.GetAxis("Vertical2");
        if(currPoint.magnitude == 0){
            prevPoint = currPoint;
            return 0;
        }
        // From prevPoint (1, 0), left is (0, 1) and right (0, -1); a distance under 0.2 means
        // within about 11 degrees.
        perpLeft.x = -prevPoint.y;
        perpLeft.y = prevPoint.x;
        perpRight.x = prevPoint.y;
        perpRight.y = -prevPoint.x;
        currPoint = currPoint.normalized;
        if (spinTimer < Time.time){
            spinCount = 0;
        }
        if((currPoint - perpLeft).magnitude < 0.2f)
        {
            spinRight = false;
            spinCount++;
            spinTimer = Time.time + 0.5f;
            prevPoint = currPoint;
        } else if ((currPoint - perpRight).magnitude < 0.2f){
            spinRight = true;
            spinCount++;
            spinTimer = Time.time + 0.5f;
            prevPoint = currPoint;
        }
        if(spinCount > 4){
            spinTimer = 0;
            spinCount = 0;
            // The sign follows only the latest step's direction.
            return (spinRight) ? 1 : -1;
        }
        if (prevPoint.magnitude == 0){
            prevPoint = currPoint; 
        }
        return 0;
	}
}
