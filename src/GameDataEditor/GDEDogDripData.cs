namespace GameDataEditor
{
/// <summary>
/// One line of chatter, keyed by the DogDrip number. Data only, so nothing is saved.
/// </summary>
public class GDEDogDripData : IGDEData
{
	public GDEDogDripData()
	{
		recordKey = string.Empty;
	}

	private static string KoreanKey  = "Korean";

	private string _Korean;
	public string Korean
	{
		get
		{
			return _Korean;
		}
	}



	public override void LoadFromDict( string dataKey, System.Collections.Generic.Dictionary<string, System.Object> dict) 
	{
		recordKey = dataKey;
		if (dict == null) 
		{
			return;
		}

		dict.TryGetString( KoreanKey, out _Korean);
	}

	public override void LoadFromSavedData(string dataKey)
	{
		recordKey = dataKey;
	}
}
}
