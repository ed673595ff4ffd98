/*
 * Shows the ten-entry leaderboard kept in StageSingleton, seeding it on the very first load only,
 * and inserts a pending high score once GameMenuScript has flagged one.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeaderBoardScript : MonoBehaviour
{
    public Text[] t;
    public Text[] s;
    public int temp;
    public string tempS;

    // Start is called before the first frame update
    void Start()
    {
        // do this at start
        if (StageSingleton.Instance.firstStart)
        {
            StageSingleton.Instance.scores = new int[10];
            StageSingleton.Instance.names = new string[10];
        }

        // do this every time scene is loaded to display data

        for(int i = 0; i < 10; i++)
        {
            if (StageSingleton.Instance.firstStart)
            {
                // Seed values run from 1000 down to 100 in steps of 100, with names AA1: to AA10:;
                // for example, i = 3 gives 700 and AA4:.
                StageSingleton.Instance.scores[i] = 1000 - (100 * i);
                StageSingleton.Instance.names[i] = "AA" + (i + 1).ToString() + ":";
            }

            s[i].text = StageSingleton.Instance.scores[i].ToString();
            t[i].text = StageSingleton.Instance.names[i];


        }
        if (StageSingleton.Instance.firstStart)
        {
            // The bottom score becomes the bar a finished run must beat.
            StageSingleton.Instance.lastScore = StageSingleton.Instance.scores[9];
            StageSingleton.Instance.firstStart = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (StageSingleton.Instance.newHighScore)
        {
            // Inserts whatever newScore and newName hold at that moment.
            ScoreUpdate(StageSingleton.Instance.newScore, StageSingleton.Instance.newName);
        }

    }

    /// <summary>
    /// Inserts by carrying: at each slot the held score beats, the two swap and the displaced entry
    /// moves on down. The list stays sorted and the old tenth entry falls off. Example: inserting
    /// 850 into 1000…100 lands at index 2 and shifts 800 through 200 down one. Equal scores keep
    /// the older entry above.
    /// </summary>
    void ScoreUpdate(int score, string name)
    {
        for(int i = 0; i < 10; i++)
        {
            if(score > StageSingleton.Instance.scores[i])
            {
                temp = StageSingleton.Instance.scores[i];
                tempS = StageSingleton.Instance.names[i];

                StageSingleton.Instance.scores[i] = score;
                StageSingleton.Instance.names[i] = name;

                score = temp;
                name = tempS;

                s[i].text = StageSingleton.Instance.scores[i].ToString();
                t[i].text = StageSingleton.Instance.names[i];
            }
        }

        temp = 0;
        tempS = "";

        // Refreshes the threshold and clears the flag so the insert happens once.
        StageSingleton.Instance.lastScore = StageSingleton.Instance.scores[9];
        StageSingleton.Instance.newHighScore = false;

    }

}
