/*
 * Creates one clone of every secondary prefab under this object at start, with no rotation or
 * activation. The x position falls anywhere within 1.375 times borders.x on either side. The y
 * position uses the fish band, -0.625 to -0.375 of borders.y, which is -5 to -3 when borders.y is
 * 8.
 */
using System.Collections.Generic;
using UnityEngine;

public class MainMenuSpawnSecondaryFishes : MonoBehaviour
{
    public GameObject[] Secondary;
    private int direction;
    private List<GameObject> SecondaryList = new List<GameObject>();

    private void Start()
    {
        createSecondary();
    }

    private void createSecondary()
    {

            for (int i = 0; i < Secondary.Length; i++)
            {
                GameObject clone =
                    Instantiate(
                        Secondary[i],
                        new Vector3(
                            Random.Range(-WorldBorders.borders.x * 1.375f, WorldBorders.borders.x * 1.375f),
                            Random.Range(-WorldBorders.borders.y * 0.625f, -WorldBorders.borders.y * 0.375f), 0),
                            Quaternion.identity);
            clone.transform.SetParent(gameObject.transform);

            SecondaryList.Add(clone);
        }
    }
}
