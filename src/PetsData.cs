/*
 * Loads pet definitions from the Data/PetsData JSON resource once, on first access through
 * Instance, into an array indexed by pet id. IsPetLevelMax checks a player's stored pet level
 * against that table.
 */
using UnityEngine;
using LitJson;

public class PetsData
{
    private static PetsData _Instance;
	public int PetsAmount;
	public PetData[] AllPetsData;
	
	
	public struct PetData
	{
		public string Name;

		public int Star;

		public int MaxLevel;

        public PetSkill Skill;

		public string PSDescribe;

		public int[] PSLevelValue;
	}

    public static PetsData Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = new PetsData();
                _Instance.ReadPetsData();
            }
            return _Instance;
        }
    }

    private void ReadPetsData()
    {
        JsonData jsonD = JsonMapper.ToObject<JsonData>((Resources.Load("Data/PetsData", typeof(TextAsset)) as TextAsset).text);
        PetsAmount = (int)jsonD["PetsAmount"];
        AllPetsData = new PetData[this.PetsAmount];
        // Entry keys are one-based, so with PetsAmount 3, slots 0 to 2 are read from Pet1, Pet2
        // and Pet3.
        for (int i = 0; i < PetsAmount; ++i)
        {
            JsonData petJson = jsonD["Pet" + (i + 1)];
            AllPetsData[i].Name = (string) petJson["Name"];
            AllPetsData[i].Star = (int)petJson["Star"];
            AllPetsData[i].MaxLevel = (int)petJson["MaxLevel"];
            // Enum.Parse matches the name case-sensitively and throws if the text names no
            // PetSkill member.
            AllPetsData[i].Skill = (PetSkill)System.Enum.Parse(typeof(PetsData.PetSkill), (string)petJson["PetSkill"]);
            AllPetsData[i].PSDescribe = (string) petJson["PSDescribe"];
            AllPetsData[i].PSLevelValue = JsonMapper.ToObject<int[]>(petJson["PSLevelValue"].ToJson());
        }
    }

    public bool IsPetLevelMax(int petId)
    {
        // The stored value is offset by 9527, so a pet whose MaxLevel is 5 counts as maxed when
        // its stored value is 9531.
        return PlayerData.PetsData[petId] - 9527 + 1 == AllPetsData[petId].MaxLevel;
    }

    public enum PetSkill
    {
        Magnet,
        DoubleRward,
        Sheild,
        MoreGas,
        Sprit,
        ReviveFree
    }
}
