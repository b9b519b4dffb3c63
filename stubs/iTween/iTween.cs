// Stand-in for iTween: MoveTo really tweens the object's position over its time, frame by frame.
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeInOutQuad }

    Vector3 from, to;
    float duration, elapsed;
    EaseType ease;

    public static System.Collections.Hashtable Hash(params object[] args)
    {
        System.Collections.Hashtable table = new System.Collections.Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    public static void MoveTo(GameObject target, Vector3 position, float time)
    {
        MoveTo(target, Hash("position", position, "time", time, "easetype", EaseType.linear));
    }

    /// <summary>A new move replaces the one the object is making.</summary>
    public static void MoveTo(GameObject target, System.Collections.Hashtable args)
    {
        iTween running = target.GetComponent<iTween>();
        if (running != null) Engine.DestroyNow(running);
        iTween tween = target.AddComponent<iTween>();
        tween.from = target.transform.position;
        tween.to = (Vector3)args["position"];
        tween.duration = System.Convert.ToSingle(args["time"] ?? 1f);
        // A missing easetype means linear here, whereas iTween defaults to easeOutExpo.
        tween.ease = args["easetype"] is EaseType e ? e : EaseType.linear;
        if (tween.duration <= 0f) tween.Finish();
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float t = Mathf.Clamp01(elapsed / duration);
        if (ease == EaseType.easeInOutQuad) t = t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
        transform.position = Vector3.Lerp(from, to, t);
        if (elapsed >= duration) Finish();
    }

    void Finish()
    {
        transform.position = to;
        Destroy(this);
    }
}
