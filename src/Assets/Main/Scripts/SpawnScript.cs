/*
 * Spawns balls and Coily from a polling coroutine, firing once more than 5 s of play outside any
 * freeze have passed since the last spawn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpawnScript : MonoBehaviour
{
    [SerializeField] int balls;
    private float time = 0;
    private float coilyTime = 2;
    private int rand;
    private int spawnRand;
    public List<GameObject> ballPrefabs;
    public List<GameObject> spawns;

    

    /// <summary>
    /// Each pass spawns at most once, since every spawn zeroes time and ends the loop, then
    /// restarts itself after one second.
    /// </summary>
    IEnumerator Spawn()
    {

        while (time > 5)
        {
            // After a Coily death it clears the flags and skips spawning; setting time to 2 ends
            // the loop and delays the next spawn by 3 s.
            if (StageSingleton.Instance.coilyDied)
            {
                StageSingleton.Instance.coilyDied = false;
                StageSingleton.Instance.stageClean = false;
                time = 2;
                continue;
            }
            else
            {
                // coilyTime starts at 2, so the first spawn uses index 2 and sets coilyExist. It
                // then grows by one per ordinary spawn made while no Coily exists, so index 2
                // returns on the third spawn after Coily is gone.
                if (coilyTime == 2)
                {
                    coilyTime = 0;
                    StageSingleton.Instance.coilyExist = true;
                    balls = 2;
                    time = 0;
                }

                else
                {  
                    // Index 0 has 4-in-6 odds and index 1 has 2-in-6; a Coily spawn reuses the
                    // previous spawnRand.
                    rand = Random.Range(0, 6);
                    spawnRand = Random.Range(0, 2);
                    if(rand < 4)
                    {
                        balls = 0;
                        time = 0;
                    }
                    else if(rand == 4 || rand == 5)
                    {
                        balls = 1;
                        time = 0;
                    }

                    if (!StageSingleton.Instance.coilyExist)
                    {
                        coilyTime++;
                    }
                }
            }

            GameObject ball = Instantiate(ballPrefabs[balls]);
            ball.transform.position = spawns[spawnRand].transform.position;


        }
        yield return new WaitForSeconds(1f);
        StartCoroutine(Spawn());

    }

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(Spawn());
    }

    // Update is called once per frame
    void Update()
    {

        if (!StageSingleton.Instance.fallFreeze && !StageSingleton.Instance.hitFreeze && !StageSingleton.Instance.greenFreeze)
        {
            time += Time.deltaTime;
        }

    }


}
