/*
 * Holds one artifact master row, with the field names taken from JSON, plus static lookup tables
 * and helpers that turn the row's position, type, element, rarity and per-gender maps into sprite
 * names, localization keys and asset file names. Per-gender maps are keyed by the avatar gender
 * integer as a string. Lookups for a missing gender give an empty string in the name helpers and
 * null in GetMotionFileName. Evolution, costs, two-handed checks and series data are read from the
 * shared cacher and config singletons when accessed. Those must therefore be loaded before these
 * members run.
 */
using UnityEngine;
using System.Collections.Generic;
using BattleServer.Shared.UnityWrap;
using BattleServer.Shared.Logic;
using BattleServer.Shared.Model;
using BattleServer.Shared.Util;
using App.Util;
using App.View.Common;

namespace App.Model.Master
{
	[System.Serializable]
	public class Artifact : ModelBase
	{
		public const int DEFAULT_LEVEL = 1;

		public int id;
		public string name;
		public string female_name;
		public string description;

		public Type type;
		public SubType subtype;

		public Position position;
		public GenderString gender;
		public int autoattack_skill_id;
		[JsonFx.JsonName(Name = "passive_skill_ids")]
		public int[] passiveSkillIds;
		[JsonFx.JsonName(Name = "active_skill_ids")]
		public int[] activeSkillIds;
		public Element element;
		[JsonFx.JsonName(Name = "job_ids")]
		public int[] jobIds;

		/// <summary>
		/// Keyed by the gender number as a string: icon feeds GetIconName, model feeds
		/// GetModelFileName, and texture feeds both the scriptable object and the texture list name
		/// helpers.
		/// </summary>
		public StringStringDictionary icon;
		public StringStringDictionary model;	
		public StringStringDictionary texture;

		/// <summary>
		/// Keyed by the gender number as a string; GetSizeByGender returns ArtifactSize.none when
		/// the key is absent.
		/// </summary>
		public StringArtifactSizeDictionary size;
		[JsonFx.JsonName(Name = "view_param")]
		public string[] viewParam;
		public StringHairDictionary hair;
		/// <summary>
		/// Read by GetMotionFileName, which returns null for a gender without an entry.
		/// </summary>
		public StringStringDictionary motion;
		/// <summary>
		/// The member name (l, m, h or v) is the key GetExponent uses in the config's growth
		/// exponent table.
		/// </summary>
		public GrowthType growth_type;

		/// <summary>
		/// Only the first key is used: GetEvolveArtifactId parses it as the id of the evolved
		/// artifact, and an empty map means the artifact does not evolve.
		/// </summary>
		public String_StringStringDictionary_Dictionary evolve_info;

		public StringSingleDictionary buster;

		/// <summary>
		/// RarityIcon and BaseSprite handle 1 to 6; any other value falls back to the rarity-1
		/// sprites.
		/// </summary>
		public int rarity;
		public int level_max;
		[JsonFx.JsonName(Name = "growth_params")]
		public GrowthParams growthParams;
		public List<string> color;
		public int color_num;
		/// <summary>
		/// Outer key is the gender number as a string; GetPriority logs an error and returns null
		/// if the whole map is null.
		/// </summary>
		public String_StringStringDictionary_Dictionary priority;
		public int cost;
		[JsonFx.JsonName(Name = "gacha_pay_weight")]
		public int gachaPayWeight;
		public int series_id;

		/// <summary>
		/// Any nonzero value makes IsImportant true.
		/// </summary>
		public int important_flag;

		/// <summary>
		/// ルーンのスロット数
		/// </summary>
		[JsonFx.JsonName(Name = "rune_slot_num")]
		public int runeSlotNum;

		/// <summary>
		/// ルーンの定着効率UP数
		/// </summary>
		[JsonFx.JsonName(Name = "rune_stability_num")]
		public int runeStabilityNum;

		[JsonFx.JsonName(Name = "rune_equipment_group_id")]
		public int runeEquipmentGroupId;

		[JsonFx.JsonName(Name = "rune_lupi")]
		public int runeLupi;

		[JsonFx.JsonName(Name = "rune_material_group_id")]
		public int runeMaterialGroupId;

		[JsonFx.JsonName(Name = "rune_potential_group_id")]
		public int runePotentialGroupId;

		[JsonFx.JsonName(Name = "artifact_synthesis_group_id")]
		public int artifactSynthesisGroupId;

