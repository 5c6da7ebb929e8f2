// Stand-in for Loom, the main-thread dispatcher script: a queued action runs on the player loop in the
// first frame after its delay has passed.
using System;
using UnityEngine;

public static class Loom
{
    public static void QueueOnMainThread(Action action, float time) { PlayerLoop.Schedule(null, action, time, 0); }
}
