using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Spike_Spawner : MonoBehaviour
{
	public Transform[] spawnPoints;
	public GameObject spike;

	public float timeBetweenSpawns = 3f;

	private float timeToSpawn = 2f;

	/// <summary>
	/// Next timeSinceLevelLoad at which numSpikes grows; pushed 10 seconds ahead each time.
	/// </summary>
	private float levelUpTime = 10f; //Initial time to trigger level up 
	public float spawnLocation;

	[SerializeField]
	private int numSpikes = 1; //Every 10 seconds this number increases by 1

	// Update is called once per frame
	private void Update()
	{
		// Started every frame, but only spawns once Time.timeSinceLevelLoad passes timeToSpawn, which is
		// pushed ahead at the first spawn.
		StartCoroutine(SpawnManager());
		if (Time.timeSinceLevelLoad > levelUpTime)
        {
			levelUpTime = Time.timeSinceLevelLoad + 10f;
			numSpikes += 1;
        }
	}

	private void SpawnSpikes()
    {
		// Spawn point indices 0 to 8 are top, 9 to 17 bottom, 18 to 26 left, 27 and up right.
		int rand = Random.Range(0, spawnPoints.Length);
		if (rand >= 0 && rand <= 8)
		{
			Instantiate(spike, spawnPoints[rand].position, Quaternion.identity);//First three rows of spawn points at top of window  
		}
		if (rand >= 9 && rand <= 17)
		{
			Instantiate(spike, spawnPoints[rand].position, Quaternion.Euler(0f, 0f, 180f));  //Bottom row flipped 180 degrees 
		}
		if (rand >= 18 && rand <= 26)
		{
			Instantiate(spike, spawnPoints[rand].position, Quaternion.Euler(0f, 0f, 90f)); //Left side 
		}
		if (rand >= 27 && rand <= 36)
		{
			Instantiate(spike, spawnPoints[rand].position, Quaternion.Euler(0f, 0f, 270f)); //Right side 
		}
	}

	IEnumerator SpawnManager()
	{
		
		if (Time.timeSinceLevelLoad >= timeToSpawn)
		{
			// Spawns numSpikes obstacles per wave with a random gap of up to 0.6 seconds between
			// them.
			for (int j = numSpikes; j > 0; j--)
			{
				SpawnSpikes();
				timeToSpawn = Time.timeSinceLevelLoad + timeBetweenSpawns;
				yield return new WaitForSeconds(Random.Range(0f, .6f));
			}

		} 

		
	}
}
