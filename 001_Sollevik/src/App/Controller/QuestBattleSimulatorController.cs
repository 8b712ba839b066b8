/*
 * Drives a local battle simulator on top of the quest controller, so that chosen skills can be
 * fired between a player and monsters and their effects watched. OnLoad starts a local server room
 * and routes client skill execution through OnSkillExecute. ChangeAvatars then starts a quest
 * whose first wave is paused at once. AddMonster fills the court, and UseSkill forces one skill at
 * a time through the server character, mirroring it on the matching client character found by
 * UserID. The currentPlayer and currentMonster fields, set by touch, decide who casts and who is
 * targeted. Every character also gets BattleSimulatorAbility, which caps damage so hits leave at
 * least 1 HP.
 */
#pragma warning disable 1591

using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System;
using UnityEngine;
using Sy.Util;
using BattleClient.Logic;
using BattleClient.Logic.Delta;
using BattleServer.Logic;
using BattleServer.Shared.Logic;
using BattleServer.Shared.Model;
using BattleServer.Shared.Message;
using SkillModule = BattleServer.Shared.Message.SkillModule;
using App.Controller.Quest;
using App.Util;
using App.View.Actor;
using App.View.Common;
using App.Model.Master;
using App.View.Quest;

namespace App.Controller
{
	public class QuestBattleSimulatorController : QuestProcessController
	{
		/// <summary>
		/// Read by OnSkillExecute to mark every damage and heal as critical; UseSkill(int, ...)
		/// overwrites it on each call, so the setting stays until the next skill.
		/// </summary>
		[HideInInspector]
		public bool ForceCritical;

		/// <summary>
		/// When set, UseSkill restores every character to MaxHp before each forced skill.
		/// </summary>
		[HideInInspector]
		public bool AutoHeal;

		/// <summary>
		/// Returned by BaseCamera; ChangeCameraPosition replaces it with the file name of the
		/// locator it loads.
		/// </summary>
		string BaseCameraLocator = "omc_inside_sm_001";

		/// <summary>
		/// Created by OnLoad; every server-side query and change in this class goes through it, so
		/// nothing else works before OnLoad has run.
		/// </summary>
		LocalBattleServerRoom serverRoom;

		/// <summary>モンスター配置ID(0~11)</summary>
		int monsterStandId;

		// 現在被攻撃対象になっているキャラ
		MayaCamera_Position currentPlayerPosition;
		/// <summary>
		/// Always returns the current BaseCameraLocator field, so camera returns queued later
		/// follow any change made by ChangeCameraPosition.
		/// </summary>
		MayaCamera_Locator currentCameraLocator;
		BattleClient.Logic.BattleCharacter currentPlayer;
		BattleClient.Logic.BattleCharacter currentMonster;

		string bossAppearMotionId;

		public override string BaseCamera { get { return this.BaseCameraLocator; } }

		/// <summary>
		/// Changes the avatars.
		/// </summary>
		public void ChangeAvatars (BattleUserStatus[] statuslist)
		{
			// An empty battle party means no quest has started yet, so the first call starts the
			// battle and later calls only rebuild the avatars.
			if (this.serverRoom.questProcess.battleParty.Count == 0) {
				this.BattleStart (statuslist);
				return;
			}

			statuslist.Select ((BattleUserStatus value, int index) => new {
				value,
				index
			}).ToList ().ForEach (a => {
				SySingleton<AvatarCache>.Instance.CreateAndPut (a.value, this.avatars [a.index].transform, DateTime.Now);
			});

			this.dispatcher.Notify ();
		}

		void BattleStart (BattleUserStatus[] statuslist)
		{
			// Index i of the status list drives playerViews[i] and avatars[i], so the list must be
			// no longer than either array.
			statuslist.Select ((BattleUserStatus value, int index) => new {
				value,
				index
			}).ToList ().ForEach (a => {
				this.playerViews [a.index].gameObject.SetActive (true);

				this.serverRoom.UpdateUserInfo (a.value);

				SySingleton<AvatarCache>.Instance.CreateAndPut (a.value, this.avatars [a.index].transform, DateTime.Now);
			});

			var questInfo = new QuestInfo ();
			questInfo.users = statuslist;
			// Starts with an empty lobby-status dictionary, then begins the first wave and pauses
			// it at once, so nothing acts until UseSkill forces a skill.
			this.serverRoom.QuestStart (questInfo, new Dictionary<int, QuestLobbyUserStatus> (), null);
			this.serverRoom.questProcess.WaveStart ();
			this.serverRoom.questProcess.Pause (true);

			this.dispatcher.Notify ();
		}