		/// <summary>
		/// 超越素材
		/// </summary>
		[JsonFx.JsonName(Name = "transcendence_ids")]
		public int[] transcendenceIds;

		[JsonFx.JsonName(Name = "open_date")]
		public string openDate;

		[JsonFx.JsonName(Name = "ins_date")]
		public string insDate;

		/// <summary>
		/// Shared by every Artifact instance; SetAtlasList must run before GetAtlas, which calls
		/// through this field with no null check.
		/// </summary>
		public static IconAtlasList iconAtlasList;

		/// <summary>
		/// CanEquipByGender compares these numbers directly with an avatar gender integer, and none
		/// (0) matches every gender.
		/// </summary>
		public enum GenderString
		{
			none = 0,
			male = 1,
			female = 2,
		}

		/// <summary>
		/// ring and bracelet describe an item's slot kind; equipPosition turns them into ring_1 and
		/// bracelet_1 when equipping.
		/// </summary>
		public enum Position
		{
			none = 0,
			mainweapon = 1,
			subweapon = 2,
			head = 3,
			body = 4,
			leggings = 5,
			arm = 6,
			foot = 7,
			face = 8,
			waist = 9,
			ring = 10,
			ring_1 = 11,
			ring_2 = 12,
			bracelet = 13,
			bracelet_1 = 14,
			bracelet_2 = 15,
			special = 16,
			anima = 17,
		}

		/// <summary>
		/// Returns true for none, ring, ring_2, bracelet, bracelet_2 and special. Of each ring and
		/// bracelet trio, only the _1 slot stays visible.
		/// </summary>
		public static bool IsHidePosition(Position position)
		{
			bool hide = false;
			switch (position)
			{
				// 表示しない
				case Position.ring:
				case Position.ring_2:
				case Position.bracelet:
				case Position.bracelet_2:
				case Position.special:
				case Position.none:
					hide = true;
					break;

				default:
					break;
			}
			return hide;
		}

		/// <summary>
		/// isShield checks whether the member name contains "shield", and GetTypeLocalizeKey builds
		/// keys from member names, so renaming a member changes both results.
		/// </summary>
		public enum Type
		{
			onehand_sword = 0,
			knife = 1,
			magic_knife = 2,
			mace = 3,
			whip = 4,
			twohand_sword = 5,
			lance = 6,
			knuckle = 7,
			rod = 8,
			instrument = 9,
			lute = 10,
			harp = 11,
			light_shield = 12,
			heavy_shield = 13,
			clothes = 14,
			magic_clothes = 15,
			light_armor = 16,
			heavy_armor = 17,
			face = 18,
			ring = 19,
			bracelet = 20,
			waist = 21,
			special = 22,
			anima = 23,
		}

		/// <summary>
		/// Used instead of Type for the localization key of head, body, leggings, arm and foot
		/// items; knuckle also makes CreateModelName add a hand suffix.
		/// </summary>
		public enum SubType
		{			
			none = 0,
			// 武器
			onehand_sword = 1,
			knife_overhand = 2,
			mace = 3,
			whip = 4,
			twohand_sword = 5,
			lance = 6,
			knuckle = 7,
			rod = 8,
			lute = 9,
			harp = 10,
			// 盾
			light_shield = 11,
			heavy_shield = 12,
			// 防具
			clothes = 13,
			// 防具（魔法職装備）
			magic_clothes = 14,
			magic_attacker_clothes = 15,
			magic_healer_clothes = 16,
			light_armor = 17,
			heavy_armor = 18,
			// 装飾品
			face = 19,
			ring = 20,
			bracelet = 21,
			waist = 22,
			special = 23,
			// その他
			character = 24,
			monster = 25,
			collabo = 26,            
		}

		// 属性
		public enum Element
		{
			/// <summary>
			/// none has no icon case, so ElementIcon returns an empty string for it.
			/// </summary>
			none = 0,
			cold = 1,	// 氷
			dark = 2,
			light = 3,
			earth = 4,
			fire = 5,
			thunder = 6,
			water = 7,
			wind = 8,
		}

