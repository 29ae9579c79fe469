using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds each wave from a point budget and then releases its enemies one at a time, spread over
/// waveCooldown.
/// </summary>
public class EnemySpawner : MonoBehaviour
{

    public int currWave;                // The index of the current wave.
    int waveValue;                      // A calculated value that controls how many enemies spawn for each wave.

    public List<Enemy> enemies = new List<Enemy>();
    public List<GameObject> enemiesToSpawn = new List<GameObject>(); // The list of enemies to spawn will exist here.

    public Transform[] spawnLocation;   //Array holding the different spawnLocations.
    public int spawnIndex;              //Used for cycling through our spawner locations.
    public float tempRandom;
    public float waveTimer; // How long until the next wave spawn.
    public float waveCooldown;
    public float spawnTimer;
    public float spawnCooldown;
    public int enemyNumber;
    void Start()
    {
        // At start currWave is 0, so the budget is 0. spawnCooldown keeps its inspector value
        // until the first new wave.
        GenerateWave(); // Makes the wave for us to use.
    }

    void FixedUpdate()
    {
        // Both timers advance only on steps where nothing spawns.
        if (enemiesToSpawn.Count > 0 && spawnTimer > spawnCooldown && enemyNumber < enemiesToSpawn.Count)
        {
            spawnTimer -= spawnCooldown;
            tempRandom = Random.value;
            // Spawns on a circle of radius 20 around the world origin. 6.283 is about 2π.
            Instantiate(enemiesToSpawn[enemyNumber], new Vector2(Mathf.Cos(tempRandom * 6.283f) * 20, Mathf.Sin(tempRandom * 6.283f) * 20), Quaternion.identity);
            enemyNumber += 1;
            // spawnIndex wraps to 0 after the last spawnLocation.
            if (spawnIndex + 1 <= spawnLocation.Length - 1)
            {
                spawnIndex += 1;
            }
            else
            {
                spawnIndex = 0;
            }
        }
        else
        {
            waveTimer -= Time.fixedDeltaTime;
            spawnTimer += Time.fixedDeltaTime;
        }

        // A new wave replaces the list even if the previous wave has not finished spawning.
        if (waveTimer <= 0)
        {
            enemyNumber = 0;
            currWave += 1;
            GenerateWave();
            waveTimer = waveCooldown;
            // Spreads the wave over the cooldown. For example, 10 s and 20 enemies gives one every
            // 0.5 s.
            spawnCooldown = waveCooldown / enemiesToSpawn.Count;
        }
    }

    public void GenerateWave()
    {
        // The budget grows by 5 per wave, so wave 3 has 15 points.
        waveValue = currWave * 5;
        GenerateEnemies();
    }

    public void GenerateEnemies()
    {
    // Create a temporary list of enemies to generate.
    // In the while loop we are going to:
    // 1. Check if we can add more enemies to the list,
    // 2. Pick and create a random enemy.
    // 3. Deduct the cost of the wave.
    List<GameObject> generatedEnemies = new List<GameObject>();
    // Runs until the budget is spent and a pick does not fit, or no enemy fits what is left. While
    // fewer than 50 enemies are listed, zero-cost enemies can still be added after the budget hits 0.
    while (waveValue > 0 || generatedEnemies.Count < 50)
    {
        int randEnemyId = Random.Range(0, enemies.Count);  // Chooses a random number between 0 and the length of the list of enemies.
        int randEnemyCost = enemies[randEnemyId].cost;  //Checks the cost of the randomly selected enemy.

        if (waveValue - randEnemyCost >=0)    //Checks if we go into a negative wave value. If not then proceed.
        {
            generatedEnemies.Add(enemies[randEnemyId].enemyPrefab); // Adds to our list of enemies to spawn
            waveValue -= randEnemyCost; //Subtracts the cost of the chosen enemy from the wave value.
        }   
        else if (waveValue <= 0 || !enemies.Exists(e => e.cost <= waveValue))
        {
            break;  //Breaks out of while loop and continues on.
        }
    }
        // The old list is emptied first, then replaced by the new one.
        enemiesToSpawn.Clear();
        enemiesToSpawn = generatedEnemies;
    }
}

[System.Serializable]
public class Enemy
{
    public GameObject enemyPrefab;  //The enemy itself
    public int cost;                //Cost of the enemy
}
