/*
 * Straight-flying bullet: reset aims it along the player car's rotation. Each physics step then
 * moves it forward and spins it, until it is recycled without an explosion after 1.5 seconds.
 */
using UnityEngine;

public class TankBullet : Bullet {

	private float delayTime;

	void Awake(){
		trans = transform;
		enabled = true;
	}

	void FixedUpdate () {
		float dt = Time.fixedDeltaTime;

		delayTime += dt;
		if (delayTime > 1.5f){
			recycleSelf(false);
		}else{
			trans.Translate(moveSpeed*dt*Global.VECTOR_FORWARD,Space.Self);
			checkRotate();
		}
	}

	public override void reset(Transform posObj){
        base.reset(posObj);

        delayTime = 0;
        trans.rotation = PlayerCar.instance.trans.rotation;
	}
}
