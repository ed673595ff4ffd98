/*
 * Handles pausing and the end of a run. Escape toggles pause by hiding the gameplay root, showing
 * the pause menu and setting timeScale to 0. Every frame it also checks StageSingleton for no
 * lives or no tiles left, then sends the run to the high-score entry scene or the main menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameMenuScript : MonoBehaviour
{

    public GameObject pauseMenu;
    public GameObject Objects;

    bool paused = false;
 

    // Start is called before the first frame update
    void Start()
    {
 
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown("escape"))
        {
            pause();
        }

        if(StageSingleton.Instance.lives == 0 || StageSingleton.Instance.left == 0)
        {
            // Clearing every tile pays 1000 plus 100 per unused elevator; with 2 elevators left
            // that is +1200.
            if(StageSingleton.Instance.left == 0)
            {
                StageSingleton.Instance.score += 1000;
                StageSingleton.Instance.score += StageSingleton.Instance.elevatorsLeft * 100;
            }
            // lastScore holds the lowest leaderboard score, so only a run that beats it goes on to
            // name entry.
            if(StageSingleton.Instance.score > StageSingleton.Instance.lastScore)
            {
                StageSingleton.Instance.newScore = StageSingleton.Instance.score;
                StageSingleton.Instance.newHighScore = true;
                toHSMenu();
            }
            else
            {
                toMainMenu();
            }
        }
    }

    void pause()
    {
        if (!paused)
        {
            Objects.SetActive(false);
            pauseMenu.SetActive(true);
            Time.timeScale = 0;
            paused = true;
        }
        else
        {
            Resume();
        }
    }

    public void Resume()
    {
        Objects.SetActive(true);
        pauseMenu.SetActive(false);
        Time.timeScale = 1;
        paused = false;
    }

    public void toMainMenu()
    {
        // Restores normal time in case the game was left paused.
        Time.timeScale = 1;
        SceneManager.LoadScene(0);
    }

    public void toHSMenu()
    {
        SceneManager.LoadScene(2);
    }


    
}
