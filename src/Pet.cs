using UnityEngine;

public class Pet : MonoBehaviour 
{
	public enum petAnimState
	{
		Fly,
		Skill
	}
	
	[HideInInspector]
	public Transform trans;
	
	private Animation anim;
	
	void Awake()
	{
		trans = transform;
		enabled = false;
	}
	
	/// <summary>
	/// Parents the pet under parent, resets its transform, and starts the looping fly animation. It
	/// must be called before doSkill, which needs anim.
	/// </summary>
	public void reset(Transform parent)
	{
		trans.parent = parent;
		trans.localPosition = Global.VECTOR_ZERO;
		trans.localEulerAngles = Global.VECTOR_ZERO;
		trans.localScale = Global.VECTOR_ONE;
		
		anim = trans.Find("Body").GetComponent<Animation>();
		anim.Play(petAnimState.Fly.ToString());
	}
	
	public void doSkill()
	{
		anim.Play(petAnimState.Skill.ToString());
	}

	// 动画完成后
	public void animOver(petAnimState state)
	{
		switch(state)
		{
		case petAnimState.Skill:
			anim.Play(petAnimState.Fly.ToString());
			break;
		}
	}
}
