using UnityEngine;

public class Player_Movement : MonoBehaviour
{
	public float speed = 1f;
	private Rigidbody2D rb;
	public float mapWidth = 5f;
	public float mapHeight = 5f;

	// Start is called before the first frame update
	private void Start()
	{
		rb = GetComponent<Rigidbody2D>();
	}

	// Physics based movement 
	private void FixedUpdate()
{
		// Axis input runs from -1 to 1, so one step moves at most speed times the fixed step on
		// each axis.
		Vector2 movement = new Vector2 (Input.GetAxis ("Horizontal") * Time.fixedDeltaTime * speed, Input.GetAxis ("Vertical") * Time.fixedDeltaTime * speed);
		Vector2 newPosition = rb.position + Vector2.right * movement.x + Vector2.up * movement.y;
		// Clamping the target before MovePosition keeps the piece inside a field of 2 by mapWidth
		// and 2 by mapHeight.
		newPosition.x = Mathf.Clamp(newPosition.x, -mapWidth, mapWidth); //Clamp movement to the map
		newPosition.y = Mathf.Clamp(newPosition.y, -mapHeight, mapHeight);
		rb.MovePosition(newPosition);
	}

	//Ends game 
	private void OnCollisionEnter2D(Collision2D other)
	{
		// Any collision ends the game, so only obstacles should have colliders that can touch the
		// player.
		FindObjectOfType<GameManager>().EndGame();
	}
}