		/// <summary>
		/// The two-letter keys are the same element resistance aliases used in AliasToLocalizeKey;
		/// Element.none has no key here.
		/// </summary>
		public static Dictionary<string, Element> ElementIcons = new Dictionary<string, Element>
		{
			{ "fr", Element.fire },
			{ "wr", Element.water },
			{ "er", Element.earth },
			{ "nr", Element.wind },
			{ "cr", Element.cold },
			{ "tr", Element.thunder },
			{ "lr", Element.light },
			{ "dr", Element.dark }, 
		};

		/// <summary>
		/// Same folder as ArtifactIconRootPath, which GetIconPath returns.
		/// </summary>
		public static string iconAtlasListPath = "Artifact/Thumbnail";

		public enum Hair
		{
			normal = 0,
			helmet = 1,
			none = 2,   //序破急期間限定　舞装備の頭、髪型が決まっていないので
		}

		public enum GrowthType
		{
			l = 0,
			m = 1,
			h = 2,
			v = 3,
		}

		/// <summary>
		/// Twelve positions in this order. none, the numbered ring and bracelet slots, and anima
		/// are left out.
		/// </summary>
		public static List<Position> filterPosition = new List<Position> {
			Position.mainweapon,
			Position.subweapon,
			Position.head,
			Position.body,
			Position.arm,
			Position.leggings,
			Position.foot,
			Position.face,
			Position.waist,
			Position.bracelet,
			Position.ring,
			Position.special,
		};

		/// <summary>
		/// Maps short stat aliases to localization keys; h and m map to themselves, and the element
		/// aliases (fr, wr and so on) match the keys of ElementIcons.
		/// </summary>
		public static Dictionary<string, string> AliasToLocalizeKey = new Dictionary<string, string> {
			{ "h", "h" },
			{ "m", "m" },
			{ "ap", "StatusTypeAtkPhyUp" },
			{ "am", "StatusTypeAtkMagUp" },
			{ "dp", "StatusTypeDefPhyUp" },
			{ "dm", "StatusTypeDefMagUp" },
			{ "hm", "StatusTypeHealUp" },
			{ "s", "StatusTypeSpdUp" },
			{ "ac", "StatusTypeAccuUp" },
			{ "d", "StatusTypeDodgeUp" },
			{ "c", "StatusTypeCritUp" },
			{ "rd", "StatusDetailsDeath" },
			{ "rt", "StatusTypeStone" },
			{ "rs", "StatusTypeSleep" },
			{ "ro", "StatusTypePoison" },
			{ "rc", "StatusTypeConfusion" },
			{ "ry", "StatusTypeParalysis" },
			{ "rb", "StatusTypeBlind" },
			{ "rl", "StatusTypeSeal" },
			{ "rn", "StatusTypeInterference" },
			{ "rz", "StatusTypeDelusion" },

			{ "fr", "StatusTypeResFire" },
			{ "wr", "StatusTypeResWater" },
			{ "er", "StatusTypeResEarth" },
			{ "nr", "StatusTypeResWind" },
			{ "cr", "StatusTypeResCold" }, // 氷
			{ "tr", "StatusTypeResThunder" },
			{ "lr", "StatusTypeResLight" },
			{ "dr", "StatusTypeResDark"},

			{ "rp", "StatusDetailsPhy"},
			{ "rm", "StatusDetailsMag"},
		};

		/// <summary>
		/// 衣装のデフォルトモデル
		/// </summary>
		public static Dictionary<string, Dictionary<int, string>> DefaultModel = new Dictionary<string, Dictionary<int, string>>
		{
			{
				Position.body.ToString(), new Dictionary<int, string>
					{
						{ (int)AvatarSex.Male, "ogmtp000000" },
						{ (int)AvatarSex.Female, "ogftp000000" },
					}
			},
			{
				Position.arm.ToString(), new Dictionary<int, string>
					{
						{ (int)AvatarSex.Male, "ogmam000000" },
						{ (int)AvatarSex.Female, "ogfam000000" },
					}
			},
			{
				Position.leggings.ToString(), new Dictionary<int, string>
					{	
						{ (int)AvatarSex.Male, "ogmbt000000" },
						{ (int)AvatarSex.Female, "ogfbt000000" },
					}
			},
			{
				Position.foot.ToString(), new Dictionary<int, string>
					{
						{ (int)AvatarSex.Male, "ogmlg000000" },
						{ (int)AvatarSex.Female, "ogflg000000" },
					}
			}
		};
		/// <summary>
		/// Refers to the same dictionary instance as DefaultModel, so an edit through either name
		/// is seen through both.
		/// </summary>
		public static Dictionary<string, Dictionary<int, string>> DefaultTexureList = DefaultModel;

