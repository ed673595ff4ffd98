/*
 * Controls the player. Four keys launch a hop with a fixed velocity and facing, and landing on a
 * tile re-enables input. Each frame it publishes the row and column that StageScript set into
 * StageSingleton, for Coily to chase. Falling into the EndCollider raises fallFreeze and
 * stageClean; touching Coily or a red or purple ball raises hitFreeze and stageClean. After 2 s of
 * freeze, Update costs a life and returns the player to the start after a fall, or to the last
 * landing after a hit. Touching a green ball flags that ball to start the green freeze.
 */
using UnityEngine;

public class QMove : MonoBehaviour
{
    /// <summary>
    /// True from takeoff until landing on a Stage object; it blocks new hops in mid-air.
    /// </summary>
    [SerializeField] bool onJump;

    public int row;
    public int column;
    public float time = 0;

    public Material PassedTile;

    [SerializeField] KeyCode k1;
    [SerializeField] KeyCode k3;
    [SerializeField] KeyCode k7;
    [SerializeField] KeyCode k9;

    /// <summary>
    /// Start position, the respawn point after a fall.
    /// </summary>
    [SerializeField] Vector3 iPositon;
    /// <summary>
    /// Last landing made outside a hit freeze, the respawn point after a hit.
    /// </summary>
    [SerializeField] Vector3 lPositon;

    [SerializeField] GameObject dText;

    [SerializeField] private AudioClip jump;
    [SerializeField] private AudioClip die;
    [SerializeField] private AudioClip green;
    [SerializeField] private AudioClip elevator;
    [SerializeField] private AudioSource aS;

    // Start is called before the first frame update
    void Start()
    {
        iPositon = transform.position;
        lPositon = iPositon;
    }

    // Update is called once per frame
    void Update()
    {
        StageSingleton.Instance.p_row = row;
        StageSingleton.Instance.p_column = column;

        

        if (!StageSingleton.Instance.fallFreeze && !StageSingleton.Instance.hitFreeze)
        {
            if (!onJump)
            {
                if (Input.GetKeyDown(k1))
                {
                    transform.eulerAngles = new Vector3(0, 270, 0);
                    gameObject.GetComponent<Rigidbody>().velocity = new Vector3(0, 4, 1);
                    onJump = true;
                    // The first hop clears firstMove, which StageScript requires before coloring
                    // tiles, so landings before it score nothing.
                    if (StageSingleton.Instance.firstMove)
                    {
                        StageSingleton.Instance.firstMove = false;
                    }
                }
                if (Input.GetKeyDown(k3))
                {
                    transform.eulerAngles = new Vector3(0, 180, 0);
                    gameObject.GetComponent<Rigidbody>().velocity = new Vector3(-1, 4, 0);
                    onJump = true;
                    if (StageSingleton.Instance.firstMove)
                    {
                        StageSingleton.Instance.firstMove = false;
                    }
                }
                if (Input.GetKeyDown(k7))
                {
                    transform.eulerAngles = new Vector3(0, 0, 0);
                    gameObject.GetComponent<Rigidbody>().velocity = new Vector3(1, 6, 0);
                    onJump = true;
                    if (StageSingleton.Instance.firstMove)
                    {
                        StageSingleton.Instance.firstMove = false;
                    }
                }
                if (Input.GetKeyDown(k9))
                {
                    transform.eulerAngles = new Vector3(0, 90, 0);
                    gameObject.GetComponent<Rigidbody>().velocity = new Vector3(0, 6, -1);
                    onJump = true;
                    if (StageSingleton.Instance.firstMove)
                    {
                        StageSingleton.Instance.firstMove = false;
                    }
                }
            }
        }
        else
        {
            // Time advances only during a fall or hit freeze and drives the respawn below.
            time += Time.deltaTime;
        }


        if (time > 2)
        {

            // Clearing stageClean lets balls and Coily exist again, and clearing coilyExist lets
            // SpawnScript count toward a new Coily.
            StageSingleton.Instance.lives -= 1;
            StageSingleton.Instance.stageClean = false;
            StageSingleton.Instance.coilyExist = false;


            if (StageSingleton.Instance.fallFreeze)
            {
                StageSingleton.Instance.firstMove = true;
                transform.position = iPositon;
                StageSingleton.Instance.fallFreeze = false;

            }
            else
            {
                dText.SetActive(false);
                transform.position = lPositon;
                StageSingleton.Instance.hitFreeze = false;
            }

            time = 0;
        }
    }

    void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.tag == "Stage" && onJump)
        {
            onJump = false;
            aS.clip = jump;
            aS.Play();
            // Landings during a hit freeze leave the hit respawn point unchanged.
            if (!StageSingleton.Instance.hitFreeze)
            {
                lPositon = transform.position;
            }
        }

        if (col.gameObject.tag == "Coily")
        {
            aS.clip = die;
            aS.Play();
            dText.SetActive(true);

            // Setting stageClean here also makes every ball destroy itself.
            Destroy(col.gameObject);

            StageSingleton.Instance.hitFreeze = true;
            StageSingleton.Instance.stageClean = true;
            StageSingleton.Instance.coilyExist = false;

        }

        if (col.gameObject.tag == "Elevator")
        {
            aS.clip = elevator;
            aS.Play();

        }
    }

    void OnTriggerEnter(Collider col)
    {


        if (col.gameObject.tag == "EndCollider")
        {
            aS.clip = die;
            aS.Play();

            StageSingleton.Instance.fallFreeze = true;
            StageSingleton.Instance.stageClean = true;

        }
        if (col.gameObject.tag == "None")
        {
            // Balls carry the tag None and are told apart by their BallScript colour flags.
            BallScript ballScript = col.gameObject.GetComponent<BallScript>();
            if (ballScript.isRed || ballScript.isPurple)
            {
                aS.clip = die;
                aS.Play();
                dText.SetActive(true);

                Destroy(col.gameObject);
                StageSingleton.Instance.hitFreeze = true;
                StageSingleton.Instance.stageClean = true;
            }
            if (ballScript.isGreen)
            {

                aS.clip = green;
                aS.Play();

                ballScript.hitGreen = true;

            }
        }


    }

}
