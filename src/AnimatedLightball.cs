/*
 * Moves the object endlessly around the objects tagged "DestinationsLightball" plus parent, at
 * speed units per second, which Start resets to 1.
 */
using UnityEngine;

public class AnimatedLightball : MonoBehaviour {
	
	GameObject[] DestinationsGO;
	int ArrayLen, NowDest, tmpDest;
	Vector3 Direction;
	float Distance;
	public float speed;
	public int parent;
	// Use this for initialization
	void Start () {
		DestinationsGO = GameObject.FindGameObjectsWithTag("DestinationsLightball"+parent);
		ArrayLen = DestinationsGO.Length;
		NowDest = 0;
		speed = 1f;
	}
	
	// Update is called once per frame
	void Update () {
		// The target is the entry after NowDest, wrapping to 0, and NowDest advances within 0.5
		// units of it, so with 3 entries the targets run 1, 2, 0, 1.
		tmpDest = NowDest + 1;
		if(tmpDest == ArrayLen) tmpDest = 0;

		Direction = DestinationsGO[tmpDest].transform.position - transform.position;
		transform.position += (Direction.normalized * Time.deltaTime * speed);
		
		Distance = Vector3.Distance(transform.position, DestinationsGO[tmpDest].transform.position);
		if(Distance < 0.5f) {
			NowDest++;
			if(NowDest == ArrayLen) NowDest = 0;
		}
	}
}
