// Replaces iTween's extension methods with a small working stand-in of the three that the game calls.
using UnityEngine;

public static class iTweenExtensions {
    /// <summary>Turns target to the Euler angles rotation over time seconds, after delay seconds; replaces a turn under way.</summary>
    public static void RotateTo(this GameObject target, Vector3 rotation, float time, float delay) {
        Tween tween = target.GetComponent<Tween>() ?? target.AddComponent<Tween>();
        tween.from = target.transform.eulerAngles;
        tween.turn = ShortWay(rotation - tween.from);
        tween.start = Time.time + delay;
        tween.time = time;
        tween.enabled = true;
    }

    /// <summary>Called every frame: turns target a deltaTime / time share of the way to rotation.</summary>
    public static void RotateUpdate(this GameObject target, Vector3 rotation, float time) {
        Vector3 angles = target.transform.eulerAngles;
        target.transform.eulerAngles = angles + ShortWay(rotation - angles) * Share(time);
    }

    /// <summary>Called every frame: moves target a deltaTime / time share of the way to position.</summary>
    public static void MoveUpdate(this GameObject target, Vector3 position, float time) {
        Vector3 at = target.transform.position;
        target.transform.position = at + (position - at) * Share(time);
    }

    static float Share(float time) => Mathf.Clamp(Time.deltaTime / time, 0, 1);

    static Vector3 ShortWay(Vector3 turn) => new Vector3(ShortWay(turn.x), ShortWay(turn.y), ShortWay(turn.z));
    static float ShortWay(float degrees) => Mathf.Wrap(degrees + 180) - 180;

    class Tween : MonoBehaviour {
        public Vector3 from, turn;
        public float start, time;

        void Update() {
            if (Time.time < start) return;
            float share = Mathf.Clamp((Time.time - start) / time, 0, 1);
            transform.eulerAngles = from + turn * share;
            enabled = share < 1;
        }
    }
}
