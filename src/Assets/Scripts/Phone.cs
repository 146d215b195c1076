using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;
	
public class Phone : MonoBehaviour {
	// if opened, drop removes the phone. If not, it takes it out
	public bool on;  
	// all variables below are bools that are triggered with unity events by the aura. THey're on inside unitylogic
	public bool ringing;
	public bool callOn;
	public bool messageOn;
	public bool messageSentToMolly;
	public bool messageRead;
	string smsText;
	public bool foundAMatch;
	public bool receivedAMatch;
	public bool chatStarted;
	public bool textedLastTime;
	public bool finalCall;

	IEnumerator currentCoroutine;  // reference to the SlowType coroutine so it stops when the player goes back to other options

	// Button array. THey're all disabled except the back button when SlowType() is typing, to give the effect of it "verifying the message".
	// It's a decoy and is sooo badly programmed but IT WORKS. It just disables everything and add to check to enable everything back when
	// SlowType() is done.
	public GameObject optionsButtons;   
	public GameObject datingAppButtons; 
	public Button listenButton;
	public Button cancelButton;
	public Button callButton;
	public Button textButton;
	public Button readButton;
	public Button openAppButton;
	public Button openAppMatchButton;
	public Button startChatButton;
	public Button textLastTimeButton;
	public Button sendButton;
	public Button acceptLastTimeButton;

	public Button backButton;
	public Button datingBackbutton;
	public Button declineFakeButton;
	public Button datingAppFakeButton;
	// Backgrounds
	public GameObject voicemailBackground;
	public GameObject regularBackground;
	public GameObject messageBackground;
	public GameObject callBackground;
	public GameObject textingBackground;
	public GameObject sendButtonText;  // text of the send button that appears after reading a message
	public GameObject startChatText; // text of the chat start button
	public GameObject callingScreen; // "did not pick up" phone
	// the button array
	public List<Button> buttonsChecklist;
	bool buttonsBlocked;
	public Text message;
	public Text girlDescription;
	
	// array of every girl in the dating app
	public ArrayList girls = new ArrayList(); 
	string chosenGirl;
	// AUdio specific stuff
	public AudioSource audioSource;
	public AudioClip ringtone;
	public AudioClip beep;
	public AudioClip choice;
	public AudioClip sms;
	// animator
	public Animator phoneAnimator;
	// reference to the pause menu (Decisions) to enable Paused state when other scripts tell it to
	Decisions decisions;
	// references so it can activate and deactivate cursor
	public FirstPersonController firstperson;
	public Texture2D cursor;   // same one used on the first person controller
	public GameObject cursorFPS;
	// to check for death
	ChapterLogic chapterLogic;

