namespace Falling
{
	/// <summary>
	/// The characters in the order of the Char_ keys of GDEItemKeys; the value is the index into
	/// GameData's character table.
	/// </summary>
	public enum CharKey
	{
		SmartPenguin,
		DepressedLion,
		FlamboyantBuffalo,
		HungryElephant,
		SleepyPanda,
		CutieRaccoon,
		HiphopDog,
		Apple,
		Book,
		Burger,
		Cake,
		ChickenMeat,
		Chiller,
		CoffeeCup,
		Cookie,
		CupCake,
		Donut,
		EnergyCan,
		Handbag,
		HotDog,
		Longboard,
		Orange,
		Pizza,
		SmartPhone,
		SportsBag,
		SteakMeat,
		Weight,
		DummyChar,
		CHAR_KEY_MAX,
	}

	/// <summary>
	/// Names of the localized text records read through GameData.GetStr.
	/// </summary>
	public enum StringKey
	{
		NOTICE,
		ALREADY_PURCHASED,
		EXIT,
		ARE_YOU_SURE,
		YES,
		NO,
		OK,
	}

	public enum GameMenu
	{
		Result,
	}

	/// <summary>
	/// Tag names, also used as layer names (CharacterSelect).
	/// </summary>
	public enum Tags
	{
		Exploder,
		PhaseChange,
		Item,
		CharacterSelect,
	}
}
