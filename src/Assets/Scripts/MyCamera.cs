using UnityEngine;

// the player's camera: selects the room object under the crosshair
public class MyCamera : MonoBehaviour
{
    public bool holdingObject;
    public bool needToFocus; // turns to face item, for the ending
    public GameObject item;
    public float reach = 3f;

    void Update()
    {
        if (needToFocus && item != null)
        {
            transform.LookAt(item.transform);
        }

        // layer 8 holds what the player carries and what must not be selected
        RoomObject selected = null;
        RaycastHit hit;
        if (Physics.Raycast(transform.position, transform.forward, out hit, reach, ~(1 << 8)))
        {
            selected = hit.collider.GetComponent<RoomObject>();
        }

        foreach (RoomObject ro in FindObjectsOfType<RoomObject>())
        {
            ro.isSelected = ro == selected && ro.stillUsable;
        }
    }
}
