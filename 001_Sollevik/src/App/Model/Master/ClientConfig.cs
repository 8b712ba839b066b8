/*
 * Client tuning read as one master row; each top-level section is created up front, so code can
 * read a section even when the data leaves it out. Most multiplying factors inside start at 1,
 * which leaves a value unchanged.
 */
using System;
using System.Collections.Generic;

namespace App.Model.Master
{
	/// <summary>
	/// The game's tuning values.
	/// </summary>
	[Serializable]
	public class ClientConfig
	{
		/// <summary>
		/// A chance of (a · value^n + b) / 1000.
		/// </summary>
		[Serializable]
		public class RatioConfig
		{
			/// <summary>
			/// With a = 2, n = 1, b = 100 and a value of 50 the chance is (100 + 100) / 1000 = 0.2;
			/// left at their 0 defaults, the chance is 0.
			/// </summary>
			public float a;
			public float n;
			public float b;
		}

		[Serializable]
		public class AutoPlaySpeed
		{
			public float result = 1;
		}

		[Serializable]
		public class DamageCorrect
		{
			public float player = 1;
			public float enemy = 1;
		}

		[Serializable]
		public class CorrectValue
		{
			public float crt = 1;
			public float def = 1;
			public float heal = 1;
			public DamageCorrect dmg = new DamageCorrect();
			public float[] elements = new float[0];
			public float[] races = new float[0];
			/// <summary>
			/// Unlike elements and races, whole and multi have no default and stay null when the
			/// data omits them.
			/// </summary>
			public float[] whole;
			public float[] multi;
		}

		[Serializable]
		public class StageCondition
		{
			public float marsh = 1;
			public float snow = 1;
			/// <summary>
			/// Starts at 0, unlike marsh and snow, which start at 1.
			/// </summary>
			public float thicket;
		}

		[Serializable]
		public class ArtifactConfig
		{
			public Artifact.Type[] bothHands = new Artifact.Type[0];
		}

		[Serializable]
		public class Constant
		{
			public Dictionary<string, float> artifactGrowthExponent = new Dictionary<string, float>();
			/// <summary>
			/// Where the active skills' movies are; a movie's name follows it.
			/// </summary>
			public string activeSkillMovieUrl;
		}

		/// <summary>
		/// The data's "accuracy" and "dodge" keys fill these two fields.
		/// </summary>
		[JsonFx.JsonName(Name = "accuracy")]
		public RatioConfig AccuracyRatioConfig = new RatioConfig();
		[JsonFx.JsonName(Name = "dodge")]
		public RatioConfig DodgeRatioConfig = new RatioConfig();
		public CorrectValue correctValue = new CorrectValue();
		public StageCondition stageCondition = new StageCondition();
		public ArtifactConfig artifactConfig = new ArtifactConfig();
		public Constant constant = new Constant();
		public AutoPlaySpeed autoPlaySpeed = new AutoPlaySpeed();
		/// <summary>
		/// Orb.GetOrbByAp divides by it, so it must stay above 0; at 10, 25 AP costs (25 + 9) / 10
		/// = 3 orbs.
		/// </summary>
		public int apPerOrb = 1;
		public int apRecoverySeconds = 300;
	}
}
