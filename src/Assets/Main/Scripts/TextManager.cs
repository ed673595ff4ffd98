/*
 * Refreshes the HUD each frame: the score text, a 1.5 s blinking cycle for four arrows, and the
 * life icons.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextManager : MonoBehaviour
{
    public Text score;
    public GameObject Arrow1;
    public GameObject Arrow2;
    public GameObject Arrow3;
    public GameObject Arrow4;
    public GameObject Life1;
    public GameObject Life2;
    private float time;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

        time += Time.deltaTime;
        score.text = StageSingleton.Instance.score.ToString();

        // All arrows show from 0 to 0.5 s, arrows 1 and 2 hide after 0.5 s, arrows 3 and 4 hide
        // after 1 s, and past 1.5 s all reappear and the cycle restarts.
        if (time > 1.5)
        {
            Arrow1.SetActive(true);
            Arrow2.SetActive(true);
            Arrow3.SetActive(true);
            Arrow4.SetActive(true);
            time = 0;
        }
        else if(time > 1)
        {
            Arrow3.SetActive(false);
            Arrow4.SetActive(false);
        }
        else if (time > 0.5)
        {
            Arrow1.SetActive(false);
            Arrow2.SetActive(false);
        }

        // Icons are only ever hidden, so Life2 goes at 2 lives and Life1 follows at 1.
        if (StageSingleton.Instance.lives == 1)
        {
            Life1.SetActive(false);
        }
        else if(StageSingleton.Instance.lives == 2)
        {
            Life2.SetActive(false);
        }
    }

}