		/// <summary>
		/// 素手状態のモーション
		/// </summary>
		public static Dictionary<int, string> BareHandsMotion = new Dictionary<int, string>
		{
			{ (int)AvatarSex.Male, "oam000000kn" },
			{ (int)AvatarSex.Female, "oaf000000kn" },
		};

		/// <summary>
		/// シナリオ用モーション。装備を表現するなら使わないように！
		/// </summary>
		public static Dictionary<int, string> ScenarioMotion = new Dictionary<int, string>
		{
			{ (int)AvatarSex.Male, "oam000000" },
			{ (int)AvatarSex.Female, "oaf000000" },
		};

		//アイコンスプライト名
		public static Dictionary<Position, string> ArtifactPositionSpriteNames = new Dictionary<Position, string>
		{
			{ Position.mainweapon, "icon_st_001" },
			{ Position.subweapon, "icon_st_006" },
			{ Position.body, "icon_st_005" },
			{ Position.head, "icon_st_007"  },
			{ Position.leggings, "icon_st_002" },
			{ Position.foot, "icon_st_003" },
			{ Position.arm, "icon_st_004" },
			{ Position.waist, "icon_st_010" },
			{ Position.face, "icon_st_009" },
			{ Position.special, "icon_st_013" },
			{ Position.ring, "icon_st_011" },
			{ Position.ring_1, "icon_st_011" },
			{ Position.ring_2, "icon_st_011" },
			{ Position.bracelet, "icon_st_012" },
			{ Position.bracelet_1, "icon_st_012" },
			{ Position.bracelet_2, "icon_st_012" },
            { Position.anima, "icon_st_021" },
		};

		/// <summary>
		/// Positions without a case, namely none, the numbered ring and bracelet slots, special and
		/// anima, yield an empty string.
		/// </summary>
		public string SpritesIcon
		{
			get
			{
				var result = "";
				switch (position)
				{
					case Position.mainweapon:
						result = "sign_region_main_weapon";
						break;
					case Position.subweapon:
						result = "sign_region_sub_weapon";
						break;
					case Position.head:
						result = "sign_region_head";
						break;
					case Position.arm:
						result = "sign_region_arm";
						break;
					case Position.body:
						result = "sign_region_body";
						break;
					case Position.waist:
						result = "sign_region_waist";
						break;
					case Position.leggings:
						result = "sign_region_leggins";
						break;
					case Position.foot:
						result = "sign_region_foot";
						break;
					case Position.face:
						result = "sign_region_face";
						break;
					case Position.ring:
						result = "sign_region_ring";
						break;
					case Position.bracelet:
						result = "sign_region_bracelet";
						break;
					default:
						break;
				}
				return result;
			}
		}

		// 属性マーク属性要素アイコン
		public string ElementIcon
		{
			get
			{
				// Stays empty for Element.none or any value without a case below.
				string iconName = "";
				switch(element)
				{
					case Element.cold:
						iconName = "icon_element_a_02";
						break;
					case Element.dark:
						iconName = "icon_element_a_06";
						break;
					case Element.earth:
						iconName = "icon_element_a_05";
						break;
					case Element.fire:
						iconName = "icon_element_a_01";
						break;
					case Element.light:
						iconName = "icon_element_a_07";
						break;
					case Element.water:
						iconName = "icon_element_a_04";
						break;
					case Element.wind:
						iconName = "icon_element_a_08";
						break;
					case Element.thunder:
						iconName = "icon_element_a_03";
						break;
					default:
						break;
				}
				return iconName;
			}
		}

		// 星スプライト
		public string RarityIcon
		{
			get
			{
				string iconName;
				switch (rarity)
				{
					case 1:
						iconName = "sign_rarity_01";
						break;
					case 2:
						iconName = "sign_rarity_02";
						break;
					case 3:
						iconName = "sign_rarity_03";
						break;
					case 4:
						iconName = "sign_rarity_04";
						break;
					case 5:
						iconName = "sign_rarity_05";
						break;
					case 6:
						iconName = "sign_rarity_06";
						break;
					// Out-of-range rarities, including 0, get the rarity-1 star sprite.
					default:
						iconName = "sign_rarity_01";
						break;
				}
				return iconName;
			}
		}