		public void UseSkill (int skillId, bool isPlayer = true, bool isCritical = false)
		{
			// サーバー側(server_room.battleManager)にスキルをセットする
			var chara = isPlayer?this.GetPlayerServerCharacter () : this.GetMonsterServerCharacter ();

			// The client twin is found by UserID; the local skill lists on both sides are updated
			// below so the client can show what the server runs.
			var clientChara = this.GetClientCharacterFromServerCharacter (chara);

			var master = BattleServer.Shared.Logic.SkillCacher.Instance ().FindMasterFromID (skillId);

			var view = BattleClient.Logic.SkillModuleUtil.FindSkillModuleView (skillId);

			// Both branches start the camera locator load; only an uncached skill also loads its
			// SkillObject and caches its view resources first.
			if (view == null) {
				var skillObject = App.View.Common.SkillObjectList.Load (master);
				BattleClient.Logic.SkillModuleUtil.CacheSkillResources (skillId, skillObject.View);

				CoroutineWrapper.BeginCoroutine (this.LoadAllSkillCameraLocaters (new int[]{ skillId }));
			} else {
				CoroutineWrapper.BeginCoroutine (this.LoadAllSkillCameraLocaters (new int[]{ skillId }));
			}

			// The list count is passed as the new skill's slot; these objects are added only if no
			// skill with this id is already listed.
			var clientSkill = new BattleClient.Logic.BattleSkill (master, clientChara.SkillList.Count, 0);
			var serverSkill = new BattleServer.Logic.BattleSkill (master, chara.SkillList.Count, 0);

			// 不備があって落ちるたまに侵入する空データを削除しておく
			clientChara.SkillList.RemoveAll ((BattleClient.Logic.BattleSkill a) => (a == null || a.Model == null || a.Model.Data == null));
			// Nulls must be removed before the Exists checks below, because their lambdas read
			// a.Model.Data.id and would throw on such an entry.
			chara.SkillList.RemoveAll ((BattleServer.Logic.BattleSkill a) => (a == null || a.Model == null || a.Model.Data == null));
			if (!clientChara.SkillList.Exists (a => a.Model.Data.id == skillId)) {
				clientChara.SkillList.Add (clientSkill);
			}
			if (!chara.SkillList.Exists (a => a.Model.Data.id == skillId)) {
				chara.SkillList.Add (serverSkill);
				// The cast callback is hooked only when the server skill is newly added, so
				// repeated use of one id does not subscribe twice.
				serverSkill.OnCast += sk => chara.SkillCastCallback (sk);
			}

			this.ForceCritical = isCritical;
			// The overload looks the skill up again by id, so an entry already in the list is used
			// instead of the serverSkill built here.
			this.UseSkill (chara, serverSkill);
		}

		public IEnumerator ChangeCameraPosition (string pathBaseCameraLocater, string pathPosition)
		{
			// The locator must finish loading before its name becomes the base camera, and the
			// position file before ChangePosition uses it by name.
			yield return CoroutineWrapper.BeginCoroutine (this.AddCameraLocater (pathBaseCameraLocater));

			this.BaseCameraLocator = Path.GetFileNameWithoutExtension (pathBaseCameraLocater);

			yield return CoroutineWrapper.BeginCoroutine (this.AddPlayerPosition (pathPosition));

			string namePosition = Path.GetFileNameWithoutExtension (pathPosition);
			this.playerPositionController.ChangePosition (namePosition, this.avatars, 4);

			this.SyncQuestStateView (false);

			this.StartCameraAnim (this.BaseCameraLocator, true);
		}

