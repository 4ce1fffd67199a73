using UnityEngine;

public class AutoDestroy : MonoBehaviour {

	public float delyTime;
    public bool disableChild;

    void Awake()
    {
        // Forced on so FixedUpdate runs; each step counts delyTime down, and the object is destroyed
        // once it is negative.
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
		delyTime -= Time.fixedDeltaTime;
		if (delyTime < 0){
			enabled = false;

			Destroy(gameObject);
		}
	}
}
