/*
 * Loads lottery tables from the Data/LotteryData JSON resource: a table count, a per-table rate
 * array, and one Table per index, each holding parallel reward type, value and rate arrays.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using LitJson;

public class LotteryDataManger : MonoBehaviour {

	public int TableAmount = 0;
	public int[] TableRate = null;
	public List<Table> Tables = new List<Table>();

	[Serializable]
	public struct Table{
		public UILotteryForm.LotteryResultType[] RewardType;
		public int[] RewardValue;
		public int[] RewardRate;
	}

	public void ReadLotteryData(){       

		// Cleared first, so a repeated call replaces the tables instead of appending to them.
		Tables.Clear();

		{
			JsonData jd = JsonMapper.ToObject<JsonData>(Resources.Load<TextAsset>("Data/LotteryData").text);

			TableAmount = (int)jd["TableAmount"];
			Table table = new Table();
			JsonData jdtable;
			
			table.RewardType = null;
			table.RewardValue = null;
			table.RewardRate = null;

			TableRate = JsonMapper.ToObject<int[]>(jd["TableRate"].ToJson());
			// Table keys are 1-based, so i = 0 reads "Table1".
			for(int i = 0; i < TableAmount; i++)
			{
				jdtable = jd["Table" + (i+1)];
				string[] typeNames = JsonMapper.ToObject<string[]>(jdtable["RewardType"].ToJson());
				table.RewardType = new UILotteryForm.LotteryResultType[typeNames.Length];
				for(int j = 0; j < typeNames.Length; j++)
				{
					// Enum.Parse throws ArgumentException for any name that is not in
					// LotteryResultType.
					table.RewardType[j] = (UILotteryForm.LotteryResultType)Enum.Parse(typeof(UILotteryForm.LotteryResultType), typeNames[j]);
				}
				table.RewardValue = JsonMapper.ToObject<int[]>(jdtable["RewardValue"].ToJson());
				table.RewardRate = JsonMapper.ToObject<int[]>(jdtable["RewardRate"].ToJson());
				
				// Table is a struct, so Add stores a copy; the fresh arrays created on each pass
				// keep the entries separate.
				Tables.Add(table);
			}
		}
	}
}
