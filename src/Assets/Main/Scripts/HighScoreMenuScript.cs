/*
 * Collects a three-part name for a new high score. Buttons call AddV to fill the first empty slot
 * and DelV to clear the last filled one, while Update mirrors the slots into the first three Name
 * texts. Once the third slot is filled, EndName stores the joined slots as newName and loads scene
 * 0.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;

public class HighScoreMenuScript : MonoBehaviour
{
    public List<Text> Name;

    public string d1 = "";
    public string d2 = "";
    public string d3 = "";

    public bool v1 = false;
    public bool v2 = false;
    public bool v3 = false;

    public string f;


    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        Name[0].text = d1;
        Name[1].text = d2;
        Name[2].text = d3;

        f = d1 + d2 + d3;

    }

    /// <summary>
    /// Ignored once all three slots are filled.
    /// </summary>
    public void AddV(string data)
    {
        if (!v1)
        {
            d1 = data;
            v1 = true;
        }
        else if (!v2)
        {
            d2 = data;
            v2 = true;
        }
        else if (!v3)
        {
            d3 = data;
            v3 = true;
        }
    }

    public void EndName()
    {
        if (v3)
        {
            StageSingleton.Instance.newName = d1 + d2 + d3;
            SceneManager.LoadScene(0);
        }
    }

    public void DelV()
    {
        if (v3)
        {
            d3 = "";
            v3 = false;
        }
        else if (v2)
        {
            d2 = "";
            v2 = false;
        }
        else if (v1)
        {
            d1 = "";
            v1 = false;
        }

    }
}
