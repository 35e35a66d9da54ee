/*
 * Publishes fixed key strings as public static fields, grouped by prefix: DogDrip_0 through
 * DogDrip_90, then String_, Option_ and Char_. The fields are not readonly, so an assignment
 * anywhere changes the value every later reader sees.
 */
namespace GameDataEditor
{
public class GDEItemKeys
{
	/// <summary>
	/// The constructor does nothing; every member is static, so callers read the fields through the
	/// class name without creating an instance.
	/// </summary>
	public GDEItemKeys()
	{
	}

	/// <summary>
	/// Each DogDrip field holds its own suffix as text, 91 fields in all from 0 to 90; because they
	/// are strings they compare and sort as text, so an ordinal sort puts 10 before 2, and a caller
	/// that needs numeric order has to parse them.
	/// </summary>
	public static string DogDrip_0 = "0";
	public static string DogDrip_1 = "1";
	public static string DogDrip_2 = "2";
	public static string DogDrip_3 = "3";
	public static string DogDrip_4 = "4";
	public static string DogDrip_5 = "5";
	public static string DogDrip_6 = "6";
	public static string DogDrip_7 = "7";
	public static string DogDrip_8 = "8";
	public static string DogDrip_9 = "9";
	public static string DogDrip_10 = "10";
	public static string DogDrip_11 = "11";
	public static string DogDrip_12 = "12";
	public static string DogDrip_13 = "13";
	public static string DogDrip_14 = "14";
	public static string DogDrip_15 = "15";
	public static string DogDrip_16 = "16";
	public static string DogDrip_17 = "17";
	public static string DogDrip_18 = "18";
	public static string DogDrip_19 = "19";
	public static string DogDrip_20 = "20";
	public static string DogDrip_21 = "21";
	public static string DogDrip_22 = "22";
	public static string DogDrip_23 = "23";
	public static string DogDrip_24 = "24";
	public static string DogDrip_25 = "25";
	public static string DogDrip_26 = "26";
	public static string DogDrip_27 = "27";
	public static string DogDrip_28 = "28";
	public static string DogDrip_29 = "29";
	public static string DogDrip_30 = "30";
	public static string DogDrip_31 = "31";
	public static string DogDrip_32 = "32";
	public static string DogDrip_33 = "33";
	public static string DogDrip_34 = "34";
	public static string DogDrip_35 = "35";
	public static string DogDrip_36 = "36";
	public static string DogDrip_37 = "37";
	public static string DogDrip_38 = "38";
	public static string DogDrip_39 = "39";
	public static string DogDrip_40 = "40";
	public static string DogDrip_41 = "41";
	public static string DogDrip_42 = "42";
	public static string DogDrip_43 = "43";
	public static string DogDrip_44 = "44";
	public static string DogDrip_45 = "45";
	public static string DogDrip_46 = "46";
	public static string DogDrip_47 = "47";
	public static string DogDrip_48 = "48";
	public static string DogDrip_49 = "49";
	public static string DogDrip_50 = "50";
	public static string DogDrip_51 = "51";
	public static string DogDrip_52 = "52";
	public static string DogDrip_53 = "53";
	public static string DogDrip_54 = "54";
	public static string DogDrip_55 = "55";
	public static string DogDrip_56 = "56";
	public static string DogDrip_57 = "57";
	public static string DogDrip_58 = "58";
	public static string DogDrip_59 = "59";
	public static string DogDrip_60 = "60";
	public static string DogDrip_61 = "61";
	public static string DogDrip_62 = "62";
	public static string DogDrip_63 = "63";
	public static string DogDrip_64 = "64";
	public static string DogDrip_65 = "65";
	public static string DogDrip_66 = "66";
	public static string DogDrip_67 = "67";
	public static string DogDrip_68 = "68";
	public static string DogDrip_69 = "69";
	public static string DogDrip_70 = "70";
	public static string DogDrip_71 = "71";
	public static string DogDrip_72 = "72";
	public static string DogDrip_73 = "73";
	public static string DogDrip_74 = "74";
	public static string DogDrip_75 = "75";
	public static string DogDrip_76 = "76";
	public static string DogDrip_77 = "77";
	public static string DogDrip_78 = "78";
	public static string DogDrip_79 = "79";
	public static string DogDrip_80 = "80";
	public static string DogDrip_81 = "81";
	public static string DogDrip_82 = "82";
	public static string DogDrip_83 = "83";
	public static string DogDrip_84 = "84";
	public static string DogDrip_85 = "85";
	public static string DogDrip_86 = "86";
	public static string DogDrip_87 = "87";
	public static string DogDrip_88 = "88";
	public static string DogDrip_89 = "89";
	/// <summary>
	/// Nothing marks the end of the numbered run, so code that loops over DogDrip keys must itself
	/// know that 90 is the last one.
	/// </summary>
	public static string DogDrip_90 = "90";
	/// <summary>
	/// Each String field's value equals its name minus the prefix; if one is used as the key of a
	/// GDEStringData record, its saved names become OPTION_LANGUAGE_English and
	/// OPTION_LANGUAGE_Korean, because that class appends an underscore and the field name to the
	/// key.
	/// </summary>
	public static string String_OPTION_LANGUAGE = "OPTION_LANGUAGE";
	public static string String_OPTION_MUTE = "OPTION_MUTE";
	public static string String_OPTION_RESTORE_PURCHASES = "OPTION_RESTORE_PURCHASES";
	public static string String_OPTION_SHADOW = "OPTION_SHADOW";
	public static string String_OPTION_BATTERY = "OPTION_BATTERY";
	public static string String_REWARD_CONTINUE = "REWARD_CONTINUE";
	public static string String_REWARD_EARN = "REWARD_EARN";
	public static string String_REWARD_GACHA = "REWARD_GACHA";
	public static string String_REWARD_MARK = "REWARD_MARK";
	public static string String_REWARD_TIME_GIFT = "REWARD_TIME_GIFT";
	public static string String_REWARD_TIME_ALARM = "REWARD_TIME_ALARM";
	public static string String_REWARD_LIKE_US = "REWARD_LIKE_US";
	public static string String_HOW_TO_PLAY = "HOW_TO_PLAY";
	public static string String_TOUCH_TO_PLAY = "TOUCH_TO_PLAY";
	public static string String_ALREADY_PURCHASED = "ALREADY_PURCHASED";
	public static string String_NOTICE = "NOTICE";
	public static string String_EXIT = "EXIT";
	public static string String_ARE_YOU_SURE = "ARE_YOU_SURE";
	public static string String_YES = "YES";
	public static string String_NO = "NO";
	/// <summary>
	/// These are separate strings from the Korean and English text a GDEStringData record holds;
	/// the key only selects the record, it is not the displayed text.
	/// </summary>
	public static string String_OK = "OK";
	public static string String_DAILY_GIFT = "DAILY_GIFT";
	public static string String_GET_CHARACTERS = "GET_CHARACTERS";
	public static string String_FIRST_GIFT = "FIRST_GIFT";
	public static string String_LAST_CHANCE = "LAST_CHANCE";
	public static string String_INGAME_REC = "INGAME_REC";
	/// <summary>
	/// If Option0 is the key of a GDEOptionData record, that record's saved names become
	/// Option0_isMute, Option0_bestScore and so on, so changing this value moves the record to a
	/// different set of saved names.
	/// </summary>
	public static string Option_Option0 = "Option0";
	/// <summary>
	/// Char values are plain keys with no numbering, so their order here means nothing to code that
	/// looks them up by value; a GDEOptionData record's curCharKey is a string, so one of these
	/// values can be stored there.
	/// </summary>
	public static string Char_SmartPenguin = "SmartPenguin";
	public static string Char_DepressedLion = "DepressedLion";
	public static string Char_FlamboyantBuffalo = "FlamboyantBuffalo";
	public static string Char_HungryElephant = "HungryElephant";
	public static string Char_SleepyPanda = "SleepyPanda";
	public static string Char_CutieRaccoon = "CutieRaccoon";
	public static string Char_HiphopDog = "HiphopDog";
	public static string Char_Apple = "Apple";
	public static string Char_Book = "Book";
	public static string Char_Burger = "Burger";
	public static string Char_Cake = "Cake";
	public static string Char_ChickenMeat = "ChickenMeat";
	public static string Char_Chiller = "Chiller";
	public static string Char_CoffeeCup = "CoffeeCup";
	public static string Char_Cookie = "Cookie";
	public static string Char_CupCake = "CupCake";
	public static string Char_Donut = "Donut";
	public static string Char_EnergyCan = "EnergyCan";
	public static string Char_Handbag = "Handbag";
	public static string Char_HotDog = "HotDog";
	public static string Char_Longboard = "Longboard";
	public static string Char_Orange = "Orange";
	public static string Char_Pizza = "Pizza";
	public static string Char_SmartPhone = "SmartPhone";
	public static string Char_SportsBag = "SportsBag";
	public static string Char_SteakMeat = "SteakMeat";
	public static string Char_Weight = "Weight";
	/// <summary>
	/// The == operator on C# strings is ordinal and case-sensitive, so a key such as dummychar does
	/// not match Char_DummyChar.
	/// </summary>
	public static string Char_DummyChar = "DummyChar";
}
}
