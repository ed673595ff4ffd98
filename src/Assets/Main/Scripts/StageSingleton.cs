/*
 * Holds the state shared across scripts and scenes: run counters, player position, freeze,
 * elevator and Coily flags, the leaderboard, and the pending high score.
 */
using UnityEngine;

public class StageSingleton : MonoBehaviour
{
    public int level;
    public int lives;
    public int score;
    public int left = 28;
    public int elevatorsLeft = 2;
    public int p_row;
    public int p_column;

    public bool firstMove = true;
    public bool firstStart = true;

    public bool coilyExist;
    public bool coilyDied;

    public bool onRightElevator;
    public bool onLeftElevator;

    public bool stageClean;
    public bool fallFreeze;
    public bool hitFreeze;
    public bool greenFreeze;

    public bool newHighScore;

    public int[] scores;
    public string[] names;
    public int newScore;
    public string newName;

    public int lastScore;


    public static StageSingleton Instance { get; private set;}
    /// <summary>
    /// The first instance persists across scene loads; any later one destroys itself, so Instance
    /// keeps the original state.
    /// </summary>
    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
