/*
 * Drives a hazard ball that hops across the stage once every two seconds of unfrozen time, picking
 * one of two fixed launch velocities at random. It reads and writes the shared StageSingleton.
 * While greenFreeze is set, the ball turns kinematic and counts how long the freeze has lasted,
 * and it lifts the freeze once that passes 3 s. When QMove flags it as a touched green ball, it
 * starts the freeze and adds 100 points. A purple ball replaces itself with a Coily instance at
 * its own position once its hops are spent.
 */
using UnityEngine;

public class BallScript : MonoBehaviour
{
    float time = 0;
    float gTime = 0;
    int rand;
    public GameObject Coily;
    public bool isRed;
    public bool isGreen;
    public bool isPurple;
    public bool hitGreen = false;
    public Vector3 lastPosition;
    public Rigidbody rb;

    /// <summary>
    /// Hop budget, counted down on every hop; only purple balls act on it reaching zero.
    /// </summary>
    int jumps = 5;

    [SerializeField] private AudioClip jump;
    [SerializeField] private AudioSource aS;

    // Start is called before the first frame update
    void Start()
    {
        rb = gameObject.GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        // Kinematic while frozen, so the ball hangs in place instead of falling; the hop timer
        // pauses and gTime measures the freeze instead.
        if (!StageSingleton.Instance.greenFreeze)
        {
            gTime = 0;
            time += Time.deltaTime;
            rb.isKinematic = false;
        }
        else
        {
            rb.isKinematic = true;
            gTime += Time.deltaTime;
        }

        // Set by QMove when the player touches a green ball; handled here so the freeze and bonus
        // come from the ball's own frame.
        if (hitGreen)
        {
            Destroy(this.gameObject);
            StageSingleton.Instance.greenFreeze = true;
            StageSingleton.Instance.score += 100;
            hitGreen = false;
        }

        // Whichever ball first sees more than 3 s of freeze clears the shared flag for every ball,
        // Coily and spawner.
        if (gTime > 3)
        {
            StageSingleton.Instance.greenFreeze = false;
        }


        if (StageSingleton.Instance.stageClean)
        {
            Destroy(this.gameObject);
        }


        if (time > 2)
        {

            rand = Random.Range(0, 2);

            if (isPurple && jumps == 0)
            {

                GameObject coily = Instantiate(Coily);
                coily.transform.position = gameObject.transform.position;

                Destroy(this.gameObject);
               
            }

            if (rand == 0)
            {
                moveLeft();
                jumps--;
                time = 0;
            }
            else
            {
                moveRight();
                jumps--;
                time = 0;
            }


        }
    }


    void moveRight()
    {

        gameObject.GetComponent<Rigidbody>().velocity = new Vector3(-1, 4, 0);
    }

    void moveLeft()
    {

        gameObject.GetComponent<Rigidbody>().velocity = new Vector3(0, 4, 1);
    }


    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "EndCollider")
        {
            Destroy(this.gameObject);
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
