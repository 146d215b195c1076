/*
 * A Unity component for a room object that shows a floating text label on two child TextMesh
 * sides, fading it in while selected and out otherwise, with eight offset copies of the label
 * drawn around it as an outline. Update does all the per-frame work: it dims the light and fades
 * sprites and materials during a disappearance, recomputes usabilityBlinder, steps the label's
 * alpha, counts selections toward an achievement, and picks the object up on a left click.
 * TurnToNothing starts a disappearance by setting spriteFade and materialFade, then waits until
 * Update has cleared both. MakeOutline creates the outline copies once, guarded by instantiated,
 * and fades them with the label; RemoveOutline destroys them when the fade-out ends.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class RoomObject : MonoBehaviour {
    /// <summary>
    /// Found in Start. Its holdingObject flag is read by the usability and click checks and set
    /// when this object is picked up, and its transform becomes the parent of a held object.
    /// </summary>
    MyCamera myCamera;

    public string objectName; // the reference for the object
    public string upsetName; // the outline text for the object when it's angry
    public string depressedName; // the ending dialogue for when the player takes this object

    public bool takeable; // whether or not an object can be taken by the player in the beginning/middle/end

    /// <summary>
    /// Update only ever sets this to true, on a click; this class never clears it.
    /// </summary>
    public bool toProcess;

    public AudioClip pickSound;
    public AudioClip putSound;
    public AudioClip swoosh;
    /// <summary>
    /// Plays the swoosh clip in TurnToNothing.
    /// </summary>
    public AudioSource audioSource;

    /// <summary>
    /// Update checks for exactly 1 or -1, and both fades reset the value to 0 once they finish.
    /// </summary>
    public float textFadeIn; // -1 = fade out, 1 = fade in, 0 = nothing
    
    /// <summary>
    /// Set from outside this class. While it is true, Update activates both sides and forces
    /// textFadeIn to 1 every frame.
    /// </summary>
    public bool isSelected;
    public bool isContainer;
    public bool isVain;
    public bool inUse;
    public bool usabilityBlinder; // blocks interaction with non contianer items on final, contianer items not on final, and vain items not on final
    public bool exception; // whether or not the object in the center should not be ignored by usabilityBlinder;

    /// <summary>
    /// While this is true, Start leaves the label visible and Update does not fade it out when the
    /// object is unselected. Picking the object up and TurnToNothing both set it.
    /// </summary>
    public bool keyObject; // whether or not the object is at the center of the player, during puzzle solving, or during key moments in the game
    /// <summary>
    /// If frontSide is unassigned, Start takes children 0 and 1 as the two sides. TurnToNothing can
    /// switch to children 2 and 3.
    /// </summary>
    public GameObject frontSide;
    public GameObject backSide;

    public MeshRenderer frontRenderer;
    public MeshRenderer backRenderer;

    /// <summary>
    /// Set by TurnToNothing. Update lowers the alpha of the child sprites while this is true and
    /// clears it when they are done.
    /// </summary>
    public bool spriteFade;
    public bool materialFade; // whether the material color of all mesh renderers on this object are active or not

    private ChapterLogic chapterLogic;
    private Phone phone;
    private Decisions decisions;

    public Shader sh1;
    public bool stillUsable = true;
    /// <summary>
    /// The outline fields are filled by MakeOutline with clones of a side. Outlines 1 to 4 surround
    /// the front side and 5 to 8 the back side, each shifted 0.01 along one in-plane axis.
    /// </summary>
    public GameObject outline1; // -x offset
    public GameObject outline2; // +x offset
    public GameObject outline3; // +y offset
    public GameObject outline4; // -y offset
    public GameObject outline5; // back side
    public GameObject outline6; // back side
    public GameObject outline7; // back side
    public GameObject outline8; // back side

    public Material outlineMaterial;

    /// <summary>
    /// True while the outline clones exist. MakeOutline uses it to build them only once, and the
    /// fade-out uses it to decide whether RemoveOutline must run.
    /// </summary>
    private bool instantiated;
    /// <summary>
    /// Set by TurnToNothing. It halves the label fade-in speed and stops Update from calling
    /// MakeOutline.
    /// </summary>
    public bool disappearing;
    /// <summary>
    /// Set once both the sprite fade and the material fade have finished.
    /// </summary>
    public bool disappeared;

    /// <summary>
    /// White with zero alpha. The fade-in adds alpha on top of this, so a hidden label reappears as
    /// white text.
    /// </summary>
    private Color alphablack;

    /// <summary>
    /// Set only for the Notebook and Sketchbook in TurnToNothing. MakeOutline then shifts the
    /// outlines along y and z instead of x and z.
    /// </summary>
    private bool vertical;

    /// <summary>
    /// The first Light among the children, or null. Update dims it during the fades.
    /// </summary>
    private Light l;

    public bool sawForAchievement;

    // Use this for initialization
    void Start() {
        // These lookups run once, so objects added to the scene later are not found.
        chapterLogic = FindObjectOfType<ChapterLogic>();
        decisions = FindObjectOfType<Decisions>();

        alphablack = new Color(1f, 1f, 1f, 0f);

        // Requires at least two children when the sides are not assigned in the inspector.
        if (frontSide == null) {
            frontSide = transform.GetChild(0).gameObject;
            backSide = transform.GetChild(1).gameObject;
        }

        // Cached because Update reads the front renderer's alpha every frame to drive the label
        // fade.
        frontRenderer = frontSide.GetComponent<MeshRenderer>();
        backRenderer = backSide.GetComponent<MeshRenderer>();

        chapterLogic = FindObjectOfType<ChapterLogic>();
        phone = FindObjectOfType<Phone>();

        l = this.GetComponentInChildren<Light>();

        // Hides the labels of non-key objects at zero alpha, so the first fade-in starts from
        // fully transparent.
        if (!keyObject) {
            frontRenderer.material.color = alphablack;
            backRenderer.material.color = alphablack;

            frontSide.SetActive(false);
            backSide.SetActive(false);
        }

        // Update uses this reference every frame; Unity runs Start before the first Update.
        myCamera = FindObjectOfType<MyCamera>();
    }

    /// <summary>
    /// A coroutine, started by other code. The argument i becomes the number in the new label.
    /// Setting keyObject keeps Update from fading the label out, and textFadeIn = 1 fades it in at
    /// half speed because disappearing is set.
    /// </summary>
    public IEnumerator TurnToNothing(int i) {
        disappearing = true;
        keyObject = true;
        textFadeIn = 1;

        // For these two objects, the label switches to children 2 and 3. They are reset to
        // transparent white and marked vertical so that any outline later built on them uses the
        // vertical offsets.
        if (gameObject.name == "Notebook" || gameObject.name == "Sketchbook") {
            vertical = true;

            frontSide.gameObject.SetActive(false);
            backSide.gameObject.SetActive(false);

            frontSide = transform.GetChild(2).gameObject;
            backSide = transform.GetChild(3).gameObject;

            frontRenderer = frontSide.GetComponent<MeshRenderer>();
            backRenderer = backSide.GetComponent<MeshRenderer>();

            frontRenderer.material.color = alphablack;
            backRenderer.material.color = alphablack;
        }

        frontSide.gameObject.SetActive(true);
        backSide.gameObject.SetActive(true);

        // The doors get their label moved 2.28 to the left. The other objects are recentred on the
        // parent, except the Carpet, the notebooks and any object tagged Final, which keep their
        // label position.
        if (gameObject.name == "Bathroom Door" || gameObject.name == "Front Door") {
            frontSide.transform.localPosition = new Vector3(-2.28f, 0f, 0f);
            backSide.transform.localPosition = new Vector3(-2.28f, 0f, 0f);
        } else if (gameObject.name != "Carpet" && gameObject.name != "Sketchbook" && gameObject.name != "Notebook" && gameObject.tag != "Final") {
            frontSide.transform.localPosition = new Vector3(0f, 0f, 0f);
            backSide.transform.localPosition = new Vector3(0f, 0f, 0f);
        }

        // Every MeshCollider among the children is switched off.
        MeshCollider[] mcs = GetComponentsInChildren<MeshCollider>();
        for (int j = 0; j < mcs.Length; j++) {
            mcs[j].enabled = false;
        }

        // For example, i = 3 shows "Object 3" on both sides. Objects tagged Final keep their
        // current text.
        if (gameObject.tag != "Final") {
            frontSide.GetComponent<TextMesh>().text = "Object " + i.ToString();
            backSide.GetComponent<TextMesh>().text = "Object " + i.ToString();
        }

        // The swoosh plays after 0.25 seconds, except for the objects listed here.
        if (gameObject.name != "Sketchbook" && gameObject.name != "Notebook" && 
            gameObject.name != "Shelf 1" && gameObject.name != "Shelf 2" && gameObject.name != "TV Stand" && gameObject.name != "Dropped Food Flakes") {
            audioSource.clip = swoosh;
            audioSource.PlayDelayed(0.25f);
        }

        // From here Update does the fading. The coroutine resumes once Update has cleared both
        // flags.
        spriteFade = true;
        materialFade = true;

        yield return new WaitUntil(() => !spriteFade && !materialFade);
        disappeared = true;
    }

    /// <summary>
    /// Replaces the label text with upsetName. The outlines are updated only if outline1 exists,
    /// and then all eight are assumed to exist. Outlines built later are cloned from frontSide, so
    /// they copy the new text.
    /// </summary>
    public void TurnAngry() {
        frontSide.GetComponent<TextMesh>().text = upsetName;
        backSide.GetComponent<TextMesh>().text = upsetName;

        if (outline1 != null) {
            outline1.GetComponent<TextMesh>().text = upsetName;
            outline2.GetComponent<TextMesh>().text = upsetName;
            outline3.GetComponent<TextMesh>().text = upsetName;
            outline4.GetComponent<TextMesh>().text = upsetName;
            outline5.GetComponent<TextMesh>().text = upsetName;
            outline6.GetComponent<TextMesh>().text = upsetName;
            outline7.GetComponent<TextMesh>().text = upsetName;
            outline8.GetComponent<TextMesh>().text = upsetName;
        }
    }

    /// <summary>
    /// Called every frame from Update. The first call clones the sides into eight outlines, and
    /// every call then moves the outline alpha one step in the direction of textFadeIn.
    /// </summary>
    public void MakeOutline() {
        if (!instantiated) {
            GameObject f = frontSide;

            int i = 1;
            // Flips the depth offset when the front side has a nonzero local y rotation, so the
            // outlines stay on the same side of the text.
            if (f.transform.localEulerAngles.y != 0f) {
                i = -1;
            }

            Vector3 position;

            // Worked example for an unrotated, non-vertical front at local (0,0,0): outline1 goes
            // to (-0.01, 0, 0.02), outline2 to (0.01, 0, 0.02), outline3 to (0, 0.01, 0.02) and
            // outline4 to (0, -0.01, 0.02).
            if (!vertical) {
                position = new Vector3(f.transform.localPosition.x - 0.01f, f.transform.localPosition.y, f.transform.localPosition.z + (i * 0.02f));
            } else {
                position = new Vector3(f.transform.localPosition.x - 0.01f, f.transform.localPosition.y - (i * 0.02f), f.transform.localPosition.z);
            }

            // The clone copies the TextMesh and its current text, takes the same parent, rotation
            // and scale, and gets outlineMaterial in place of the label material.
            outline1 = Instantiate<GameObject>(f);
            outline1.transform.parent = f.transform.parent;
            outline1.transform.rotation = f.transform.rotation;
            outline1.transform.localPosition = position;
            outline1.transform.localScale = f.transform.localScale;
            outline1.GetComponent<MeshRenderer>().material = outlineMaterial;

            if (!vertical) {
                position = new Vector3(f.transform.localPosition.x + 0.01f, f.transform.localPosition.y, f.transform.localPosition.z + (i * 0.02f));
            } else {
                position = new Vector3(f.transform.localPosition.x + 0.01f, f.transform.localPosition.y - (i * 0.02f), f.transform.localPosition.z);
            }

            outline2 = Instantiate<GameObject>(f);
            outline2.transform.parent = f.transform.parent;
            outline2.transform.rotation = f.transform.rotation;
            outline2.transform.localPosition = position;
            outline2.transform.localScale = f.transform.localScale;
            outline2.GetComponent<MeshRenderer>().material = outlineMaterial;

            if (!vertical) {
                position = new Vector3(f.transform.localPosition.x, f.transform.localPosition.y + 0.01f, f.transform.localPosition.z + (i * 0.02f));
            } else {
                position = new Vector3(f.transform.localPosition.x, f.transform.localPosition.y - (i * 0.02f), f.transform.localPosition.z + 0.01f);
            }

            outline3 = Instantiate<GameObject>(f);
            outline3.transform.parent = f.transform.parent;
            outline3.transform.rotation = f.transform.rotation;
            outline3.transform.localPosition = position;
            outline3.transform.localScale = f.transform.localScale;
            outline3.GetComponent<MeshRenderer>().material = outlineMaterial;

            if (!vertical) {
                position = new Vector3(f.transform.localPosition.x, f.transform.localPosition.y - 0.01f, f.transform.localPosition.z + (i * 0.02f));
            } else {
                position = new Vector3(f.transform.localPosition.x, f.transform.localPosition.y - (i * 0.02f), f.transform.localPosition.z - 0.01f);
            }

            outline4 = Instantiate<GameObject>(f);
            outline4.transform.parent = f.transform.parent;
            outline4.transform.rotation = f.transform.rotation;
            outline4.transform.localPosition = position;
            outline4.transform.localScale = f.transform.localScale;
            outline4.GetComponent<MeshRenderer>().material = outlineMaterial;

            // The back outlines use the opposite depth sign of the front ones. The sign i is still
            // taken from the front side's rotation, not the back side's.
            f = backSide;

            if (!vertical) {
                position = new Vector3(f.transform.localPosition.x - 0.01f, f.transform.localPosition.y, f.transform.localPosition.z - (i * 0.02f));
            } else {
                position = new Vector3(f.transform.localPosition.x - 0.01f, f.transform.localPosition.y + (i * 0.02f), f.transform.localPosition.z);
            }

            outline5 = Instantiate<GameObject>(f);
            outline5.transform.parent = f.transform.parent;
            outline5.transform.rotation = f.transform.rotation;
            outline5.transform.localPosition = position;
            outline5.transform.localScale = f.transform.localScale;
            outline5.GetComponent<MeshRenderer>().material = outlineMaterial;

            if (!vertical) {
                position = new Vector3(f.transform.localPosition.x + 0.01f, f.transform.localPosition.y, f.transform.localPosition.z - (i * 0.02f));
            } else {
                position = new Vector3(f.transform.localPosition.x + 0.01f, f.transform.localPosition.y + (i * 0.02f), f.transform.localPosition.z);
            }

            outline6 = Instantiate<GameObject>(f);
            outline6.transform.parent = f.transform.parent;
            outline6.transform.rotation = f.transform.rotation;
            outline6.transform.localPosition = position;
            outline6.transform.localScale = f.transform.localScale;
            outline6.GetComponent<MeshRenderer>().material = outlineMaterial;

            if (!vertical) {
                position = new Vector3(f.transform.localPosition.x, f.transform.localPosition.y + 0.01f, f.transform.localPosition.z - (i * 0.02f));
            } else {
                position = new Vector3(f.transform.localPosition.x, f.transform.localPosition.y + (i * 0.02f), f.transform.localPosition.z + 0.01f);
            }

            outline7 = Instantiate<GameObject>(f);
            outline7.transform.parent = f.transform.parent;
            outline7.transform.rotation = f.transform.rotation;
            outline7.transform.localPosition = position;
            outline7.transform.localScale = f.transform.localScale;
            outline7.GetComponent<MeshRenderer>().material = outlineMaterial;

            if (!vertical) {
                position = new Vector3(f.transform.localPosition.x, f.transform.localPosition.y - 0.01f, f.transform.localPosition.z - (i * 0.02f));
            } else {
                position = new Vector3(f.transform.localPosition.x, f.transform.localPosition.y + (i * 0.02f), f.transform.localPosition.z - 0.01f);
            }

            outline8 = Instantiate<GameObject>(f);
            outline8.transform.parent = f.transform.parent;
            outline8.transform.rotation = f.transform.rotation;
            outline8.transform.localPosition = position;
            outline8.transform.localScale = f.transform.localScale;
            outline8.GetComponent<MeshRenderer>().material = outlineMaterial;

            // Set only after all eight clones exist.
            instantiated = true;
        }

        // The outlines fade at 0.7 alpha per second. At 60 frames per second that is about 0.0117
        // per frame, slower than the label's 1 per second.
        var fadeSpeed = 0.7f;

        if (textFadeIn == 1) {
            outline1.GetComponent<MeshRenderer>().material.color += new Color(0f, 0f, 0f, fadeSpeed * Time.deltaTime);
            outline2.GetComponent<MeshRenderer>().material.color += new Color(0f, 0f, 0f, fadeSpeed * Time.deltaTime);
            outline3.GetComponent<MeshRenderer>().material.color += new Color(0f, 0f, 0f, fadeSpeed * Time.deltaTime);
            outline4.GetComponent<MeshRenderer>().material.color += new Color(0f, 0f, 0f, fadeSpeed * Time.deltaTime);
            outline5.GetComponent<MeshRenderer>().material.color += new Color(0f, 0f, 0f, fadeSpeed * Time.deltaTime);
            outline6.GetComponent<MeshRenderer>().material.color += new Color(0f, 0f, 0f, fadeSpeed * Time.deltaTime);
            outline7.GetComponent<MeshRenderer>().material.color += new Color(0f, 0f, 0f, fadeSpeed * Time.deltaTime);
            outline8.GetComponent<MeshRenderer>().material.color += new Color(0f, 0f, 0f, fadeSpeed * Time.deltaTime);
        } else if (textFadeIn == -1) {
            outline1.GetComponent<MeshRenderer>().material.color -= new Color(0f, 0f, 0f, fadeSpeed * Time.deltaTime);
            outline2.GetComponent<MeshRenderer>().material.color -= new Color(0f, 0f, 0f, fadeSpeed * Time.deltaTime);
            outline3.GetComponent<MeshRenderer>().material.color -= new Color(0f, 0f, 0f, fadeSpeed * Time.deltaTime);
            outline4.GetComponent<MeshRenderer>().material.color -= new Color(0f, 0f, 0f, fadeSpeed * Time.deltaTime);
            outline5.GetComponent<MeshRenderer>().material.color -= new Color(0f, 0f, 0f, fadeSpeed * Time.deltaTime);
            outline6.GetComponent<MeshRenderer>().material.color -= new Color(0f, 0f, 0f, fadeSpeed * Time.deltaTime);
            outline7.GetComponent<MeshRenderer>().material.color -= new Color(0f, 0f, 0f, fadeSpeed * Time.deltaTime);
            outline8.GetComponent<MeshRenderer>().material.color -= new Color(0f, 0f, 0f, fadeSpeed * Time.deltaTime);
        }
    }

    /// <summary>
    /// Moves the eight existing outlines back onto the current sides, using the same offsets as the
    /// non-vertical branch of MakeOutline. All eight outlines must already exist.
    /// </summary>
    public void UpdateOutline() {
        GameObject f = frontSide;

        int i = 1;
        if (f.transform.localEulerAngles.y != 0f) {
            i = -1;
        }

        Vector3 position = new Vector3(f.transform.localPosition.x - 0.01f, f.transform.localPosition.y, f.transform.localPosition.z + (i * 0.02f));
        outline1.transform.parent = f.transform.parent;
        outline1.transform.rotation = f.transform.rotation;
        outline1.transform.localPosition = position;
        outline1.transform.localScale = f.transform.localScale;

        position = new Vector3(f.transform.localPosition.x + 0.01f, f.transform.localPosition.y, f.transform.localPosition.z + (i * 0.02f));
        outline2.transform.parent = f.transform.parent;
        outline2.transform.rotation = f.transform.rotation;
        outline2.transform.localPosition = position;
        outline2.transform.localScale = f.transform.localScale;

        position = new Vector3(f.transform.localPosition.x, f.transform.localPosition.y + 0.01f, f.transform.localPosition.z + (i * 0.02f));
        outline3.transform.parent = f.transform.parent;
        outline3.transform.rotation = f.transform.rotation;
        outline3.transform.localPosition = position;
        outline3.transform.localScale = f.transform.localScale;

        position = new Vector3(f.transform.localPosition.x, f.transform.localPosition.y - 0.01f, f.transform.localPosition.z + (i * 0.02f));
        outline4.transform.parent = f.transform.parent;
        outline4.transform.rotation = f.transform.rotation;
        outline4.transform.localPosition = position;
        outline4.transform.localScale = f.transform.localScale;

        f = backSide;

        position = new Vector3(f.transform.localPosition.x - 0.01f, f.transform.localPosition.y, f.transform.localPosition.z - (i * 0.02f));
        outline5.transform.parent = f.transform.parent;
        outline5.transform.rotation = f.transform.rotation;
        outline5.transform.localPosition = position;
        outline5.transform.localScale = f.transform.localScale;

        position = new Vector3(f.transform.localPosition.x + 0.01f, f.transform.localPosition.y, f.transform.localPosition.z - (i * 0.02f));
        outline6.transform.parent = f.transform.parent;
        outline6.transform.rotation = f.transform.rotation;
        outline6.transform.localPosition = position;
        outline6.transform.localScale = f.transform.localScale;

        position = new Vector3(f.transform.localPosition.x, f.transform.localPosition.y + 0.01f, f.transform.localPosition.z - (i * 0.02f));
        outline7.transform.parent = f.transform.parent;
        outline7.transform.rotation = f.transform.rotation;
        outline7.transform.localPosition = position;
        outline7.transform.localScale = f.transform.localScale;

        position = new Vector3(f.transform.localPosition.x, f.transform.localPosition.y - 0.01f, f.transform.localPosition.z - (i * 0.02f));
        outline8.transform.parent = f.transform.parent;
        outline8.transform.rotation = f.transform.rotation;
        outline8.transform.localPosition = position;
        outline8.transform.localScale = f.transform.localScale;

        instantiated = true;
    }

    /// <summary>
    /// Runs when the label fade-out completes. Clearing instantiated makes the next MakeOutline
    /// build a fresh set of outlines.
    /// </summary>
    void RemoveOutline() {
        Destroy(outline1.gameObject);
        Destroy(outline2.gameObject);
        Destroy(outline3.gameObject);
        Destroy(outline4.gameObject);
        Destroy(outline5.gameObject);
        Destroy(outline6.gameObject);
        Destroy(outline7.gameObject);
        Destroy(outline8.gameObject);

        instantiated = false;
    }
        
    /// <summary>
    /// Each stage below reads flags that earlier stages or other objects may have changed this
    /// frame, so the order of the stages matters.
    /// </summary>
    void Update() {
        if (l != null) {
            // While either disappearance fade runs, the light loses 10 intensity per second,
            // unless the object is tagged Final.
            if ((spriteFade || materialFade)) {
                if (gameObject.tag != "Final") {
                    if (gameObject.name != "Desk Lamp") {
                        l.intensity -= 10f * Time.deltaTime;
                    } else {
                        l.intensity -= 10f * Time.deltaTime;
                    }
                }
            }
        }

        if (spriteFade) {
            // Each child sprite loses 1.25 alpha per second, so a fully opaque sprite is gone
            // after 0.8 seconds. Only the first sprite is checked for completion, and having no
            // sprites ends the fade at once.
            var sprites = GetComponentsInChildren<SpriteRenderer>();

            if (sprites.Length != 0) {
                for (int i = 0; i < sprites.Length; i++) {
                    sprites[i].color -= new Color(0f, 0f, 0f, 1.25f * Time.deltaTime);
                }

                if (sprites[0].color.a <= 0f) {
                    spriteFade = false;
                }
            } else {
                spriteFade = false;
            }
        }

        if (materialFade) {
            // Renderers that carry a TextMesh, which covers the label sides and the outline
            // clones, are nulled out of this local array so that only the object's own meshes
            // fade. If none remain, the fade ends.
            MeshRenderer[] mrs = GetComponentsInChildren<MeshRenderer>();

            for (int i = 0; i < mrs.Length; i++) {
                if (mrs[i].GetComponent<TextMesh>() != null) {
                    mrs[i] = null;
                }
            }

            bool check = false;
            for (int i = 0; i < mrs.Length; i++) {
                if (mrs[i] != null) {
                    check = true;
                }
            }

            if (!check) {
                materialFade = false;
            }
            
            if (materialFade) {
                if (mrs.Length != 0) {
                    for (int i = 0; i < mrs.Length; i++) {
                        if (mrs[i] != null) {
                            // The "Done" tag makes the shader swap happen once per renderer.
                            // Vertex-tagged meshes get one shader, and other meshes get another
                            // unless the object is tagged Final. The object's own BoxCollider is
                            // disabled as well.
                            if (mrs[i].tag != "Done") {
                                if (mrs[i].gameObject.tag == "Vertex") {
                                    mrs[i].GetComponent<MeshRenderer>().material.shader = Shader.Find("Transparent/Specular VertexLit with Z");
                                } else if (gameObject.tag != "Final") {
                                    mrs[i].GetComponent<MeshRenderer>().material.shader = Shader.Find("Unlit/UnlitAlphaWithFade");
                                }

                                mrs[i].tag = "Done";
                                if (gameObject.GetComponent<BoxCollider>() != null) {
                                    gameObject.GetComponent<BoxCollider>().enabled = false;
                                }
                                
                            }
                        }
                    }

                    // Every material loses 1.25 alpha per second. Final objects lose 0.23 per
                    // second instead, so alpha 1 takes about 4.3 seconds to reach 0.
                    for (int i = 0; i < mrs.Length; i++) {
                        if (mrs[i] != null) {
                            foreach (var m in mrs[i].materials) {
                                if (gameObject.tag != "Final") {
                                    m.color -= new Color(0f, 0f, 0f, 1.25f * Time.deltaTime);
                                } else {
                                    m.color -= new Color(0f, 0f, 0f, 0.23f * Time.deltaTime);
                                }
                            }
                        }
                    }

                    // The fade ends as soon as any remaining renderer's first material reaches
                    // zero alpha, even if other renderers are still visible.
                    for (int i = 0; i < mrs.Length; i++) {
                        if (mrs[i] != null) {
                            if (mrs[i].material.color.a <= 0f) {
                                materialFade = false;
                            }
                        }
                    }
                } else {
                    materialFade = false;
                }
            }
        }

        // Because && binds tighter than ||, this is true when: exception is set; or a non-key,
        // non-vain object is seen while the chapter is playing or something is held; or a key
        // non-container object is seen while the chapter is playing; or a vain non-container
        // object is seen while something is held; or a vain object is seen while a question is
        // shown.
        if (exception || (!keyObject && ((chapterLogic.isPlaying) || myCamera.holdingObject) 
                && !isVain) || (keyObject && !isContainer && chapterLogic.isPlaying || (isVain && !isContainer && myCamera.holdingObject
                || (isVain && decisions.questionOn)))
            ) {
            usabilityBlinder = true;
        } else {
            usabilityBlinder = false;
        }

        // Fade-out: the label loses 1 alpha per second, or 0.3 when any FinalObject exists in the
        // scene. Once alpha drops below 0.01, the label snaps to transparent, the outlines are
        // destroyed and both sides are deactivated.
        if (textFadeIn == -1) {
            if (frontRenderer.material.color.a >= 0.01) {
                if (FindObjectOfType<FinalObject>() == null) {
                    frontRenderer.material.color -= new Color(0f, 0f, 0f, 1f * Time.deltaTime);
                    backRenderer.material.color -= new Color(0f, 0f, 0f, 1f * Time.deltaTime);
                } else {
                    frontRenderer.material.color -= new Color(0f, 0f, 0f, 0.3f * Time.deltaTime);
                    backRenderer.material.color -= new Color(0f, 0f, 0f, 0.3f * Time.deltaTime);
                }
            } else {
                frontRenderer.material.color = alphablack;
                backRenderer.material.color = alphablack;
                textFadeIn = 0;

                if (instantiated) {
                    RemoveOutline();
                }

                frontSide.SetActive(false);
                backSide.SetActive(false);
            }
        }

        // Fade-in stops at alpha 0.99. From 0 this takes about 1 second normally, or about 2
        // seconds while disappearing, when no outline is built.
        if (textFadeIn == 1) {
            if (frontRenderer.material.color.a < 0.99) {
                if (!disappearing) {
                    frontRenderer.material.color += new Color(0f, 0f, 0f, 1f * Time.deltaTime);
                    backRenderer.material.color += new Color(0f, 0f, 0f, 1f * Time.deltaTime);
                } else {
                    frontRenderer.material.color += new Color(0f, 0f, 0f, 0.5f * Time.deltaTime);
                    backRenderer.material.color += new Color(0f, 0f, 0f, 0.5f * Time.deltaTime);
                }

                if (!disappearing) {
                    MakeOutline();
                }
            } else {
                textFadeIn = 0;
            }
        }

        // This runs after the fade steps, so selection forces textFadeIn back to 1 every frame and
        // overrides any fade-out. An unselected non-key object is set to fade out, and its
        // outlines fade with it.
        if (isSelected) {
            frontSide.SetActive(true);
            backSide.SetActive(true);

            textFadeIn = 1;

            if (!sawForAchievement) {
                // By operator precedence, any selection in Chapter 2 counts, while in Chapter 3
                // only selections showing upsetName count. sawForAchievement limits each object to
                // one count.
                if (SceneManager.GetActiveScene().name == "Chapter 2" || SceneManager.GetActiveScene().name == "Chapter 3" && frontSide.GetComponent<TextMesh>().text == upsetName) {
                    sawForAchievement = true;
                } else if (SceneManager.GetActiveScene().name == "Chapter 4" && frontSide.GetComponent<TextMesh>().text != string.Empty) {
                    sawForAchievement = true;
                    if (objectName != "Carpet" && objectName != string.Empty && objectName != "Toilet" && objectName != "Dropped Food Flakes") {
                        chapterLogic.finalAchievementObjects++;

                        if (chapterLogic.finalAchievementObjects == 27) {
                            chapterLogic.UnlockAchievementHelper("ALL_OBJECTS");
                        }
                    }
                }
            }
        } else if (!keyObject) {
            textFadeIn = -1;

            if (instantiated) {
                MakeOutline();
            }
        }

        if (Input.GetMouseButtonDown(0) && !usabilityBlinder) {
            // Parsed as: chapter not playing, or a container, or a vain object while nothing is
            // held and no question is shown.
            if (!chapterLogic.isPlaying || isContainer || isVain && !myCamera.holdingObject && !decisions.questionOn) {
                // Only marks the object when a Phone exists in the scene. When the phone is on or
                // the game is paused, the click does nothing here.
                if (phone != null && !chapterLogic.paused && isSelected && !phone.on) {
                    toProcess = true;
                }
                // Pickup requires every condition at once. inUse and holdingObject prevent a
                // second pickup, and keyObject keeps the label from fading out while the object is
                // held.
                if (takeable && !chapterLogic.isPlaying && isSelected && !inUse && !myCamera.holdingObject && (phone == null || !phone.on)
                    && !chapterLogic.paused) {
                    keyObject = true;

                    // The object is reparented to the camera, drawn above other sprites through
                    // the SpriteRenderer this line requires, moved to layer 8, and halved in size,
                    // for example from scale (2,2,2) to (1,1,1). It is then placed 0.9 units ahead
                    // along the camera's local z axis.
                    transform.parent = myCamera.transform;
                    myCamera.holdingObject = true;

                    gameObject.GetComponent<SpriteRenderer>().sortingOrder = 5;
                    gameObject.layer = 8;


                    transform.localRotation = Quaternion.identity;
                    transform.localScale = new Vector3(transform.localScale.x * 0.5f, transform.localScale.y * 0.5f, transform.localScale.z * 0.5f);
                    transform.localPosition = new Vector3(0f, 0f, 0.9f);

                    inUse = true;
                }
            }
        }
    }
}
