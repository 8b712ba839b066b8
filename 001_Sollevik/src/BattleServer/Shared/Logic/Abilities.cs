using System.Collections.Generic;
using BattleServer.Logic;
using BattleServer.Shared.Model;

namespace BattleServer.Shared.Logic
{
	/// <summary>
	/// The abilities a character holds; each hook runs them in order, each taking the previous result.
	/// </summary>
	public class Abilities
	{
		public List<Ability> AbilityList = new List<Ability>();

		public void OnUpdateParam(FinalParameter param)
		{
			AbilityList.ForEach(a => a.OnUpdateParam(param));
		}

		public float OnCalcHitProbability(float probability)
		{
			AbilityList.ForEach(a => probability = a.OnCalcHitProbability(probability));
			return probability;
		}

		public float OnCalcCriticalProbability(float probability)
		{
			AbilityList.ForEach(a => probability = a.OnCalcCriticalProbability(probability));
			return probability;
		}

		public float OnCalcResistProbability(float probability)
		{
			AbilityList.ForEach(a => probability = a.OnCalcResistProbability(probability));
			return probability;
		}
	}
}
