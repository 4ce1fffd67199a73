/*
 * Homing bullet: each physics step it turns toward its target if one is set, moves forward at
 * moveSpeed and spins. It is recycled without an explosion after 3 seconds.
 */
using UnityEngine;

public class PlaneBullet : Bullet {

    private float delayTime;

	void Awake(){
		trans = transform;
		enabled = true;
	}

	void FixedUpdate () {
		float dt = Time.fixedDeltaTime;

		delayTime += dt;
		if (delayTime > 3){
			recycleSelf(false);
		}else{
			if (null!=target){
				trans.LookAt(target);
			}
			trans.Translate(moveSpeed*dt*Global.VECTOR_FORWARD,Space.Self);
            checkRotate();
		}
	}

    public void reset(Transform posObj, Transform targetObj)
    {
        base.reset(posObj);

        delayTime = 0;
        target = targetObj;
        trans.rotation = PlayerCar.instance.trans.rotation;
    }

}
