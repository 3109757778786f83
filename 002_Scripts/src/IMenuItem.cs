/*
 * Menu item contract exposing its GameObject, name, position, and unlock and reveal flags.
 * PlayAnimation takes both a trigger name and a clip, and IsAnimating and FinishedAnimation expose
 * its progress.
 */
using System;
using UnityEngine;

public interface IMenuItem
{
    event EventHandler<EventArgs> FinishedAnimation;

    Vector3 LocalPosition { get; }

    GameObject GameObject { get; }

    string Name { get; }

    bool IsAnimating { get; }

    bool IsUnlocked { get; set; }

    bool WasRevealed { get; set; }

    void PlayAnimation(string animationTriggerName, AnimationClip animationClip);

    void Activate();
}
