/*
 * Relays animation-event callbacks on a child object to the parent BaseBoss, tagging each with the
 * BossAnimState whose clip finished.
 */
using UnityEngine;

public class BossAnimEvent : MonoBehaviour {
	BaseBoss boss;

	void Awake(){
		enabled = false;
		// The BaseBoss must sit on the direct parent, because every callback below calls through
		// this reference.
		boss = transform.parent.GetComponent<BaseBoss>();
	}
	public void attack1Over(){ 
		boss.animEventTrigger(BaseBoss.BossAnimState.Attack1);
	}
	public void attack2Over(){ 
		boss.animEventTrigger(BaseBoss.BossAnimState.Attack2);
	}
	public void dieOver(){ 
		boss.animEventTrigger(BaseBoss.BossAnimState.Die);
	}
	public void appearOver(){ 
		boss.animEventTrigger(BaseBoss.BossAnimState.Appear);
	}
}