	private void Awake()
	{
		chapterLogic = FindObjectOfType<ChapterLogic>();
		audioSource = GetComponent<AudioSource>();
		decisions = FindObjectOfType<Decisions>();
		// Order matters: DatingApp treats the final remaining entry as the end message, so this
		// line must stay last.
		girls.Add("Blonde girl on a beach");
		girls.Add("Girl with a hieroglyphic tattoo");
		girls.Add("Brunette taking a selfie in a bathroom");
		girls.Add("There are no more active users in the area at the moment");
	}
	public void TypeTextLastTime()
	{
		audioSource.clip = beep;
		audioSource.Play();
		CloseScreen();
		textingBackground.SetActive(true);
		message.gameObject.SetActive(true);
		// The typed message uses a smaller, top-left layout. Going back or sending restores 33 and
		// centred text.
		message.fontSize = 23;
		message.alignment = TextAnchor.UpperLeft;
		message.text = string.Empty;
		// The clip is set but not played here. SlowType starts it on the first character.
		audioSource.clip = choice;
		regularBackground.SetActive(false);
		messageBackground.SetActive(true);
		backButton.gameObject.SetActive(true);
		sendButtonText.SetActive(true);
		sendButton.gameObject.SetActive(true);
		currentCoroutine = SlowType(message, "Henry died.");
		StartCoroutine(currentCoroutine);
	}
	public void BackLastTime()
	{
		if(currentCoroutine != null)
		{
			StopCoroutine(currentCoroutine);
		}
		audioSource.clip = beep;
		audioSource.Play();
		CloseScreen();
		message.fontSize = 33;
		message.alignment = TextAnchor.MiddleCenter;
		regularBackground.SetActive(true);
		textingBackground.SetActive(false);
		callButton.gameObject.SetActive(true);
		textLastTimeButton.gameObject.SetActive(true);
		datingAppFakeButton.gameObject.SetActive(true);
	}
	public void SendTextLastTime()
	{
		audioSource.clip = beep;
		audioSource.Play();
		message.text = string.Empty;
		CloseScreen();
		message.fontSize = 33;
		message.alignment = TextAnchor.MiddleCenter;
		textingBackground.SetActive(false);
		regularBackground.SetActive(true);
		message.gameObject.SetActive(true);
		callButton.gameObject.SetActive(true);
		textLastTimeButton.gameObject.SetActive(true);
		datingAppFakeButton.gameObject.SetActive(true);
		// The buttons stay visible but can't be pressed after the text is sent.
		callButton.interactable = false;
		textLastTimeButton.interactable = false;
		textedLastTime = true;
	}
	public void MollyCallingLastTime()
	{
		CloseScreen();
		regularBackground.SetActive(false);
		callBackground.SetActive(true);
		message.gameObject.SetActive(true);
		acceptLastTimeButton.gameObject.SetActive(true);
		declineFakeButton.gameObject.SetActive(true);
		message.text = "Molly is calling";
		audioSource.clip = ringtone;
		// The loop stays on until FinalCallAccepted turns it off, so the ringtone repeats until
		// then.
		audioSource.loop = true;
		audioSource.Play();
	}
	public void FinalCallAccepted()
	{
		// Stop first and clear loop before switching clips, so the beep plays once instead of
		// looping.
		audioSource.Stop();
		audioSource.loop = false;
		audioSource.clip = beep;
		audioSource.Play();
		message.text = "Molly";
		DropPhone();
		finalCall = true;
		acceptLastTimeButton.interactable = false;
	}
	/// <summary>
	/// Only direct children are visited, and any child named "Background" is kept. Every screen
	/// method calls this first and then turns its own pieces on, so it must come before those
	/// SetActive(true) calls.
	/// </summary>
	void CloseScreen()
	{
		foreach (Transform i in transform)
		{
		if (i.name != "Background")
			{
				i.gameObject.SetActive(false);
			}
		}
	}
	// This is during the start of the event. Since "PlayMessage()" is also used when you received a match, you actually
	// MAKE the player receive the match first through a voicemail saying "You have a match!", then if the player presses "play"
	// again, it'll send them to the match screen
	public void PlayMessage()
	{
		// Checked in this order: voicemail until the message to Molly is sent, then the match
		// screen once a match arrived, otherwise the reply message.
		if (!messageSentToMolly)
		{
			audioSource.loop = false;
			audioSource.clip = beep;
			DropPhone ();
			audioSource.Play ();
			messageOn = true;
			message.text = "Voicemail playing...";
		}
		else if(receivedAMatch)
		{
			OpenAppMatch();
		}
		else
		{
			ReadAMessage();
		}
	}
	public void CallingAttempt()
	{
		callingScreen.SetActive(true);
	}
	public void CallAttemptEnded()
	{
		callingScreen.SetActive(false);
	}
	public void VoicemailFinished()
	{
		// executed by unitylogic  
		voicemailBackground.SetActive(false);
		message.text=string.Empty;
	}
	// back button of the texting scenes
	public void BackFromText()
	{
		if(currentCoroutine !=null) // if the phrase is 'verifying'
		{
		StopCoroutine(currentCoroutine);  // stop text typing
		}
		audioSource.clip = beep;
		audioSource.Play();
		message.text = string.Empty; // clear the text so it doesn't show up when the player goes back
		// The coroutine that would re-enable this was just stopped, so it is disabled by hand.
		sendButton.interactable = false;
		TextAndCallOptions();


	}
	public void TextAndCallOptions()
	{
		CloseScreen();
		message.text=string.Empty;
		message.gameObject.SetActive(true);
		callButton.gameObject.SetActive(true);
		textButton.gameObject.SetActive(true);
		callButton.interactable = true;
		textButton.interactable = true;
		if(!receivedAMatch)  // only activate the matched app button when received. Always shows up otherwise
			{
			openAppButton.gameObject.SetActive(true);
			}
		else
			{
			openAppMatchButton.gameObject.SetActive(true);
			}
	}
	public void ReceiveAMessage()
	{
		audioSource.clip = sms; 
		audioSource.Play();
		voicemailBackground.SetActive(true); // off after -did not pick up- screen.
		message.text = "You've got 1 new message";
		textButton.gameObject.SetActive(false);
		readButton.gameObject.SetActive(true);
	}
	public void ReadAMessage()
	{
		audioSource.clip = beep;
		audioSource.Play();
		CloseScreen();
		optionsButtons.SetActive(true);
		// Starts at 1, so the first child keeps its current state while every other option is
		// hidden.
		for (int i = 1; i < optionsButtons.transform.childCount; i++)
		{
			optionsButtons.transform.GetChild(i).gameObject.SetActive(false);
		}
		message.gameObject.SetActive(true);
		backButton.gameObject.SetActive(true);
		sendButton.gameObject.SetActive(true);
		sendButtonText.gameObject.SetActive(true);
		sendButton.interactable = false;
		readButton.gameObject.SetActive(false);
		messageRead = true;
		messageBackground.SetActive(true);
		// If no option was chosen, smsText is null, no case matches, and the message text is left
		// as it is.
		switch(smsText)
		{
		case "Angry": // might change the message based on what type of string you received from pressing the option. For some reason
		//this was the only way to be able to read the variable 
			message.text = "I know you are upset. I'm sorry, but we can't make it work right now. Good luck with everything.";
			break;
		case "Begging":
			message.text = "Sorry, I don't think it's a good idea. I know you'll be all right. Hang in there.";
			break;
		case "Passive-agressive":
			message.text = "Trust me, please, it's better this way. I wish you best.";
			break;
		case "Self-concious":
			message.text = "It is not, I promise. Good luck with everything, Ted.";
			break;

		}
	}
	// all functions below are for the Dating app scene
	public void OpenApp() // For the first, generic dating app
	{
		audioSource.clip = beep;
		audioSource.Play();
		CloseScreen(); 
		datingAppButtons.SetActive(true);
		backButton.gameObject.SetActive(true);
		// Once the list is exhausted, this shows the end message again.
		girlDescription.text = girls[0].ToString();
	}

