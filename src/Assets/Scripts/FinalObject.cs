using UnityEngine;

// the thing from Chapter 1 that is left at the end of Chapter 4
public class FinalObject : MonoBehaviour
{
    public bool materialFade;

    // RoomObject fades the materials of an object tagged "Final" slowly and leaves its light on
    public void MakeFinalDisappear()
    {
        GetComponent<RoomObject>().materialFade = true;
        materialFade = true;
    }

    public void TurnOff()
    {
        GetComponentInChildren<Light>().enabled = false;
    }

    void Update()
    {
        if (materialFade)
        {
            materialFade = GetComponent<RoomObject>().materialFade;
        }
    }
}
