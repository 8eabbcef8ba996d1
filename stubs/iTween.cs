// Stand-in for iTween: a small working replacement for the calls the scripts make. Tweens move on
// the engine stand-in's clock while their object is active; onstart, onupdate and oncomplete are
// sent by method name, with their params, to their target (the tweened object unless a ...target
// is given).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class iTween
{
    public enum EaseType { linear, easeInQuad, easeOutQuad, easeInOutQuad, easeInOutSine, easeOutExpo }

    enum Kind { Move, Scale, Value, Audio }

    readonly GameObject target;
    readonly Hashtable args;
    readonly Kind kind;
    float elapsed, delay, duration;
    bool started;
    Vector3 from, to;
    AudioSource source;

    static readonly List<iTween> tweens = new List<iTween>();
    static iTween() { Engine.OnTweenUpdate += Update; }

    iTween(GameObject target, Hashtable args, Kind kind)
    {
        this.target = target; this.args = args; this.kind = kind;
        delay = Get("delay", 0f);
        duration = Get("time", 1f);
    }

    public static Hashtable Hash(params object[] args)
    {
        var h = new Hashtable(StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    float Get(string key, float fallback) { return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : fallback; }
    bool Local { get { return args.ContainsKey("islocal") && (bool)args["islocal"]; } }

    Vector3 Position
    {
        get { return Local ? target.transform.localPosition : target.transform.position; }
        set { if (Local) target.transform.localPosition = value; else target.transform.position = value; }
    }

    Vector3 With(Vector3 v)
    {
        return new Vector3(Get("x", v.x), Get("y", v.y), Get("z", v.z));
    }

    static void Add(iTween t)
    {
        if (t.kind == Kind.Move || t.kind == Kind.Scale) tweens.RemoveAll(o => o.target == t.target && o.kind == t.kind);
        tweens.Add(t);
    }

    public static void MoveTo(GameObject target, Hashtable args) { Add(new iTween(target, args, Kind.Move)); }
    // Jumps to the given place now and moves back to where the object was.
    public static void MoveFrom(GameObject target, Hashtable args)
    {
        var t = new iTween(target, args, Kind.Move);
        var back = t.Position;
        t.Position = t.With(back);
        args["x"] = back.x; args["y"] = back.y; args["z"] = back.z;
        Add(t);
    }
    public static void ScaleTo(GameObject target, Hashtable args) { Add(new iTween(target, args, Kind.Scale)); }
    public static void ValueTo(GameObject target, Hashtable args) { Add(new iTween(target, args, Kind.Value)); }
    public static void AudioTo(GameObject target, Hashtable args) { Add(new iTween(target, args, Kind.Audio)); }
    // Sets the volume now and brings it back to what it was.
    public static void AudioFrom(GameObject target, Hashtable args)
    {
        var t = new iTween(target, args, Kind.Audio);
        var s = t.Source;
        if (s == null) return;
        float back = s.volume;
        s.volume = t.Get("volume", back);
        args["volume"] = back;
        Add(t);
    }
    public static void Stop(GameObject target) { tweens.RemoveAll(t => t.target == target); }

    AudioSource Source { get { return args["audiosource"] as AudioSource ?? target.GetComponent<AudioSource>(); } }

    void Begin()
    {
        switch (kind)
        {
            case Kind.Move: from = Position; to = With(from); break;
            case Kind.Scale: from = target.transform.localScale; to = With(from); break;
            case Kind.Value: from = new Vector3(Get("from", 0f), 0, 0); to = new Vector3(Get("to", 0f), 0, 0); break;
            case Kind.Audio: source = Source; from = new Vector3(source.volume, 0, 0); to = new Vector3(Get("volume", source.volume), 0, 0); break;
        }
        if (args.ContainsKey("speed") && (kind == Kind.Move || kind == Kind.Scale))
            duration = Vector3.Distance(from, to) / Get("speed", 1f);
        Callback("onstart", null);
    }

    // Returns true when done.
    bool Step(float dt)
    {
        if (!target) return true;
        if (!target.activeInHierarchy) return false;
        elapsed += dt;
        if (elapsed < delay) return false;
        if (!started) { started = true; Begin(); }
        float p = duration <= 0 ? 1 : Math.Min(1, (elapsed - delay) / duration);
        var v = Vector3.LerpUnclamped(from, to, Ease(p));
        switch (kind)
        {
            case Kind.Move: Position = v; break;
            case Kind.Scale: target.transform.localScale = v; break;
            case Kind.Audio: if (source) source.volume = v.x; break;
        }
        Callback("onupdate", kind == Kind.Value ? v.x : null);
        if (p < 1) return false;
        Callback("oncomplete", null);
        return true;
    }

    float Ease(float p)
    {
        var e = args["easetype"];
        string name = e == null ? "easeOutExpo" : e.ToString();
        switch (name)
        {
            case "linear": return p;
            case "easeInQuad": return p * p;
            case "easeInOutQuad": return p < 0.5f ? 2 * p * p : 1 - 2 * (1 - p) * (1 - p);
            case "easeInOutSine": return (float)(-(Math.Cos(Math.PI * p) - 1) / 2);
            // The fallback, used for easeOutQuad, easeOutExpo, any other name and a missing
            // easetype, is a quadratic ease-out in which p = 0.5 gives 0.75; iTween's easeOutExpo
            // follows an exponential curve.
            default: return 1 - (1 - p) * (1 - p);
        }
    }

    void Callback(string name, object value)
    {
        if (!(args[name] is string method)) return;
        var receiver = args[name + "target"] as GameObject ?? target;
        if (!receiver) return;
        object param = args.ContainsKey(name + "params") ? args[name + "params"] : value;
        if (param != null) receiver.SendMessage(method, param); else receiver.SendMessage(method);
    }

    static void Update()
    {
        foreach (var t in tweens.ToList())
        {
            if (!tweens.Contains(t)) continue;
            bool done;
            try { done = t.Step(Time.deltaTime); }
            catch (Exception ex) { Engine.Report(ex); done = true; }
            if (done) tweens.Remove(t);
        }
    }
}
