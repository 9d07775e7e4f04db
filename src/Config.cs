/*
 * Holds compile-time debug switches and static game pause, game-over and AI flags.
 */
using UnityEngine;

public static class Config {
    public const bool DEBUG = false;
    public const bool TESTING = false;
    
    public static bool GAME_PAUSE;
    public static bool GAME_OVER = false;
    public static bool ACTIVE_AI;
}
