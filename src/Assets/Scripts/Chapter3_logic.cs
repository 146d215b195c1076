/*
 * Runs chapter 3 as a scripted sequence. Start finds the shared scene components, loads the
 * chapter text and starts LaunchChapter, which plays chunks through ChapterLogic and waits on
 * isPlaying, paused and phone flags between steps. Room objects flag clicks with toProcess; Update
 * moves the first flagged one into currentObject and hands it to ProcessObject, and no other
 * object is picked while currentObject is set. The drinking tutorial ends when
 * decisions.areyousure becomes "Yes" through a third shot, going outside or starting the chat, and
 * that outcome picks the closing chunk and achievement before chapter 4 loads.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityStandardAssets.ImageEffects;

public class Chapter3_logic : MonoBehaviour {
	/// <summary>
	/// Keeps the Tab/right-click phone toggle in Update disabled until LaunchChapter reaches its
	/// first GetPhone call.
	/// </summary>
	private bool noPhoneSequence = true;
	
	private ChapterLogic logic;
	private MenuLogic menuLogic;
	
	public AudioClip ambience;	
	public AudioClip pouring;

	public ChapterPanel chapterPanel;
	private Decisions decisions;
	public Clock clock;

	public Phone phone;

	
	public GameObject whiskeyBottle;
	public GameObject frontDoor;
	public GameObject coatRack;
	
	public Sprite bottleHalf;
	public Sprite bottleQuarter;
	public Sprite bottleEmpty;
	
	public List<RoomObject> roomObjects;
	public List<RoomObject> otherObjects;
	public RoomObject currentObject;
	public Text helpText;
	
	public Light[] lights;
	public Light extraRedLight;
	/// <summary>
	/// Set once the voicemail starts; from then on Update blends every light toward redLights each
	/// frame.
	/// </summary>
	bool lightChange;
	Color redLights;

	public GameObject[] objectsToTurnRed;

	private TextAsset chapter3;
	public RoomObject guitar;
	
	// Event-driven variables
	public bool timeToDrink;
	public bool gettingAir;
	public bool alreadyMatched;
	/// <summary>
	/// Counts shots taken; it reaches 3 only when the player answers "Yes" to the third-shot
	/// question in QuestionWaiter.
	/// </summary>
	public int whiskeyShots;
	public int numberOfCalls;
	
	// Fisheye variables
	private Fisheye fisheye;
	/// <summary>
	/// 0 means no ramp; 1, 2 and 3 make Update raise fisheye strength until it passes 0.3, 0.5 or
	/// 0.7.
	/// </summary>
	private int fisheyeTurn;

	// Music
	public AudioClip regular;
	public AudioClip voicemail;
	public AudioClip angry;
	
	/// <summary>
	/// Set the first time the guitar is played after its pick sound has been swapped during the
	/// voicemail.
	/// </summary>
	public bool playedGuitar;

	// Achievement stuff
	private void CheckObjects2() {
		// Acts only when the stored value is exactly 1, and writes 2 when every object in both
		// lists has sawForAchievement; empty lists count as all seen.
		if (menuLogic != null && menuLogic.ReadAllObjectsValue() == 1f) {
			bool allObjects = true;
			for (int i = 0; i < roomObjects.Count; i++) {
				if (!roomObjects[i].sawForAchievement) {
					allObjects = false;
				}
			}
			
			for (int i = 0; i < otherObjects.Count; i++) {
				if (!otherObjects[i].sawForAchievement) {
					allObjects = false;
				}
			}
			
			if (allObjects) {
				print ("Check");
				menuLogic.WriteAllObjectsValue(2);
			}
			
		}
	}
	
	// Useful functions
	void MakeKeyObject(string s, bool t) {
		// Matches by GameObject name, not objectName, and changes every match. Enabling fades the
		// text in and activates both sides, while disabling only fades the text out.
		RoomObject[] objects = FindObjectsOfType<RoomObject>();
		for (int i = 0; i < objects.Length; i++) {
			if (objects[i].name == s) {
				objects[i].keyObject = t;
				if (t) {
					objects[i].textFadeIn = 1;
					objects[i].frontSide.SetActive(true);
					objects[i].backSide.SetActive(true);
				} else {
					objects[i].textFadeIn = -1;
				}
			}
		}
	}

	void CheckLights() {		
		// Relies on lights having been refilled in Start, so any scene light that is switched off
		// blocks the achievement.
		bool allLightsOn = true;
		for (int i = 0; i < lights.Length; i++) {
			if (!lights[i].enabled) {
				allLightsOn = false;
			}
		}
		
		if (allLightsOn) {
			logic.UnlockAchievementHelper("EVERYTHING_IS_ILLUMINATED");
		}
	}

	/// <summary>
	/// i is 0 for the whiskey question and 1 for the front door or coat rack. A "Yes" to the
	/// whiskey question makes whiskeyShots 3. Any other answer is reset to empty, so the question
	/// can be asked again and LaunchChapter keeps waiting.
	/// </summary>
	IEnumerator QuestionWaiter(int i) {
		decisions.AskQuestion("areyousure");
		
		yield return new WaitUntil(() => decisions.areyousure != string.Empty);
		
		if (i == 0) {
			if (decisions.areyousure == "Yes") {
				whiskeyShots++;
				decisions.WalkValue(0);
			} else {
				decisions.areyousure = string.Empty;
			}
		}
		
		if (i == 1) {
			if (decisions.areyousure == "Yes") {
				gettingAir = true;
			} else {
				decisions.areyousure = string.Empty;
			}
		}
		
		// Releasing currentObject lets Update pick the next flagged object; until the player
		// answers, other clicks wait in the queue.
		currentObject.toProcess = false;
		currentObject = null;

	}
	
	/// <summary>
	/// Re-enables the bottle three seconds after a shot, undoing the exception flag set in
	/// ProcessObject.
	/// </summary>
	IEnumerator WhiskeyIsBack() {
		yield return new WaitForSeconds(3f);
		whiskeyBottle.GetComponent<RoomObject>().exception = false;
	}
	
	void ProcessObject(RoomObject ro) {
		// Clearing the flag first stops Update from picking the same object again.
		ro.toProcess = false;

		// Tutorial state
		if (timeToDrink) {
			// Whiskey shots
			if (ro.objectName == "Whiskey") {
				// The first shot shows the half sprite and ramps the fisheye to 0.3. The second
				// shows the quarter sprite and ramps it to 0.5. A third click asks the question.
				if (whiskeyShots < 2) {
					if (whiskeyShots == 0) {
						whiskeyBottle.GetComponent<SpriteRenderer>().sprite = bottleHalf;
						fisheyeTurn = 1; // 0.3f
						decisions.Drunk(4f);
					}
					else if (whiskeyShots == 1) {
						whiskeyBottle.GetComponent<SpriteRenderer>().sprite = bottleQuarter;
						fisheyeTurn = 2; // 0.5f
						decisions.Drunk(1f);
					}

					
					whiskeyShots++;
					
					AudioSource.PlayClipAtPoint(pouring, FindObjectOfType<Camera>().transform.position);
					whiskeyBottle.GetComponent<RoomObject>().exception = true;
					
					StartCoroutine(WhiskeyIsBack());
					
					currentObject = null;

				} else {
					// The question is asked only while no "Yes" answer exists; currentObject stays
					// set until QuestionWaiter finishes.
					if (decisions.areyousure != "Yes") {
						logic.ChunkPlayer("Chapter3/Question6-2");
						StartCoroutine(QuestionWaiter(0));
					}
				}
			}
			
			// Get some air
			if (ro.objectName == "Front Door" || ro.objectName == "Coat Rack") {
				if (decisions.areyousure != "Yes") {
					logic.ChunkPlayer("Chapter3/Question6-1");
					StartCoroutine(QuestionWaiter(1));
				}
			}
		}
		
		// If not in tutorial state, processing unnecessary
		else if (ro.objectName == "Whiskey" || ro.objectName == "Front Door" || ro.objectName == "Coat Rack") {
			currentObject = null;
		}
		

		// Just a lights on/off deal
		if (ro.objectName == "Desk Lamp" || ro.objectName == "Bedside Lamp" || ro.objectName == "Lamp") {
			ro.audioSource.clip = ro.pickSound;
			ro.audioSource.Play();
			
			// Toggles the first Light found on the lamp or its children, then checks whether all
			// lights are now on.
			Light tempLight = ro.GetComponentInChildren<Light>();
			
			tempLight.enabled = !tempLight.enabled;
			CheckLights();
			currentObject = null;
		}
		
		// Guitar!
		if (ro.objectName == "Guitar") {
			// currentObject is the same object as ro here, since Update set it just before the
			// call.
			currentObject.audioSource.clip = ro.pickSound;
			currentObject.audioSource.Play();
			
			// pickSound equals putSound only after LaunchChapter swaps them, so playing the guitar
			// earlier does not count. The write happens only if the stored value is 1.
			if (!playedGuitar && guitar.pickSound == guitar.putSound) {
				playedGuitar = true;
				if (menuLogic != null && menuLogic.ReadGuitarValue() == 1f) {
					menuLogic.WriteGuitarValue(2);
				}
			}
			
			currentObject = null;
		}
	}




	/* LOGIC STUFF BELOW */
	


	


	// Use this for initialization
	void Start () {
		logic = FindObjectOfType<ChapterLogic>();
    	chapter3 = (TextAsset) Resources.Load("Chapter3");
		logic.LoadChapter(chapter3);
		menuLogic = FindObjectOfType<MenuLogic>();
		decisions = FindObjectOfType<Decisions>();
		
		// Replaces any inspector list with every active Light in the scene, which CheckLights and
		// the red blend use.
		lights = FindObjectsOfType<Light>();
		redLights = new Color(0.55f, 0f, 0f);
		
		decisions.MouseZero();
		
		fisheye = FindObjectOfType<Fisheye>();
		// Zeroed so that each ramp in Update starts from no distortion.
		fisheye.strengthX = 0f;
		fisheye.strengthY = 0f;
		
		StartCoroutine (LaunchChapter());
	}
	
	IEnumerator LaunchChapter() {
		Cursor.lockState = CursorLockMode.Locked;
		
		chapterPanel.TextFadeIn();
				
		yield return new WaitForSeconds(5f);
		
		chapterPanel.FadeIn();
		chapterPanel.TextFadeOut();
		
		// Waits for the game to be unpaused before reading sensitivity and starting narration.
		yield return new WaitUntil(() => !logic.paused);
		decisions.MouseSensitivitySetCurrent();
		
		logic.ChunkPlayer("Chapter3/Chunk1");

		yield return new WaitForSeconds(1f);
		yield return new WaitUntil (() => !logic.paused);

		noPhoneSequence = false;
		phone.GetPhone();
		
		yield return new WaitForSeconds(2f);
		
		yield return new WaitUntil(() => phone.messageOn == true);
		logic.ChunkPlayer("Chapter3/Chunk2");

		// Guitar fixing
		yield return new WaitUntil(() => !logic.isPlaying);
		lightChange = true;

		foreach (RoomObject ro in FindObjectsOfType<RoomObject>()) {
			ro.TurnAngry();
		}

		StartCoroutine(logic.MusicPlay(logic.backgroundMusic, voicemail, 0.3f, 0.2f));
		
		guitar.pickSound = guitar.putSound;

		logic.ChunkPlayer("Chapter3/Chunk3");
		
		yield return new WaitUntil (() => !logic.isPlaying);
		phone.VoicemailFinished();
		
		yield return new WaitForSeconds(2f);
		logic.backgroundMusic.loop = true;
		StartCoroutine(logic.MusicPlay(logic.backgroundMusic, regular, 0.2f, 0.1f));
	
		logic.ChunkPlayer("Chapter3/Chunk4");
		
		yield return new WaitUntil (() => !logic.isPlaying);
		phone.TextAndCallOptions();
		
		if (!phone.on) {
			helpText.gameObject.SetActive(true);
		}

		// Continues once a text is sent or the clock reaches minute 39. On timeout the Chunk6
		// reply scene is skipped.
		yield return new WaitUntil(() => phone.messageSentToMolly == true || clock.minute == 39f);
		
		if (phone.messageSentToMolly) {
			
			
			yield return new WaitForSeconds(10f);
		
			logic.ChunkPlayer("Chapter3/Chunk6");
			
			yield return new WaitUntil(() => !logic.isPlaying);
			yield return new WaitForSeconds(2f);
			phone.ReceiveAMessage();
			
			yield return new WaitUntil(() => phone.messageRead == true);
			yield return new WaitForSeconds(3f);
		}
		
		// TUTORIAL TIME BABY
		logic.ChunkPlayer("Chapter3/Chunk7");
		StartCoroutine(logic.MusicPlay(logic.backgroundMusic, angry, 0.3f, 0.07f));
		
		yield return new WaitUntil(() => !logic.isPlaying);
		// Turns on the tutorial branch in ProcessObject; the three objects below are made usable
		// and highlighted for it.
		timeToDrink = true;
		
		// Make important elements usable!
		whiskeyBottle.GetComponent<RoomObject>().stillUsable = true;
		frontDoor.GetComponent<RoomObject>().stillUsable = true;
		coatRack.GetComponent<RoomObject>().stillUsable = true;
		
		// Make important elements key elements!
		MakeKeyObject("Whiskey", true);
		MakeKeyObject("Front Door", true);
		MakeKeyObject("Coat Rack", true);
		
		phone.openAppButton.interactable = true;
		
		// Any of the three paths can produce this "Yes": the third shot, the door or coat rack, or
		// starting the chat.
		yield return new WaitUntil(() => decisions.areyousure == "Yes");
		
		// Blah blah end tutorial bla
		MakeKeyObject("Whiskey", false);
		whiskeyBottle.GetComponent<RoomObject>().stillUsable = false;
		
		MakeKeyObject("Front Door", false);
		frontDoor.GetComponent<RoomObject>().stillUsable = false;

		MakeKeyObject("Coat Rack", false);
		coatRack.GetComponent<RoomObject>().stillUsable = false;

		// Checked in a fixed order: going out first, then three shots, then the chat. Only one
		// ending chunk plays.
		if (gettingAir) {

			logic.ChunkPlayer("Chapter3/Answer6-1");
			
			yield return new WaitUntil(() => !logic.isPlaying);
			logic.UnlockAchievementHelper("ANYWHERE_BUT_HERE");
		}
		else if (whiskeyShots == 3) {
			logic.ChunkPlayer("Chapter3/Answer6-2");
			yield return new WaitUntil(() => !logic.isPlaying);
			whiskeyBottle.GetComponent<SpriteRenderer>().sprite = bottleEmpty;
			
			fisheyeTurn = 3;
			
			AudioSource.PlayClipAtPoint(pouring, FindObjectOfType<Camera>().transform.position);
			
			logic.UnlockAchievementHelper("DRINKY_THE_DRUNK_GUY");
		}
		else if (phone.chatStarted) {
			logic.ChunkPlayer("Chapter3/Answer6-3");
			yield return new WaitUntil(() => !logic.isPlaying);
			logic.UnlockAchievementHelper("TENDER_APP");
		}
		
		// Fades the music out to no clip before the chapter panel closes.
		StartCoroutine (logic.MusicPlay(logic.backgroundMusic, null, 0f, 0.07f));

		yield return new WaitForSeconds(1.5f);
		chapterPanel.FadeOut();
		CheckObjects2();
		
		// Send blackjack info over
		if (menuLogic != null)
			menuLogic.areyousure = decisions.areyousure;
		
		yield return new WaitForSeconds(3f);
		// Waits for the chapter audio to finish. Without a MenuLogic in the scene, the next
		// chapter never loads.
		yield return new WaitUntil(() => logic.audioSource.isPlaying == false);
		
		if (menuLogic != null)
			menuLogic.LoadChapter(4);
	}
	
	// Chat stuff!
	public void ChatHelp(int i) {
		// Codes: 0 starts the chat and only asks before a "Yes"; 1 shows the match; 3 calls; 4
		// texts. Any other value does nothing.
		if (i == 0) {
			phone.audioSource.clip = phone.choice;
			phone.audioSource.Play();
			if (decisions.areyousure != "Yes") {
				StartCoroutine(StartChat());
			}
		}
		if (i == 1) {
			StartCoroutine(ThereIsAMatchHelp());
		}
		if (i == 3) {
			StartCoroutine(CallMolly());
		}
		if (i == 4) {
			StartCoroutine(TextMolly());
		}
	}
	
	public IEnumerator StartChat() {
		logic.ChunkPlayer("Chapter3/Question6-3");
		
		decisions.AskQuestion("areyousure");
		
		yield return new WaitUntil(() => decisions.areyousure != string.Empty);
		
		// The phone is dropped after either answer; only "Yes" starts the chat.
		phone.DropPhone();
		
		if (decisions.areyousure == "Yes") {
			phone.ChatStarted();
		} else {
			decisions.areyousure = string.Empty;
		}
	}
	
	public IEnumerator ThereIsAMatchHelp() {
		yield return new WaitForSeconds(5f);
		
		phone.ThereIsAMatch();
	}
	
	public IEnumerator CallMolly() {
		// The first two calls run the calling UI for as long as the chunk is on the "3.call" line.
		// The first call also hints at texting if no text was sent yet. From the third call on,
		// only a narration chunk plays.
		numberOfCalls++;
		if (numberOfCalls == 1) {
			logic.ChunkPlayer("Chapter3/Chunk5-1");
			
			phone.CallingAttempt();
			
			yield return new WaitUntil(() => logic.lineId == "3.call");
			yield return new WaitUntil(() => logic.lineId != "3.call");
			
			phone.CallAttemptEnded();

			yield return new WaitUntil(() => !logic.isPlaying);
				
			if (!phone.messageSentToMolly) {
				helpText.gameObject.SetActive(true);
				helpText.text = "Press the Message icon on the phone to send a text";
			}
			
		} else if (numberOfCalls == 2) {
			logic.ChunkPlayer("Chapter3/Chunk5-2");
			
			phone.CallingAttempt();
			
			yield return new WaitUntil(() => logic.lineId == "3.call");
			yield return new WaitUntil(() => logic.lineId != "3.call");
			
			phone.CallAttemptEnded();

			yield return new WaitUntil(() => !logic.isPlaying);
		} else if (numberOfCalls >= 3) {
			logic.ChunkPlayer("Chapter3/Chunk5-3");
			yield return new WaitUntil(() => !logic.isPlaying);	
		}
	}
	
	public IEnumerator TextMolly() {
		// The first press opens texting and hides the hint; later presses only play Chunk8.
		if (!phone.messageSentToMolly) {
			phone.Text();
			helpText.gameObject.SetActive(false);
		} else {
			logic.ChunkPlayer("Chapter3/Chunk8");
			yield return new WaitUntil(() => !logic.isPlaying);
		}
	}

	
	// Update is called once per frame
	void Update () {
		// Only one object is handled per frame, and roomObjects are checked before otherObjects.
		if (currentObject == null) {
			for (int i = 0; i < roomObjects.Count; i++) {
				if (roomObjects[i].toProcess) {
					 currentObject = roomObjects[i];
					 ProcessObject(currentObject);
					 break;
				}
			}
			if (currentObject == null)
			for (int i = 0; i < otherObjects.Count; i++) {
				if (otherObjects[i].toProcess) {
					currentObject = otherObjects[i];
					ProcessObject(currentObject);
					break;
				}
			}
			
			// The match is handled once; alreadyMatched blocks any later foundAMatch.
			if (phone.foundAMatch && !alreadyMatched) {
				phone.foundAMatch = false;
				alreadyMatched = true;
				ChatHelp(1);
			}
		}
		

		// Strength rises 0.1 per second, so going from 0 to past 0.3 takes about 3 seconds before
		// the turn resets to 0.
		if (fisheyeTurn == 1) {
			if (fisheye.strengthX <= 0.3f) {
				fisheye.strengthX += 0.1f * Time.deltaTime;
				fisheye.strengthY += 0.1f * Time.deltaTime;
			} else {
				fisheyeTurn = 0;
			}
		} else if (fisheyeTurn == 2) {
			if (fisheye.strengthX <= 0.5f) {
				fisheye.strengthX += 0.1f * Time.deltaTime;
				fisheye.strengthY += 0.1f * Time.deltaTime;
			} else {
				fisheyeTurn = 0;
			}
		} else if (fisheyeTurn == 3) {
			if (fisheye.strengthX <= 0.7f) {
				fisheye.strengthX += 0.1f * Time.deltaTime;
				fisheye.strengthY += 0.1f * Time.deltaTime;
			} else {
				fisheyeTurn = 0;
			}
		}
		
		if (lightChange) {
			// Each frame moves 0.3% of the remaining distance, so the rate depends on frame rate.
			// A red channel of 1.0 aiming for 0.55 becomes 1 − 0.45 × 0.003 = 0.99865 after one
			// frame.
			foreach (Light light in lights) {
				light.color = Color.Lerp(light.color, redLights, 0.003f);
				if (light.color.r <= redLights.r) {
				}
			}
			
			Color red = new Color(0.89f, 0.29f, 0.29f);
			for (int i = 0; i < objectsToTurnRed.Length; i++) {
				SpriteRenderer SR = objectsToTurnRed[i].GetComponent<SpriteRenderer>();
				SR.color = Color.Lerp(SR.color, red, 0.003f);
			}			
		}
		
		// Phone pickup/putdown controls
		if (Input.GetMouseButtonDown(1) || Input.GetKeyDown(KeyCode.Tab)) {
			if (!logic.paused && !noPhoneSequence && !decisions.questionOn && decisions.areyousure != "Yes") {
				if (!phone.on) {
					helpText.gameObject.SetActive(false);
					phone.GetPhone();
				} else {
					phone.DropPhone();
				}
			}
		}
	}
}
