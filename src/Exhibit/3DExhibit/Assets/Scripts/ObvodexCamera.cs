using UnityEngine;

public class ObvodexCamera : MonoBehaviour
{
	public Exhibit exhibit; // the exhibit under the crosshair, if any
	public float reach = 5f;

	void Update()
	{
		exhibit = null;
		RaycastHit hit;
		if (Physics.Raycast(transform.position, transform.forward, out hit, reach))
		{
			exhibit = hit.collider.GetComponent<Exhibit>();
		}
	}
}
