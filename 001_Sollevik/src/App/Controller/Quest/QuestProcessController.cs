using System;
using System.Collections;
using App.Util;
using App.View.Actor;
using App.View.Common;
using App.View.Quest;
using BattleClient.Logic;
using BattleServer.Shared.Message;
using Sy.Util;
using UnityEngine;

namespace App.Controller.Quest
{
	/// <summary>
	/// The quest battle panel: the party's avatars and views, the monsters' views, the battle camera
	/// with its locators and the party's positions, and the sequence that plays what the battle
	/// server executes.
	/// </summary>
	public class QuestProcessController : PanelController
	{
		protected const string CameraFolder = "camera";

		/// <summary>
		/// While a gimmick has the battle UI switched off, the gauges and numbers ignore every change.
		/// </summary>
		public static bool IsUiDisabled { get; set; }

		public string baseCameraLocator;
		public GameObject[] avatars = new GameObject[0];
		public QuestPlayerView[] playerViews = new QuestPlayerView[0];
		public QuestMonsterView[] monsterViews = new QuestMonsterView[0];
		public Camera ui3DCamera;
		public CameraLocators camLocators;
		public PlayerPositionController playerPositionController;

		protected QuestBattleSequence sequence = new QuestBattleSequence();
		private string appearMotionId;

		public virtual string BaseCamera
		{
			get { return baseCameraLocator; }
		}

		/// <summary>
		/// Puts the camera on the base locator once it is loaded.
		/// </summary>
		public virtual IEnumerator Start()
		{
			yield return CoroutineWrapper.BeginCoroutine(AddCameraLocater(CameraFolder, BaseCamera), this);
			StartCameraAnim(BaseCamera, true);
		}

		protected virtual void Update()
		{
			SkillModuleUtil.UpdateHandles(Time.deltaTime);
		}

		/// <summary>
		/// Loads the camera locator prefab dir/file (the file's extension aside) under its name.
		/// </summary>
		public IEnumerator AddCameraLocater(string dir, string file)
		{
			string name = System.IO.Path.GetFileNameWithoutExtension(file);
			if (!camLocators.Has(name))
			{
				yield return LoadPrefab(dir, name, prefab => camLocators.Add(name, prefab));
			}
		}

		public IEnumerator AddPlayerPosition(string dir, string file)
		{
			string name = System.IO.Path.GetFileNameWithoutExtension(file);
			yield return LoadPrefab(dir, name, prefab => playerPositionController.Add(name, prefab));
		}

		private IEnumerator LoadPrefab(string dir, string name, Action<GameObject> onLoaded)
		{
			string path = BattleServer.Shared.Util.Util.PathCombine(dir, name);
			yield return SyResources.Load(path, false, handle =>
			{
				var prefab = handle.GetObject<GameObject>();
				if (prefab == null)
				{
					Debug.LogError("prefab not found: " + path);
					return;
				}
				onLoaded(prefab);
			});
		}

		/// <summary>
		/// Loads the critical and special cameras the skills' views name.
		/// </summary>
		public IEnumerator LoadAllSkillCameraLocaters(int[] skillIds)
		{
			foreach (int skillId in skillIds)
			{
				var view = SkillModuleUtil.FindSkillModuleView(skillId);
				if (view == null)
				{
					continue;
				}
				foreach (string[] names in new[] { view.CriticalCameras, view.SpecialCameras })
				{
					foreach (string name in names ?? new string[0])
					{
						yield return AddCameraLocater(CameraFolder, name);
					}
				}
			}
		}

		public static void LoadAndCacheSkillModuleViews(App.Model.Master.Skill[] skills)
		{
			foreach (var skill in skills)
			{
				if (skill != null && SkillModuleUtil.FindSkillModuleView(skill.id) == null)
				{
					SkillModuleUtil.CacheSkillResources(skill.id, SkillObjectList.Load(skill).View);
				}
			}
		}

		/// <summary>
		/// Party member i stands on avatar i with player view i, the enemies on the monster views in
		/// order; the rest are hidden.
		/// </summary>
		public void UpdateAvatars()
		{
			var party = ClientRoom.PartyBattleCharacters;
			for (int i = 0; i < avatars.Length; i++)
			{
				avatars[i].SetActive(i < party.Count);
				playerViews[i].SetBattleCharacter(i < party.Count ? party[i] : null);
			}
			var monsters = Room.Instance.AllBattleMembers.FindAll(a => !a.Model.IsParty);
			for (int i = 0; i < monsterViews.Length; i++)
			{
				monsterViews[i].SetBattleCharacter(i < monsters.Count ? monsters[i] : null);
			}
		}

		/// <summary>
		/// The NPC's avatar stands in slot index.
		/// </summary>
		public void CacheNPC(QuestNpcStatus npc, int index)
		{
			playerViews[index].gameObject.SetActive(true);
			AvatarCache.Instance.CreateAndPut(new App.Model.Users.UserStatus { uid = npc.userId }, avatars[index].transform, DateTime.Now);
		}

		/// <summary>
		/// Brings the views in line with the client's characters: with assign, party members take
		/// the avatars and player views and the enemies the monster views, in order. An appear
		/// motion id plays the monsters' entrance.
		/// </summary>
		public void SyncQuestStateView(bool assign, string appearMotionId = null)
		{
			if (assign)
			{
				UpdateAvatars();
			}
			dispatcher.Notify();
			if (appearMotionId != null)
			{
				StartCoroutine(EventAppear(appearMotionId));
			}
		}

		public void ShowMonsterStatus()
		{
			foreach (var monster in monsterViews)
			{
				if (monster.GetBattleCharacter() != null)
				{
					monster.ShowStatus(0f);
				}
			}
		}

		public void StartCameraAnim(string name, bool restart)
		{
			camLocators.ChangeLocator(name, restart, null);
		}

		/// <summary>
		/// Plays the locator from the own character's avatar.
		/// </summary>
		public void StartPlayerCameraAnim(string name)
		{
			int index = ClientRoom.PartyBattleCharacters.IndexOf(ClientRoom.PlayerBattleCharacter);
			camLocators.ChangeLocator(name, true, null, index < 0 ? null : avatars[index].transform);
		}

		public void QueueCameraAnim(string name, bool restart)
		{
			camLocators.Queue(name, restart);
		}

		private IEnumerator EventAppear(string appearMotionId)
		{
			this.appearMotionId = appearMotionId;
			yield return AddCameraLocater(CameraFolder, appearMotionId);
			yield return StartEventAppearCameraAnim();
		}

		/// <summary>
		/// The monsters' entrance: the camera plays the appear motion's locator, then the base one.
		/// </summary>
		public virtual IEnumerator StartEventAppearCameraAnim()
		{
			camLocators.ChangeLocator(appearMotionId, true, null);
			QueueCameraAnim(BaseCamera, true);
			yield break;
		}

		/// <summary>
		/// A touched enemy becomes the own character's target.
		/// </summary>
		public virtual void OnTouchCharacter(BattleCharacter character)
		{
			var player = ClientRoom.PlayerBattleCharacter;
			if (character != null && player != null && player.Model.IsEnemy(character.Model))
			{
				ClientRoom.ChangeAttackTarget(player, character);
			}
		}
	}
}
