/*
 * Drives a piece's Animator from four request flags: callers set flags and call PlayAnimation,
 * which copies them to Animator parameters and then clears them, so each call acts only on fresh
 * requests.
 */
using UnityEngine;

public class ControllerAnimator : MonoBehaviour {
	
	public bool Idle = false;
	public bool Run = false;
	public bool Attack = false;
	public bool Die = false;
	
	private Animator anim;
	
	
	/* Random cicle between Idle Regular and Spellcast animation */
	int RandomBinary() { return Random.Range(0, 2); }


	
	public void PlayAnimation() {	
		if (!Idle) {
			anim.SetBool("IdleRegular", false);
			anim.SetBool("IdleSpellcast", false);
		} else {
			// The int overload of Random.Range excludes 2, so idle picks one of the two idle
			// states with even odds.
			if ( RandomBinary()==0) {				
				anim.SetBool("IdleRegular", Idle);
				anim.SetBool("IdleSpellcast", false);
			} else {
				anim.SetBool("IdleSpellcast", Idle);
				anim.SetBool("IdleRegular", false);
			
			}
		}
		anim.SetBool("Run", Run);
		anim.SetBool("Attack", Attack);
		anim.SetBool("DeathBack", Die);
	
		Idle = false;
		Run = false;
		Attack = false;
		Die = false;
	}
	
	
	void Awake() {
		if (GetComponent<Animator>()) {
			anim = GetComponent<Animator>();
		} else {
			anim = transform.FindChild("3DPiece").GetComponent<Animator>();
		}
	}
}
