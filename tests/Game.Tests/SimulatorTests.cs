/*
 * Runs the quest battle simulator panel against the local battle server and checks the client Room
 * against the server room. The constructor resets the player loop, installs a new SceneManager and
 * a user service whose own user has uid 1001, and registers the base camera locator. It then
 * builds the panel with avatar slots, player and monster views, a camera and position controllers,
 * and loads it with LoadPanel. Start fills the party with the own user, a friend and an NPC. Each
 * test calls the simulator's public methods and advances frames with PlayerLoop before asserting.
 */
using System.Collections.Generic;
using App.Controller;
using App.Controller.Quest;
using App.Model.Users;
using App.Util;
using App.Model;
using Global = App.Global;
using App.View.Actor;
using App.View.Quest;
using BattleClient.Logic;
using BattleClient.Logic.Event;
using BattleServer.Shared.Logic;
using BattleServer.Shared.Message;
using BattleServer.Shared.Model;
using UnityEngine;
using Xunit;
using SceneManager = App.Util.SceneManager;

namespace Game.Tests
{
	/// <summary>
	/// A component with one float field, used to check that ChangeCameraEffect copies a source
	/// component's values onto the camera and later removes the copy.
	/// </summary>
	public class CameraFilterPack_Test : MonoBehaviour
	{
		public float amount;
	}

	// The battle simulator as its user drives it, on the in-process battle server, in a panel SceneManager loads.
	[Collection("PlayerLoop")]
	public class SimulatorTests
	{
		class OwnUserService : App.Service.UserService
		{
			/// <summary>
			/// ownUser is set directly, so uid 1001 is the own player without any server reply.
			/// </summary>
			public OwnUserService(int uid) { ownUser = new App.Model.User { uid = uid }; }
		}

		/// <summary>
		/// WaveMonster is the member id the first wave's monster has in Room; the first monster
		/// added by a test is found as member 1.
		/// </summary>
		const int Own = 1001, Friend = 1002, Npc = 2001, WaveMonster = -1;
		readonly QuestBattleSimulatorController simulator;

		public SimulatorTests()
		{
			ModelMasters.Use();
			PlayerLoop.Reset();
			Global.SceneManager = new SceneManager();
			Global.UserService = new OwnUserService(Own);
			SceneManagerTests.PrefabAt("Prefabs/DialogBackground").AddComponent<UIPanel>();
			// The base camera locator; with length 0 it gets no animation, and the camera starts
			// at its position (0, 5, -10).
			Locator("camera/omc_inside_sm_001", new Vector3(0, 5, -10), 0f);
			var scene = new GameObject("Scene");
			scene.AddComponent<SceneController>().panelPrefabs = new GameObject[0];

			var panel = new GameObject("QuestBattleSimulator");
			panel.transform.SetParent(scene.transform);
			simulator = panel.AddComponent<QuestBattleSimulatorController>();
			simulator.avatars = new GameObject[4];
			simulator.playerViews = new QuestPlayerView[4];
			for (int i = 0; i < 4; i++)
			{
				simulator.avatars[i] = SceneManagerTests.Child(panel, "Avatar" + i);
				simulator.playerViews[i] = SceneManagerTests.Child(panel, "PlayerView" + i).AddComponent<QuestPlayerView>();
				simulator.playerViews[i].targetCursor = SceneManagerTests.Child(simulator.playerViews[i].gameObject, "Cursor");
			}
			simulator.monsterViews = new QuestMonsterView[3];
			for (int i = 0; i < 3; i++)
			{
				simulator.monsterViews[i] = SceneManagerTests.Child(panel, "MonsterView" + i).AddComponent<QuestMonsterView>();
				simulator.monsterViews[i].status = SceneManagerTests.Child(simulator.monsterViews[i].gameObject, "Status");
			}
			simulator.ui3DCamera = SceneManagerTests.Child(panel, "Camera").AddComponent<Camera>();
			simulator.camLocators = SceneManagerTests.Child(panel, "Locators").AddComponent<CameraLocators>();
			simulator.camLocators.target = simulator.ui3DCamera;
			simulator.playerPositionController = SceneManagerTests.Child(panel, "Positions").AddComponent<PlayerPositionController>();

			// LoadPanel runs as a coroutine, and three frames are run before a test acts.
			CoroutineWrapper.BeginCoroutine(Global.SceneManager.LoadPanel(simulator, null));
			PlayerLoop.Run(3);
		}

