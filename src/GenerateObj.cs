/*
 * Places a row of pooled coin or sugar items along a spline the first time the main camera comes
 * within a capped distance of the spline's first node. Awake registers the component with the root
 * Scene and disables its own updates; updateState then triggers generate once, until reset clears
 * the flag.
 */
using UnityEngine;

using System.Collections.Generic;

public class GenerateObj : MonoBehaviour
{
    public enum ObjType
    {
        Coin,
        Sugar
    }

    public ObjType type;
    public Transform objParent;

    public float objDis = 5;
    public WrapMode wrapMode = WrapMode.Once;
    private float objTimeDis;

    private Transform trans;
    private Scene scene;
    private bool generated;

    private Spline spline;
    private List<SplineNode> nodes;

    private Transform node0;
    private static float camFar = -1;

    void Awake()
    {
        trans = transform;
        scene = trans.root.GetComponent<Scene>();

        spline = trans.GetComponent<Spline>();
        // Spline-parameter step between items: a 50-unit spline with objDis 5 gives 1 / (50 / 5) =
        // 0.1.
        objTimeDis = 1f / (spline.Length / objDis);

        node0 = spline.splineNodesArray[0].transform;

        scene.addGenerator(this);

        // camFar is static, so it is computed once for all generators: the far clip plane capped
        // at 150, then squared to compare with SqrMagnitude.
        if (camFar < 0)
        {
            camFar = Game.mainCam.farClipPlane;

            if (camFar > 150)
            {
                camFar = 150;
            }

            camFar *= camFar;
        }

        generated = false;
        enabled = false;
    }

    public void reset()
    {
        generated = false;
    }

    void generate()
    {
        generated = true;

        if (objParent == null)
        {
            objParent = trans.root;
        }

        Transform newTrans = null;
        float timeDis = 0;
        Item item = null;
        string name = Global.ITEM_NAMES[(int)type];
        // Items go at t = 0, step, 2·step… while t is below 1, so a step of 0.1 places ten items
        // and none at t = 1.
        while (timeDis < 1)
        {
            item = Game.instance.getItem(name);
            newTrans = item.transform;

            newTrans.eulerAngles = Global.VECTOR_ZERO;
            newTrans.parent = objParent;

            newTrans.position = spline.GetPositionOnSpline(Game.WrapValue(timeDis, 0, 1, wrapMode));

            item.isDynamic = true;
            item.updateScene(scene);
            item.reset();
            timeDis += objTimeDis;
        }
    }

    public void updateState()
    {
        if (!generated && Vector3.SqrMagnitude(node0.position - Game.mainCamTrans.position) < camFar)
        {
            generate();
        }
    }
}
