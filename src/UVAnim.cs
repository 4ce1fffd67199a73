/*
 * Steps a material's main texture offset through a countX by countY sprite sheet at animSpeed
 * frames per second.
 */
using UnityEngine;

public class UVAnim : MonoBehaviour
{
	private float offsetX,offsetY;
	public int animSpeed=10;
	public int countX = 4; 
	public int countY = 4; 
	private Vector2 singleTexSize;
	private float uvTime=0.0f;
	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{ 

			float frame=(Mathf.Floor(uvTime*animSpeed)); 
			offsetX=frame/countX;
			// Example with a 4 by 4 sheet at frame 5: offsetX is 5/4 = 1.25, and offsetY is
			// -(5-1)/4/4 = -0.25.
			offsetY=-(frame-(frame%(countX)))/countY/countX;
			renderer.material.SetTextureOffset ("_MainTex", new Vector2 (offsetX, offsetY));
			uvTime+=Time.deltaTime;
			
	}
	

	
	
}
