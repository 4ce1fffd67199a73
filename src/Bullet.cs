/*
 * Base for projectiles. reset places the bullet at a spawn transform and derives a spin vector
 * from rotateAxis and rotateSpeed. Subclasses apply that spin through checkRotate on each step and
 * hand the bullet back through recycleSelf.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {
	
	public float moveSpeed = 100;
	public float rotateSpeed = 5;
    public Transform[] rotateObjs;
    public Global.Axis rotateAxis;

    protected Transform trans;
    protected Vector3 objRotateSpeed;
    protected Transform target;
	
	public virtual void reset(Transform posObj){
		trans = transform;

        switch (rotateAxis)
        {
            case Global.Axis.Left:
                objRotateSpeed = Global.VECTOR_LEFT;
                break;
            case Global.Axis.Right:
                objRotateSpeed = Global.VECTOR_RIGHT;
                break;
            case Global.Axis.Forward:
                objRotateSpeed = Global.VECTOR_FORWARD;
                break;
            case Global.Axis.Back:
                objRotateSpeed = Global.VECTOR_BACK;
                break;
            case Global.Axis.Up:
                objRotateSpeed = Global.VECTOR_UP;
                break;
            case Global.Axis.Down:
                objRotateSpeed = Global.VECTOR_DOWN;
                break;
        }
		objRotateSpeed *= rotateSpeed;

		if (rotateObjs.Length>0){
			// Spin varies per shot between 0.75 and 1.25 times the base: rotateSpeed 5 gives 3.75
			// to 6.25 degrees per checkRotate call.
			objRotateSpeed *= Random.Range(0.75f,1.25f);
		}
		trans.position = posObj.position;
		trans.rotation = posObj.rotation;
	}
	
	protected void checkRotate(){
		for (int i= rotateObjs.Length-1;i>=0;i--){
			rotateObjs[i].Rotate(objRotateSpeed,Space.Self);
		}
	}

	public void recycleSelf(bool showBomb){
		if (showBomb){
			// showBomb adds an explosion effect at the current position before the transform is
			// returned to the game's recycler.
			Game.instance.showBombEf(trans.position,0.5f);
		}
		Game.instance.recycleTrans(trans);
	}

    public virtual bool isTarget(Transform targetObj)
    {
        // With no target set, any transform counts as the target.
        if (null == target)
        {
            return true;
        }
        return target == targetObj;
    }
}
