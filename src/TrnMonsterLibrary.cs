/*
 * Declares the monster library record, whose only field getState starts at 0.
 */
using LitJson;


public class JsonData_TrnMonsterLibrary : JsonData {
}

[System.Serializable]
public class TrnMonsterLibrary : ISetting
{
	public int getState = 0;
}