		/// <summary>
		/// Registers a locator prefab at a position. A positive length adds an Animation whose clip
		/// is named after the locator, as the appear and camera-animation tests use.
		/// </summary>
		static void Locator(string path, Vector3 position, float length)
		{
			var locator = SceneManagerTests.PrefabAt(path);
			locator.transform.position = position;
			if (length > 0)
				locator.AddComponent<Animation>().clip = new AnimationClip { name = locator.name, length = length };
		}

		static BattleUserStatus Status(int uid)
		{
			// Every status uses job 1 at level 1 with skill 10, and the equipment shares the
			// status's own artifacts collection.
			var status = new BattleUserStatus { uid = uid, nickname = "User" + uid, job_id = 1, avatar = new App.Model.Avatar { voice = "v01" } };
			var equipment = new App.Model.Artifact.EquipmentStatus { artifacts = status.artifacts };
			status.jobs.Add(new JobModel { id = 1, level = 1, equipment = equipment, skills = new[] { new App.Model.Skill { id = 10 } } });
			return status;
		}

		void Start()
		{
			// The NPC is a bare status holding only its uid, matched to the NPC entry by userId.
			simulator.ChangeAvatars(new[] { Status(Own), Status(Friend), new BattleUserStatus { uid = Npc } },
				new List<QuestNpcStatus> { new QuestNpcStatus { userId = Npc, npcId = 600, level = 5 } });
			PlayerLoop.Run(3);
		}

		static BattleServer.Logic.BattleCharacter Server(int uid)
		{
			// Looks up the server-side character by user id, so tests can read or set server HP
			// directly.
			return BattleServerConnectionHandler.LocalBattleServer.ServerRoom.questProcess.battleManager.Characters.Find(a => a.Model.Param.UserID == uid);
		}

		[Fact]
		public void AvatarsAndNpcsJoinThePartyAndTheBattleStartsPausedOnTheFirstWave()
		{
			Start();

			// Party order follows the status array: own, friend, then NPC.
			Assert.Equal(new[] { Own, Friend, Npc }, ClientRoom.PartyBattleCharacters.ConvertAll(a => a.Model.Param.UserID));
			Assert.Equal(Npc, simulator.playerViews[2].GetBattleCharacter().Model.Param.UserID);
			// Only three members joined, so the fourth player view stays hidden.
			Assert.False(simulator.playerViews[3].gameObject.activeSelf);
			Assert.Equal("Avatar" + Own, simulator.avatars[0].transform.GetChild(0).name);
			Assert.Equal("v01", simulator.avatars[1].GetComponentInChildren<App.View.Common.Avatar>().look.voice);
			Assert.True(BattleServerConnectionHandler.LocalBattleServer.ServerRoom.questProcess.IsPaused);
			// the stage's first wave, and the own character picked on wave start
			Assert.False(Room.Instance.FindMember(WaveMonster).Model.IsParty);
			Assert.Same(Room.Instance.FindMember(WaveMonster), simulator.monsterViews[0].GetBattleCharacter());
			Assert.Same(ClientRoom.PlayerBattleCharacter, simulator.GetPlayerClientCharacter());
			Assert.True(simulator.playerViews[0].targetCursor.activeSelf);

			// touching the NPC's avatar makes it the current player
			var npcAvatar = simulator.avatars[2].transform.GetChild(0).gameObject;
			// Calls OnPress(true) on the avatar's UIEventTrigger, as a touch would.
			PlayerLoop.Call(npcAvatar.GetComponent<UIEventTrigger>(), "OnPress", true);
			Assert.Equal(Npc, simulator.GetPlayerClientCharacter().Model.Param.UserID);
			Assert.True(simulator.playerViews[2].targetCursor.activeSelf);
			Assert.False(simulator.playerViews[0].targetCursor.activeSelf);

			simulator.ClearAvatarsForNpc();
			PlayerLoop.Run(2);
			// After two frames, clearing has removed every member, hidden the views and destroyed
			// the avatar children.
			Assert.Empty(Room.Instance.AllBattleMembers);
			Assert.False(simulator.playerViews[0].gameObject.activeSelf);
			Assert.Equal(0, simulator.avatars[0].transform.childCount);
		}