	public void DatingApp(string s)   // uses this argument for like or dislike
	{
		audioSource.clip = choice;
		audioSource.Play();
		if (s == "Like")
		{
			foundAMatch = true;
			// Read before RemoveAt changes the shown text. With several likes, the last one wins.
			chosenGirl = girlDescription.text; // used for the Matched app
		}
		if (s == "Like" || s == "Dislike") 
		{
			// The last entry in girls is the "no more users" line. When only it remains (Count ==
			// 1), it is shown and every button except "Back" is disabled, so RemoveAt can't run on
			// it. For example, with 4 entries, three choices reach that point.
			girls.RemoveAt(0);
			if(girls.Count > 1)  // more the one or the receptionist
			{
				girlDescription.text = girls[0].ToString();
				}
			else if(girls.Count == 1) // got through all, just the receptionist now
			{
				girlDescription.text = girls[0].ToString(); // receptionist goes at the end
				foreach (Button b in datingAppButtons.GetComponentsInChildren<Button>())
				{
					if(b.name!="Back")
					{
						b.interactable = false;
					}
				}
			}
		}
	}

	public void ThereIsAMatch() // called by unitylogic when you're still in the app. Else, called by phone when the user is already out of the app.
	{
		if(datingAppButtons.activeSelf) // activeSelf returns the object's own active state, not the one given by its parents. 
			//Using hierarchy as a way of knowing which scene the player is at since unitylogic writes on all scenes and can activate
			// multiple parts of each button array at the same time
			{
			foreach (Button b in datingAppButtons.GetComponentsInChildren<Button>()) // deactivates the buttons
			{
				if (b.name != "Oval")  // oval has no transparency like all the other sprites. Because of this, it's used as background.
				{
					b.gameObject.SetActive(false);
				}
			}
		girlDescription.gameObject.SetActive(true);
		girlDescription.text = "You have a match with " + chosenGirl;
		startChatButton.gameObject.SetActive(true);
		startChatText.SetActive(true);
		datingBackbutton.gameObject.SetActive(true);
		receivedAMatch = true;
		audioSource.clip = sms; 
		audioSource.Play();
		}
		else // This happens when the player has gone back from the app and received the match from unitylogic while not in this scene anymore
		{
			CloseScreen();
			TextAndCallOptions();
			receivedAMatch = true;
			// TextAndCallOptions runs before receivedAMatch is set, so it has just shown
			// openAppButton. It must be hidden here, and the match button shown in its place.
			openAppButton.gameObject.SetActive(false);
			openAppMatchButton.gameObject.SetActive(true);
			message.gameObject.SetActive(true);
			voicemailBackground.SetActive(true);
			message.text = "You have a match!";
			audioSource.clip = sms;
			audioSource.Play();
		}
	}
	public void OpenAppMatch()
	{
		audioSource.clip = beep;
		audioSource.Play();
		CloseScreen();
		datingAppButtons.SetActive(true);
		foreach (Button b in datingAppButtons.GetComponentsInChildren<Button>()) // needs to disable the buttons again cause it has to add decoys to datingappbuttons
		{
			if (b.name != "Oval")
			{
				b.gameObject.SetActive(false);
			}
		}
		girlDescription.gameObject.SetActive(true);
		girlDescription.text = "You have a match with " + chosenGirl;
		startChatButton.gameObject.SetActive(true);
		startChatText.SetActive(true);
		datingBackbutton.gameObject.SetActive(true);
	}
	public void ChatStarted()
	{
		startChatButton.interactable = false;
		chatStarted = true;
	}
	public void Text()
	{	
		audioSource.clip = beep;
		audioSource.Play();
		CloseScreen();
		sendButtonText.SetActive(true);
		optionsButtons.SetActive(true);
		backButton.gameObject.SetActive(true);
		message.gameObject.SetActive(true);
	}
	public void SendAText()
	{	
		audioSource.clip = beep;
		audioSource.Play();
		messageSentToMolly = true;
		message.text = "Message sent.";
		optionsButtons.SetActive(false);
		TextAndCallOptions();
	}
	IEnumerator SlowType(Text t, string s) // Coroutine, used mostly in the scene when you pick a text and verifies the message.
	{
		float waitTime;
		// Typing time is length times delay. For example, "Henry died." is 11 characters at 0.1s,
		// about 1.1s, and "Please, let's talk about this." is 30 characters at 0.04s, about 1.2s.
		if(s == "Henry died.")
		{
			waitTime = .1f;  // slower, sound is the same due to how the voice in unity sounds
		}
		else waitTime = .04f;
		sendButton.interactable = false; // Reenables in the end of the function
		for (int i = 0; i < s.Length; i++)
		{	
			// Appends to whatever is already shown, so callers clear message.text before starting
			// this coroutine.
			t.text += s[i]; // Does not use string.Empty here as it erases the text. 
			// Replays whatever clip the caller set, so the sound repeats for as long as characters
			// are still being typed.
			if(audioSource.isPlaying == false) // If it's not reproducing the sound to string, replay it
			{
				audioSource.Play();
			}
			yield return new WaitForSeconds(waitTime);
		}
		// Only reached when typing finishes. If the coroutine is stopped early, the send button
		// stays disabled.
		sendButton.interactable = true;
	}
	public void ChooseText(string s) // Choosing the text type, sends string arguement to SlowType. 
		//Used in all of these options, but every time with a different variation
	{
		audioSource.clip = choice;
		audioSource.Play();
		smsText = s; // sends this through the variable so ReadAMessage can check what the text was
		messageBackground.SetActive(true);
		message.text = string.Empty; // clears it when the coroutine is reset
		// The typing coroutine is replaced rather than stacked, so choosing again restarts from an
		// empty message.
		if(currentCoroutine !=null) // stops coroutine in case the player presses sendtext twice or more, resetting the text 
		{
			StopCoroutine(currentCoroutine);
		}
		// in SlowType, s is passed, not smsText, which is passed to the message in ReadAMessage
		switch (s)
		{
		case "Angry":
			currentCoroutine = SlowType(message, "Why would you do this? What the hell?");
			StartCoroutine(currentCoroutine);
			break;
		case "Begging":
			currentCoroutine = SlowType(message, "Please, let's talk about this.");
			StartCoroutine(currentCoroutine);
			break;
		case "Passive-agressive":
			currentCoroutine = SlowType(message, "I suppose you couldn't just be an adult and talk about this with me.");
			StartCoroutine(currentCoroutine);
			break;	
		case "Self-concious":
			currentCoroutine = SlowType(message, "It's all bullshit about you not wanting a relationship. It's about me.");
			StartCoroutine(currentCoroutine);
			break;		
		}
	}
	public void StartRinging()  // 'ringing' is basically a bool to confirm phone.cs knows she's calling
	{
		ringing = true;
		message.gameObject.SetActive(true); // From this point on, the phone actually holds "Molly" screensaver, waiting for the player.
		audioSource.loop = true;  // reproduces until the player accepts the call
		audioSource.clip = ringtone;
		audioSource.Play();
	}
	public void AcceptCall()
	{
		ringing = false;
		audioSource.Stop();
		audioSource.loop = false;
		audioSource.clip = beep;
		audioSource.Play();
		message.text = "Molly";    // changes the screensaver.
		DropPhone();
		callOn = true;
	}
	public void GetPhone()
	{
		// on, the animator's "Out" bool and the freeze in Decisions are always changed together
		// here and in DropPhone.
		on = true;
		phoneAnimator.SetBool("Out",true);
		decisions.FreezeAndSelect(); // also needs to pause the Pause menu
	}
	public void DropPhone()
	{
		decisions.Unfreeze();
		on = false;
		phoneAnimator.SetBool("Out",false);
	}
	
	void BlockButtons()
	{
		// GetComponentsInChildren skips inactive objects by default, so buttons on hidden screens
		// are neither recorded nor touched. Only buttons interactable right now are stored, so
		// UnblockButtons restores exactly those and leaves disabled ones disabled.
		foreach (Button b in GetComponentsInChildren<Button>())
		{
			if (b.interactable)
			{
				buttonsChecklist.Add(b);
				b.interactable = false;
			}
		}
		buttonsBlocked = true;
	}
	void UnblockButtons()
	{
		foreach (Button b in buttonsChecklist)
		{
			b.interactable = true;
		}
		buttonsChecklist.Clear();
		buttonsBlocked = false;
	}

	void Update()
	{
		// buttonsBlocked makes blocking and unblocking run once per change of state instead of
		// every frame. Without it, a later pass would find nothing interactable, and the recorded
		// list would be rebuilt for no reason.
		if(chapterLogic.isPlaying || chapterLogic.decisions.questionOn) // if it's not on phone scene (check unitylogic)
		{
			if(buttonsBlocked == false)
			{
				BlockButtons();
			}
		}
		else if(buttonsBlocked)
		{	
			UnblockButtons();
		}
	}
}
