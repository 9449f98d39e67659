/*
 * Shows which levels are unlocked on the map and keeps the shared starPositions list in step with
 * the star objects. setStarsState rebuilds the list, dims every star to half alpha and restores
 * full alpha on the first maxLevel stars; Update repeats this whenever isLevelUpdated is raised.
 */
using System.Collections.Generic;
using UnityEngine;

public class SelectLevelStars : MonoBehaviour
{
    public GameObject[] stars;
    public static bool isLevelUpdated;
    public static List<Vector3> starPositions = new List<Vector3>();

    private void Start()
    {
        this.setStarsState();
    }

    public void setStarsState()
    {
        isLevelUpdated = false;
        this.getStarsPositions();
        for (int i = 0; i < this.stars.Length; i++)
        {
            this.stars[i].GetComponent<SpriteRenderer>().color = new Color (255, 255, 255, 0.5f);
        }

        // Requires stars to hold at least maxLevel entries.
        for (int i = 0; i < GameState.maxLevel; i++)
        {
            this.stars[i].GetComponent<SpriteRenderer>().color = new Color (255, 255, 255, 1);
        }
    }

    private void Update()
    {
        if (isLevelUpdated)
        {
            this.setStarsState();
        }
    }

    private void getStarsPositions()
    {
        SelectLevelStars.starPositions.Clear();
        SelectLevelStars.starPositions.TrimExcess();
        for (int i = 0; i < this.stars.Length; i++)
        {
            SelectLevelStars.starPositions.Add(this.stars[i].transform.position);
        }
    }
}
