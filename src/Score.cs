using UnityEngine;
using UnityEngine.UI;

public class Score : MonoBehaviour
{
	public float score;
	public Text scoreText;

	// Start is called before the first frame update
	private void Start()
	{
		// Reset so a reloaded level shows 0 before the first Update.
		scoreText.text = "0";
	} 

	// Update is called once per frame
	private void Update()
	{
		scoreText.text = score.ToString();
		//Changes text size according to the amount of digits in score value 
		if (score > 999)
		{
			scoreText.fontSize = 250;
		}
		if (score > 9999)
        {
			scoreText.fontSize = 200;
		}

	}
}
