/*
 * Moves a Coily that chases the player across the tile grid, hopping once per two seconds of time
 * outside the green freeze. StageScript writes Coily's row and column on each landing, and QMove
 * publishes the player's into StageSingleton. Each hop compares the two positions to pick one of
 * four fixed launch velocities, with the elevator flags taking precedence. Falling into the
 * EndCollider flags a death, which the next Update turns into 500 points, stageClean and coilyDied
 * (read by SpawnScript) before destroying the object.
 */
using UnityEngine;

public class CoilyScript : MonoBehaviour
{
    /// <summary>
    /// Cleared by OnTriggerEnter and acted on in the next Update; reset to true so the payout runs
    /// only once.
    /// </summary>
    bool alive = true;

    float time = 0;
    public int row;
    public int column;

    [SerializeField] private AudioClip jump;
    [SerializeField] private AudioSource aS;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (!alive)
        {
            StageSingleton.Instance.score += 500;
            Destroy(this.gameObject);
            StageSingleton.Instance.coilyExist = false;
            StageSingleton.Instance.coilyDied = true;
            // stageClean makes every ball and Coily destroy themselves; SpawnScript clears it when
            // it sees coilyDied.
            StageSingleton.Instance.stageClean = true;
            alive = true;
        }

        if (StageSingleton.Instance.stageClean)
        {
            Destroy(this.gameObject);
        }



        if (!StageSingleton.Instance.greenFreeze)
        {
            time += Time.deltaTime;

            if (time > 2)
            {

                // An active elevator overrides the chase, and Coily hops up on the matching side.
                if (StageSingleton.Instance.onRightElevator)
                {
                    moveUpRight();
                }
                else if (StageSingleton.Instance.onLeftElevator)
                {
                    moveUpLeft();
                }
                else if (StageSingleton.Instance.p_row < row && StageSingleton.Instance.p_column == column)
                {
                    moveUpRight();
                }
                else if (StageSingleton.Instance.p_row < row && StageSingleton.Instance.p_column > column)
                {
                    moveUpRight();
                }
                else if (StageSingleton.Instance.p_row < row && StageSingleton.Instance.p_column < column)
                {
                    moveUpLeft();
                }
                else if (StageSingleton.Instance.p_row > row && StageSingleton.Instance.p_column == column)
                {
                    moveDownLeft();
                }
                else if (StageSingleton.Instance.p_row > row && StageSingleton.Instance.p_column > column)
                {
                    moveDownRight();
                }
                else if (StageSingleton.Instance.p_row > row && StageSingleton.Instance.p_column < column)
                {
                    moveDownLeft();
                }


                else
                {
                    // Reached only when the rows are equal. The column comparison picks the side
                    // (an equal column counts as right) and a coin flip picks up or down, except
                    // that on row 6 only up hops are chosen.
                    int rand = Random.Range(0, 2);

                    if (StageSingleton.Instance.p_column < column)
                    {
                        if (row == 6)
                        {
                            moveUpLeft();
                        }
                        else if (rand == 1)
                            moveUpLeft();
                        else
                            moveDownLeft();

                    }
                    else
                    {
                        if (row == 6)
                        {
                            moveUpRight();
                        }
                        else if (rand == 1)
                            moveUpRight();
                        else
                            moveDownRight();

                    }

                }


            }
        }



    }



    /// <summary>
    /// Each move sets the facing and the launch velocity and restarts the two-second hop timer.
    /// </summary>
    void moveUpRight()
    {
        transform.eulerAngles = new Vector3(0, 0, 0);
        gameObject.GetComponent<Rigidbody>().velocity = new Vector3(0, 6, -1);
        time = 0;
    }

    void moveUpLeft()
    {
        transform.eulerAngles = new Vector3(0, 270, 0);
        gameObject.GetComponent<Rigidbody>().velocity = new Vector3(1, 6, 0);
        time = 0;
    }

    void moveDownRight()
    {
        transform.eulerAngles = new Vector3(0, 90, 0);
        gameObject.GetComponent<Rigidbody>().velocity = new Vector3(-1, 4, 0);
        time = 0;
    }

    void moveDownLeft()
    {
        transform.eulerAngles = new Vector3(0, 180, 0);
        gameObject.GetComponent<Rigidbody>().velocity = new Vector3(0, 4, 1);
        time = 0;
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "EndCollider")
        {
            alive = false;
        }

    }

    void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.tag == "Stage")
        {
            aS.clip = jump;
            aS.Play();

        }

    }
}
