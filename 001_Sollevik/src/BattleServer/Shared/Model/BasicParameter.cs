/*
 * Holds a battle character's identity and raw stats, filled from a monster master row or copied
 * from another parameter. Clone and UpdateByBasicParamater carry every field over, and each gives
 * the resistance array its own storage instead of sharing it.
 */
using System;
using System.Linq;

namespace BattleServer.Shared.Model
{
	/// <summary>
	/// A battle character's stats before abilities: the base FinalParameter works from.
	/// </summary>
	[Serializable]
	public class BasicParameter
	{
		public int UserID;
		public int CharacterID;
		public int JobId;
		public int Lv;
		public string Name;
		public string VoiceId;
		public App.Model.Master.Job.Role Role;
		public RaceType Race;

		public int MaxHp;
		public int MaxMp;
		public int Atk;
		public int MAtk;
		public int Def;
		public int MDef;
		public int MHeal;
		public int Speed;
		public float Accu;
		public float Dodge;
		public float Crit;

		/// <summary>
		/// Resistances indexed by StatusType.
		/// </summary>
		public float[] StatusResist = new float[(int)StatusType.COUNT];

		public BasicParameter()
		{
		}

		public BasicParameter(App.Model.Master.Monster monster)
		{
			Name = monster.name;
			Lv = monster.level;
			Race = monster.race;
			var status = monster.basicStatus;
			// Without basicStatus every stat stays zero, so such a monster has 0 MaxHp.
			if (status != null)
			{
				MaxHp = status.hp;
				MaxMp = status.mp;
				Atk = status.attack_physical;
				MAtk = status.attack_magic;
				Def = status.defance_physical;
				MDef = status.defance_magic;
				MHeal = status.heal_magic;
				Speed = status.speed;
				Accu = status.accuracy;
				Dodge = status.dodge;
				Crit = status.critical;
			}
			if (monster.resistance != null)
			{
				// Only the types listed in StatusTypeToAlias are filled; other slots stay 0.
				foreach (StatusType type in App.Model.Const.StatusTypeToAlias.Keys)
				{
					StatusResist[(int)type] = monster.resistance.GetValueByType(type);
				}
			}
		}

		public object Clone()
		{
			var clone = (BasicParameter)MemberwiseClone();
			clone.StatusResist = (float[])StatusResist.Clone();
			return clone;
		}

		public void UpdateByBasicParamater(BasicParameter param)
		{
			UserID = param.UserID;
			CharacterID = param.CharacterID;
			JobId = param.JobId;
			Lv = param.Lv;
			Name = param.Name;
			VoiceId = param.VoiceId;
			Role = param.Role;
			Race = param.Race;
			MaxHp = param.MaxHp;
			MaxMp = param.MaxMp;
			Atk = param.Atk;
			MAtk = param.MAtk;
			Def = param.Def;
			MDef = param.MDef;
			MHeal = param.MHeal;
			Speed = param.Speed;
			Accu = param.Accu;
			Dodge = param.Dodge;
			Crit = param.Crit;
			// Copies into the existing array, so its length bounds the copy and anyone holding
			// this array sees the new values.
			Array.Copy(param.StatusResist, StatusResist, StatusResist.Length);
		}

		/// <summary>
		/// Every single race, None left out.
		/// </summary>
		public RaceType[] GetRaceTypes()
		{
			return Enum.GetValues(typeof(RaceType)).Cast<RaceType>().Where(r => r != RaceType.None).ToArray();
		}

		/// <summary>
		/// The Race* resistance of a single race; None for no race or several.
		/// </summary>
		public StatusType GetStatusTypeByRaceType(RaceType race)
		{
			// Enum.GetValues lists races in ascending value order, and that position is the offset
			// from RaceHumanoid: the first race after None gives RaceHumanoid, the second the next
			// StatusType. A value not declared in the enum gives -1, and so None.
			int bit = Array.IndexOf(GetRaceTypes(), race);
			return bit < 0 ? StatusType.None : StatusType.RaceHumanoid + bit;
		}

		/// <summary>
		/// The base grants no experience and returns 0; LevelUp only raises Lv and leaves the stats
		/// as they are.
		/// </summary>
		public virtual int AddExp(int value)
		{
			return 0;
		}

		public virtual void LevelUp(int upLv)
		{
			Lv += upLv;
		}
	}
}
