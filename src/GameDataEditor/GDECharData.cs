namespace GameDataEditor
{
/// <summary>
/// One character record. route lists the ways to get it (FREE, PAY, GIFT, NONE). key, name,
/// route, price, speed and dashTime are data only; isKeep and isNew change at run time and are
/// saved under key + "_isKeep" and key + "_isNew".
/// </summary>
public class GDECharData : IGDEData
{
	public GDECharData()
	{
		recordKey = string.Empty;
	}

	private static string keyKey  = "key";
	private static string nameKey  = "name";
	private static string routeKey  = "route";
	private static string priceKey  = "price";
	private static string speedKey  = "speed";
	private static string dashTimeKey  = "dashTime";
	private static string isKeepKey  = "isKeep";
	private static string isNewKey  = "isNew";

	private string _key;
	public string key
	{
		get
		{
			return _key;
		}
	}

	private string _name;
	public string name
	{
		get
		{
			return _name;
		}
	}

	private string _route;
	public string route
	{
		get
		{
			return _route;
		}
	}

	private float _price;
	public float price
	{
		get
		{
			return _price;
		}
	}

	private float _speed;
	public float speed
	{
		get
		{
			return _speed;
		}
	}

	private float _dashTime;
	public float dashTime
	{
		get
		{
			return _dashTime;
		}
	}

	private bool _isKeep;
	public bool isKeep
	{
		get
		{
			return _isKeep;
		}
		set
		{
            if( _isKeep != value )
            {
                _isKeep = value;
                GDEDataManager.SetBool(recordKey + "_" + isKeepKey, _isKeep);
            }
		}
	}

	private bool _isNew;
	public bool isNew
	{
		get
		{
			return _isNew;
		}
		set
		{
            if( _isNew != value )
            {
                _isNew = value;
                GDEDataManager.SetBool(recordKey + "_" + isNewKey, _isNew);
            }
		}
	}



	public override void LoadFromDict( string dataKey, System.Collections.Generic.Dictionary<string, System.Object> dict) 
	{
		recordKey = dataKey;
		if (dict == null) 
		{
			LoadFromSavedData (dataKey);
			return;
		}

		dict.TryGetString( keyKey, out _key);
		dict.TryGetString( nameKey, out _name);
		dict.TryGetString( routeKey, out _route);
		dict.TryGetFloat( priceKey, out _price);
		dict.TryGetFloat( speedKey, out _speed);
		dict.TryGetFloat( dashTimeKey, out _dashTime);
		dict.TryGetBool( isKeepKey, out _isKeep);
		dict.TryGetBool( isNewKey, out _isNew);

		LoadFromSavedData(dataKey);
	}

	/// <summary>
	/// Only the two run-time flags are ever saved, so only they are read back.
	/// </summary>
	public override void LoadFromSavedData(string dataKey)
	{
		recordKey = dataKey;
		_isKeep = GDEDataManager.GetBool(recordKey + "_" + isKeepKey, _isKeep);
		_isNew = GDEDataManager.GetBool(recordKey + "_" + isNewKey, _isNew);
	}
}
}
