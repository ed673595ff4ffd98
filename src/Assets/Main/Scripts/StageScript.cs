/*
 * Marks a tile as passed on the player's first landing after their first hop, for 25 points and
 * one fewer tile left. It also hands its row and column to the player or Coily when either lands
 * on it.
 */
using UnityEngine;

public class StageScript : MonoBehaviour
{


    public Material PassedTile;
    public QMove Player;
    public bool isPassed;

    public int row;
    public int column;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnCollisionEnter(Collision col)
    {

        if (col.gameObject.tag == "QFeet")
        {
            Player.row = row;
            Player.column = column;

            if (!isPassed && !StageSingleton.Instance.firstMove)
            {
                gameObject.GetComponent<Renderer>().material = PassedTile;
                isPassed = true;
                StageSingleton.Instance.score += 25;
                // GameMenuScript ends the run when this reaches zero.
                StageSingleton.Instance.left -= 1;
            }
        }

        if (col.gameObject.tag == "Coily")
        {
            CoilyScript script = col.gameObject.GetComponent<CoilyScript>();
            script.row = row;
            script.column = column; 

        }
    }



}
