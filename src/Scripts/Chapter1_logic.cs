using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.Characters.FirstPerson;


/// <summary>
/// Runs chapter 1 as one coroutine: each chunk or answer plays, then the coroutine waits for
/// logic.isPlaying to clear before the next step.
/// </summary>
public class Chapter1_logic : MonoBehaviour {

	ChapterLogic logic;
	MenuLogic menuLogic;
	Decisions decisions;
	public AudioClip effect;
	public AudioClip e_note2;
	public AudioClip g_note;
	public AudioClip e_note;
	public AudioClip e_low_note;
	public AudioClip slide_down;
	public ChapterPanel chapterPanel;
	public Chair chair;
	public Chair guitar;
	public Chair lamp;
	public GameObject lights;
	public RoomObject chair_abstract;
	public RoomObject guitar_abstract;
	public RoomObject lamp_abstract;
	public FirstPersonController firstperson;
	TextAsset chapter1;
	public GameObject gameCursor;
	public AudioClip ambience;
	public AudioClip prologue;

	void Start () {
		
		//launches the chapter
		logic = FindObjectOfType<ChapterLogic> ();
		chapter1 = (TextAsset)Resources.Load("Chapter1");
		logic.LoadChapter (chapter1);
		
		//grabs decisions script
		menuLogic = FindObjectOfType<MenuLogic> ();
		// menuLogic may be absent and is checked before each use; logic and decisions are used
		// unchecked and must be in the scene.
		decisions = FindObjectOfType<Decisions>();
		
	    //gets the first person controller
		firstperson = FindObjectOfType<FirstPersonController>();
		
		//makes sure thing doesn't show at the start of the chapter
		chair.gameObject.SetActive(false);
		guitar.gameObject.SetActive(false);
		lamp.gameObject.SetActive(false);
		
		decisions.MouseZero();//locks mouse movement
		
		// Started last, so every reference above is set before the coroutine reads it.
		StartCoroutine (LaunchChapter ());
	}

	//lights up room
	void LightMyFire()
	{
		AudioSource.PlayClipAtPoint(effect, firstperson.transform.position);
		lights.SetActive(true);
	}

	//takes var thing from decision and displays it in the scene
	void AddThing()
	{
		AudioSource.PlayClipAtPoint(e_note, firstperson.transform.position);
		// An answer of "..." falls back to the chair, here and in every later check on
		// decisions.thing.
		if (decisions.thing == "Chair" || decisions.thing == "...") {
			chair.gameObject.SetActive (true);
			MaterialNoShadows (chair.gameObject);
		}
		if (decisions.thing == "Guitar") {
			guitar.gameObject.SetActive (true);
			MaterialNoShadows (guitar.gameObject);

		}
		if (decisions.thing == "Lamp") {
			lamp.gameObject.SetActive (true);
			MaterialNoShadows (lamp.gameObject);
		}
	}

	//moves the physical thing to the abstract holders
	void ThingToAbstract()
	{
		//sets physical thing files false
		if (decisions.thing == "Chair" || decisions.thing == "...")
			chair.gameObject.SetActive(false);
		if (decisions.thing == "Guitar")
			guitar.gameObject.SetActive(false);
		if (decisions.thing == "Lamp")
			lamp.gameObject.SetActive(false);

		AudioSource.PlayClipAtPoint (e_low_note, firstperson.transform.position);

		//sets abstract thing files true
		if (decisions.thing == "Chair" || decisions.thing == "...") 
		{
			chair_abstract.gameObject.SetActive (true);
		}
		if (decisions.thing == "Guitar") {
			guitar_abstract.gameObject.SetActive (true);
		}
		if (decisions.thing == "Lamp") {
			lamp_abstract.gameObject.SetActive (true);
		}
	}

	//changes thing's materials
	void MaterialSwap(GameObject chair, Material m)
	{
		foreach (MeshRenderer m1 in chair.GetComponentsInChildren<MeshRenderer>()) {
			m1.material = m;
			MaterialNoShadows (chair);
		}

	}

	//turns off thing's shadows
	void MaterialNoShadows(GameObject chair)
	{
		foreach (MeshRenderer m in chair.GetComponentsInChildren<MeshRenderer>()) {
			m.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
		}

	}