		// 背景画像を返す
		public string BaseSprite
		{
			get {
				string file_name;
				// Rarities are paired onto three backgrounds, 1–2, 3–4 and 5–6, with anything else
				// using the 1–2 one; for example, rarity 4 gives artifact_base_rarity_3_4.
				switch (rarity) {
				case 1:
					file_name = "artifact_base_rarity_1_2";
					break;
				case 2:
					file_name = "artifact_base_rarity_1_2";
					break;
				case 3:
					file_name = "artifact_base_rarity_3_4";
					break;
				case 4:
					file_name = "artifact_base_rarity_3_4";
					break;
				case 5:
					file_name = "artifact_base_rarity_5_6";
					break;
				case 6:
					file_name = "artifact_base_rarity_5_6";
					break;
				default:
					file_name = "artifact_base_rarity_1_2";
					break;
				}
				return file_name;
			}
		}

		/// <summary>
		/// 重要フラグが立っているかどうか
		/// </summary>
		public bool IsImportant {
			get {
				return important_flag != 0;
			}
		}

		/// <summary>
		/// 進化後のIDが取得できるのかどうか
		/// </summary>
		public bool IsEvolve {
			get {
				// Depends on GetEvolveArtifactId returning 0 for an empty evolve_info; a stored
				// key of "0" would also read as not evolvable.
				return GetEvolveArtifactId () != 0;
			}
		}

		public static string GetArtifactPositionSpriteName(Position position)
		{
			// Uses the dictionary indexer directly, so a position missing from
			// ArtifactPositionSpriteNames, such as none, throws KeyNotFoundException.
			return ArtifactPositionSpriteNames[position];
		}

		/// <summary>
		/// 装備箇所に応じた種別のLocalizeKeyを返す
		/// Local key for each item type
		/// </summary>
		public static string GetTypeLocalizeKey(Type type, SubType subtype, Position position)
		{
			string file_name = string.Empty;
			// Armor slots use the SubType name: a body item of subtype magic_healer_clothes yields
			// artifact_type_magic_healer_clothes. Every other position uses the Type name, so a
			// mainweapon lance yields artifact_type_lance.
			switch(position)
			{
				case Position.head:
				case Position.body:
				case Position.leggings:
				case Position.arm:
				case Position.foot:
					file_name = System.Enum.GetName(typeof(SubType), subtype);
					break;
					
				default:
					file_name = System.Enum.GetName(typeof(Type), type);
					break;	
			}
			return "artifact_type_" + file_name;
		}

		public string GetNameForGender(int avaterGender)
		{
			bool bContainsFemale = avaterGender == (int)AvatarSex.Female;
			// Falls back to name when the avatar is not female or when female_name is null or
			// empty.
			return bContainsFemale && !string.IsNullOrEmpty(female_name) ? female_name : name;
		} 

		public bool CanEquipByGender(int avaterGender)
		{
			// Passes when the artifact has no gender restriction or when its gender number equals
			// the given avatar gender number.
			return (int)gender == (int)GenderString.none || (int)gender == avaterGender;
		}

		public enum ArtifactSize
		{
			none = 0,
			s = 1,
			m = 2,
			l = 3,
		}

		public ArtifactSize GetSizeByGender(int avaterGender)
		{
			// Gender 2, for example, looks up the key "2"; an empty map or a missing key gives
			// ArtifactSize.none.
			if ((size.Count > 0) && size.ContainsKey(avaterGender.ToString()))
			{
				return size[avaterGender.ToString()];
			}
			return ArtifactSize.none;
		}

		/// <summary>
		/// メイン武器かどうか
		/// </summary>
		public bool isMainWeapon
		{
			get
			{
				return position == Position.mainweapon;
			}
		}

		/// <summary>
		/// 盾かどうか
		/// </summary>
		public bool isShield
		{
			get
			{
				// Among the Type members, only light_shield and heavy_shield contain "shield".
				return type.ToString().Contains("shield");
			}
		}

		/// <summary>
		/// 両手武器かどうか
		/// </summary>
		public bool isInBothHands
		{
			get
			{
				// Decided by the bothHands Type list in the cached config, not by any field of
				// this row.
				return System.Array.IndexOf<Type> (
					ConfigCacher.Instance ().Config.artifactConfig.bothHands, type) >= 0;
			}
		}

