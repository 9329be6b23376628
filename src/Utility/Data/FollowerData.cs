/*
 * One character following another. Each Update steps the follower towards the followed character
 * while it is farther away than the configured MaxDistanceToStartFollow, stopping at that distance.
 */
using UnityEngine;

namespace OutwardBasicChatCommands.Utility.Data;

public class FollowerData
{
    private const float StepSpeed = 4f;

    public FollowerData(Character follower, Character target)
    {
        Follower = follower;
        Target = target;
    }

    public Character Follower { get; }

    public Character Target { get; }

    public void Update()
    {
        if (Follower == null || Target == null) return;

        var offset = Target.transform.position - Follower.transform.position;
        var distance = offset.magnitude;
        var maxDistance = OBCC.MaxDistanceToStartFollow.Value;
        if (distance <= maxDistance) return;

        Follower.transform.position += offset.normalized * Mathf.Min(StepSpeed * Time.deltaTime, distance - maxDistance);
    }
}