	void ThingMaterialChange(int n)
	{
		//Dark Material Change
		if (n == 0) 
		{
			if (decisions.thing == "Chair" || decisions.thing == "...") {
				MaterialSwap (chair.gameObject, chair.darkWood);
			}
			if (decisions.thing == "Guitar") 
			{
				// The dark swap changes only the root renderer for guitar and lamp, so each needs
				// a MeshRenderer on its root object.
				guitar.GetComponent<MeshRenderer> ().material = guitar.darkWood;
			}
			if (decisions.thing == "Lamp") 
			{
				lamp.GetComponent<MeshRenderer> ().material = lamp.darkWood;
			}
			AudioSource.PlayClipAtPoint(e_low_note, firstperson.transform.position);
		}
			
		//Blue Material Change
		if (n == 1) 
		{
			if (decisions.thing == "Chair" || decisions.thing == "...") 
			{
				MaterialSwap(chair.gameObject, chair.blueWood);

			}
			if (decisions.thing == "Guitar") 
			{	
				// Guitar colours reach only the two meshes at child 0, then child 1, then children
				// 0 and 1. Reordering the guitar hierarchy breaks these paths.
				MaterialSwap(guitar.transform.GetChild (0).GetChild (1).GetChild (0).gameObject, guitar.blueWood);
				MaterialSwap(guitar.transform.GetChild (0).GetChild (1).GetChild (1).gameObject, guitar.blueWood);
			}
			if (decisions.thing == "Lamp") 
			{
				MaterialSwap(lamp.gameObject, lamp.blueWood);
			}
			AudioSource.PlayClipAtPoint (e_note2, firstperson.transform.position);
		}
			
		//PrairieGreen Material Change
		if (n == 2) 
		{
			if (decisions.thing == "Chair" || decisions.thing == "...") 
			{
				MaterialSwap (chair.gameObject, chair.greenWood);
			}
			if (decisions.thing == "Guitar") 
			{
				MaterialSwap (guitar.transform.GetChild (0).GetChild (1).GetChild (0).gameObject, guitar.greenWood);
				MaterialSwap (guitar.transform.GetChild (0).GetChild (1).GetChild (1).gameObject, guitar.greenWood);
			}
			if (decisions.thing == "Lamp") 
			{
				MaterialSwap( lamp.gameObject, lamp.greenWood);
			}
			AudioSource.PlayClipAtPoint (g_note, firstperson.transform.position);
		}
	}

