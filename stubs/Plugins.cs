// Stand-ins for the asset-store plug-ins the scripts use: iTween (ValueTo, Pause, Stop, Destructor),
// Simple Waypoint System (splineMove, PathManager) and DOTween, of which only the namespace is used.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

/// <summary>A value tween: sends onupdate with the value to its target's scripts every frame.</summary>
public class iTween : MonoBehaviour
{
    float from, to, time, delay, elapsed;
    bool pingPong, paused;
    string onupdate;

    public static void ValueTo(GameObject target, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.from = Convert.ToSingle(args["from"]);
        tween.to = Convert.ToSingle(args["to"]);
        tween.time = Convert.ToSingle(args["time"]);
        tween.delay = args.ContainsKey("delay") ? Convert.ToSingle(args["delay"]) : 0;
        tween.pingPong = (args["loopType"] as string) == "pingPong";
        tween.onupdate = args["onupdate"] as string;
    }

    // Pauses every tween.
    public static void Pause()
    {
        foreach (iTween tween in FindObjectsOfType<iTween>())
            tween.paused = true;
    }

    // Ends the target's tweens.
    public static void Stop(GameObject target)
    {
        foreach (iTween tween in target.components.OfType<iTween>())
            Destroy(tween);
    }

    // Ends every tween.
    public static void Destructor()
    {
        foreach (iTween tween in FindObjectsOfType<iTween>())
            Destroy(tween);
    }

    void Update()
    {
        if (paused)
            return;
        elapsed += Time.deltaTime;
        if (elapsed < delay)
            return;
        float t = (elapsed - delay) / time;
        if (pingPong)
            t = Mathf.PingPong(t, 1);
        else if (t >= 1)
        {
            t = 1;
            Destroy(this);
        }
        if (onupdate != null)
            gameObject.SendMessage(onupdate, from + (to - from) * t);
    }
}

namespace SWS
{
    public class PathManager : MonoBehaviour
    {
        public Transform[] waypoints;
    }

    /// <summary>
    /// Moves its object from the path's first waypoint along the rest at speed units a second;
    /// currentPoint is the last waypoint reached.
    /// </summary>
    public class splineMove : MonoBehaviour
    {
        public PathManager pathContainer;
        public float speed;
        public int currentPoint;
        bool moving;

        public void StartMove()
        {
            currentPoint = 0;
            transform.position = pathContainer.waypoints[0].position;
            moving = pathContainer.waypoints.Length > 1;
        }

        void Update()
        {
            float step = speed * Time.deltaTime;
            while (moving && step > 0)
            {
                Vector3 target = pathContainer.waypoints[currentPoint + 1].position;
                float distance = Vector3.Distance(transform.position, target);
                if (distance > step)
                {
                    transform.position = Vector3.MoveTowards(transform.position, target, step);
                    return;
                }
                transform.position = target;
                step -= distance;
                currentPoint++;
                moving = currentPoint < pathContainer.waypoints.Length - 1;
            }
        }
    }
}

namespace DG.Tweening
{
    // Nothing in the game calls DOTween; this keeps its namespace.
    static class Namespace
    {
    }
}
