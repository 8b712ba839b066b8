/*
 * Drives a local, in-process battle used to try out skills, monsters, camera locators and camera
 * effects without a remote server. OnLoad must run first: it switches the connection handler to
 * the local server, creates the simulator room held in serverRoom, and wires the shared Room
 * events to this controller and its sequence. Callers then change the server-side battle manager
 * (party, monsters, skills, HP), push the change with SendWaveUpdate and refresh the views with
 * SyncQuestStateView. Touches choose currentPlayer and currentMonster, and those choices decide
 * who casts and who is targeted. Server and client characters are paired only by matching UserID.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using App;
using App.Util;
using App.Model.Master;
using App.View.Actor;
using App.View.Common;
using BattleClient.Logic;
using BattleClient.Logic.Event;
using BattleServer.Logic;
using BattleServer.Shared.Logic;
using BattleServer.Shared.Message;
using BattleServer.Shared.Model;
using BattleServer.Shared.Util;
using App.View.Quest;
using Global = App.Global;
using Sy.Util;
using System.IO;

namespace App.Controller.Quest
{
	public class QuestBattleSimulatorController : QuestProcessController
	{
		/// <summary>
		/// Starts at a fixed locator; ChangeCameraPosition replaces it with a loaded locator name,
		/// and BaseCamera returns it, so each QueueCameraAnim(BaseCamera) goes back to the current
		/// base view.
		/// </summary>
		private string BaseCameraLocator = "omc_inside_sm_001";
		public override string BaseCamera { get { return BaseCameraLocator; } }

		/// <summary>
		/// Read by OnSkillExecute; UseSkill(int, ...) overwrites it on every call with its
		/// isCritical argument.
		/// </summary>
		[HideInInspector]
		public bool ForceCritical = false;
		/// <summary>
		/// When true, the server-side UseSkill sets every battle character's Hp to MaxHp before
		/// casting.
		/// </summary>
		[HideInInspector]
		public bool AutoHeal = false;
		
		/// <summary>
		/// Assigned in OnLoad; most public methods dereference it and assume OnLoad has already
		/// run.
		/// </summary>
		private LocalBattleServerRoom serverRoom = null;
		/// <summary>
		/// Incremented by each AddMonster and not reset by ClearMonster.
		/// </summary>
		private int monsterStandId = 0;
		/// <summary>
		/// Set by OnTouchCharacter; GetPlayerServerCharacter, BirthPlasma and enemy casts in
		/// UseSkill resolve their server character from it.
		/// </summary>
		protected BattleClient.Logic.BattleCharacter currentPlayer = null;
		protected BattleClient.Logic.BattleCharacter currentMonster = null;
		/// <summary>
		/// Stored by StartEventAppear and used by StartEventAppearCameraAnim to build both the
		/// sound path and the locator name.
		/// </summary>
		private string bossAppearMotionId = null;

		/// <summary>
		/// With an empty battle party this runs the full BattleStart. Otherwise it only rebuilds
		/// avatar models, putting statuslist[i] at avatars[i].
		/// </summary>
		public void ChangeAvatars(BattleUserStatus[] statuslist, List<QuestNpcStatus> qnpcs)
		{
			if (serverRoom.questProcess.battleParty.Count == 0)
			{
				BattleStart(statuslist, qnpcs);
				return;
			}
			
			foreach (var item in statuslist.Select((value, index) => new { value, index }))
			{
				AvatarCache.Instance.CreateAndPut(item.value, avatars[item.index].transform, DateTime.Now);
			}
			
			UpdateAvatars();
			
			dispatcher.Notify();
		}

		/// <summary>
		/// Returns quietly until a battle exists. It clears server characters of every kind, the
		/// server party and the client party before sending the update, then frees cached avatars
		/// in a coroutine.
		/// </summary>
		public void ClearAvatarsForNpc()
		{
			if (serverRoom == null || serverRoom.questProcess == null || serverRoom.questProcess.battleManager == null) return;
			serverRoom.questProcess.battleManager.Characters.Clear(); // クライアントだけでなく、サーバー側の参加者もクリアしておく
			serverRoom.questProcess.battleParty.Clear();
			ClientRoom.PartyBattleCharacters.Clear();
			serverRoom.SendWaveUpdate(null);
			
			SyncQuestStateView(true);
			
			CoroutineWrapper.BeginCoroutine(AvatarCache.Instance.FreeAllAvatar(), this);
		}
		
		/// <summary>
		/// statuslist holds players followed by NPCs, and its last qnpcs.Count entries are the
		/// NPCs. With 4 statuses and 1 NPC, indices 0 to 2 become players, index 3 breaks the loop,
		/// and the NPC is cached at slot 3. The quest then starts on the first stage in the master
		/// cache, and its wave is started and at once paused.
		/// </summary>
		private void BattleStart(BattleUserStatus[] statuslist, List<QuestNpcStatus> qnpcs)
		{
			int avatarIndex = 0;
			foreach (var item in statuslist.Select((value, index) => new { value, index }))
			{
				if (qnpcs != null && item.index >= statuslist.Length - qnpcs.Count) break;
				playerViews[item.index].gameObject.SetActive(true);
				serverRoom.UpdateUserInfo(item.value);
				AvatarCache.Instance.CreateAndPut(item.value, avatars[item.index].transform, DateTime.Now);
				avatarIndex++;
			}

			if(qnpcs != null)
			{
				// 後にタッチ設定をするために取っておく辞書
				Dictionary<int, QuestNpcStatus> dqnpcs = new Dictionary<int, QuestNpcStatus>();

				foreach (QuestNpcStatus npc in qnpcs)
				{
					CacheNPC(npc, avatarIndex);
					dqnpcs.Add(avatarIndex, npc);
					++avatarIndex;
				}

				// Touch handlers are attached later, after resource loading finishes, by the
				// coroutine started here.
				CoroutineWrapper.BeginCoroutine(SetTouchEventHandlerForNpcs(dqnpcs), null);
			}

			var info = new QuestInfo();
			info.users = statuslist;
			info.stage_id = MasterCacher<StageCacher, Stage>.Instance().First().id;
			serverRoom.QuestStart(info, new Dictionary<Int32, BattleServer.Shared.Message.QuestLobbyUserStatus>() ,qnpcs);
			serverRoom.questProcess.WaveStart();
			serverRoom.questProcess.Pause(true);
			
			dispatcher.Notify();
		}

		/// <summary>
		/// Waits until every pending resource load ends before registering the "OnAim" touch
		/// handler on the player view at each NPC's slot.
		/// </summary>
		private IEnumerator SetTouchEventHandlerForNpcs(Dictionary<int, QuestNpcStatus> dqnpcs)
		{
			yield return CoroutineWrapper.BeginCoroutine(SyResources.WaitForLoadEnd(), this);

			foreach (KeyValuePair<int, QuestNpcStatus> dict in dqnpcs)
			{
				var avatarPosition = dict.Key;
				var npc = dict.Value;
				AvatarCache.Instance.SetTouchEventHandler(npc.userId, "OnAim", playerViews[avatarPosition].gameObject, 5f);
			}
		}

		/// <summary>
		/// Chooses the server character from the current selection. If no module view is cached it
		/// loads the skill's resources, and it always loads the skill's camera locators. It makes
		/// sure the client and server skill lists both hold the skill id, then casts through the
		/// server-side overload.
		/// </summary>
		public void UseSkill(int skillId, bool isPlayer = true, bool isCritical = false)
		{
			var serverChara = ((isPlayer)? GetPlayerServerCharacter() : GetMonsterServerCharacter());
			var clientChara = GetClientCharacterFromServerCharacter(serverChara);

			Skill skillData = MasterCacher<SkillCacher, Skill>.Instance().FindMasterFromID(skillId);
			SkillModuleView sm = SkillModuleUtil.FindSkillModuleView(skillId);
		
			if (sm == null)
			{
				SkillObject skillobj = SkillObjectList.Load(skillData);
				SkillModuleUtil.CacheSkillResources(skillId, skillobj.View);
				CoroutineWrapper.BeginCoroutine(LoadAllSkillCameraLocaters(new int[] { skillId }));
			}
			else
			{
				CoroutineWrapper.BeginCoroutine(LoadAllSkillCameraLocaters(new int[] { skillId }));
			}
			
			BattleClient.Logic.BattleSkill clientSkill = new BattleClient.Logic.BattleSkill(skillData, clientChara.SkillList.Count, 0);
			BattleServer.Logic.BattleSkill serverSkill = new BattleServer.Logic.BattleSkill(skillData, serverChara.SkillList.Count, 0);
			
			// Purging entries with missing data lets the Exists lambdas below read a.Model.Data.id
			// without a null dereference.
			clientChara.SkillList.RemoveAll(a => a == null || a.Model == null || a.Model.Data == null);	// Nullチェック
			serverChara.SkillList.RemoveAll(a => a == null || a.Model == null || a.Model.Data == null);	// Nullチェック
			
			// An id already in the list is kept, so casting the same skill again adds no
			// duplicate.
			if (!clientChara.SkillList.Exists(a => a.Model.Data.id == skillId))
			{
				clientChara.SkillList.Add(clientSkill);
			}
			
			if (!serverChara.SkillList.Exists(a => a.Model.Data.id == skillId))
			{
				serverChara.SkillList.Add(serverSkill);
				// The OnCast hook is added only to a newly inserted server skill, so each id is
				// subscribed once.
				serverSkill.OnCast += (sk) =>
					{
						serverChara.SkillCastCallback(sk);
					};
			}
			
			this.ForceCritical = isCritical;
			// The overload looks the skill up again by id, so an instance already in the list is
			// used in place of serverSkill.
			UseSkill(serverChara, serverSkill);
		}
		
		/// <summary>
		/// Each path is split into directory and file name for loading, and the name without
		/// extension becomes the key. For example, "cams/a.asset" loads "a.asset" from "cams" and
		/// is referred to as "a". The avatars are repositioned by at most max, and the base camera
		/// animation is restarted.
		/// </summary>
		public IEnumerator ChangeCameraPosition(string pathBaseCameraLocater, string pathPosition, int max = 4)
		{
			yield return CoroutineWrapper.BeginCoroutine(AddCameraLocater(Path.GetDirectoryName(pathBaseCameraLocater), Path.GetFileName(pathBaseCameraLocater)));
			BaseCameraLocator = Path.GetFileNameWithoutExtension(pathBaseCameraLocater);
			
			yield return CoroutineWrapper.BeginCoroutine(AddPlayerPosition(Path.GetDirectoryName(pathPosition), Path.GetFileName(pathPosition)));
			string namePosition = Path.GetFileNameWithoutExtension(pathPosition);
			playerPositionController.ChangePosition(namePosition, avatars, max);

			SyncQuestStateView(false);
			
			StartCameraAnim(BaseCameraLocator, true);
		}

		/// <summary>
		/// A null argument removes every component on the 3D UI camera whose type name contains
		/// "CameraFilterPack". Otherwise, for each source it adds a new component of the same type
		/// and copies only its public fields, not its properties. Filters already present stay, so
		/// repeated calls stack them.
		/// </summary>
		public void ChangeCameraEffect(Component[] sources = null)
		{
			if (sources == null)
			{
				var components = ui3DCamera.gameObject.GetComponents<Component>();
				components = Array.FindAll(components, a => a.GetType().Name.IndexOf("CameraFilterPack") > -1);
				foreach (var item in components)
				{
					UnityEngine.Object.Destroy(item);
				}
				return;
			}
			
			foreach (var source in sources)
			{
				var type = source.GetType();
				var newcomp = ui3DCamera.gameObject.AddComponent(type);

				// フィールド値をコピー
				var fields = type.GetFields();
				foreach (var field in fields)
				{
					field.SetValue(newcomp, field.GetValue(source));
				}
			}
		}
		
		/// <summary>
		/// Plays the loaded locator either as the player's local camera or as the shared camera,
		/// then queues the base camera so the view returns to it afterwards.
		/// </summary>
		public IEnumerator StartCameraAnimation(string path, bool isPlayerLocal)
		{
			yield return CoroutineWrapper.BeginCoroutine(AddCameraLocater(Path.GetDirectoryName(path), Path.GetFileName(path)));
			string locaterName = Path.GetFileNameWithoutExtension(path);
			
			if (isPlayerLocal)
			{
				StartPlayerCameraAnim(locaterName);
			}
			else
			{
				StartCameraAnim(locaterName, true);
			}
			
			QueueCameraAnim(BaseCamera, true);
		}
		
		public void StartEventAppear(string appearMotionId)
		{
			bossAppearMotionId = appearMotionId;
			SyncQuestStateView(true, appearMotionId);
		}
		
		public override IEnumerator Start()
		{
			yield return StartCoroutine(base.Start());
		}
		
		/// <summary>
		/// SelectServerType must come before LocalBattleServer is read, because the simulator room
		/// is created from it. Skill execution is routed through this controller so that
		/// ForceCritical can apply.
		/// </summary>
		public override IEnumerator OnLoad(ControllerRequest request)
		{
			yield return CoroutineWrapper.BeginCoroutine( RimlightApplicator.LoadRimlightParameter() );
			BattleServerConnectionHandler.SelectServerType(BattleServerConnectionHandler.ServerType.Local);
			serverRoom = BattleServerConnectionHandler.LocalBattleServer.BattleSimulatorInitialize();
			serverRoom.PauseBattleEnabled = true;
			
			QuestProcessWrap.Initialize(this);
			
			int uid = Global.UserService.OwnUser.uid; 
			Room.Instance.SetUid(uid);
			Room.Instance.OnSkillUseResult += sequence.OnSkillUseResult;
			Room.Instance.OnExecuteSkill += sequence.OnSkillExecute;
			Room.Instance.CanRecieveMessage = true;

			ClientRoom.OnExecuteSkill = OnSkillExecute;
			
			//開戦SEロード
			SyResourcesSlot.Instance.SystemSe.Request("InBuild/Audio/SystemSE", true);

			// On each wave start the avatars are refreshed and the player character is selected as
			// currentPlayer, so player-side UseSkill and BirthPlasma have a caster.
			Room.Instance.OnWaveStart += () =>
			{
				UpdateAvatars();
				
				OnTouchCharacter(ClientRoom.PlayerBattleCharacter);
				
				//ボイスロード
				if (!string.IsNullOrEmpty(ClientRoom.PlayerBattleCharacter.Model.Param.VoiceId))
				{
					SyResourcesSlot.Instance.Voice.Request(BattleServer.Shared.Util.Util.PathCombine("audio/voice", ClientRoom.PlayerBattleCharacter.Model.Param.VoiceId));
				}
			};

			yield return 0;
		}
		
		/// <summary>
		/// Touching a player or a non-enemy sets currentPlayer and shows the target cursor only on
		/// that character's view. Touching an enemy sets currentMonster. Once both are set, each
		/// becomes the other's attack target.
		/// </summary>
		public override void OnTouchCharacter(BattleClient.Logic.BattleCharacter bc)
		{
			if (bc == null) return;
			
			if (bc.IsPlayer || !ClientRoom.PlayerBattleCharacter.Model.IsEnemy(bc.Model))
			{
				currentPlayer = bc;
				
				foreach (var player in playerViews)
				{
					player.TargetCursorVisibled(player.GetBattleCharacter() == bc);
				}
			} 
			else 
			{
				currentMonster = bc;
			}
			
			if (currentPlayer != null && currentMonster != null)
			{
				ClientRoom.ChangeAttackTarget(currentPlayer, currentMonster);
				ClientRoom.ChangeAttackTarget(currentMonster, currentPlayer);
				
				currentMonster.SetTargetingCharacter(currentPlayer);
				currentPlayer.SetTargetingCharacter(currentMonster);
			}
		}
		
		/// <summary>
		/// When ForceCritical is set, every damage and heal entry in the message is marked critical
		/// in place before the sequence plays it.
		/// </summary>
		public void OnSkillExecute(SkillModuleMessage message, Action callback)
		{
			if (ForceCritical)
			{
				foreach (var hd in message.HpDamages)
				{
					hd.IsCritical = true;
				}

				foreach (var ht in message.HpHeals)
				{
					ht.IsCritical = true;
				}
			}
			sequence.OnSkillExecute(message, callback);
		}

		public override YieldInstruction Unload()
		{
			QuestProcessWrap.Release();
			return base.Unload();
		}

		/// <summary>
		/// Does not call base.Update. Each frame it keeps camera touch enabled and advances the
		/// skill module handles by the frame time.
		/// </summary>
		protected override void Update()
		{
			CameraMask.touchEnabled = true;
			SkillModuleUtil.UpdateHandles(Time.deltaTime);
		}
		
		/// <summary>
		/// The AI of every character is reassigned with the current character list, so existing
		/// fighters also see the new monster. The monster's skill views are preloaded. The views
		/// are refreshed here only when there is no appear motion; StartEventAppear does its own
		/// refresh, carrying the motion id.
		/// </summary>
		public void AddMonster(Monster monster, string appearMotionId = null)
		{
			// The post-increment passes the old and new counter values. With monsterStandId at 0
			// the arguments are (0, 1), and the field ends at 1.
			serverRoom.questProcess.battleManager.AddMonster(monster.level_id, monsterStandId++, monsterStandId, null);
			foreach (var chara in serverRoom.questProcess.battleManager.Characters)
			{
				chara.SetAI(serverRoom.questProcess.battleManager.Characters, AiType.Default);
			}
			
			var serverSkill = Array.ConvertAll(monster.skill_ids, a =>
				MasterCacher<SkillCacher, Skill>.Instance().FindMasterFromID(a)
			);
			QuestProcessController.LoadAndCacheSkillModuleViews(serverSkill);
			
			serverRoom.SendWaveUpdate(null);
			if (appearMotionId == null)
			{
				SyncQuestStateView(true);
				ShowMonsterStatus();
			}
		}
		
		/// <summary>
		/// Removes every server character whose IsPlayer flag is false; currentMonster itself is
		/// left as it was.
		/// </summary>
		public void ClearMonster()
		{
			serverRoom.questProcess.battleManager.Characters.RemoveAll(a => !a.Model.Param.IsPlayer);
			
			serverRoom.SendWaveUpdate(null);
			SyncQuestStateView(true);
			ShowMonsterStatus();
		}

		/// <summary>
		/// Returns null when there is no room, no party or no selected player; otherwise it returns
		/// the character matched by UserID.
		/// </summary>
		public BattleServer.Logic.BattleCharacter GetPlayerServerCharacter()
		{
			if (serverRoom == null || serverRoom.questProcess == null || serverRoom.questProcess.battleParty == null || serverRoom.questProcess.battleParty.Count <= 0) return null;
			if (currentPlayer == null) return null;
			
			return GetServerCharacterFromClientCharacter(currentPlayer);
		}
		
		public BattleClient.Logic.BattleCharacter GetPlayerClientCharacter()
		{
			return currentPlayer;
		}
		
		public BattleClient.Logic.BattleCharacter GetMonsterClientCharacter()
		{
			return currentMonster;
		}

		public BattleServer.Logic.BattleCharacter GetMonsterServerCharacter()
		{
			if (currentMonster == null || serverRoom == null || serverRoom.questProcess == null || serverRoom.questProcess.battleParty == null || serverRoom.questProcess.battleParty.Count <= 0) return null;
			
			return GetServerCharacterFromClientCharacter(currentMonster);
		}

		/// <summary>
		/// Returns the client skill with the same id. If no client character matches, the GetSkill
		/// call dereferences null.
		/// </summary>
		public BattleClient.Logic.BattleSkill GetClientSkillFromServerSkill(BattleServer.Logic.BattleCharacter serverChara, BattleServer.Logic.BattleSkill skill)
		{
			BattleClient.Logic.BattleCharacter chara = GetClientCharacterFromServerCharacter(serverChara);
			
			return chara.GetSkill(skill.Model.Data.id);
		}
		
		/// <summary>
		/// Returns the first member with the same UserID, or null when none matches.
		/// </summary>
		public BattleClient.Logic.BattleCharacter GetClientCharacterFromServerCharacter(BattleServer.Logic.BattleCharacter serverChara)
		{
			return Room.Instance.AllBattleMembers.Find(a => a.Model.Param.UserID == serverChara.Model.Param.UserID);
		}
		
		public BattleServer.Logic.BattleCharacter GetServerCharacterFromClientCharacter(BattleClient.Logic.BattleCharacter clientChara)
		{
			return serverRoom.questProcess.battleManager.Characters.Find(a => a.Model.Param.UserID == clientChara.Model.Param.UserID);
		}
		
		/// <summary>
		/// Makes the skill castable at once: one command in stock, the auto-attack counter at its
		/// interval, no cooldown, unlimited quantity and zero MP cost. Every character also gets a
		/// BattleSimulatorAbility. Allies first send OnSelectCommand and then cast; enemies cast
		/// with the server character of currentPlayer as the target.
		/// </summary>
		public void UseSkill(BattleServer.Logic.BattleCharacter character, BattleServer.Logic.BattleSkill skill)
		{
			character.Model.CommandStock = 1;
			character.Model.AutoAttackCounter = character.Model.AutoAttackInterval;
			
			// Replaces the argument with the instance held in the character's own list; if the id
			// is absent, the next line dereferences null.
			skill = character.SkillList.Find(a => a.Model.Data.id == skill.Model.Data.id);
			skill.Model.CoolWait = 0;
			skill.Model.Quantity = int.MaxValue;
			skill.Model.Data.mp = 0;
			
			foreach (BattleServer.Logic.BattleCharacter user in serverRoom.questProcess.battleManager.Characters)
			{
				if (AutoHeal)
				{
					user.Model.Param.Hp = user.Model.Param.MaxHp;
				}
				// Added on every call without checking for an existing copy.
				user.AbilityCollection.AddCustomAbility(new BattleSimulatorAbility(), null, 1);
			}

			SkillModuleView sm = SkillModuleUtil.FindSkillModuleView(skill.Model.Data.id);
			
			if (sm == null)
			{
				int sid = skill.Model.Data.id;
				CoroutineWrapper.BeginCoroutine(LoadAllSkillCameraLocaters(new int[] { sid }));
			}
			else
			{
				CoroutineWrapper.BeginCoroutine(LoadAllSkillCameraLocaters( new int[] { skill.Model.Data.id }));
			}

			SkillObject skillobj = SkillObjectList.Load(skill.Model.Data);
			SkillModuleUtil.CacheSkillResources(skill.Model.Data.id, skillobj.View);

			BattleClient.Logic.BattleSkill clientSkill = GetClientSkillFromServerSkill(character, skill);
			
			if (clientSkill != null)
			{
				foreach (var module in skill.Model.Data.module)
				{
					if(!module.CustomBuff.IsEmpty) module.CustomBuff.ClearCommandCache();
				}
				
				// The client skill is given the same module array as the server skill, after each
				// non-empty custom buff's command cache is cleared.
				clientSkill.Model.Data.module = skill.Model.Data.module;
			}
			
			if (character.Model.Param.IsPlayer || !ClientRoom.PlayerBattleCharacter.Model.IsEnemy(character.Model))
			{
				GetClientCharacterFromServerCharacter(character).SendEvent(clientSkill, CharacterEvent.OnSelectCommand);

				character.UseSkill(skill.Model.Data.id);
			}
			else
			{
				// 敵キャラのスキル使用ではanim取得にターゲットキャラクターが必要
				var servercharafromclient = GetServerCharacterFromClientCharacter(currentPlayer);
				character.UseSkill(skill.Model.Data.id, false, servercharafromclient);
			}
			
			if (clientSkill != null) clientSkill.Model.ClearWaitTime();
		}
		
		/// <summary>
		/// Returns the live list itself, so changes to it change the battle directly.
		/// </summary>
		public List<BattleServer.Logic.BattleCharacter> GetAllBattleCharacters()
		{
			return serverRoom.questProcess.battleManager.Characters;
		}

		/// <summary>
		/// Revives every server character at full MaxHp, then pushes and shows the new state.
		/// </summary>
		public void Resurrection()
		{
			foreach (BattleServer.Logic.BattleCharacter chara in serverRoom.questProcess.battleManager.Characters)
			{
				chara.Revive(chara.Model.Param.MaxHp);
			}
			
			serverRoom.SendWaveUpdate(null);
			SyncQuestStateView(true);
			ShowMonsterStatus();
		}

		/// <summary>
		/// Needs a selected player. The plasma is created on the local server room and on the
		/// client model, and the client's resulting parameters go out with the OnPlasmaBirth event.
		/// </summary>
		public void BirthPlasma(PlasmaType type)
		{
			BattleServer.Logic.BattleCharacter character = GetPlayerServerCharacter();
			BattleClient.Logic.BattleCharacter clientCharacter = GetClientCharacterFromServerCharacter(character);
			
			BattleServerConnectionHandler.LocalBattleServer.ServerRoom.PlasmaBirth(character.Model.Param.UserID, type);
			PlasmaParam param = clientCharacter.Model.BirthPlasma(type);
			clientCharacter.SendEvent(null, CharacterEvent.OnPlasmaBirth, param);
		}
		
		/// <summary>
		/// Hides every avatar renderer and all monster status bars, waits one frame, and plays the
		/// boss sound. For the id "x" the sound path is PathCombine("omc_x", "omc_x"). The locator
		/// callback later restores renderers, status and idle action, and the base camera is queued
		/// after it.
		/// </summary>
		public override IEnumerator StartEventAppearCameraAnim()
		{
			// The renderer arrays are captured once so that the callback re-enables exactly the
			// renderers hidden here.
			var hideRenderers = Array.ConvertAll(avatars, a => a.GetComponentsInChildren<Renderer>()) ;
			foreach (var renderers in hideRenderers)
			{
				foreach (var renderer in renderers)
				{
					renderer.enabled = false;
				}
			}
			
			foreach (var monster in monsterViews)
			{
				monster.HideStatus();
			}

			// 1フレ待たないとモンスターが消える
			yield return 0;
			
			string soundName = "omc_" + bossAppearMotionId;
			SyAudio.PlayBossAppear(BattleServer.Shared.Util.Util.PathCombine(soundName, soundName));
			
			foreach (var monster in monsterViews)
			{
				monster.ChangeAvatarAction(ActorCommon.ActionType.EventAppear);
			}
			
			camLocators.ChangeLocator(bossAppearMotionId, true, () => 
			{
				foreach (var renderers in hideRenderers)
				{
					foreach (var renderer in renderers)
					{
						renderer.enabled = true;
					}
				}
				
				foreach (var monster in monsterViews)
				{
					monster.ShowStatus(0.3f);
					monster.ChangeAvatarAction(ActorCommon.ActionType.Idle);
				}
			});
			QueueCameraAnim(BaseCamera, true);
		}
	}

	/// <summary>
	/// A never-expiring custom ability with no name, icon or start effect. OnDamage clamps each hit
	/// to Hp - 1, so targets survive: at Hp 50 a hit of 80 becomes 49, and at Hp 1 any hit becomes
	/// 0.
	/// </summary>
	class BattleSimulatorAbility : CustomAbility
	{
		public BattleSimulatorAbility() : base(StatusType.Custom, 1, null) { }
		
		public override int GroupId { get { return 98765; } }

		public override float TimeLimit { get { return float.MaxValue; } }

		public override string NameStringKey
		{
			get { return string.Empty; }
		}

		public override string IconName
		{
			get { return string.Empty; }
		}

		public override string StartEffectName
		{
			get { return string.Empty; }
		}
		
		public override int OnDamage (int damage, BattleServer.Logic.BattleCharacter character, BattleServer.Logic.BattleCharacter damageSourceCharacter)
		{
			if (damage >= character.Model.Param.Hp)
			{
				damage = character.Model.Param.Hp - 1;
			}
			return damage;
		}

		/// <summary>
		/// Copies by a JSON round trip of the serialized members, then restarts the timer at
		/// TimeLimit and records the new source character.
		/// </summary>
		public override Ability Duplicate (BattleCharacterModel sourceCharacter)
		{
			var jsonStr = JsonFx.JsonWriter.Serialize(this);
			var ab = JsonFx.JsonReader.Deserialize<BattleSimulatorAbility>(jsonStr);
			ab.Timer = TimeLimit;
			ab.SourceCharacter = sourceCharacter;
			return ab;
		}
	}
	
}
