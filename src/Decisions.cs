/*
 * Runs timed multiple-choice conversations. AskQuestion freezes the first-person controller, fills
 * up to four answer Text slots for a known question id and starts a fade-in. ProcessAnswer runs
 * with the clicked slot, or from Update when the timer runs out; it stores the chosen text in that
 * question's field, starts the fade-out and unfreezes the player. Update drives both fades and the
 * countdown through the shared textFadeIn, questionOn and timer state. The answer strings and
 * lastChosenAnswer are public, and public helpers set mouse sensitivity, walk speed and look
 * smoothing directly.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;

public class Decisions : MonoBehaviour {
    //------------------------------------------------answer assigning
    public Text answer1;
    public Text answer2;
    public Text answer3;
    public Text answer4;
    //
    public Text lastChosenAnswerText;
    //
    public Image background1;
    public Image background2;
    public Image background3;
    public Image background4;
    //------------------------------------------------checks
    private int questionNumber = 0;
    /// <summary>
    /// Number of slots the current question uses (2, 3 or 4); slots above it are hidden and keep
    /// the base background width.
    /// </summary>
    private int answerAmount = 0;
    //
    public int textFadeIn = 0;
    //
    public float timer = 0;
    public bool questionOn = false;
    //------------------------------------------------answer variables
    public string box = "";
    public string tii = "";
    public string thing = "";
    public string opinion = "";
    public string compassion = "";
    public string areyousure = "";
    public string thisisterrible = "";
    public string trysomething = "";
    public string memories = "";
    public string allright = "";

    /// <summary>
    /// Digit character of the last chosen slot, '1' to '4', or 'x' before the first answer; Update
    /// fades this slot more slowly than the others.
    /// </summary>
    public char lastChosenAnswer = 'x';
    /// <summary>
    /// Per-slot flags set by questions 8 and 9: a slot chosen there is marked true, and AskQuestion
    /// and EnableAnswers then keep it hidden so it is not offered again.
    /// </summary>
    public bool[] multichoice = new bool[4];
    private Options options;
    //------------------------------------------------player variables
    public FirstPersonController firstperson;

    public Texture2D cursor;
    public GameObject cursorFPS;
    /// <summary>
    /// Seconds before Update answers on the player's behalf.
    /// </summary>
    public float decisionTime = 7.5f;

    /// <summary>
    /// Fade targets: alphawhite is opaque white, alphablack is white at zero alpha, backGroundColor
    /// is background1's inspector color, and backgroundBlack is that color with alpha lowered by
    /// one.
    /// </summary>
    private Color alphawhite;
    private Color alphablack;
    private Color backGroundColor;
    private Color backgroundBlack;

    //
    //------------------------------------------------------------------------------Awake
    void Awake() {
        // Expects a FirstPersonController and an Options object in the scene, because later calls
        // dereference both.
        firstperson = FindObjectOfType<FirstPersonController>();
        firstperson.m_MouseLook.lockCursor = true;
        options = FindObjectOfType<Options>();
        multichoice[0] = false;
        multichoice[1] = false;
        multichoice[2] = false;
        multichoice[3] = false;

        alphawhite = new Color(1, 1, 1, 1);
        alphablack = new Color(1, 1, 1, 0.0f);
        backGroundColor = background1.color;
        // Only alpha is subtracted, so an opaque background becomes fully transparent and keeps
        // its tint.
        backgroundBlack = backGroundColor - new Color(0, 0, 0, 1);

        //------------------------------

        if (cursorFPS == null) {
            cursorFPS = GameObject.Find("Cursor");
        }

        // Every slot starts transparent and inactive, so nothing shows until AskQuestion.
        answer1.color = alphablack;
        answer2.color = alphablack;
        answer3.color = alphablack;
        answer4.color = alphablack;

        background1.color = backgroundBlack;
        background2.color = backgroundBlack;
        background3.color = backgroundBlack;
        background4.color = backgroundBlack;

        answer1.gameObject.SetActive(false);
        answer2.gameObject.SetActive(false);
        answer3.gameObject.SetActive(false);
        answer4.gameObject.SetActive(false);
        background1.gameObject.SetActive(false);
        background2.gameObject.SetActive(false);
        background3.gameObject.SetActive(false);
        background4.gameObject.SetActive(false);
    }

    /// <summary>
    /// Width grows 20 units per character past eight on a base of 204, and height stays 113. For
    /// "Sounds depressing" (17 characters) the width is 204 + 20 × 9 = 384.
    /// </summary>
    void SetAnswersBackgroundSize() {
        background1.rectTransform.sizeDelta = new Vector2(204, 113);
        background2.rectTransform.sizeDelta = new Vector2(204, 113);
        background3.rectTransform.sizeDelta = new Vector2(204, 113);
        background4.rectTransform.sizeDelta = new Vector2(204, 113);

        if (answer1.text.Length > 8) {
            background1.rectTransform.sizeDelta = new Vector2((204 + (20 * (answer1.text.Length - 8))), 113);
        }
        if (answer2.text.Length > 8) {
            background2.rectTransform.sizeDelta = new Vector2((204 + (20 * (answer2.text.Length - 8))), 113);
        }
        // Slots 3 and 4 are resized only when the question uses them, since their text may be left
        // over from an earlier question.
        if (answerAmount >= 3) {
            if (answer3.text.Length > 8) {
                background3.rectTransform.sizeDelta = new Vector2((204 + (20 * (answer3.text.Length - 8))), 113);
            }
        }
        if (answerAmount >= 4) {
            if (answer4.text.Length > 8) {
                background4.rectTransform.sizeDelta = new Vector2((204 + (20 * (answer4.text.Length - 8))), 113);
            }
        }
    }

    /// <summary>
    /// Shows each slot not marked in multichoice at zero alpha, tints its background with the
    /// button's normal color, hides slots beyond answerAmount and resizes the backgrounds. It then
    /// hands the fade-in to Update.
    /// </summary>
    void EnableAnswers() {
        questionOn = true;
        textFadeIn = 0;
        Color bg;

        answer1.color = new Color(answer1.color.r, answer1.color.g, answer1.color.b, 0);
        bg = answer1.gameObject.GetComponent<Button>().colors.normalColor;
        background1.color = new Color(bg.r, bg.g, bg.b, 0);

        if (!multichoice[0]) {
            answer1.gameObject.SetActive(true);
            background1.gameObject.SetActive(true);

            bg = answer1.gameObject.GetComponent<Button>().colors.normalColor;
            answer1.color = new Color(answer1.color.r, answer1.color.g, answer1.color.b, 0);
            background1.color = new Color(bg.r, bg.g, bg.b, 0);
        }
        if (!multichoice[1]) {
            answer2.gameObject.SetActive(true);
            background2.gameObject.SetActive(true);

            bg = answer2.gameObject.GetComponent<Button>().colors.normalColor;
            answer2.color = new Color(answer2.color.r, answer2.color.g, answer2.color.b, 0);
            background2.color = new Color(bg.r, bg.g, bg.b, 0);
        }
        if (!multichoice[2]) {
            answer3.gameObject.SetActive(true);
            background3.gameObject.SetActive(true);

            bg = answer3.gameObject.GetComponent<Button>().colors.normalColor;
            answer3.color = new Color(answer3.color.r, answer3.color.g, answer3.color.b, 0);
            background3.color = new Color(bg.r, bg.g, bg.b, 0);
        }
        if (!multichoice[3]) {
            answer4.gameObject.SetActive(true);
            background4.gameObject.SetActive(true);

            bg = answer4.gameObject.GetComponent<Button>().colors.normalColor;
            answer4.color = new Color(answer4.color.r, answer4.color.g, answer4.color.b, 0);
            background4.color = new Color(bg.r, bg.g, bg.b, 0);
        }

        // This runs after the activation steps above, so a question with two or three answers
        // hides slots 3 and 4 even if they were just activated.
        if (answerAmount < 3) {
            answer3.gameObject.SetActive(false);
            background3.gameObject.SetActive(false);
        }
        if (answerAmount < 4) {
            answer4.gameObject.SetActive(false);
            background4.gameObject.SetActive(false);
        }

        SetAnswersBackgroundSize();

        // Set last so the fade starts from the zero alphas assigned above.
        textFadeIn = 1;
    }

    /// <summary>
    /// Resetting timer also keeps Update from answering again; the visible fade-out is left to
    /// Update.
    /// </summary>
    void DisableAnswers() {
        questionOn = false;
        timer = 0;
        textFadeIn = -1;
    }

    /// <summary>
    /// Takes control away from the player for answering: look sensitivity and walk speed go to
    /// zero, the crosshair object is hidden, and a software cursor appears with its hotspot at the
    /// texture center. A 32×32 texture, for example, gives hotspot (16, 16).
    /// </summary>
    public void FreezeAndSelect() {
        firstperson.m_MouseLook.XSensitivity = 0;
        firstperson.m_MouseLook.YSensitivity = 0;
        firstperson.m_MouseLook.lockCursor = false;
        firstperson.m_WalkSpeed = 0;
        cursorFPS.SetActive(false);
        Cursor.SetCursor(cursor, new Vector2(cursor.width / 2, cursor.height / 2), CursorMode.ForceSoftware);
        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.None;
    }

    public void Unfreeze() {
        // In the scene named Chapter 1, while Chapter1_logic's lights object is inactive, look
        // stays at zero and walk speed is not restored. Otherwise sensitivity comes from the
        // Options sliders and walk speed returns to 3.2.
        if (SceneManager.GetActiveScene().name == "Chapter 1" 
            && !FindObjectOfType<Chapter1_logic>().lights.activeSelf) {
            MouseSensitivitySet(0, 0);
        } else {
            MouseSensitivitySet(options.mouseX.value, options.mouseY.value);
            firstperson.m_WalkSpeed = 3.2f;
        }
        
        // Cursor lock and the crosshair are restored in both cases.
        firstperson.m_MouseLook.SetCursorLock(true);
        Cursor.visible = false;
        cursorFPS.SetActive(true);
    }

    /// <summary>
    /// Stops look and movement like FreezeAndSelect, but leaves the cursor and crosshair as they
    /// are.
    /// </summary>
    public void MouseZero() {
        firstperson.m_MouseLook.XSensitivity = 0;
        firstperson.m_MouseLook.YSensitivity = 0;

        firstperson.m_WalkSpeed = 0;
    }

    /// <summary>
    /// Restores the Options slider sensitivities and the same 3.2 walk speed that Unfreeze uses.
    /// </summary>
    public void MouseSensitivitySetCurrent() {
        MouseSensitivitySet(options.mouseX.value, options.mouseY.value);

        firstperson.m_WalkSpeed = 3.2f;
    }

    public void MouseSensitivitySet(float x, float y) {
        firstperson.m_MouseLook.XSensitivity = x;
        firstperson.m_MouseLook.YSensitivity = y;
    }

    public void WalkValue(float w) {
        firstperson.m_WalkSpeed = w;
    }

    public void Drunk(float smoothness) {
        firstperson.m_MouseLook.smoothTime = smoothness;
    }

    /// <summary>
    /// Question ids are matched as exact strings; each match sets questionNumber, answerAmount and
    /// the slot texts before calling EnableAnswers. A string that matches none still freezes the
    /// player, but it shows no answers and starts no timer.
    /// </summary>
    public void AskQuestion(string question) {
        // Slots 3 and 4 are reactivated first, because a finished fade-out leaves every slot
        // inactive; EnableAnswers hides them again when answerAmount is lower.
        answer3.gameObject.SetActive(true);
        answer4.gameObject.SetActive(true);

        FreezeAndSelect();

        // Slot 3 holds "..." in every question with three or four answers, and that is the slot
        // Update picks on timeout.
        if (question == "box") {
            questionNumber = 1;
            answerAmount = 3;

            answer1.text = "Of course";
            answer2.text = "Not really";
            answer3.text = "...";

            EnableAnswers();
        }
        if (question == "tii") {
            questionNumber = 2;
            answerAmount = 3;

            answer1.text = "Thing-in-what?";
            answer2.text = "Sounds familiar";
            answer3.text = "...";

            EnableAnswers();
        }
        if (question == "thing") {
            questionNumber = 3;
            answerAmount = 4;

            answer1.text = "Chair";
            answer2.text = "Guitar";
            answer3.text = "...";
            answer4.text = "Lamp";

            EnableAnswers();
        }
        if (question == "opinion") {
            questionNumber = 4;
            answerAmount = 4;

            answer1.text = "Sounds depressing";
            answer2.text = "That was amazing";
            answer3.text = "...";
            answer4.text = "Too complicated";

            EnableAnswers();
        }
        if (question == "compassion") {
            questionNumber = 5;
            answerAmount = 3;

            answer1.text = "Is everything okay?";
            answer2.text = "Are you sure?";
            answer3.text = "...";

            EnableAnswers();
        }

        // Two-answer questions leave slot 3 unset, so for them Update's timeout picks slot 2
        // instead.
        if (question == "areyousure") {
            questionNumber = 6;
            answerAmount = 2;

            answer1.text = "Yes";
            answer2.text = "No";

            EnableAnswers();
        }
        if (question == "thisisterrible") {
            questionNumber = 7;
            answerAmount = 4;

            answer1.text = "Yeah.";
            answer2.text = "He was great";
            answer3.text = "...";
            answer4.text = "Fish funeral";

            EnableAnswers();
        }
        if (question == "trysomething") {
            questionNumber = 8;
            answerAmount = 4;

            // Slots already chosen in this question or question 9 are hidden instead of
            // relabelled, so each remaining option can be picked once.
            if (multichoice[0] == true) {
                answer1.gameObject.SetActive(false);
                background1.gameObject.SetActive(false);
            } else {
                answer1.text = "I miss you";
            }
            if (multichoice[1] == true) {
                answer2.gameObject.SetActive(false);
                background2.gameObject.SetActive(false);
            } else {
                answer2.text = "Dreams";
            }
            if (multichoice[2] == true) {
                answer3.gameObject.SetActive(false);
                background3.gameObject.SetActive(false);
            } else {
                answer3.text = "...";
            }
            if (multichoice[3] == true) {
                answer4.gameObject.SetActive(false);
                background4.gameObject.SetActive(false);
            } else {
                answer4.text = "Stopped eating";
            }

            EnableAnswers();
        }
        if (question == "memories") {
            questionNumber = 9;
            answerAmount = 4;

            if (multichoice[0] == true) {
                answer1.gameObject.SetActive(false);
                background1.gameObject.SetActive(false);
            } else {
                answer1.text = "Plush sheep";
            }
            if (multichoice[1] == true) {
                answer2.gameObject.SetActive(false);
                background2.gameObject.SetActive(false);
            } else {
                answer2.text = "Roadtrip";
            }
            if (multichoice[2] == true) {
                answer3.gameObject.SetActive(false);
                background3.gameObject.SetActive(false);
            } else {
                answer3.text = "...";
            }
            if (multichoice[3] == true) {
                answer4.gameObject.SetActive(false);
                background4.gameObject.SetActive(false);
            } else {
                answer4.text = "Sex";
            }

            EnableAnswers();
        }

        if (question == "allright") {
            questionNumber = 10;
            answerAmount = 2;

            answer1.text = "All right";
            answer2.text = "...";

            EnableAnswers();
        }
    }

    /// <summary>
    /// Receives the chosen slot's Text. It colors the text highlighted and its background pressed,
    /// files the text into the field for questionNumber, records the slot digit and starts the
    /// fade-out. It unfreezes the player even when questionNumber matches no case.
    /// </summary>
    public void ProcessAnswer(Text answer) {
        answer.color = answer.gameObject.GetComponent<Button>().colors.highlightedColor;
        lastChosenAnswerText = answer;
        // The slot comes from the seventh character of the Text object's name; a character other
        // than 1–4 leaves every background color unchanged.
        switch (answer.name[6]) {
            case '1':
                background1.color =
                background1.gameObject.GetComponent<Button>().colors.pressedColor;
                break;
            case '2':
                background2.color =
                background2.gameObject.GetComponent<Button>().colors.pressedColor;
                break;
            case '3':
                background3.color =
                background3.gameObject.GetComponent<Button>().colors.pressedColor;
                break;
            case '4':
                background4.color =
                background4.gameObject.GetComponent<Button>().colors.pressedColor;
                break;
        }

        if (questionNumber == 1) {
            box = answer.text;
            lastChosenAnswer = answer.name[6];
            DisableAnswers();
        }

        if (questionNumber == 2) {
            tii = answer.text;
            lastChosenAnswer = answer.name[6];
            DisableAnswers();
        }

        if (questionNumber == 3) {
            thing = answer.text;
            lastChosenAnswer = answer.name[6];
            DisableAnswers();
        }

        if (questionNumber == 4) {
            opinion = answer.text;
            lastChosenAnswer = answer.name[6];
            DisableAnswers();
        }

        if (questionNumber == 5) {
            compassion = answer.text;
            lastChosenAnswer = answer.name[6];
            DisableAnswers();
        }

        if (questionNumber == 6) {
            areyousure = answer.text;
            lastChosenAnswer = answer.name[6];
            DisableAnswers();
		}

        if (questionNumber == 7) {
            thisisterrible = answer.text;
            lastChosenAnswer = answer.name[6];
            DisableAnswers();
        }

        // Questions 8 and 9 also mark the slot in multichoice: char.GetNumericValue('3') is 3, so
        // index 2 is set and slot 3 is hidden the next time.
        if (questionNumber == 8) {
            trysomething = answer.text;
            lastChosenAnswer = answer.name[6];
            multichoice[(int)(char.GetNumericValue(lastChosenAnswer))-1] = true;
            DisableAnswers();
		}

        if (questionNumber == 9) {
            memories = answer.text;
            lastChosenAnswer = answer.name[6];
            multichoice[(int)(char.GetNumericValue(lastChosenAnswer)) - 1] = true;
            DisableAnswers();
        }

        if (questionNumber == 10) {
            allright = answer.text;
            lastChosenAnswer = answer.name[6];
            DisableAnswers();
		}

        Unfreeze();
    }

    // Update is called once per frame
    void Update() {
        // The countdown runs only while a question is up. DisableAnswers zeroes timer, so the
        // automatic answer below fires once per question.
        if (questionOn == true) {
            timer += Time.deltaTime;
        }

        if (timer >= decisionTime) {
            // On timeout slot 3, the "..." answer, is chosen, except for questions 6 and 10, which
            // have two answers and get slot 2.
            if (questionNumber != 6 && questionNumber != 10) {
                ProcessAnswer(answer3);
            } else {
                ProcessAnswer(answer2);
            }
        }

        //------------------------------------------------------------------------------fade out

        if (textFadeIn == -1) {
            // Fade-out: the chosen slot loses 0.3 alpha per second and the others 1.0, so the
            // others vanish first. From alpha 1 the chosen text takes about 3.3 seconds to fall
            // below the 0.01 cut-off that ends the fade.
            if (lastChosenAnswerText.color.a >= 0.01) {
                if (lastChosenAnswer == '1') {
                    answer1.color -= new Color(0, 0, 0, 0.3f * Time.deltaTime);
                    background1.color -= new Color(0, 0, 0, 0.3f * Time.deltaTime);
                } else {
                    answer1.color -= new Color(0, 0, 0, 1.0f * Time.deltaTime);
                    background1.color -= new Color(0, 0, 0, 1.0f * Time.deltaTime);
                }

                if (lastChosenAnswer == '2') {
                    answer2.color -= new Color(0, 0, 0, 0.3f * Time.deltaTime);
                    background2.color -= new Color(0, 0, 0, 0.3f * Time.deltaTime);
                } else {
                    answer2.color -= new Color(0, 0, 0, 1.0f * Time.deltaTime);
                    background2.color -= new Color(0, 0, 0, 1.0f * Time.deltaTime);
                }

                if (lastChosenAnswer == '3') {
                    answer3.color -= new Color(0, 0, 0, 0.3f * Time.deltaTime);
                    background3.color -= new Color(0, 0, 0, 0.3f * Time.deltaTime);
                } else {
                    answer3.color -= new Color(0, 0, 0, 1.0f * Time.deltaTime);
                    background3.color -= new Color(0, 0, 0, 1.0f * Time.deltaTime);
                }

                if (lastChosenAnswer == '4') {
                    answer4.color -= new Color(0, 0, 0, 0.3f * Time.deltaTime);
                    background4.color -= new Color(0, 0, 0, 0.3f * Time.deltaTime);
                } else {
                    answer4.color -= new Color(0, 0, 0, 1.0f * Time.deltaTime);
                    background4.color -= new Color(0, 0, 0, 1.0f * Time.deltaTime);
                }
            }
            else {
                // Once the chosen text is nearly invisible, every slot snaps to its transparent
                // color and is deactivated, which restores the state Awake set up.
                answer1.color = alphablack;
                answer2.color = alphablack;
                answer3.color = alphablack;
                answer4.color = alphablack;

                background1.color = backgroundBlack;
                background2.color = backgroundBlack;
                background3.color = backgroundBlack;
                background4.color = backgroundBlack;

                textFadeIn = 0;

                answer1.gameObject.SetActive(false);
                answer2.gameObject.SetActive(false);
                answer3.gameObject.SetActive(false);
                answer4.gameObject.SetActive(false);

                background1.gameObject.SetActive(false);
                background2.gameObject.SetActive(false);
                background3.gameObject.SetActive(false);
                background4.gameObject.SetActive(false);
            }
        }

        //------------------------------------------------------------------------------fade in

        if (textFadeIn == 1) {
            // Fade-in: all four texts gain 1.0 alpha per second until slot 1 reaches 1, about one
            // second from zero. Backgrounds rise at the same rate until background1 reaches the
            // inspector alpha.
            if (answer1.color.a < 1) {
                answer1.color += new Color(0, 0, 0, 1.0f * Time.deltaTime);
                answer2.color += new Color(0, 0, 0, 1.0f * Time.deltaTime);
                answer3.color += new Color(0, 0, 0, 1.0f * Time.deltaTime);
                answer4.color += new Color(0, 0, 0, 1.0f * Time.deltaTime);

                if (background1.color.a < backGroundColor.a) {
                    background1.color += new Color(0, 0, 0, 1.0f * Time.deltaTime);
                    background2.color += new Color(0, 0, 0, 1.0f * Time.deltaTime);
                    background3.color += new Color(0, 0, 0, 1.0f * Time.deltaTime);
                    background4.color += new Color(0, 0, 0, 1.0f * Time.deltaTime);
                }
			} else {
                // Snaps everything to its exact final color, since the per-frame steps can stop
                // short of the target or overshoot it.
                answer1.color = alphawhite;
                answer2.color = alphawhite;
                answer3.color = alphawhite;
                answer4.color = alphawhite;

                background1.color = backGroundColor;
                background2.color = backGroundColor;
                background3.color = backGroundColor;
                background4.color = backGroundColor;

                textFadeIn = 0;
            }
        }
    }
}