	//main coroutine for the entire chapter.
	IEnumerator LaunchChapter() {
		
		gameCursor.SetActive (false);//disables cursor

		//opening text fade in
		chapterPanel.TextFadeIn ();
		yield return new WaitForSeconds (5f);
		chapterPanel.FadeIn ();
		chapterPanel.TextFadeOut();

		//Chapter Opener Chunk
		logic.ChunkPlayer("Chapter1/Chunk1");
		yield return new WaitUntil(()=> logic.isPlaying == false);

		//box Question
		decisions.AskQuestion("box");
		StartCoroutine (logic.MusicPlay(logic.backgroundMusic,ambience,0f,0f));//ambient sound
		// A question counts as answered once its field is no longer empty, so each field must
		// start empty or the wait passes at once.
		yield return new WaitUntil(()=> decisions.box != string.Empty); 
		// Mouse look is locked again after every answer, for the narration that follows.
		decisions.MouseZero();
		
		//writes player decision to diary/menulogic
		if(menuLogic!= null)
		{
			menuLogic.WriteBoxAnswer(decisions.box);
		}
		
		//Answer to box Question
		logic.AnswerPlayer("Chapter1/Question1");
		yield return new WaitUntil(()=> logic.isPlaying == false);
		
		//continues with chunk
		logic.ChunkPlayer("Chapter1/Chunk2");
		yield return new WaitUntil(()=> logic.isPlaying == false);
		
		//tii Question
		decisions.AskQuestion("tii");
		yield return new WaitUntil(()=> decisions.tii != string.Empty);
		decisions.MouseZero();
		
		//Answer to tii Question
		logic.AnswerPlayer("Chapter1/Question2");
		yield return new WaitUntil(()=> logic.isPlaying == false);

		//Small wait
		yield return new WaitForSeconds (0.5f);

		//Chunk Three: Appearance of lights, thing material
		logic.ChunkPlayer("Chapter1/Chunk3");
		yield return new WaitUntil(()=> logic.isPlaying == false);
		
		//more lights, MouseSensitivity
		LightMyFire ();
		decisions.MouseSensitivitySet (2f,2f);
		// From here on the player can look around and walk.
		firstperson.m_WalkSpeed=3.2f;
		
		//music background three
		StartCoroutine(logic.MusicPlay(logic.backgroundMusic, prologue,0.3f,0f));
		gameCursor.SetActive (true);
		
		//thing question
		decisions.AskQuestion("thing");
		yield return new WaitUntil(()=> decisions.thing != string.Empty); 
		//writes player decision to diary/menulogic
		if(menuLogic!= null)
		{
			menuLogic.WriteObjectAnswer(decisions.thing);
		}
	
		//Answer to thing Question
		logic.AnswerPlayer("Chapter1/Question3");
		yield return new WaitUntil(()=> logic.isPlaying == false);

		//ADD THING
		AddThing();
		
		//continues with chunk
		logic.ChunkPlayer("Chapter1/Chunk4");
		yield return new WaitUntil(()=> logic.isPlaying == false);
		//continues with chunk
		logic.ChunkPlayer("Chapter1/Chunk4more");

		// Chunk4more keeps playing during this wait. The thing starts growing 2 seconds in, and
		// the wait below covers the rest of the clip.
		yield return new WaitForSeconds (2f);
		AudioSource.PlayClipAtPoint(slide_down, firstperson.transform.position);
		if (decisions.thing == "Chair" || decisions.thing == "...") 
		{
			// Chair.Update drives the growth each frame until the size limit sets growing back to
			// 0.
			chair.growing = 1;
		}
		if (decisions.thing == "Guitar") 
		{
			guitar.growing = 1;
		}
		if (decisions.thing == "Lamp") 
		{
			lamp.growing = 1;
		}
		yield return new WaitUntil(()=> logic.isPlaying == false);

		//Chunk Five
		logic.ChunkPlayer("Chapter1/Chunk5");
		// The colour change lands 2.5 seconds into Chunk5, timed against the narration.
		yield return new WaitForSeconds (2.5f);//wait 2.5
		ThingMaterialChange(1);
		yield return new WaitUntil(()=> logic.isPlaying == false);

		//Chunk Six
		logic.ChunkPlayer("Chapter1/Chunk6");
		yield return new WaitForSeconds (1.5f);//wait 1.5
		ThingMaterialChange(2);
		yield return new WaitUntil(()=> logic.isPlaying == false);
		
		//Chunk Seven
		logic.ChunkPlayer("Chapter1/Chunk7");
		yield return new WaitForSeconds (5f);
		// Shrinking starts 5 seconds into Chunk7 and runs while the clip keeps playing.
		if (decisions.thing == "Chair" || decisions.thing == "...") 
		{
			chair.growing = -1;
		}
		if (decisions.thing == "Guitar") 
		{
			guitar.growing = -1;
		}
		if (decisions.thing == "Lamp") 
		{
			lamp.growing = -1;
		}
		yield return new WaitUntil(()=> logic.isPlaying == false);//wait until the end of the audio clip


		//LIGHTSOUT
		//Chunk Eight
		logic.ChunkPlayer("Chapter1/Chunk8");
		yield return new WaitUntil(()=> logic.isPlaying == false);

		// The physical thing swaps for its abstract version only after Chunk8 has finished.
		ThingToAbstract();
		StartCoroutine(logic.MusicPlay(logic.backgroundMusic, ambience,0f,0.05f));
		yield return new WaitForSeconds (2f);

		//waits before playing the next segment
		logic.ChunkPlayer("Chapter1/Chunk9");
		yield return new WaitUntil(()=> logic.isPlaying == false);//wait until next chunk is over
		
		decisions.AskQuestion("opinion");
		yield return new WaitUntil(()=> decisions.opinion != string.Empty); 
		//Answer to opinion Question
		logic.AnswerPlayer("Chapter1/Question4");
		yield return new WaitUntil(()=> logic.isPlaying == false);
		AudioSource.PlayClipAtPoint (effect, firstperson.transform.position);
		lights.SetActive(false);
		if (decisions.thing == "Chair" || decisions.thing == "...")
			chair_abstract.gameObject.SetActive (false);
		if (decisions.thing == "Guitar")
			guitar_abstract.gameObject.SetActive (false);
		if (decisions.thing == "Lamp")
			lamp_abstract.gameObject.SetActive (false);	
		StartCoroutine(logic.MusicPlay(logic.backgroundMusic,null,0.15f,0.3f));
		
		//playerQuestionAnswer to Player Chunk
		logic.ChunkPlayer("Chapter1/Chunk10");
		yield return new WaitUntil(()=> logic.isPlaying == false);//wait until next chunk is over
			
		chapterPanel.FadeOut ();
		
		//playerQuestionAnswer written to diary
		if(menuLogic!= null)
		{
			// Answers are copied only at the end; box and thing were already written earlier
			// through WriteBoxAnswer and WriteObjectAnswer.
			menuLogic.box = decisions.box;
			menuLogic.tii = decisions.tii;
			menuLogic.thing = decisions.thing;
			menuLogic.opinion = decisions.opinion;
		}
		
		//moves on to next chapter
		yield return new WaitForSeconds (2f);
		// Also waits for logic.audioSource to go silent, so the scene change does not cut off the
		// last clip.
		yield return new WaitUntil(()=> logic.audioSource.isPlaying==false);

		// With no MenuLogic in the scene, the chapter ends here and no next chapter loads.
		if(menuLogic!= null)
			menuLogic.LoadChapter(2);
	}

	void Update()
	{
		//hides the cursor while the lights are off and the game isn't paused
		if(lights.gameObject.activeSelf==false&&logic.paused == false&&gameCursor.gameObject.activeSelf==true)
			gameCursor.gameObject.SetActive(false);
	}
}
