using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
	public float slowTimeFactor = 10f;
	/// <summary>
	/// Holds the fixed step from scene start so the slow motion step can be undone exactly before
	/// reloading.
	/// </summary>
	private float beforeDeltaTime;
	// Start is called before the first frame update
	private void Start()
	{
		beforeDeltaTime = Time.fixedDeltaTime;
	}

	public void EndGame()
	{
		StartCoroutine(RestartLevel());
	}

	private IEnumerator RestartLevel()
	{
		Time.timeScale = 1f/slowTimeFactor; //Time before restart scene mk 1 & 2, 1 second in regular time, 10 second in slo mo
		Time.fixedDeltaTime = beforeDeltaTime / slowTimeFactor; //Prevents jagged movement because of timescale not working with fixed update 
		// WaitForSeconds runs on scaled time, so with factor 10 this waits 0.1 game seconds, about
		// 1 real second.
		yield return new WaitForSeconds(1f/slowTimeFactor);
		Time.timeScale = 1f;
		// Must be restored before LoadScene, since timeScale and fixedDeltaTime carry over into
		// the reloaded scene.
		Time.fixedDeltaTime = beforeDeltaTime; 
		SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape)) //Press escape to get back to the menu
		{
			Time.timeScale = 1f;
			Time.fixedDeltaTime = beforeDeltaTime;
			SceneManager.LoadScene("Main_Menu");
		}
	}
}