		[Fact]
		public void MonstersAreAddedWithTheirSkillViewsAndCleared()
		{
			Start();
			Locator("camera/boss01", new Vector3(9, 9, 9), 1f);
			simulator.AddMonster(MonsterCacher.Instance().FindFromLevelId(5101));
			PlayerLoop.Run(2);

			var added = Room.Instance.FindMember(1);
			Assert.Same(added, simulator.monsterViews[1].GetBattleCharacter());
			// Level 5101 starts with 900 HP, the same value the wave monster starts from in the
			// skill test.
			Assert.Equal(900, added.Model.Param.Hp);
			Assert.True(simulator.monsterViews[1].status.activeSelf);
			// Adding the monster also registers the skill module view for id 41.
			Assert.NotNull(SkillModuleUtil.FindSkillModuleView(41));

			// a boss enters with its appear motion, then the base camera comes back
			simulator.AddMonster(MonsterCacher.Instance().FindFromLevelId(5101), "boss01");
			simulator.StartEventAppear("boss01");
			PlayerLoop.Run(3);
			// The boss takes view 2. While it appears, its status is hidden and the camera sits at
			// boss01's locator.
			Assert.Equal(ActorCommon.ActionType.EventAppear, simulator.monsterViews[2].Action);
			Assert.False(simulator.monsterViews[2].status.activeSelf);
			Assert.Equal(new Vector3(9, 9, 9), simulator.ui3DCamera.transform.position);
			PlayerLoop.Run(50);
			// After more frames the boss is idle, its status is back, and the base locator is
			// current again.
			Assert.Equal(ActorCommon.ActionType.Idle, simulator.monsterViews[2].Action);
			Assert.True(simulator.monsterViews[2].status.activeSelf);
			Assert.Equal("omc_inside_sm_001", simulator.camLocators.CurrentName);

			simulator.ClearMonster();
			// Clearing monsters leaves only player members in Room.
			Assert.All(Room.Instance.AllBattleMembers, a => Assert.True(a.Model.Param.IsPlayer));
			Assert.False(simulator.monsterViews[0].gameObject.activeSelf);
		}

		[Fact]
		public void SkillsHitThroughTheDamageMathsMarkedCriticalAndNeverKillWhileAutoHealRefills()
		{
			Start();
			var monster = Room.Instance.FindMember(WaveMonster);
			simulator.OnTouchCharacter(monster);
			var hits = new List<SkillModuleMessage.HpDamage>();
			monster.OnEvent += (c, s, e, v) => { if (e == CharacterEvent.OnDamage) hits.Add((SkillModuleMessage.HpDamage)v); };

			simulator.UseSkill(40, true, true);
			PlayerLoop.Run(2);
			// (200 atk - 100 def * 0.5) * 1.5
			Assert.Equal(225, Assert.Single(hits).Value);
			Assert.True(hits[0].IsCritical);
			// Server and client both show 900 minus 225, so the damage is applied on the server
			// and mirrored on the client.
			Assert.Equal(900 - 225, Server(WaveMonster).Model.Param.Hp);
			Assert.Equal(900 - 225, monster.Model.Param.Hp);
			Assert.False(Room.Instance.IsExecutingSkill);

			simulator.UseSkill(41, false);
			PlayerLoop.Run(2);
			// Skill 41 leaves the own character at 1 HP on both sides: damage stops short of
			// killing.
			Assert.Equal(1, Server(Own).Model.Param.Hp);
			Assert.Equal(1, ClientRoom.PlayerBattleCharacter.Model.Param.Hp);
			// a heal on the caster: (40 heal + 50) * 1
			simulator.UseSkill(42);
			PlayerLoop.Run(2);
			// 91 is the 1 HP left plus the 90 healed.
			Assert.Equal(91, ClientRoom.PlayerBattleCharacter.Model.Param.Hp);

			simulator.AutoHeal = true;
			simulator.UseSkill(40);
			PlayerLoop.Run(2);
			// With AutoHeal on, the own character is back at MaxHp on both sides, and the monster
			// reads the same 675 as after the first hit.
			Assert.Equal(Server(Own).Model.Param.MaxHp, Server(Own).Model.Param.Hp);
			Assert.Equal(Server(Own).Model.Param.MaxHp, ClientRoom.PlayerBattleCharacter.Model.Param.Hp);
			Assert.Equal(900 - 225, Server(WaveMonster).Model.Param.Hp);
		}

