/*
 * Turns the object this is attached to so it faces a target that is found again by tag every
 * frame. Start caches the scene's GameControll, whose counters Update reads. Update compares the
 * current level argument against a fixed set of strings and, for some levels, moves to a second
 * target once a counter reaches two. An argument that matches none of them leaves the rotation
 * untouched.
 */
using UnityEngine;

public class Arrow : MonoBehaviour {


	/// <summary>
	/// Holds the last object found by tag in Update. It is overwritten each frame and becomes null
	/// when no tagged object exists.
	/// </summary>
	public GameObject SearchAnimal;
	/// <summary>
	/// Scene controller whose counters decide the target. Start assigns it, so any value set in the
	/// Inspector is replaced.
	/// </summary>
	public GameControll gamOb;
	// Use this for initialization
	void Start () {

		// The single-tag levels never read gamOb, so only the staged levels depend on this lookup
		// finding an object.
		gamOb = FindObjectOfType(typeof(GameControll)) as GameControll;
	
	}
	
	// Update is called once per frame
	void Update () {

		// The argument strings are distinct, so at most one block runs per frame. If no object has
		// the tag, the arrow keeps its previous facing.
		if (MadLevelManager.MadLevel.arguments == "A1") {
			SearchAnimal = GameObject.FindWithTag ("Enemy");
			if (SearchAnimal != null)
				transform.LookAt (SearchAnimal.transform);
		}

		if (MadLevelManager.MadLevel.arguments == "A2") {
			SearchAnimal = GameObject.FindWithTag ("Enemy");
			if (SearchAnimal != null)
				transform.LookAt (SearchAnimal.transform);
		}

		if (MadLevelManager.MadLevel.arguments == "A3") {
			SearchAnimal = GameObject.FindWithTag ("Hu");
			if (SearchAnimal != null)
				transform.LookAt (SearchAnimal.transform);
		}

		if (MadLevelManager.MadLevel.arguments == "A4") {
			// For staged levels, the first block aims at the first tag while its counter is
			// between 0 and 2. The second block may then override that aim in the same frame.
			if (gamOb.Horse_Count >= 0 && gamOb.Horse_Count <= 2) {
				SearchAnimal = GameObject.FindWithTag ("Ho");
				if (SearchAnimal != null)
					transform.LookAt (SearchAnimal.transform);
			}

			// At exactly two, both conditions hold, and this block's LookAt runs last. For
			// example, with Horse_Count 2 and Goat_Count 1 the arrow faces the Go object. At
			// Horse_Count 3 neither block runs, and the arrow keeps its last facing.
			if (gamOb.Horse_Count == 2 && gamOb.Goat_Count <= 2) {
				SearchAnimal = GameObject.FindWithTag ("Go");
				if (SearchAnimal != null)
					transform.LookAt (SearchAnimal.transform);
			}
		}

		if (MadLevelManager.MadLevel.arguments == "A5") {
			if (gamOb.GermanShepherd >= 0 && gamOb.GermanShepherd <= 2) {
				SearchAnimal = GameObject.FindWithTag ("Gr");
				if (SearchAnimal != null)
					transform.LookAt (SearchAnimal.transform);
			}

			if (gamOb.GermanShepherd == 2 && gamOb.Hen_Count <= 2) {
				SearchAnimal = GameObject.FindWithTag ("He");
				if (SearchAnimal != null)
					transform.LookAt (SearchAnimal.transform);
			}
		}

		if (MadLevelManager.MadLevel.arguments == "A6") {
			if (gamOb.Dachshund_Count >= 0 && gamOb.Dachshund_Count <= 2) {
				SearchAnimal = GameObject.FindWithTag ("Da");
				if (SearchAnimal != null)
					transform.LookAt (SearchAnimal.transform);
			}

			if (gamOb.Dachshund_Count == 2 && gamOb.Wolf_Count <= 2) {
				SearchAnimal = GameObject.FindWithTag ("Wo");
				if (SearchAnimal != null)
					transform.LookAt (SearchAnimal.transform);
			}
		}

		if (MadLevelManager.MadLevel.arguments == "A7") {
			if (gamOb.Pig_Count >= 0 && gamOb.Pig_Count <= 2) {
				SearchAnimal = GameObject.FindWithTag ("Pi");
				if (SearchAnimal != null)
					transform.LookAt (SearchAnimal.transform);
			}

			if (gamOb.Pig_Count == 2 && gamOb.Sheep_Count <= 2) {
				SearchAnimal = GameObject.FindWithTag ("She");
				if (SearchAnimal != null)
					transform.LookAt (SearchAnimal.transform);
			}
		}

		if (MadLevelManager.MadLevel.arguments == "A8") {
			if (gamOb.Cow_Count >= 0 && gamOb.Cow_Count <= 2) {
				SearchAnimal = GameObject.FindWithTag ("Co");
				if (SearchAnimal != null)
					transform.LookAt (SearchAnimal.transform);
			}

			if (gamOb.Cow_Count == 2 && gamOb.Goat_Count <= 2) {
				SearchAnimal = GameObject.FindWithTag ("Go");
				if (SearchAnimal != null)
					transform.LookAt (SearchAnimal.transform);
			}
		}

		if (MadLevelManager.MadLevel.arguments == "A9") {
			SearchAnimal = GameObject.FindWithTag ("Civ");
			if (SearchAnimal != null)
				transform.LookAt (SearchAnimal.transform);
		}

		// Uses the same tags and thresholds as A4.
		if (MadLevelManager.MadLevel.arguments == "A10") {
			if (gamOb.Horse_Count >= 0 && gamOb.Horse_Count <= 2) {
				SearchAnimal = GameObject.FindWithTag ("Ho");
				if (SearchAnimal != null)
					transform.LookAt (SearchAnimal.transform);
			}

			if (gamOb.Horse_Count == 2 && gamOb.Goat_Count <= 2) {
				SearchAnimal = GameObject.FindWithTag ("Go");
				if (SearchAnimal != null)
					transform.LookAt (SearchAnimal.transform);
			}
		}

		if (MadLevelManager.MadLevel.arguments == "A11") {
			if (gamOb.Fox_Count >= 0 && gamOb.Fox_Count <= 2) {
				SearchAnimal = GameObject.FindWithTag ("Fo");
				if (SearchAnimal != null)
					transform.LookAt (SearchAnimal.transform);
			}

			if (gamOb.Fox_Count == 2 && gamOb.Sheep_Count <= 2) {
				SearchAnimal = GameObject.FindWithTag ("She");
				if (SearchAnimal != null)
					transform.LookAt (SearchAnimal.transform);
			}
		}

		// A12 aims at the Ho tag with no counter check, unlike A4 and A10.
		if (MadLevelManager.MadLevel.arguments == "A12") {
			SearchAnimal = GameObject.FindWithTag ("Ho");
			if (SearchAnimal != null)
				transform.LookAt (SearchAnimal.transform);
		}

		if (MadLevelManager.MadLevel.arguments == "A13") {
			SearchAnimal = GameObject.FindWithTag ("Civ");
			if (SearchAnimal != null)
				transform.LookAt (SearchAnimal.transform);
		}

		if (MadLevelManager.MadLevel.arguments == "A14") {
			if (gamOb.Wolf_Count >= 0 && gamOb.Wolf_Count <= 2) {
				SearchAnimal = GameObject.FindWithTag ("Wo");
				if (SearchAnimal != null)
					transform.LookAt (SearchAnimal.transform);
			}

			// Follows the same staged pattern, here moving from the Wo tag to Gr once Wolf_Count
			// is two.
			if (gamOb.Wolf_Count == 2 && gamOb.GermanShepherd <= 2) {
				SearchAnimal = GameObject.FindWithTag ("Gr");
				if (SearchAnimal != null)
					transform.LookAt (SearchAnimal.transform);
			}
		}
	

	}
}
