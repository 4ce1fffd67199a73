using UnityEngine;

public class AutoDestroy : MonoBehaviour {

	public float delyTime;
    public bool disableChild;

    void Awake()
    {
        // Forced on so FixedUpdate runs; the object is destroyed on the first step with a negative
        // delyTime.
        enabled = true;
        if (disableChild)
        {
            Transform trans = transform;
            for (int i = trans.childCount-1; i >= 0 ; i--)
            {
                trans.GetChild(i).gameObject.SetActive(false);
            }
        }
    }

	void FixedUpdate () {
		if (delyTime < 0){
			enabled = false;

			Destroy(gameObject);
		}
	}
}
