/*
 * Scales and recolours one piece of furniture. Some of this is driven by held keys. The rest is a
 * timed grow or shrink that other code starts by setting growing to 1 or -1. Update keeps that
 * timed scaling going each frame until the x scale passes a limit chosen by the object's name,
 * then sets growing back to 0.
 */
using UnityEngine;

public class Chair : MonoBehaviour {

	public Material blueWood;
	public Material greenWood;
	public Material darkWood;
	/// <summary>
	/// 1 means grow, -1 means shrink, and 0 means idle.
	/// </summary>
	public int growing;
	public Light spotlight;
	Vector3 spotlightRotation;

	// Use this for initialization
	void Start () {
	}

	/// <summary>
	/// For an object not named Chair, Guitar or Lamp, no branch matches. growing then stays nonzero
	/// and ChairGrow runs every frame without any effect.
	/// </summary>
	void ChairGrow(int n)
	{
		growing = n;


		if (n == 1) {
			if (this.gameObject.name == "Chair") {
				if (transform.localScale.x <= 0.063f) {
					// For example, at 0.01 per second a chair needs about 3 seconds to grow from
					// 0.033 to 0.063.
					transform.localScale += new Vector3 (0.01f * Time.deltaTime, 0.01f * Time.deltaTime, 0.01f * Time.deltaTime);
				} else
					growing = 0;
			}
			if (this.gameObject.name == "Guitar") {
				if (transform.localScale.x <= 0.082f) {
					transform.localScale += new Vector3 (0.01f * Time.deltaTime, 0.01f * Time.deltaTime, 0.01f * Time.deltaTime);
				} else
					growing = 0;
			}
			if (this.gameObject.name == "Lamp") {
				if (transform.localScale.x <= 0.035f) {
					transform.localScale += new Vector3 (0.005f * Time.deltaTime, 0.005f * Time.deltaTime, 0.005f * Time.deltaTime);
				} else
					growing = 0;
			}
		}
		if (n == -1) {
			if (this.gameObject.name == "Chair") {
				if (transform.localScale.x > 0.033) {
					transform.localScale -= new Vector3 (0.01f * Time.deltaTime, 0.01f * Time.deltaTime, 0.01f * Time.deltaTime);
				} else
					growing = 0;
			}
			if (this.gameObject.name == "Guitar") {
				if (transform.localScale.x > 0.05) {
					transform.localScale -= new Vector3 (0.01f * Time.deltaTime, 0.01f * Time.deltaTime, 0.01f * Time.deltaTime);
				} else
					growing = 0;
			}
			if (this.gameObject.name == "Lamp") {
				if (transform.localScale.x > 0.020) {
					transform.localScale -= new Vector3 (0.005f * Time.deltaTime, 0.005f * Time.deltaTime, 0.005f * Time.deltaTime);
				} else
					growing = 0;
			}
		}
	}

	// Update is called once per frame
	void Update () {
		if (growing != 0)			
			ChairGrow(growing);
		if (Input.GetKey(KeyCode.O))
		{
			transform.localScale += new Vector3 (0.1f, 0.1f, 0.1f) * Time.deltaTime;
		}
		if (Input.GetKey(KeyCode.I))
		{
			transform.localScale -= new Vector3 (0.1f, 0.1f, 0.1f) * Time.deltaTime;
		}
		if (Input.GetKey(KeyCode.Q))
		{
			// GetKey is true on every frame while the key is held, so the material is assigned
			// again each frame.
			GetComponent<MeshRenderer>().material= blueWood;
		}
		if (Input.GetKey(KeyCode.E))
		{
			GetComponent<MeshRenderer>().material = greenWood;
		}
		if (Input.GetKey(KeyCode.F))
		{
			GetComponent<MeshRenderer>().material = darkWood;
		}
	
	}


}
