/*
 * Trigger inside a segment: the first time a collider named "Cycle" enters while PlayerCar.isReady
 * is set, it asks Game to check the next segment, and reset rearms it. The Scene must be on the
 * root object.
 */
using UnityEngine;

public class SceneFlag : MonoBehaviour {
	
	[HideInInspector]
	public bool cycled;
	
	private Scene scene;
	
	void Awake () {
		scene = transform.root.GetComponent<Scene>();
		scene.addSceneFlag(this);
		enabled = false;
	}
	
	void OnTriggerEnter (Collider col){
		if (col.name.Equals("Cycle") && PlayerCar.isReady){
			checkCreateScene();
		}
	}
	
	public void reset(){
		cycled = false;
	}
	
	private void checkCreateScene(){
		if (!cycled){
			cycled = true;
			Game.instance.checkNextScene(scene);
		}
	}
	
	
	
}
