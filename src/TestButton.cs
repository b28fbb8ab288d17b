using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TestButton : MonoBehaviour
{
    /// <summary>
    /// The first numOfTurrets slots hold standard turret node indices, and the rest hold cannon
    /// ones.
    /// </summary>
    private int[] builtIndex;

    public int numOfTurrets = 5; //the number of turrets to spawn

    private int bIndex; //index
    public GameObject standard;
    public GameObject cannon;
    public GameObject buildEffect;
    private GameObject[] nodes; //gets the nodes to build on
    private GameObject currentNode; //the current node we found

    private int index; //index to choose a random node index
    private Vector3 buildPosition; //position to build


    void Start()
    {
        // Room for both turret types: 5 turrets each gives 10 slots.
        bIndex = numOfTurrets * 2; //just make index equal to numOfTurrets * 2
        // Nodes are gathered once at Start; nodes added later are not used.
        nodes = GameObject.FindGameObjectsWithTag("nodes"); //get all the nodes with that tag on screen
        builtIndex = new int[bIndex]; //set the built index to the new index we just made
    }

    public void StartTest()
    {
        Debug.Log("button clicked");

    //Preset building locations for turret type 1 (standard)
    for (int i = 0; i < numOfTurrets; i++)
        {
            // Integer Random.Range excludes the maximum. With no tagged nodes, nodes[index] is out
            // of range.
            index = Random.Range(0, nodes.Length); //generate a random index from the length of the nodes
            currentNode = nodes[index]; //set the current node to nodes[the random index]
            // Written before the duplicate check, so a retry overwrites the same slot.
            builtIndex[i] = index;
            buildPosition = currentNode.transform.position;

            //checks if we havent built on the node yet
            int j;
            // Compares against every standard turret placed so far.
            for (j = 0; j < i; j++)
            {
                if (index == builtIndex[j])
                {
                    break;

                }
            }
            //if we have, pick another node while a free one is left
            if (j < i && i < nodes.Length)
            {
                // Retries the same slot. Once every node is used, repeats are accepted so the loop
                // can finish: with 3 nodes and 5 turrets, the last 2 share nodes.
                i--;
                continue;
            }

            //Build the turret!
            Instantiate(standard, buildPosition, Quaternion.identity);

            GameObject effect = Instantiate(buildEffect, buildPosition, Quaternion.identity);
            Destroy(effect, 5f); //destroy the turrets build effect after 5 seconds
        }

        //Preset building locations for turret 2 (cannon)
        for (int i = 0; i < numOfTurrets; i++)
        {
            index = Random.Range(0, nodes.Length); //generate a random index from the length of the nodes
            currentNode = nodes[index]; //set the current node to nodes[the random index]
            // Cannon slots follow the standard ones, so both types are checked against each other.
            builtIndex[numOfTurrets + i] = index;
            buildPosition = currentNode.transform.position;

            //checks if we havent built on the node yet, standard turrets included
            int j;
            for (j = 0; j < numOfTurrets + i; j++)
            {
                if (index == builtIndex[j])
                {
                    break;

                }
            }
            //if we have, pick another node while a free one is left
            if (j < numOfTurrets + i && numOfTurrets + i < nodes.Length)
            {
                // Same retry rule, counting all turrets placed: with 12 nodes and 5 of each, all
                // 10 land on distinct nodes.
                i--;
                continue;
            }

            //Build the turret!
            Instantiate(cannon, buildPosition, Quaternion.identity);

            GameObject effect = Instantiate(buildEffect, buildPosition, Quaternion.identity);
            Destroy(effect, 5f); //destroy the turrets build effect after 5 seconds
        }
    }
}
