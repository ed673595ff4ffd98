/*
 * Carries the player off the stage. Once the player's feet touch it, it drives itself at a
 * constant velocity every frame and raises the shared onRightElevator or onLeftElevator flag,
 * which Coily follows. On entering the RCollider or LCollider trigger, it launches the player back
 * with a fixed velocity and facing. It then stops driving itself, clears that flag, and decrements
 * elevatorsLeft, which GameMenuScript pays out as a bonus.
 */
using UnityEngine;

public class ElevatorScript : MonoBehaviour
{
    /// <summary>
    /// Picks both the travel direction and which shared flag is raised.
    /// </summary>
    [SerializeField] bool leftElevator;
    [SerializeField] bool stage1;
    public Rigidbody Player;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (stage1)
        {
            if (!leftElevator)
            {
                gameObject.GetComponent<Rigidbody>().velocity = new Vector3(2, 2, 0);
                StageSingleton.Instance.onRightElevator = true;
            }
            if (leftElevator)
            {
                gameObject.GetComponent<Rigidbody>().velocity = new Vector3(0, 2, -2);
                StageSingleton.Instance.onLeftElevator = true;
            }
        }
            
    }

    void OnCollisionEnter(Collision col) {
        if (col.gameObject.tag == "QFeet")
        {
            stage1 = true;
        }
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "RCollider")
        {
            Player.velocity = new Vector3(0, 4, 1.25f);
            Player.transform.eulerAngles = new Vector3(0, 270, 0);
            stage1 = false;
            StageSingleton.Instance.onRightElevator = false;
            StageSingleton.Instance.elevatorsLeft -= 1;

        }
        if (col.gameObject.tag == "LCollider")
        {
            Player.velocity = new Vector3(-1.25f, 4, 0);
            Player.transform.eulerAngles = new Vector3(0, 180, 0);
            stage1 = false;
            StageSingleton.Instance.onLeftElevator = false;
            StageSingleton.Instance.elevatorsLeft -= 1;

        }
    }
}
