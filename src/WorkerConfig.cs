/*
 * Holds per-worker settings, serializable so they can be edited on the worker component.
 * HomeIdleState reads the visibility flag, IdleState the wait time, and the moving and chasing
 * states read the order sounds.
 */
using System;
using UnityEngine;

namespace game;

[Serializable]
public class WorkerConfig
{
    public bool VisibleAtHomePoint;
    public float IdleWaitTime;
    public AudioClip AttackOrderReceiveSound;
    /// <summary>
    /// MovingToWorkState plays this only when it is not null.
    /// </summary>
    public AudioClip OrderReceivedSound;
}