		[Fact]
		public void ResurrectionRevivesTheFallenAtFullHp()
		{
			Start();
			// HP is changed on the server characters, and the revive is read from the client Room
			// straight after, with no frames run.
			Server(Friend).Model.Param.Hp = 0;
			Server(Own).Model.Param.Hp = 10;
			simulator.Resurrection();
			Assert.Equal(Server(Friend).Model.Param.MaxHp, Room.Instance.FindMember(Friend).Model.Param.Hp);
			// the living keep their HP
			Assert.Equal(10, Room.Instance.FindMember(Own).Model.Param.Hp);
		}

		[Fact]
		public void APlasmaIsBornOnTheCurrentPlayerOnBothSides()
		{
			Start();
			object born = null;
			ClientRoom.PlayerBattleCharacter.OnEvent += (c, s, e, v) => { if (e == CharacterEvent.OnPlasmaBirth) born = v; };
			simulator.BirthPlasma(PlasmaType.receive);
			Assert.Equal(PlasmaType.receive, Assert.Single(Server(Own).Model.Plasmas).Type);
			// The object the client event fires must be the single client plasma; the server side
			// holds one plasma of the requested type.
			Assert.Same(Assert.Single(ClientRoom.PlayerBattleCharacter.Model.Plasmas), born);
		}

		[Fact]
		public void TheCameraMovesToNewLocatorsAndPositionsAndPlaysAnimationsBackToTheBase()
		{
			Start();
			Assert.Equal(new Vector3(0, 5, -10), simulator.ui3DCamera.transform.position);
			Locator("camera/omc_a", new Vector3(1, 2, 3), 0f);
			Locator("camera/omc_b", new Vector3(4, 5, 6), 1f);
			var position = SceneManagerTests.PrefabAt("position/pos_a");
			for (int i = 0; i < 4; i++)
				SceneManagerTests.Child(position, "Slot" + i).transform.position = new Vector3(i * 2, 0, 0);

			CoroutineWrapper.BeginCoroutine(simulator.ChangeCameraPosition("camera/omc_a.prefab", "position/pos_a.prefab", 2));
			PlayerLoop.Run(4);
			Assert.Equal("omc_a", simulator.BaseCamera);
			Assert.Equal(new Vector3(1, 2, 3), simulator.ui3DCamera.transform.position);
			// With a count of 2, only the first two avatars move: avatar 1 goes to slot 1 at x 2,
			// and avatar 2 stays at the origin.
			Assert.Equal(new Vector3(2, 0, 0), simulator.avatars[1].transform.position);
			Assert.Equal(Vector3.zero, simulator.avatars[2].transform.position);

			CoroutineWrapper.BeginCoroutine(simulator.StartCameraAnimation("camera/omc_b.prefab", false));
			PlayerLoop.Run(3);
			// omc_b has a one-second clip. The camera jumps to that locator, then returns to the
			// base omc_a once the clip is over.
			Assert.Equal(new Vector3(4, 5, 6), simulator.ui3DCamera.transform.position);
			PlayerLoop.Run(40);
			Assert.Equal(new Vector3(1, 2, 3), simulator.ui3DCamera.transform.position);

			var source = new GameObject("Source").AddComponent<CameraFilterPack_Test>();
			source.amount = 0.5f;
			simulator.ChangeCameraEffect(new Component[] { source });
			Assert.Equal(0.5f, simulator.ui3DCamera.GetComponent<CameraFilterPack_Test>().amount);
			simulator.ChangeCameraEffect();
			PlayerLoop.Step();
			// Calling with no components removes the copied effect. The removal shows only after
			// one more frame, consistent with Unity's Destroy taking effect at the end of the
			// frame.
			Assert.Null(simulator.ui3DCamera.GetComponent<CameraFilterPack_Test>());
		}
	}
}