		/// <summary>
		/// Changes the camera effect.
		/// </summary>
		public void ChangeCameraEffect (Component[] sources = null)
		{
			var cam = this.ui3DCamera.gameObject;

			// A null argument removes every camera component whose type name contains
			// "CameraFilterPack"; otherwise each source is copied onto the camera.
			if (sources == null) {
				var components = cam.GetComponents<Component> ();
				components = Array.FindAll (components, a => a.GetType ().Name.IndexOf ("CameraFilterPack") > -1);
				foreach (var cpnt in components) {
					UnityEngine.Object.Destroy (cpnt);
				}

				return;
			}

			foreach (var comp in sources) {
				var type = comp.GetType ();
				var newComp = cam.AddComponent (type);
				// Type.GetFields returns public fields only, so properties and private state of
				// the source components are not carried over.
				var fields = type.GetFields ();

				foreach (var field in fields) {
					field.SetValue (newComp, field.GetValue (comp));
				}
			}
		}

		public IEnumerator StartCameraAnimation (string path, bool isPlayerLocal)
		{
			yield return CoroutineWrapper.BeginCoroutine (this.AddCameraLocater (path));

			string locaterName = Path.GetFileNameWithoutExtension (path);

			// Plays the loaded locator once, relative to the player or globally, then queues the
			// base camera so the view returns afterwards.
			if (isPlayerLocal) {
				this.StartPlayerCameraAnim (locaterName);
			} else {
				this.StartCameraAnim (locaterName, true);
			}
			this.QueueCameraAnim (this.BaseCamera, true);
		}

		public void StartEventAppear (string appearMotionId)
		{
			// Stored for StartEventAppearCameraAnim, which builds the sound path and camera
			// locator name from this id.
			this.bossAppearMotionId = appearMotionId;

			this.SyncQuestStateView (true, appearMotionId);
		}

		public override IEnumerator Start ()
		{
			yield return base.StartCoroutine (base.Start ());
		}

		public override IEnumerator OnLoad (ControllerRequest request)
		{
			yield return CoroutineWrapper.BeginCoroutine (RimlightApplicator.LoadRimlightParameter ());

			// ローカルモードで起動
			BattleServerConnectionHandler.SelectServerType (BattleServerConnectionHandler.ServerType.Local);
			// Switching to the local server type first makes LocalBattleServer the room that all
			// later server calls in this class act on.
			serverRoom = BattleServerConnectionHandler.LocalBattleServer.BattleSimulatorInitialize ();
			serverRoom.PauseBattleEnabled = true;

			// 基本操作
			QuestProcessWrap.Initialize (this);

			var uid = Global.UserService.OwnUser.uid;

			BattleClient.Logic.Room.Instance.SetUid (uid);

			BattleClient.Logic.Room.Instance.OnSkillUseResult += this.sequence.OnSkillUseResult;
			BattleClient.Logic.Room.Instance.OnExecuteSkill += this.sequence.OnSkillExecute;
			BattleClient.Logic.Room.Instance.CanRecieveMessage = true;

			// Routed through this class rather than straight to the sequence, so that forced
			// critical can edit each message first.
			ClientRoom.OnExecuteSkill = this.OnSkillExecute;

			SySingleton<SyResourcesSlot>.Instance.SystemSe.Request ("InBuild/Audio/SystemSE", true);

			// On each wave start the avatars are refreshed and the player character is touched,
			// which makes it the current caster.
			BattleClient.Logic.Room.Instance.OnWaveStart += delegate () {
				this.UpdateAvatars ();
				this.OnTouchCharacter (ClientRoom.PlayerBattleCharacter);
				// Disables the collider of the first avatar.
				this.avatars [0].GetComponent<CapsuleCollider> ().enabled = false;

				if (!string.IsNullOrEmpty (ClientRoom.PlayerBattleCharacter.Model.Param.VoiceId)) {
					SySingleton<SyResourcesSlot>.Instance.Voice.Request (BattleServer.Shared.Util.Util.PathCombine ("audio/voice", ClientRoom.PlayerBattleCharacter.Model.Param.VoiceId), false);
				}
			};

			yield return 0;
		}

