using UnityEngine;

public class Spike_Movement : MonoBehaviour
{
	//Make obstacles move towards player at a constant speed 
	public float speed = 1f;
	private Rigidbody2D rb;
	public float mapWidth = 5f;
	public float mapHeight = 5f;
	public float speedUpFactor = 20f; //Divide the time since level loaded by a constant to get the multiplier change for speed

	//Direction of spike sprite
	public float spawnLocation;
	// Start is called before the first frame update
	private void Start()
	{
		rb = GetComponent<Rigidbody2D>();
		// Spawning 40 seconds in with factor 20 gives speed 1 + 2 = 3.
		speed += Time.timeSinceLevelLoad / speedUpFactor; //Speed increases with game duration
		// Each new obstacle shortens the spawn gap by time over factor squared, 40/400 = 0.1 at 40
		// seconds, only while the gap exceeds 1.
		if (FindObjectOfType<Spike_Spawner>().timeBetweenSpawns > 1f)
		{
			FindObjectOfType<Spike_Spawner>().timeBetweenSpawns -= Time.timeSinceLevelLoad / speedUpFactor / speedUpFactor;
		}
		//location 0 is from the top, 1 is from the bottom, 2 is from left 3 is from right 
		if (transform.position.y > 5f)
        {
			spawnLocation = 0f;
			transform.rotation.SetLookRotation(Vector2.down);
		}
		if (transform.position.y < -5f)
		{
			spawnLocation = 1f;
			transform.rotation.SetLookRotation(Vector2.up);
		}
		if (transform.position.x < -5f)
		{
			spawnLocation = 2f;
			transform.rotation.SetLookRotation(Vector2.right);
		}
		if (transform.position.x > 5f)
		{
			spawnLocation = 3f;
			transform.rotation.SetLookRotation(Vector2.left);
		}
		
	}

	// Update is called once per frame
	private void Update()
	{
		// Top and right spawns travel toward negative y or x, so they get a negative speed.
		if (spawnLocation == 0 || spawnLocation == 3)
		{
				Move(-speed);
		}
		if (spawnLocation == 1 || spawnLocation == 2)
		{
				Move(speed);
		}
	}
	

	private void Move(float move) 
	{
		if (spawnLocation == 0 || spawnLocation == 1)
		{
			// Only the travel axis is set; the other velocity component is left as it is.
			rb.velocity = new Vector2(rb.velocity.x, move); //Make the rigidbody always move in this direction vector on y axis. 
		}
		if (spawnLocation == 2 || spawnLocation == 3)
		{
			rb.velocity = new Vector2(move, rb.velocity.y);
		}
		//Remove objects outside of game window size to keep memory usage low 
		if (rb.position.y < -mapHeight - 1f && spawnLocation == 0)
		{
			FindObjectOfType<GameManager>().GetComponent<Score>().score += 1;
			Destroy(gameObject);
		}
		if (rb.position.y > mapHeight + 1f && spawnLocation == 1)
        {
			FindObjectOfType<GameManager>().GetComponent<Score>().score += 1;
			Destroy(gameObject);
		}
		if (rb.position.x > mapWidth + 1f && spawnLocation == 2)
        {
			FindObjectOfType<GameManager>().GetComponent<Score>().score += 1;
			Destroy(gameObject);
		}
		if (rb.position.x < -mapWidth - 1f && spawnLocation == 3)
		{
			FindObjectOfType<GameManager>().GetComponent<Score>().score += 1;
			Destroy(gameObject);
		}
	}
}
