/*
 * Looks up the Spine skin name for a pig from three enum coordinates: pig kind, cosmetic set and
 * current status. The constructor fills a fixed three-dimensional table once per instance, and
 * GetSkin indexes it with the current property values. Callers therefore set statusType (and
 * pigType and skinType) first, then call GetSkin. The character kind has five named statuses per
 * set, while red, yellow and pink have only normal and burped.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Pigskin which maps pig, skin and status to the skin names of our little pigs
/// </summary>
public class PigSkin
{
	/// <summary>
	/// The seven members match the table's second dimension and their integer values index it.
	/// Adding or reordering members shifts every lookup and needs a larger table.
	/// </summary>
	public enum skinsTypes
	{
		normal,
		sheep,
		ninja,
		thief,
		ufo,
		chef,
		faraon,
	}

	/// <summary>
	/// The four kinds form the first dimension. Character is the only kind given helmet, burping,
	/// preBurping and scared names.
	/// </summary>
	public enum pigsTypes
	{
		red,
		yellow,
		pink,
		character
	}

	/// <summary>
	/// The six statuses form the third dimension. burped is filled only for red, yellow and pink;
	/// the other statuses except normal are filled only for character.
	/// </summary>
	public  enum statusTypes
	{
		normal,
		helmet,
		burping,
		preBurping,
		scared,
		burped
	}

	/// <summary>
	/// The backing fields start at each enum's first member, so a fresh instance reads red, normal,
	/// normal and GetSkin returns "ChanchoRedNormal" until the properties are set.
	/// </summary>
	private  skinsTypes _skinType;
	private  pigsTypes _pigType;
	private  statusTypes _statusType;
	/// <summary>
	/// Saved status that callers restore from, as HeroAction does; nothing in this class reads it.
	/// </summary>
	private  statusTypes _tmpStatusType;
	
	/// <summary>
	/// Read when the static field is initialised, not on each access, so a value saved later shows
	/// up only if this field is assigned again. The stored integer is cast straight to the enum
	/// with no range check.
	/// </summary>
	public static skinsTypes currentSkin = (PigSkin.skinsTypes) ObscuredPrefs.GetInt("currentSkin");
	
	public statusTypes tmpStatusType { get{return _tmpStatusType;} set {_tmpStatusType = value;} }
	public pigsTypes pigType { get{return _pigType;} set {_pigType = value;} }
	public skinsTypes skinType { get{return _skinType;} set {_skinType = value;} }
	public statusTypes statusType { get {return _statusType;} set {_statusType = value;} }
	
	/// <summary>
	/// The sizes 4, 7 and 6 equal the member counts of pigsTypes, skinsTypes and statusTypes, so
	/// every declared value is in range. An enum holding an integer outside those ranges makes
	/// GetSkin throw IndexOutOfRangeException.
	/// </summary>
	private string[,,] skinsList = new string[4,7,6];

	/// <summary>
	/// Writes 35 character cells (7 sets by 5 statuses) plus 14 cells each for pink, red and yellow
	/// (7 sets by normal and burped), 77 names in all. The remaining 91 of the 168 cells stay null,
	/// and the table is rebuilt for every new PigSkin.
	/// </summary>
	public PigSkin ()
	{
		// No burped cell is written for character, so character with burped returns null.
		skinsList[(int)pigsTypes.character,(int)skinsTypes.normal, (int)statusTypes.burping] = "ChanchoBurp";
		skinsList[(int)pigsTypes.character,(int)skinsTypes.normal, (int)statusTypes.helmet] = "ChanchoHelmet";
		skinsList[(int)pigsTypes.character,(int)skinsTypes.normal, (int)statusTypes.normal] = "ChanchoNormal";
		skinsList[(int)pigsTypes.character,(int)skinsTypes.normal, (int)statusTypes.preBurping] = "ChanchoPreBurp";
		skinsList[(int)pigsTypes.character,(int)skinsTypes.normal, (int)statusTypes.scared] = "ChanchoScared";

		skinsList[(int)pigsTypes.character,(int)skinsTypes.sheep, (int)statusTypes.burping] = "OvejaBurp";
		skinsList[(int)pigsTypes.character,(int)skinsTypes.sheep, (int)statusTypes.helmet] = "OvejaHelmet";
		skinsList[(int)pigsTypes.character,(int)skinsTypes.sheep, (int)statusTypes.normal] = "OvejaNormal";
		skinsList[(int)pigsTypes.character,(int)skinsTypes.sheep, (int)statusTypes.preBurping] = "OvejaPreBurp";
		skinsList[(int)pigsTypes.character,(int)skinsTypes.sheep, (int)statusTypes.scared] = "OvejaScared";
		
		skinsList[(int)pigsTypes.character,(int)skinsTypes.ninja, (int)statusTypes.burping] = "NinjaBurp";
		skinsList[(int)pigsTypes.character,(int)skinsTypes.ninja, (int)statusTypes.helmet] = "NinjaHelmet";
		skinsList[(int)pigsTypes.character,(int)skinsTypes.ninja, (int)statusTypes.normal] = "NinjaNormal";
		skinsList[(int)pigsTypes.character,(int)skinsTypes.ninja, (int)statusTypes.preBurping] = "NinjaPreBurp";
		skinsList[(int)pigsTypes.character,(int)skinsTypes.ninja, (int)statusTypes.scared] = "NinjaScared";
		
		skinsList[(int)pigsTypes.character,(int)skinsTypes.thief, (int)statusTypes.burping] = "LadronBurp";
		skinsList[(int)pigsTypes.character,(int)skinsTypes.thief, (int)statusTypes.helmet] = "LadronHelmet";
		skinsList[(int)pigsTypes.character,(int)skinsTypes.thief, (int)statusTypes.normal] = "LadronNormal";
		skinsList[(int)pigsTypes.character,(int)skinsTypes.thief, (int)statusTypes.preBurping] = "LadronPreBurp";
		skinsList[(int)pigsTypes.character,(int)skinsTypes.thief, (int)statusTypes.scared] = "LadronScared";
		
		skinsList[(int)pigsTypes.character,(int)skinsTypes.ufo, (int)statusTypes.burping] = "ChanchoOvniBurp";
		skinsList[(int)pigsTypes.character,(int)skinsTypes.ufo, (int)statusTypes.helmet] = "ChanchoOvniHelmet";
		skinsList[(int)pigsTypes.character,(int)skinsTypes.ufo, (int)statusTypes.normal] = "ChanchoOvniNormal";
		skinsList[(int)pigsTypes.character,(int)skinsTypes.ufo, (int)statusTypes.preBurping] = "ChanchoOvniPreBurp";
		skinsList[(int)pigsTypes.character,(int)skinsTypes.ufo, (int)statusTypes.scared] = "ChanchoOvniScared";
		
		skinsList[(int)pigsTypes.character,(int)skinsTypes.chef, (int)statusTypes.burping] = "ChefBurp";
		skinsList[(int)pigsTypes.character,(int)skinsTypes.chef, (int)statusTypes.helmet] = "ChefHelmet";
		skinsList[(int)pigsTypes.character,(int)skinsTypes.chef, (int)statusTypes.normal] = "ChefNormal";
		skinsList[(int)pigsTypes.character,(int)skinsTypes.chef, (int)statusTypes.preBurping] = "ChefPreBurp";
		skinsList[(int)pigsTypes.character,(int)skinsTypes.chef, (int)statusTypes.scared] = "ChefScared";
		
		skinsList[(int)pigsTypes.character,(int)skinsTypes.faraon, (int)statusTypes.burping] = "FaraonBurp";
		skinsList[(int)pigsTypes.character,(int)skinsTypes.faraon, (int)statusTypes.helmet] = "FaraonHelmet";
		skinsList[(int)pigsTypes.character,(int)skinsTypes.faraon, (int)statusTypes.normal] = "FaraonNormal";
		skinsList[(int)pigsTypes.character,(int)skinsTypes.faraon, (int)statusTypes.preBurping] = "FaraonPreBurp";
		skinsList[(int)pigsTypes.character,(int)skinsTypes.faraon, (int)statusTypes.scared] = "FaraonScared";
		
		// Pink, red and yellow use names per set that differ from the character block; for
		// example, pink with sheep gives "LoboStupid" and red with sheep gives "LoboRedNormal".
		skinsList[(int)pigsTypes.pink,(int)skinsTypes.normal, (int)statusTypes.burped] = "ChanchoStupidGreen";
		skinsList[(int)pigsTypes.pink,(int)skinsTypes.normal, (int)statusTypes.normal] = "ChanchoStupid";

		skinsList[(int)pigsTypes.pink,(int)skinsTypes.sheep, (int)statusTypes.burped] = "LoboStupidGreen";
		skinsList[(int)pigsTypes.pink,(int)skinsTypes.sheep, (int)statusTypes.normal] = "LoboStupid";
		
		skinsList[(int)pigsTypes.pink,(int)skinsTypes.ninja, (int)statusTypes.burped] = "DragonStupidGreen";
		skinsList[(int)pigsTypes.pink,(int)skinsTypes.ninja, (int)statusTypes.normal] = "DragonStupid";
		
		skinsList[(int)pigsTypes.pink,(int)skinsTypes.thief, (int)statusTypes.burped] = "PoliciaStupidGreen";
		skinsList[(int)pigsTypes.pink,(int)skinsTypes.thief, (int)statusTypes.normal] = "PoliciaStupid";
		
		skinsList[(int)pigsTypes.pink,(int)skinsTypes.ufo, (int)statusTypes.burped] = "AstronautaStupidGreen";
		skinsList[(int)pigsTypes.pink,(int)skinsTypes.ufo, (int)statusTypes.normal] = "AstronautaStupid";
		
		skinsList[(int)pigsTypes.pink,(int)skinsTypes.chef, (int)statusTypes.burped] = "CupcakeStupidGreen";
		skinsList[(int)pigsTypes.pink,(int)skinsTypes.chef, (int)statusTypes.normal] = "CupcakeStupid";
		
		skinsList[(int)pigsTypes.pink,(int)skinsTypes.faraon, (int)statusTypes.burped] = "MomiaStupidGreen";
		skinsList[(int)pigsTypes.pink,(int)skinsTypes.faraon, (int)statusTypes.normal] = "MomiaStupid";
		
		//Red Chancho
		skinsList[(int)pigsTypes.red,(int)skinsTypes.normal, (int)statusTypes.burped] = "ChanchoRedGreen";
		skinsList[(int)pigsTypes.red,(int)skinsTypes.normal, (int)statusTypes.normal] = "ChanchoRedNormal";
		
		//Red Lobo
		skinsList[(int)pigsTypes.red,(int)skinsTypes.sheep, (int)statusTypes.burped] = "LoboRedGreen";
		skinsList[(int)pigsTypes.red,(int)skinsTypes.sheep, (int)statusTypes.normal] = "LoboRedNormal";
		
		//Red Dragon
		skinsList[(int)pigsTypes.red,(int)skinsTypes.ninja, (int)statusTypes.burped] = "DragonRedGreen";
		skinsList[(int)pigsTypes.red,(int)skinsTypes.ninja, (int)statusTypes.normal] = "DragonRedNormal";
		
		//Red Policia
		skinsList[(int)pigsTypes.red,(int)skinsTypes.thief, (int)statusTypes.burped] = "PoliciaRedGreen";
		skinsList[(int)pigsTypes.red,(int)skinsTypes.thief, (int)statusTypes.normal] = "PoliciaRedNormal";
		
		//Red Astronauta
		skinsList[(int)pigsTypes.red,(int)skinsTypes.ufo, (int)statusTypes.burped] = "AstronautaRedGreen";
		skinsList[(int)pigsTypes.red,(int)skinsTypes.ufo, (int)statusTypes.normal] = "AstronautaRedNormal";
		
		//Red Cup
		skinsList[(int)pigsTypes.red,(int)skinsTypes.chef, (int)statusTypes.burped] = "CupcakeRedGreen";
		skinsList[(int)pigsTypes.red,(int)skinsTypes.chef, (int)statusTypes.normal] = "CupcakeRedNormal";
		
		//Red Momia
		skinsList[(int)pigsTypes.red,(int)skinsTypes.faraon, (int)statusTypes.burped] = "MomiaRedGreen";
		skinsList[(int)pigsTypes.red,(int)skinsTypes.faraon, (int)statusTypes.normal] = "MomiaRedNormal";
		
		//Yellow Chancho
		skinsList[(int)pigsTypes.yellow,(int)skinsTypes.normal, (int)statusTypes.burped] = "ChanchoYellowGreen";
		// Yellow repeats red's layout set by set, with Yellow in place of Red in each name.
		skinsList[(int)pigsTypes.yellow,(int)skinsTypes.normal, (int)statusTypes.normal] = "ChanchoYellowNormal";
		
		//Yellow Lobo
		skinsList[(int)pigsTypes.yellow,(int)skinsTypes.sheep, (int)statusTypes.burped] = "LoboYellowGreen";
		skinsList[(int)pigsTypes.yellow,(int)skinsTypes.sheep, (int)statusTypes.normal] = "LoboYellowNormal";
		
		//Yellow Dragon
		skinsList[(int)pigsTypes.yellow,(int)skinsTypes.ninja, (int)statusTypes.burped] = "DragonYellowGreen";
		skinsList[(int)pigsTypes.yellow,(int)skinsTypes.ninja, (int)statusTypes.normal] = "DragonYellowNormal";
		
		//Yellow Policia
		skinsList[(int)pigsTypes.yellow,(int)skinsTypes.thief, (int)statusTypes.burped] = "PoliciaYellowGreen";
		skinsList[(int)pigsTypes.yellow,(int)skinsTypes.thief, (int)statusTypes.normal] = "PoliciaYellowNormal";
		
		//Yellow Astronauta
		skinsList[(int)pigsTypes.yellow,(int)skinsTypes.ufo, (int)statusTypes.burped] = "AstronautaYellowGreen";
		skinsList[(int)pigsTypes.yellow,(int)skinsTypes.ufo, (int)statusTypes.normal] = "AstronautaYellowNormal";
		
		//Yellow Cup
		skinsList[(int)pigsTypes.yellow,(int)skinsTypes.chef, (int)statusTypes.burped] = "CupcakeYellowGreen";
		skinsList[(int)pigsTypes.yellow,(int)skinsTypes.chef, (int)statusTypes.normal] = "CupcakeYellowNormal";
		
		//Yellow Momia
		skinsList[(int)pigsTypes.yellow,(int)skinsTypes.faraon, (int)statusTypes.burped] = "MomiaYellowGreen";
		skinsList[(int)pigsTypes.yellow,(int)skinsTypes.faraon, (int)statusTypes.normal] = "MomiaYellowNormal";		
		
	}

	/// <summary>
	/// Gets the skin.
	/// </summary>
	/// <returns>The skin.</returns>
	public string GetSkin()
	{
		// Example: character (3), ninja (2) and helmet (1) read cell [3,2,1], which holds
		// "NinjaHelmet". A combination never written, such as red with helmet, returns null rather
		// than throwing.
		return skinsList[(int)pigType,(int)skinType,(int)statusType]; 
	}
}