		public override void OnTouchCharacter (BattleClient.Logic.BattleCharacter bc)
		{
			if (bc == null) {
				return;
			}

			// Players and monsters are kept in separate fields, so touching one side never clears
			// the other.
			if (bc.IsPlayer) {
				this.currentPlayer = bc;

				foreach (var data in this.playerViews) {
					// The cursor is shown only on the view whose character is this exact instance;
					// the object casts make it a reference comparison.
					data.TargetCursorVisibled ((object)data.GetBattleCharacter () == (object)bc);
				}

			} else {
				this.currentMonster = bc;
			}

			// Targets are linked only once both sides are chosen; each touch afterwards re-aims
			// the pair at each other.
			if (this.currentPlayer != null && this.currentMonster != null) {
				ClientRoom.ChangeAttackTarget (this.currentPlayer, this.currentMonster);
				ClientRoom.ChangeAttackTarget (this.currentMonster, this.currentPlayer);

				this.currentMonster.SetTargetingCharacter (currentPlayer);
				this.currentPlayer.SetTargetingCharacter (currentMonster);
			}
		}

		public void OnSkillExecute (SkillModuleMessage message, Action callback)
		{
			// 強制クリティカルをここで実装している
			if (this.ForceCritical) {
				// Marks every damage and heal entry in the message as critical before the sequence
				// plays it.
				foreach (var damage in message.HpDamages) {
					damage.IsCritical = true;
				}
				foreach (var heal in message.HpHeals) {
					heal.IsCritical = true;
				}
			}

			this.sequence.OnSkillExecute (message, callback);
		}

		public override YieldInstruction Unload ()
		{
			QuestProcessWrap.Release ();

			return base.Unload ();
		}

		protected override void Update ()
		{
			// Runs every frame without calling base Update and keeps camera touch input enabled.
			CameraMask.touchEnabled = true;
		}

		public void AddMonster (Monster monster, string appearMotionId = null)
		{
			// The post-increment passes the old stand id and then the new one; starting from 0,
			// the call gets 0 and 1 and the field is left at 1.
			this.serverRoom.questProcess.battleManager.AddMonster (monster.id, monster.level, this.monsterStandId++, this.monsterStandId, null);

			foreach (var character in this.serverRoom.questProcess.battleManager.Characters) {
				// AI is reset on every character, so targets include the monster just added.
				character.SetAI (this.serverRoom.questProcess.battleManager.Characters, AiType.Default);
			}

			Skill[] skills = Array.ConvertAll (monster.skill_ids, a => BattleServer.Shared.Logic.SkillCacher.Instance ().FindMasterFromID (a));

			QuestProcessController.LoadAndCacheSkillModuleViews (skills);
			this.serverRoom.SendWaveUpdate (null);

			// Without an appear motion the view is synced and statuses shown here; with one, this
			// is left to the caller, as StartEventAppear does.
			if (appearMotionId == null) {
				this.SyncQuestStateView (true);
				this.ShowMonsterStatus ();
			}
		}

		public void ClearMonster ()
		{
			var court = this.serverRoom.questProcess.battleManager.Characters;
			// Only non-players are removed; monsterStandId keeps its value, so monsters added
			// later take the next stand ids.
			court.RemoveAll (a => !a.Model.Param.IsPlayer);

			this.serverRoom.SendWaveUpdate (null);
			this.SyncQuestStateView (true);
			this.ShowMonsterStatus ();
		}

		public BattleServer.Logic.BattleCharacter GetPlayerServerCharacter ()
		{
			// Returns null until a quest is running with a party and a player has been touched.
			if (this.serverRoom == null || this.serverRoom.questProcess == null || this.serverRoom.questProcess.battleParty == null || this.serverRoom.questProcess.battleParty.Count <= 0) {
				return null;
			}

			if (this.currentPlayer == null) {
				return null;
			}

			return this.GetServerCharacterFromClientCharacter (this.currentPlayer);
		}

		public BattleClient.Logic.BattleCharacter GetPlayerClientCharacter ()
		{
			return this.currentPlayer;
		}

		public BattleClient.Logic.BattleCharacter GetMonsterClientCharacter ()
		{
			return this.currentMonster;
		}

		public BattleServer.Logic.BattleCharacter GetMonsterServerCharacter ()
		{
			if (this.currentMonster == null || this.serverRoom == null || this.serverRoom.questProcess == null || this.serverRoom.questProcess.battleParty == null || this.serverRoom.questProcess.battleParty.Count <= 0) {
				return null;
			}

			return this.GetServerCharacterFromClientCharacter (this.currentMonster);
		}

