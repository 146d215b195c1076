/*
 * Keeps only the screen's supported resolutions from 1280x720 up to 2048x1152, then applies the
 * width and height saved in PlayerPrefs in fullscreen. If the saved pair is not in that list, it
 * uses the last entry instead and saves that.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class Resolutions : MonoBehaviour {

	public Dropdown availableResolutions;
	const string CURRENT_SCREEN_WIDTH = "current_screen_width";
	const string CURRENT_SCREEN_HEIGHT = "current_screen_height";
	public Button apply;
	public List<Resolution> goodResolutions = new List<Resolution>();


	void Start ()
	{
		DontDestroyOnLoad(gameObject);
		for (int i=0;i<Screen.resolutions.Length;i++) // restricts how much options the player sees. Defining as this, for example, allows the player
			// to use a resolution of 1280x720.
		{
			// Bounds are inclusive, so 1280x720 passes while 1024x768 fails on width.
			if (Screen.resolutions[i].width >= 1280 && Screen.resolutions[i].width <=2048 && Screen.resolutions[i].height >= 720 &&Screen.resolutions[i].height <=1152)
			{
				print (Screen.resolutions[i].width);
				print (Screen.resolutions[i].height);
				goodResolutions.Add(Screen.resolutions[i]);
			}
		}
		// ResolutionReadandSet reads goodResolutions[Count-1], which would throw on an empty list.
		if(goodResolutions.Count > 0)
		{
			ResolutionReadandSet();
		}
	}
	/// <summary>
	/// A match needs both width and height to equal one entry; refresh rate is ignored.
	/// </summary>
	bool ValidateResolution(int w, int h) // uses the new list, goodResolutions, to check if the playerpref is valid
		{
			for (int i=0;i < goodResolutions.Count;i++)
			{
				if (goodResolutions[i].width == w)
				{
					if(goodResolutions[i].height == h)
					{
						return true;
					}
				}
			}
			return false;
		} 
	public void ResolutionReadandSet()
	{
		int screenWidth = PlayerPrefs.GetInt(CURRENT_SCREEN_WIDTH,goodResolutions[goodResolutions.Count-1].width);
		int screenHeight = PlayerPrefs.GetInt(CURRENT_SCREEN_HEIGHT,goodResolutions[goodResolutions.Count-1].height);
		if(!ValidateResolution(screenWidth,screenHeight))
		{
			screenWidth = goodResolutions[goodResolutions.Count-1].width;
			screenHeight = goodResolutions[goodResolutions.Count-1].height;
		}
		Screen.SetResolution(screenWidth,screenHeight,true);
		// Also stores the fallback pair, so an invalid saved pair gets replaced.
		ResolutionWrite(screenWidth,screenHeight);
	}
	public void ResolutionWrite(int x, int y)
	{
		PlayerPrefs.SetInt(CURRENT_SCREEN_WIDTH,x);
		PlayerPrefs.SetInt(CURRENT_SCREEN_HEIGHT,y);
	}

	void Update () 
	{
	}
}
