/*
 * Editor helper that runs once. It sets the SplineMesh y scale to 0.5, sorts the child spline
 * nodes by local z and renames them Node1 to NodeN. It then optionally writes the nodes into the
 * Spline and gives the Spline to a Scene on the parent. With autoDestroy set, it removes itself
 * afterwards.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class UpdateRoadSpline : MonoBehaviour {
	public	bool	updateSplineNodes = false;
	public	bool	autoDestroy = false;
	
	private	Transform	trans;
	void Update () {
		// Disabling itself first makes Update run only once, including in edit mode.
		this.enabled = false;
		
		trans = transform;
		
		doit();		
		if (autoDestroy)
			DestroyImmediate(this);
	}
	
	private void	doit()
	{			
		SplineMesh sm = trans.GetComponent<SplineMesh>();	
		if (sm != null)
		{
			Vector2	xyScale = sm.xyScale;
			xyScale.y = 0.5f;
			sm.xyScale = xyScale;
		}
		
		Spline spline = trans.GetComponent<Spline>();
		Scene scene = trans.parent != null ? trans.parent.GetComponent<Scene>() : null;
		if (spline != null)
		{
			List<SplineNode> nodeList = new List<SplineNode>();
			
			for (int i = 0; i < trans.childCount; i++)
			{
				nodeList.Add(trans.GetChild(i).GetComponent<SplineNode>());	
			}
			
			if (nodeList.Count > 0)
			{
				sortNodeList(	nodeList	);
				// After sorting, the node with the smallest local z becomes Node1.
				for (int i = nodeList.Count - 1; i >= 0; i--)
				{
					nodeList[i].name = "Node" + (i + 1);
				}
				
				if (updateSplineNodes)
					spline.splineNodesArray = nodeList;
			}
			
			if( scene != null )
				scene.spline = spline;
		}
	}
	
	/// <summary>
	/// Bubble sort by local z: it makes Count passes and swaps neighbours whenever the later node
	/// has the smaller z, leaving the list in ascending z order.
	/// </summary>
	private void	sortNodeList(List<SplineNode> list)
	{
		int	k = 0;
		for (int i = list.Count - 1; i >= 0; i--)
		{
			for (k = list.Count - 1; k > 0; k--)
			{
				SplineNode node = null;
				if( list[k].transform.localPosition.z < list[k - 1].transform.localPosition.z )
				{
					node = list[k];
					list[k] = list[k - 1];
					list[k - 1] = node;
					
				}
			}
		}
	}
}
