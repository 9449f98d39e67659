/*
 * Builds the level's fish pool and releases it over time. createFishes instantiates quantity fish,
 * alternately just off the right and the left edge, splits them into two static queues, and
 * activates two from each queue at random SpawnSecondary positions. Update then releases one more
 * fish per respawn interval, alternating queues, until quantity fish have spawned, but only while
 * the game UI is showing and no more than 10 are active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpawnFishes : MonoBehaviour
{
    public GameObject[] Fishes;
    public int quantity;
    public float respawnPeriod;
    /// <summary>
    /// Static, so the queues outlive a scene; Start clears them before refilling.
    /// </summary>
    public static Queue<GameObject> rightQueue = new Queue<GameObject>();
    public static Queue<GameObject> leftQueue = new Queue<GameObject>();
    public float speedPerLevelMultiplier;

    private int spawnedCounter;
    private bool isRespawning;
    private float respawnTimer;
    private int direction;

    private List<GameObject> fishesList = new List<GameObject>();
    private List<GameObject> usedFishesList = new List<GameObject>();

    private int minRange;
    private int maxRange;
    /// <summary>
    /// -1 means the next release comes from rightQueue, 1 means it comes from leftQueue.
    /// </summary>
    private int lastSpawned;

    private void Start()
    {
        rightQueue.Clear();
        leftQueue.Clear();

        this.createFishes();
    }

    private void Update()
    {
        if (this.spawnedCounter < this.quantity)
        {
            this.spawnNext();
        }
    }

    private void spawnNext()
    {
        // With the first four taken two per queue and releases alternating from the right, the
        // queue being drawn from still holds a fish whenever spawnedCounter is below quantity.
        if (this.isRespawning && GameState.uiState == GameState.UIStates.Game && GameState.activeFishes <= 10)
        {
            if (this.lastSpawned == -1)
            {
                SpawnFishes.rightQueue.Peek().SetActive(true);
                SpawnFishes.rightQueue.Dequeue();
                this.spawnedCounter++;
                GameState.activeFishes++;
                this.isRespawning = false;
                this.lastSpawned = 1;
            }
            else if (this.lastSpawned == 1)
            {
                SpawnFishes.leftQueue.Peek().SetActive(true);
                SpawnFishes.leftQueue.Dequeue();
                this.spawnedCounter++;
                GameState.activeFishes++;
                this.isRespawning = false;
                this.lastSpawned = -1;
            }
        }
        // The timer runs only between releases, and isRespawning starts false, so the first
        // release waits one full interval.
        if (!this.isRespawning)
        {
            this.respawnTimer += Time.deltaTime;
            // The interval shrinks by 1.5% per level; with a respawnPeriod of 4 at level 10 it is
            // 4 × 0.85 = 3.4 seconds.
            if (this.respawnTimer >= this.respawnPeriod * (1 - (GameState.currentLevel * 0.015)))
            {
                this.respawnTimer = 0;
                this.isRespawning = true;
            }
        }
    }

    private void createFishes()
    {
        this.setRange(ref this.minRange, ref this.maxRange);
        //создаем рыб
        int j = -1;
        for (int i = 0; i < quantity; i++)
        {
            // The prefab index is drawn from [minRange, maxRange), so Fishes must hold at least
            // maxRange prefabs. x is +1.25 × borders.x for even i and -1.25 × borders.x for odd i,
            // because j flips sign each pass, and y lies between -0.5 and 0.125 of borders.y.
            GameObject fish = Instantiate(this.Fishes[Random.Range(minRange, maxRange)], new Vector3(-1 * j * WorldBorders.borders.x * 1.25f, Random.Range(-WorldBorders.borders.y * 0.5f, WorldBorders.borders.y * 0.125f), 0), Quaternion.identity);
            fish.transform.SetParent(this.gameObject.transform);
            if (i % 2 == 0)
            {
                // Fish on the right are turned 180° on Y, the same turn SecondaryFishes applies at
                // its right border.
                fish.transform.Rotate(new Vector3(0, 180, 0));
            }

            fish.name = "Fish" + i;
            // Later fish draw above earlier ones.
            fish.GetComponent<MeshRenderer>().sortingOrder = i;
            fish.SetActive(false);
            if (i % 2 == 0)
            {
                SpawnFishes.rightQueue.Enqueue(fish);
            }
            else
            {
                SpawnFishes.leftQueue.Enqueue(fish);
            }
            
            j = j * -1;
        }

        int index;
        // Puts the first two fish of each queue straight into the scene at distinct SpawnSecondary
        // positions; removing each used index keeps two fish from sharing a spot, so the list
        // needs at least four entries and quantity must be at least 4.
        for (int i = 0; i < 2; i++)
        {
            index = this.getRandomPosition();
            SpawnFishes.rightQueue.Peek().transform.position = SpawnSecondary.Positions[index];
            SpawnSecondary.Positions.RemoveAt(index);
            SpawnFishes.rightQueue.Peek().SetActive(true);
            SpawnFishes.rightQueue.Dequeue();

            index = this.getRandomPosition();
            SpawnFishes.leftQueue.Peek().transform.position = SpawnSecondary.Positions[index];
            SpawnSecondary.Positions.RemoveAt(index);
            SpawnFishes.leftQueue.Peek().SetActive(true);
            SpawnFishes.leftQueue.Dequeue();
            this.spawnedCounter = this.spawnedCounter + 2;
            GameState.activeFishes = GameState.activeFishes + 2;
        }

        this.lastSpawned = -1;
    }

    /// <summary>
    /// Sets the half-open prefab range by level: level 1 gives 0 to 5 (indices 0 to 4), level 13
    /// gives 1 to 14, level 18 gives 10 to 17, and level 22 gives 12 to 17.
    /// </summary>
    private void setRange(ref int min, ref int max)
    {
        //массив слишком большой, давай добавим диапазоны
        if (GameState.currentLevel < 13)
        {
            min = GameState.currentLevel - 1;
            max = min + 5;
        }
        else if (GameState.currentLevel >= 13 && GameState.currentLevel < 18)
        {
            min = GameState.currentLevel - 12;
            max = min + 13;
        }
        else if (GameState.currentLevel >= 18 && GameState.currentLevel < 22)
        {
            min = GameState.currentLevel - 8;
            max = min + 7;
        }
        else
        {
            min = GameState.currentLevel - 10;
            max = min + 5;
        }
    }

    private int getRandomFish(int min, int max, int currentNumb)
    {
        int index;
        if (currentNumb % 2 == 0)
        {
            Quaternion rotation;
            do
            {
                do
                {
                    index = Random.Range(min, max);
                } while (usedFishesList.Contains(fishesList[index]));

                //условие выбора рыбы (RIGHT dir)
                rotation = fishesList[index].transform.rotation;
            } while (rotation.eulerAngles == Vector3.zero);
            return index;
        }

        Quaternion leftRotation;
        do
        {
            do
            {
                index = Random.Range(min, max);
            } while (usedFishesList.Contains(fishesList[index]));

            //условие выбора рыбы (LEFT dir)
            leftRotation = fishesList[index].transform.rotation;
        } while (leftRotation.eulerAngles == new Vector3(0, 180, 0));

        return index;
    }

    private void setDirection()
    {
        do
        {
            direction = Random.Range(-1, 2);
        } while (direction == 0);
    }

    private int getRandomPosition()
    {
        //set position
        return Random.Range(0, SpawnSecondary.Positions.Count);
    }
}