		/// <summary>
		/// シリーズ情報
		/// </summary>
		public ArtifactSeries Series
		{
			get
			{
				// Resolved through the series cacher on every access, by series_id.
				return ArtifactSeriesCacher.Instance().FindFromID(series_id);
			}
		}

		/// <summary>
		/// 進化後のIDが取得できない場合は0を返す
		/// </summary>
		public int GetEvolveArtifactId()
		{
			// Returns the first enumerated key, so only one evolution target is read; a
			// non-numeric key makes int.Parse throw FormatException.
			foreach (string key in evolve_info.Keys) {
				return int.Parse(key);
			}
			return 0;
		}

		/// <summary>
		/// 最大進化レアリティ
		/// </summary>
		public int maxEvolveRarity
		{
			get
			{
				// Follows evolution ids through ArtifactCacher until reaching an artifact with no
				// evolve entry, then returns that artifact's rarity. For example, rarity 3
				// evolving to 4, then to 5 with an empty evolve_info, yields 5.
				Artifact artifact = this;
				while(artifact.IsEvolve)
				{
					artifact = ArtifactCacher.Instance().FindFromID(artifact.GetEvolveArtifactId());
				}
				return artifact.rarity;
			}
		}

		/// <summary>
		/// 装備時のアニメーション
		/// </summary>
		public string animationStateName
		{
			get
			{
				// Every position other than subweapon, head and leggings keeps this full-rotation
				// state.
				var stateName = "GetItemRotation";
				switch(position)
				{
					case Position.subweapon:
					case Position.head:
						stateName = "GetItemHalfRotation";
						break;

					case Position.leggings:
						stateName = "GetItemHalfRotation2";
						break;

					default:
						break;
				}
				return stateName;
			}
		}

		/// <summary>
		/// アイテムの装備場所
		/// </summary>
		public Position equipPosition
		{
			get
			{				
				// A ring or bracelet item maps to its _1 slot; every other position is returned
				// unchanged.
				switch(position)
				{
					case Position.ring:
						return Position.ring_1;

					case Position.bracelet:
						return Position.bracelet_1;
					
					default:
						return position;
				}
			}
		}

		/// <summary>
		/// [ルーンスロットの解放数　＜　指定値　＜　ルーンスロット数]の時はtrue
		/// ＝＝＝＝ルーンを装着できないスロット
		/// </summary>
		public bool IsForbiddenSlot(int index)
		{
			// index is zero-based. A slot is forbidden when it exists (index below runeSlotNum)
			// but lies past the first runeStabilityNum slots. With 4 slots and stability 2,
			// indexes 0 and 1 are usable, 2 and 3 are forbidden, and 4 returns false because it is
			// no slot.
			return (this.runeStabilityNum < (index + 1))
				&& (this.runeSlotNum > index);
		}

		/// <summary>
		/// モデル名を取得する
		/// </summary>
		/// <param name="position">ナックルの場合、mainweaponなら右手用、それ以外は左手用</param>
		public string GetModelFileName(int gender, string position = "")
		{
			return CreateModelName(this.subtype, this.model, gender, position);
		}

		public string GetScriptableObjectPath(int gender, string position = "")
		{
			// The name comes from the texture map entry for this gender and is joined under
			// ArtifactScriptableObjectRootPath.
			var name = CreateScriptableObjectName(texture, gender);
			return BattleServer.Shared.Util.Util.PathCombine(ArtifactScriptableObjectRootPath, name);
		}

		/// <summary>
		/// テクスチャリストの名前を取得する
		/// </summary>
		public string GetTextureListFileName(int gender, string position = "")
		{
			// Reads the same texture map entry as GetScriptableObjectName, so both return the same
			// string for a given gender.
			return CreateTextureListName(texture, gender);
		}

		public const string ArtifactScriptableObjectRootPath = "Artifact/Prefab";

		public string GetScriptableObjectName(int gender, string position = "")
		{
			return CreateScriptableObjectName(texture, gender);
		}

		public const string ArtifactIconRootPath = "Artifact/Thumbnail";

		public string GetIconPath(int gender)
		{
			// Returns the fixed thumbnail folder; GetIconName supplies the per-gender file name
			// inside it.
			return ArtifactIconRootPath;
		}

		public string GetIconName(int gender)
		{
			return CreateIconPath(icon, gender);
		}
		
