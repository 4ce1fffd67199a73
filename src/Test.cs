/*
 * Loads the text assets Data/level0 and Data/level0_Teach from Resources, parses each with LitJson
 * and logs, as errors, the raw text next to the re-serialized JSON. It runs in the editor too.
 * Awake disables the component, and Update disables it again if it is re-enabled.
 */
using UnityEngine;
using LitJson;

[ExecuteInEditMode]
public class Test : MonoBehaviour {

    public Transform testPrefab;
    public Transform child;
    private Rigidbody rigid;
    private Transform trans;
    private float intervalTime;


    void Awake()
    {
        enabled = false;
        trans = transform;

        #region load file...
        string filePath1 = "level0";
        // A missing asset returns null, and reading its text then throws.
        TextAsset t = Resources.Load<TextAsset>("Data/" + filePath1);
        Debug.LogError("load txt " + filePath1 + ": \n" + t.text);
        JsonData j = JsonMapper.ToObject(t.text);
        Debug.LogError("read json " + filePath1 + ": \n" + j.ToJson());
        string filePath = "level0"+"_Teach";
        t = Resources.Load<TextAsset>("Data/" + filePath);
        Debug.LogError("load txt " + filePath + ": \n" + t.text);
        j = JsonMapper.ToObject(t.text);
        Debug.LogError("read json " + filePath + ": \n" + j.ToJson());
        #endregion
    }

    void Update()
    {
        enabled = false;
    }


    public enum Dir
    {
        Up = 0,
        Down = 1,
        Left = 2,
        Right = 3,
        Forward = 4,
        Back = 5
    }

    public Dir moveDir = Dir.Forward;
    public float moveSpeed = 10;
    Vector3 speed = Vector3.one;
}
