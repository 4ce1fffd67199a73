/*
 * When the door-open animation event fires, shows the player's start car.
 */
using UnityEngine;

public class StartSceneAnimEvent : MonoBehaviour {

    void Awake()
    {
        enabled = false;
    }

	public void doorOpened(){
		PlayerCar.instance.showStartCar(true, 1.2f);
	}
}
