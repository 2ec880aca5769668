/*
 * Starts the idle animation of every child of the four named groups, each after its own random
 * delay of 0.2 to 2.5 seconds, so the figures do not move in step.
 */
using UnityEngine;
using System.Collections;

public class MenuAnimator : MonoBehaviour {
	private ControllerAnimator CA;

	// Use this for initialization
	void Start () {

		GameObject GO;
		string[] GOs = new string[]{"GroupOrc", "GroupUndead", "GroupSkull","GroupDwarf"};

		for(int i= 0; i < GOs.Length; i++) {
			GO = GameObject.Find(GOs[i]);
			foreach (Transform child in GO.transform) {
				CA = child.GetComponent<ControllerAnimator>();
				StartCoroutine(DelayAnim(CA));
			}
		}

	}

	IEnumerator DelayAnim(ControllerAnimator CA) {
		yield return new WaitForSeconds(Random.Range(0.2f,2.5f));
		CA.Idle = true;
		CA.PlayAnimation();
	}



}
