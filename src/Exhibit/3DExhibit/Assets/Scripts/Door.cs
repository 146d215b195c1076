/*
 * Loads the thank-you scene when an object named FPSController enters this trigger.
 */
using UnityEngine;
public class Door : MonoBehaviour
{

	void Start()
	{
	}

	void OnTriggerEnter(Collider other) 
	{
		if (other.transform.name == "FPSController") {
				UnityEngine.SceneManagement.SceneManager.LoadScene ("Obvodex Thank you");
		}
	}

	void Update()
	{
	}
}
