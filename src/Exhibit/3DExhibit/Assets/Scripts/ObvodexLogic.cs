/*
 * Switches the gallery between three lighting modes on each press of the L key. On a left click it
 * plays the song of the exhibit that cameraX reports. Each mode sets the walls, spotlights,
 * exhibit sprite alpha and scene ambient light itself, so no mode relies on what the previous one
 * left behind. cameraX gives both the exhibit being aimed at and the position where the switch
 * sounds play.
 */
using UnityEngine;

public class ObvodexLogic : MonoBehaviour
{
	public Material grayWallMaterial;
	public Material whiteWallMaterial;
	public GameObject[] exhibits=new GameObject[5];
	public GameObject[] lights=new GameObject[5];
	public GameObject[] walls=new GameObject[6];
	public ObvodexCamera cameraX;
	public AudioClip lightsSound;
	public AudioClip bigLightsSound;
	/// <summary>
	/// Holds which mode the next L press applies: 0 turns the lights out, 1 gives full white light,
	/// and 2 returns to spotlights. It starts at 0, so the first press darkens the room.
	/// </summary>
	private int lightState;
	
    void Start()
    {
		Cursor.visible = false;
        // Passing null restores the default cursor, replacing the software cursor set in the menu
        // scene.
        Cursor.SetCursor(null, new Vector2(0,0), CursorMode.Auto);
    }

	void SpotLights()
    {
        for (int i = 0; i < walls.Length; i++)
		{
            walls[i].GetComponent<MeshRenderer>().material = grayWallMaterial;
		}
			
		for (int i = 0; i < exhibits.Length; i++) 
		{
			Color color = exhibits[i].GetComponent<SpriteRenderer> ().color;
			// Any alpha of 1 or more draws the sprite fully opaque.
			color.a = 255f;
			exhibits[i].GetComponent<SpriteRenderer> ().color = color;
		}
		
        for (int i = 0; i < lights.Length; i++)
		{
			lights[i].SetActive(true);
		}
		RenderSettings.ambientLight = Color.black;
    }
	
	void BigLights()
    {
        for (int i = 0; i < walls.Length; i++)
		{
            walls[i].GetComponent<MeshRenderer>().material = whiteWallMaterial;
		}
		
		for(int i= 0; i < lights.Length; i++){
			lights[i].SetActive(false);
		}
		
		for (int i = 0; i < exhibits.Length; i++) 
		{
			Color color = exhibits[i].GetComponent<SpriteRenderer> ().color;
			color.a = 255f;
			exhibits[i].GetComponent<SpriteRenderer> ().color = color;
		}
		
		RenderSettings.ambientLight = Color.white;
    }
	
	void WhenTheLightsOut()
    {
        for (int i = 0; i < walls.Length; i++)
		{
            walls[i].GetComponent<MeshRenderer>().material = grayWallMaterial;
		}

		for(int i = 0; i < lights.Length; i++){
			lights[i].SetActive(false);
		}
		
		for (int i = 0; i < exhibits.Length; i++) 
		{
			Color color = exhibits[i].GetComponent<SpriteRenderer> ().color;
			// Zero alpha makes every exhibit sprite invisible while the lights are out.
			color.a = 0f;
			exhibits[i].GetComponent<SpriteRenderer> ().color = color;
		}
		RenderSettings.ambientLight = Color.black;
    }

    void Update()
    {
		if (Input.GetKeyDown(KeyCode.L))
		{
			if (lightState == 0)
		    {
				AudioSource.PlayClipAtPoint (lightsSound, cameraX.transform.position);
			    WhenTheLightsOut();
			    lightState=1;
		    }
		    else if (lightState == 1)
		    {
				AudioSource.PlayClipAtPoint (bigLightsSound, cameraX.transform.position);
				BigLights();
			    lightState=2;
		   }
		    else if (lightState == 2)
		    {
				AudioSource.PlayClipAtPoint (lightsSound, cameraX.transform.position);
			    SpotLights();
			    lightState=0;
		    }
		}
		
		// Clicks are ignored while cameraX has no exhibit in view.
		if (Input.GetMouseButtonDown (0) && cameraX.exhibit != null)
		{
			cameraX.exhibit.PlaySong();
			print(cameraX.exhibit.name);
		}
		
    }
}
