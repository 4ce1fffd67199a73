/*
 * Turns off shadow casting and receiving on every renderer in its object's subtree, destroys their
 * Animator components when remAnimator is set, and then removes itself. Awake disables the
 * component, so this work runs on the first Update after something enables it again.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RemCastShadow : MonoBehaviour {
  public bool remAnimator = true;

	void Awake()
	{
	    enabled=false;
	}
	void Update() 
  {
    enabled=false;
    removeCastShadow(transform);
    // DestroyImmediate is required for removal in edit mode, where Destroy is not allowed.
    DestroyImmediate(this,false);
  }

  void removeCastShadow(Transform trans) {
    Renderer r = null;
    r = trans.GetComponent<Renderer>();
    if (r != null) {
      r.castShadows = false;
      r.receiveShadows = false;
    }
    if (remAnimator){
	  DestroyImmediate(trans.GetComponent<Animator>(),false);	
	}
    for (int i = trans.childCount - 1; i >= 0; i --) {
      r = trans.GetChild(i).GetComponent<Renderer>();
      if (r != null) {
        r.castShadows = false;
        r.receiveShadows = false;
      }
      if (remAnimator){
	      DestroyImmediate(trans.GetChild(i).GetComponent<Animator>(),false);	
	    }
      // The recursive call repeats the same steps on the child's own subtree, so the effect
      // reaches every depth.
      removeCastShadow(trans.GetChild(i));
    }
  }
}
