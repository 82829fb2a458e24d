/*
 * Menu button handlers that load one of three game scenes by name or quit the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement; 

public class Main_Menu_Scripts : MonoBehaviour
{
	//Loads scenes from menu 
	public void Falling()
	{
		SceneManager.LoadScene("Game1");
	}
	public void Falling_Rising()
	{
		SceneManager.LoadScene("Game2");
	}
	public void AllSides()
	{
		SceneManager.LoadScene("Game3");
	}
	//Quit button
	public void Quit()
    {
		// This has no effect inside the Unity editor, only in a built player.
		Application.Quit();
    }
	 
}
