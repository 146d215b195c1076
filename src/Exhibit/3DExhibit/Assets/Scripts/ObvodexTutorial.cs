/*
 * Handles the menu buttons: it reveals the instructions, loads the gallery or menu scene, or
 * quits. Awake unlocks the cursor and shows it as a custom software cursor. The gallery scene
 * hides this cursor again.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class ObvodexTutorial : MonoBehaviour
{
	public Texture2D cursor;
	public Text startButton;
	public Text instructions;
	public Text enterButton;

	public void ShowInstructions()
	{
		startButton.gameObject.SetActive(false);
		instructions.gameObject.SetActive(true);
		enterButton.gameObject.SetActive(true);
	}

	public void EnterGallery()
	{
		SceneManager.LoadScene("Obvodex's project");
	}

	public void GoToStart()
	{
		SceneManager.LoadScene ("Obvodex Menu");
	}

	public void ExitGame()
	{
		Application.Quit();
	}

	void Awake()
	{
		Cursor.lockState = CursorLockMode.None;
		Cursor.visible = true;
		Cursor.SetCursor(cursor, new Vector2 (0f,0f), CursorMode.ForceSoftware);
	}
	
	void Update()
	{
	}
}
