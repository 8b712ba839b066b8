using System.Collections.Generic;
using BriveRel;
using Xunit;

namespace Game.Tests
{
	// Reference text and JSON paths, through the core as the script engine reaches it.
	[Collection("PlayerLoop")]
	public class ReferenceTextTests
	{
		readonly MainSystemCore core;
		readonly Dictionary<string, object> data = new Dictionary<string, object>
		{
			{ "name", "Rein" },
			{ "title", null },
			{ "gold", 120L },
			{ "party", new List<object> { new Dictionary<string, object> { { "hp", 35L } }, new Dictionary<string, object> { { "hp", 8L } } } },
		};

		public ReferenceTextTests()
		{
			MainSystem.createInstance();
			core = MainSystemCore.Instance;
		}

		[Fact]
		public void ReferencesExpandAndArithmeticFoldsLeftToRight()
		{
			Assert.Equal("Rein has 120 gold", core.convertReferenceText(data, "*J(name) has *J(gold) gold"));
			Assert.Equal("8", core.convertReferenceText(data, "*JL(party[1].hp)"));
			Assert.Equal("86", core.convertReferenceText(data, "*JL(party[0].hp)+8*2"));
			Assert.Equal("left ", core.convertReferenceText(data, "left *J(missing)"));
			Assert.Equal("left ", core.convertReferenceText(data, "left *JL(title)"));
			Assert.Equal("12", core.convertReferenceText(data, "1+1+1+1+1+1+1+1+1+1+1+1"));
		}

		[Fact]
		public void JsonValuesAreReadAndWrittenByPath()
		{
			Assert.Equal(35L, core.getJsonValue(data, "party[0].hp"));
			Assert.True(core.setJsonValue(data, "party[1].hp", 20L));
			Assert.Equal(20L, core.getJsonValue(data, "party[1].hp"));
			Assert.Null(core.getJsonValue(data, "party[2].hp"));

			core.setReferenceObject(data, "*J(gold)", "5", true);
			Assert.Equal("125", core.convertReferenceText(data, "*J(gold)"));
			// Nothing is written where a reference finds nothing.
			core.setReferenceObject(data, "*J(missing)", "5", true);
			core.setReferenceObject(data, "*JL(party[2].hp)", "5", false);
			Assert.False(data.ContainsKey("missing"));
		}
	}
}
