/*
 * Tracks whether the player is inside one of two trigger zones, chosen by this object's name. The
 * fish-tank zone sets nearFishTank on the Chapter4_logic found in Start. The bathroom zone sets
 * this object's own inBathroomArea flag.
 */
using UnityEngine;

public class AreaCollider : MonoBehaviour {

	Chapter4_logic chapter4logic;

	public bool inBathroomArea;
	
	// Use this for initialization
	void Start () {
		chapter4logic = FindObjectOfType<Chapter4_logic> ();
	}

	void OnTriggerEnter (Collider col) {
		if (name == "FishAreaCollider") {
			chapter4logic.nearFishTank = true;
		}


		if (name == "BathroomAreaCollider") {
			inBathroomArea = true;
		}
	}

	void OnTriggerExit () {
		if (name == "FishAreaCollider") {
			chapter4logic.nearFishTank = false;
		}


		if (name == "BathroomAreaCollider") {
			inBathroomArea = false;

			// Leaving the bathroom once buried is set closes the door by zeroing its rotation,
			// clears doorOpen and hides the toilet.
			if (chapter4logic.buried) {
				chapter4logic.doorOpen = false;
				chapter4logic.bathroomDoor.transform.localEulerAngles = new Vector3(0, 0, 0);
				chapter4logic.toilet.gameObject.SetActive(false);
			}
		}
	}

	// Update is called once per frame
	void Update () {
		
	}
}
