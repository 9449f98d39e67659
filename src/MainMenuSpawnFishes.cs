/*
 * Creates one clone of every fish prefab under this object when the menu starts. Each clone is
 * placed at a random spot in a band below the centre and faces a randomly chosen side.
 */
using System.Collections.Generic;
using UnityEngine;

public class MainMenuSpawnFishes : MonoBehaviour
{
    public GameObject[] Fishes;
    private int direction;
    private List<GameObject> FishesList = new List<GameObject>();

    private void Start()
    {
        createFishes();
    }

    private void createFishes()
    {
        
        for (int i = 0; i < Fishes.Length; i++)
        {
            setDirection();
            GameObject clone =
                Instantiate(
                    Fishes[i],
                    new Vector3(
                        Random.Range(direction * WorldBorders.borders.x * -1.25f, direction * WorldBorders.borders.x * 1.25f), 
                        Random.Range(-WorldBorders.borders.y * 0.625f, -WorldBorders.borders.y * 0.375f), 0),
                        Quaternion.identity);
            clone.transform.SetParent (gameObject.transform);
                
            // Left-facing clones get a 180 degree Y turn. MainMenuFish reads this rotation in its
            // Start to decide to swim left.
            if(direction == -1)
            {
                clone.transform.Rotate(new Vector3(0, 180, 0));
                  
            }

            clone.name = "Fish" + i;
            clone.SetActive(true);
            FishesList.Add(clone);
        }
    }

    private void setDirection()
    {
        do
        {
            // Random.Range(-1, 2) yields -1, 0 or 1, and any 0 is redrawn, so direction always
            // ends up as -1 or 1.
            direction = Random.Range(-1, 2);
        } while (direction == 0);
    }
}