		public BattleClient.Logic.BattleSkill GetClientSkillFromServerSkill (BattleServer.Logic.BattleCharacter serverChara, BattleServer.Logic.BattleSkill skill)
		{
			var clientChara = this.GetClientCharacterFromServerCharacter (serverChara);

			return clientChara.GetSkill (skill.Model.Data.id);
		}

		/// <summary>サーバー側のキャラクターからクライアント側のキャラクターを取得する</summary>
		public BattleClient.Logic.BattleCharacter GetClientCharacterFromServerCharacter (BattleServer.Logic.BattleCharacter serverChara)
		{
			// The match is by UserID over all client members, giving null when no member has that
			// id.
			return BattleClient.Logic.Room.Instance.AllBattleMembers.Find (a => a.Model.Param.UserID == serverChara.Model.Param.UserID);
		}

		/// <summary>クライアント側のキャラクターからサーバー側のキャラクターを取得する</summary>
		public BattleServer.Logic.BattleCharacter GetServerCharacterFromClientCharacter (BattleClient.Logic.BattleCharacter clientChara)
		{
			var characters = this.serverRoom.questProcess.battleManager.Characters;
			return characters.Find (a => a.Model.Param.UserID == clientChara.Model.Param.UserID);
		}

		public void UseSkill (BattleServer.Logic.BattleCharacter character, BattleServer.Logic.BattleSkill skill)
		{
			// 潤沢差を作る
			character.Model.CommandStock = 1;
			// One command stock and an auto-attack counter set to its interval let the character
			// act at once.
			character.Model.AutoAttackCounter = character.Model.AutoAttackInterval;

			// 最新のスキル情報に変更する
			skill = character.SkillList.Find (a => a.Model.Data.id == skill.Model.Data.id);
			skill.Model.CoolWait = 0f;
			skill.Model.Quantity = int.MaxValue;
			skill.Model.Data.mp = 0;

			foreach (var chara in this.serverRoom.questProcess.battleManager.Characters) {
				// チェックボックスチェックで回復する
				if (this.AutoHeal) {
					chara.Model.Param.Hp = chara.Model.Param.MaxHp;
				}

				// A new ability is added to every character on each call.
				chara.AbilityCollection.AddCustomAbility (new BattleSimulatorAbility ());
			}

			// あらかじめリソースをロードしておかないとSkillObjectの各巣のローディングタイムでバグる
			var master = BattleServer.Shared.Logic.SkillCacher.Instance ().FindMasterFromID (skill.Model.Data.id);
			var view = BattleClient.Logic.SkillModuleUtil.FindSkillModuleView (skill.Model.Data.id);

			if (view == null) {
				int SkillId = skill.Model.Data.id;

				CoroutineWrapper.BeginCoroutine (this.LoadAllSkillCameraLocaters (new int[]{ SkillId }));
			} else {
				CoroutineWrapper.BeginCoroutine (this.LoadAllSkillCameraLocaters (new int[]{ skill.Model.Data.id }));
			}

			var skillObject = App.View.Common.SkillObjectList.Load (skill.Model.Data);
			BattleClient.Logic.SkillModuleUtil.CacheSkillResources (skill.Model.Data.id, skillObject.View);

			// ベースクライアントのキャラからスキル情報を探してくる
			var clientSkill = this.GetClientSkillFromServerSkill (character, skill);

			if (clientSkill != null) {
				// カスタムビヘイビアーだけは上書きする。他は全部初期化してある
				foreach (var module in skill.Model.Data.module) {
					if (!module.CustomBuff.IsEmpty) {
						module.CustomBuff.ClearCommandCache ();
					}
				}

				clientSkill.Model.Data.module = skill.Model.Data.module;
			}

			// A player first sends OnSelectCommand to its client twin when one exists; a monster
			// casts at the server copy of the current player.
			if (character.Model.Param.IsPlayer) {
				// プレイヤーの動作
				if (clientSkill != null) {
					this.GetClientCharacterFromServerCharacter (character).SendEvent (clientSkill, BattleClient.Logic.Event.CharacterEvent.OnSelectCommand);
				}

				character.UseSkill (skill.Model.Data.id, false);
			} else {
				// モンスターの動作
				character.UseSkill (skill.Model.Data.id, false, this.GetServerCharacterFromClientCharacter (this.currentPlayer));
			}
			if (clientSkill != null) {
				// Clears the client skill wait time after the cast, so the client side is not kept
				// waiting before the next forced skill.
				clientSkill.Model.ClearWaitTime ();
			}
		}