		private static string CreateModelName(SubType subtype, ScriptableDictionary<string, string> dic, int gender, string position = "")
		{
			var filename = string.Empty;
			// A gender missing from the map leaves the base name empty.
			if (dic.ContainsKey(gender.ToString()))
			{
				filename = dic[gender.ToString()];
			}
			
			// 両手装備の場合は左右どっちの手用か名前で指定しないといけない
			if (subtype == SubType.knuckle)
			{
				// Only the position string "mainweapon" selects the right hand; any other value,
				// including the default empty string, gives "l", so a stored name X becomes X_r or
				// X_l.
				var register_position = position == Position.mainweapon.ToString() ? "r" : "l";
				return string.Format("{0}_{1}", filename, register_position);
			}
			return filename;
		}

		private static string CreateIconPath(ScriptableDictionary<string, string> dic, int gender)
		{
			var filename = string.Empty;
			// Same gender-string lookup as the other Create helpers, returning an empty string
			// when the key is absent.
			if (dic.ContainsKey(gender.ToString()))
			{
				filename = dic[gender.ToString()];
			}
			return filename;
		}

		private static string CreateTextureListName(ScriptableDictionary<string, string> dic, int gender)
		{
			var filename = string.Empty;
			if (dic.ContainsKey(gender.ToString()))
			{
				filename = dic[gender.ToString()];
			}
			return filename;
		}

		private static string CreateScriptableObjectName(ScriptableDictionary<string, string> dic, int gender)
		{
			var filename = string.Empty;
			if (dic.ContainsKey(gender.ToString()))
			{
				filename = dic[gender.ToString()];
			}
			return filename;
		}

		public static void SetAtlasList(IconAtlasList atlas)
		{
			// Replaces the atlas list shared by all artifacts.
			iconAtlasList = atlas;
		}

		/// <summary>
		/// アーティファクト用のアトラスを取得する
		/// </summary>
		/// <returns>The atlas.</returns>
		/// <param name="name">Name.</param>
		public UIAtlas GetAtlas(string name)
		{
			return iconAtlasList.GetAtlas(name);
		}

		/// <summary>
		/// モーションファイル名を取得する
		/// </summary>
		/// <returns>The motion file name.</returns>
		/// <param name="gender">Gender.</param>
		public string GetMotionFileName(int gender)
		{
			// Signals a missing gender with null, unlike the model, icon and texture helpers,
			// which return an empty string.
			if (!motion.ContainsKey(gender.ToString()))
			{
				return null;
			}
			
			return motion[gender.ToString()];
		}

		public ScriptableDictionary<string, string> GetPriority(int gender)
		{
			// Only a null map is handled here; it logs the id and the gender-specific name, then
			// returns null.
			if (priority == null)
			{
				DebugWrap.LogError("Priorityが不正です。id=" + id + " [" + this.GetNameForGender(gender) + "]");
				return null;
			}

			return priority[gender.ToString()];
		}

		public static Position StrToPosition(string str)
		{
			// Accepts only the eleven names below, where "leggins" maps to leggings; none, the
			// numbered slots, special and anima end in the thrown exception.
			switch (str)
			{
				case "mainweapon": return Position.mainweapon;
				case "subweapon": return Position.subweapon;
				case "head": return Position.head;
				case "arm": return Position.arm;
				case "body": return Position.body;
				case "waist": return Position.waist;
				case "leggins": return Position.leggings;
				case "foot": return Position.foot;
				case "face": return Position.face;
				case "ring": return Position.ring;
				case "bracelet": return Position.bracelet;
				default:
					throw new System.Exception("position not found:" + str);
			}
		}

		public static string GetDefaultModelFileName(string position, int gender)
		{
			// The outer key must be a Position name as ToString produces it, and only body, arm,
			// leggings and foot have defaults; the inner key is an AvatarSex value, and any other
			// key throws KeyNotFoundException.
			return DefaultModel[position][gender];
		}

		public static string GetDefaultScriptableObjectPath(string position, int gender)
		{
			// Joins the same default name that GetDefaultModelFileName returns under the prefab
			// root.
			return BattleServer.Shared.Util.Util.PathCombine(ArtifactScriptableObjectRootPath, DefaultModel[position][gender]);
		}

		public static string GetDefaultTextureListFileName(string position, int gender)
		{
			// Reads DefaultModel through its alias, so it returns the same name as
			// GetDefaultModelFileName.
			return DefaultTexureList[position][gender];
		}

