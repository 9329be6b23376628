/*
 * Lazily created single instance that records which character follows which, keyed by the UID of
 * the following character, so the movement patch can step a follower on every input pass.
 */
using System.Collections.Generic;
using OutwardBasicChatCommands.Utility.Data;

namespace OutwardBasicChatCommands.Managers;

public class FollowerDataManager
{
    private static FollowerDataManager _instance;

    public readonly Dictionary<string, FollowerData> Followers = new Dictionary<string, FollowerData>();

    public static FollowerDataManager Instance => _instance ??= new FollowerDataManager();

    public bool IsCharacterFollowing(Character character, out FollowerData followerData)
    {
        followerData = null;
        return character != null && Followers.TryGetValue(character.UID, out followerData);
    }
}
