/*
 * Leaderboard kinds to pick from, one of them a dummy entry.
 */
using UnityEngine;

public enum LeaderboardType
{
    Dummy,
    GameCenter,
    GooglePlayGame,
    PellaLix
}
