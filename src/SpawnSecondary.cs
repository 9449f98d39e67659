using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Puts each secondary creature of a level once on a free spot of the fish band; the spots left
/// over are where SpawnFishes puts its first four fish.
/// </summary>
public class SpawnSecondary : MonoBehaviour
{
    public GameObject[] Secondary;
    public static List<Vector3> Positions = new List<Vector3>();

    /// <summary>
    /// Runs in Awake, so the spots are there before SpawnFishes.Start takes four of them.
    /// </summary>
    private void Awake()
    {
        Positions.Clear();
        while (Positions.Count < Secondary.Length + 4)
        {
            Vector3 position = new Vector3(Random.Range(-WorldBorders.borders.x, WorldBorders.borders.x), Random.Range(-WorldBorders.borders.y * 0.5f, WorldBorders.borders.y * 0.125f), 0);
            if (!Positions.Contains(position))
            {
                Positions.Add(position);
            }
        }

        for (int i = 0; i < Secondary.Length; i++)
        {
            int index = Random.Range(0, Positions.Count);
            GameObject clone = Instantiate(Secondary[i], Positions[index], Quaternion.identity);
            clone.transform.SetParent(gameObject.transform);
            Positions.RemoveAt(index);
        }
    }
}
