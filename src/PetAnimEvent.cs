/*
 * Relays the Skill animation's end event to the parent Pet, which resumes flying.
 */
using UnityEngine;

public class PetAnimEvent : MonoBehaviour 
{
	private Pet pet;

	void Start() 
	{
		enabled = false;
		pet = transform.parent.GetComponent<Pet>();
	}

    public void skillOver()
    {
        pet.animOver(Pet.petAnimState.Skill);
    }
}