		public static string GetDefaultScriptableObjectName(string position, int gender)
		{
			return DefaultModel[position][gender];
		}

		public float GetExponent()
		{
			// Keyed by the growth type member name; for example, GrowthType.m looks up "m".
			return ConfigCacher.Instance().Config.constant.artifactGrowthExponent[growth_type.ToString()];
		}

		// 売却時の所持金加算
		public static int GetSellLupi(int level, int rarity)
		{
			// Adds the level row's and the rarity row's sell amounts; for example, 30 and 200 give
			// 230. Both masters must hold rows for the given level and rarity.
			ArtifactLevel artifactLevel = ArtifactLevelCacher.Instance().Find(level);
			ArtifactRarity artifactRarity = ArtifactRarityCacher.Instance().Find(rarity);
			return artifactLevel.lupi_sell + artifactRarity.lupi_sell;
		}

		// 強化する時に消費する所持金
		public static int GetEnhanceLupi(int levelFrom, int levelTo)
		{
			int lupi = 0;
			// Both bounds are inclusive, so going from level 3 to 5 adds lupi_enhance for levels
			// 3, 4 and 5; a levelFrom above levelTo gives 0.
			for (int i = levelFrom; i <= levelTo; i++)
			{
				var artifactLevel = ArtifactLevelCacher.Instance().Find(i);
				lupi += artifactLevel.lupi_enhance;
			}
			return lupi;
		}

		// 進化に必要な所持金
		public static int GetEvolveLupi(int rarityFrom, int rarityTo)
		{
			int lupi = 0;
			// Also inclusive at both ends: rarity 2 to 3 adds lupi_evolve from rarity rows 2 and
			// 3.
			for (int i = rarityFrom; i <= rarityTo; i++)
			{
				var artifactRarity = ArtifactRarityCacher.Instance().Find(i);
				lupi += artifactRarity.lupi_evolve;
			}
			return lupi;
		}

		// 合成に必要な所持金
		public static int GetSynthesizeLupi(int level, int rarity)
		{
			// Same level-plus-rarity sum as GetSellLupi, using the synthesis columns.
			var artifactLevel = ArtifactLevelCacher.Instance().Find(level);
			var artifactRarity = ArtifactRarityCacher.Instance().Find(rarity);
			return artifactLevel.lupi_synthesis + artifactRarity.lupi_synthesis;
		}

		// 進化時の合成に必要な所持金
		public static int GetEvolveSynthesizeLupi(int level, int rarity)
		{
			// Level-plus-rarity sum over the evolve synthesis columns.
			var artifactLevel = ArtifactLevelCacher.Instance().Find(level);
			var artifactRarity = ArtifactRarityCacher.Instance().Find(rarity);
			return artifactLevel.lupi_evolve_synthesis + artifactRarity.lupi_evolve_synthesis;
		}

		// 超越に必要な所持金
		public static int GetTranscendenceLupi(int level, int rarity)
		{
			// Level-plus-rarity sum over the transcendence columns.
			var artifactLevel = ArtifactLevelCacher.Instance().Find(level);
			var artifactRarity = ArtifactRarityCacher.Instance().Find(rarity);
			return artifactLevel.lupi_transcendence + artifactRarity.lupi_transcendence;
		}

		/// <summary>
		/// 装備可能か
		/// </summary>
		public bool CanEquipByJobId(int jobId)
		{
			// An empty job list rules out every job; otherwise the job must appear in jobIds.
			if( this.jobIds.Length == 0)
			{
				return false;
			}

			return System.Array.FindIndex(this.jobIds, (a) => a == jobId) != -1;
		}

		public string GetTypeLocalizeKey()
		{
			return GetTypeLocalizeKey(type, subtype, position);
		}

		public string GetElementLocalizeKey()
		{
			// For example, Element.fire gives element_fire.
			return "element_" + System.Enum.GetName(typeof(Artifact.Element), element);
		}

		/// <summary>
		/// A closed, non-generic subclass gives the size map a concrete Serializable type;
		/// StringHairDictionary does the same for hair.
		/// </summary>
		[System.Serializable]
		public class StringArtifactSizeDictionary : ScriptableDictionary<string, ArtifactSize>
		{
		}

		[System.Serializable]
		public class StringHairDictionary : ScriptableDictionary<string, Hair>
		{
		}
	}
}
