// Stand-in for the iTween script: MoveTo moves transform.position over the given time (simulated clock),
// then calls the "oncomplete" method by name on "oncompletetarget" (or the moved object); Hash; Stop.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    Vector3 from, to;
    float start, duration;
    string oncomplete;
    GameObject target;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    public static void MoveTo(GameObject go, Vector3 position, float time)
    {
        MoveTo(go, Hash("position", position, "time", time));
    }

    public static void MoveTo(GameObject go, Hashtable args)
    {
        // One component per object is reused and restarted here, where iTween adds a new one on
        // each call.
        iTween tween = Host.Peek<iTween>(go);
        if (tween == null) tween = go.AddComponent<iTween>();
        tween.from = go.transform.position;
        tween.to = (Vector3)args["position"];
        tween.duration = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
        tween.start = Time.time;
        tween.oncomplete = args["oncomplete"] as string;
        tween.target = args["oncompletetarget"] as GameObject;
        if (tween.target == null) tween.target = go;
        tween.enabled = true;
        Console.WriteLine("itween: move " + go.name + " to (" + tween.to.x + ", " + tween.to.y + ", " + tween.to.z + ") in " + tween.duration + " s");
    }

    public static void Stop(GameObject go)
    {
        iTween tween = Host.Peek<iTween>(go);
        // Here this only disables the tween, while iTween destroys its tweens.
        if (tween != null) tween.enabled = false;
    }

    void Update()
    {
        float t = duration > 0f ? Math.Min(1f, (Time.time - start) / duration) : 1f;
        // The motion is linear here, while iTween eases by default.
        transform.position = new Vector3(from.x + (to.x - from.x) * t, from.y + (to.y - from.y) * t, from.z + (to.z - from.z) * t);
        if (t < 1f) return;
        enabled = false;
        if (oncomplete != null) target.SendMessage(oncomplete);
    }
}