		public List<BattleServer.Logic.BattleCharacter> GetAllBattleCharacters ()
		{
			return this.serverRoom.questProcess.battleManager.Characters;
		}

		public void Resurrection ()
		{
			foreach (var character in this.serverRoom.questProcess.battleManager.Characters) {
				// Every character, players and monsters alike, is revived at its MaxHp before the
				// view is resynced.
				character.Revive (character.Model.Param.MaxHp);
			}

			this.serverRoom.SendWaveUpdate (null);
			this.SyncQuestStateView (true);
			this.ShowMonsterStatus ();
		}

		public override IEnumerator StartEventAppearCameraAnim ()
		{
			// Renderers are gathered once, so the completion callback re-enables exactly the ones
			// hidden here.
			var hideRenderers = Array.ConvertAll (this.avatars, a => a.GetComponentsInChildren<Renderer> ());
			foreach (var renderers in hideRenderers) {
				foreach (var renderer in renderers) {
					renderer.enabled = false;
				}
			}
			foreach (var ui in this.monsterViews) {
				ui.HideStatus ();
			}

			// Waits one frame after hiding before the sound, monster actions and camera start.
			yield return 0;

			// The sound path joins "omc_" plus the motion id with itself, e.g. id X gives omc_X
			// combined with omc_X.
			string soundName = "omc_" + this.bossAppearMotionId;
			SyAudio.PlayBossAppear (BattleServer.Shared.Util.Util.PathCombine (soundName, soundName));

			foreach (var ui in this.monsterViews) {
				ui.ChangeAvatarAction (ActorCommon.ActionType.EventAppear);
			}

			// The callback runs when the appear locator ends: the avatars reappear, and the
			// statuses fade in over 0.3 seconds as the monsters go idle.
			this.camLocators.ChangeLocator (this.bossAppearMotionId, true, () => {
				foreach (var renderers in hideRenderers) {
					foreach (var renderer in renderers) {
						renderer.enabled = true;
					}
				}
				foreach (var ui in this.monsterViews) {
					ui.ShowStatus (0.3f);
					ui.ChangeAvatarAction (ActorCommon.ActionType.Idle);
				}
			});

			// Queued after the appear locator, so the base camera resumes once it finishes.
			this.QueueCameraAnim (this.BaseCamera, true);
		}
	}

	/// <summary>
	/// 強制生存モード
	/// </summary>
	class BattleSimulatorAbility : CustomAbility
	{
		/// <summary>
		/// Built as a Custom status with a value of 1.
		/// </summary>
		public BattleSimulatorAbility () : base (BattleServer.Shared.Model.StatusType.Custom, 1)
		{
		}

		/// <summary>
		/// Fixed group id shared by every instance.
		/// </summary>
		public override int GroupId { get { return 98765; } }

		public override float TimeLimit { get { return float.MaxValue; } }

		public override string NameStringKey { get { return string.Empty; } }

		public override string IconName { get { return string.Empty; } }

		public override string StartEffectName { get { return string.Empty; } }

		public override int OnDamage (int damage, BattleServer.Logic.BattleCharacter character, BattleServer.Logic.BattleCharacter damageSourceCharacter)
		{
			// Keeps the target alive: with Hp 50, a hit of 80 becomes 49 and leaves 1 HP, while a
			// hit of 30 passes unchanged.
			if (damage >= character.Model.Param.Hp) {
				damage = character.Model.Param.Hp - 1;
			}

			return damage;
		}

		public override Ability Duplicate ()
		{
			// Copies through a JsonFx serialize and deserialize round trip, so only state that
			// JsonFx writes reaches the copy.
			var json = JsonFx.JsonWriter.Serialize (this);
			var data = JsonFx.JsonReader.Deserialize<BattleSimulatorAbility> (json);

			// The copy's Timer is reset to TimeLimit, float.MaxValue, rather than taking the
			// source's remaining time.
			data.Timer = this.TimeLimit;

			return data;
		}
	}
}
