/*
 * Main menu buttons: start a run, show or hide the leaderboard panel, or quit.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuScript : MonoBehaviour
{

    public GameObject LeaderBoard;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// StageSingleton survives scene loads, so per-run state is reset here before scene 1 loads: 3
    /// lives, 28 tiles to color, 2 elevators, a zero score, and the freeze and Coily flags cleared.
    /// </summary>
    public void toStartGame()
    {
        StageSingleton.Instance.lives = 3;
        StageSingleton.Instance.score = 0;
        StageSingleton.Instance.left = 28;
        StageSingleton.Instance.elevatorsLeft = 2;
        StageSingleton.Instance.p_row = 0;
        StageSingleton.Instance.p_column = 0;
        StageSingleton.Instance.firstMove = true;
        StageSingleton.Instance.coilyExist = false;
        StageSingleton.Instance.coilyDied = false;
        StageSingleton.Instance.fallFreeze = false;
        StageSingleton.Instance.hitFreeze = false;
        StageSingleton.Instance.greenFreeze = false;
        StageSingleton.Instance.stageClean = false;
        StageSingleton.Instance.newHighScore = false;
        SceneManager.LoadScene(1);
    }

    public void toLeaderBoard()
    {
        LeaderBoard.SetActive(true);
    }

    public void toMainMenu()
    {
        LeaderBoard.SetActive(false);
    }


    public void exitGame()
    {
        Application.Quit();
    }
}
