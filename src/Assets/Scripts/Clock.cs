/*
 * Turns running hour, minute and second counts into rotations of three clock hands, advancing only
 * while ChapterLogic is not paused.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class Clock : MonoBehaviour
{
    public float hour;
    public float minute;
    public float second;

    public GameObject hourArrow;
    public GameObject minuteArrow;
    public GameObject secondArrow;

    private float hOriginalRotation;
    private float mOriginalRotation;

    private ChapterLogic chapterLogic;
    // Use this for initialization
    void Start()
    {
        chapterLogic = FindObjectOfType<ChapterLogic>();
        hOriginalRotation = hourArrow.transform.localEulerAngles.z;
        mOriginalRotation = minuteArrow.transform.localEulerAngles.z;
    }

    /// <summary>
    /// Angles come from the hour, minute and second fields, offset by each hand's starting rotation
    /// except for the second hand: 30° per hour and 6° per minute, plus smaller per-second steps.
    /// For example, 3:30:00 puts the hour hand 105° and the minute hand 180° from their starts.
    /// </summary>
    void SetArrows(float h, float m, float s)
    {
        hourArrow.transform.localEulerAngles = new Vector3(0f, 0f, hOriginalRotation + hour * 30f + minute * .5f + second * .0083f);
        minuteArrow.transform.localEulerAngles = new Vector3(0f, 0f, mOriginalRotation + minute * 6f + second * .1f);
        secondArrow.transform.localEulerAngles = new Vector3(0f, 0f, second * 6);
    }

    // Update is called once per frame
    void Update()
    {
        if (chapterLogic.paused != true)
        {
            SetArrows(hour, minute, second);
            second += Time.deltaTime;

            // Carries seconds into minutes and minutes into hours, with hours wrapping at 12.
            if (second >= 60)
            {
                second -= 60;
                minute++;

                if (minute == 60)
                {
                    minute = 0;
                    hour++;

                    if (hour == 12)
                    {
                        hour = 0;
                    }

                }
            }
        }

    }
}
