/*
 * Shows one speech balloon at a time from a queue of chat and action messages. The Add methods
 * insert by priority and call Setup only when the queue was empty. Setup fills and sizes the
 * label, picks the frame sprites and runs OpenAndClose. OpenAndClose plays the open animation,
 * waits, closes, drops the shown entry and calls Setup for the next one. Update keeps the balloon
 * placed against its background width and applies the text color each frame.
 */
using System.Collections;
using System.Collections.Generic;
using App.Controller.Quest;
using static App.Model.Master.Skill;
using App.Util;
using App.View.Common;
using Sy.Util;
using UnityEngine;

namespace App.View.Battle
{
	/// <summary>
	/// Lower numbers are placed nearer the front of the queue, so party chat (1) goes ahead of
	/// enemy skills (5).
	/// </summary>
	public class BalloonPriority
	{
		public const int EnemySkill = 5;
		public const int LowLevelSkill = 4;
		public const int LowLevelStatus = 4;
		public const int HighLevelStatus = 3;
		public const int Critical = 3;
		public const int HighLevelSkill = 2;
		public const int Revive = 2;
		public const int PartyChat = 1;
	}

	public class ChatBalloonView : ViewBase {

		/// <summary>
		/// Base height used by the lobby and by the offsetY setter; Awake sets other scenes to 0.
		/// </summary>
		public const float DEFAULT_OFFSET_Y = 286;
		[SerializeField]
		private TextView		labelText;
		[SerializeField]
		private int 			maxWidth = 180;
		[SerializeField]
		private int 			arrowLocationLimit = 80;
		[SerializeField]
		private int 			playerStatusWidth = 108;

		private float chatOffsetY = DEFAULT_OFFSET_Y;

		[SerializeField]
		private UISprite spriteFrame;
		[SerializeField]
		private UISprite spriteBackground;

		[SerializeField]
		private UISprite spriteFrameNormal;
		[SerializeField]
		private UISprite spriteBackgroundNormal;

		private Animator animator;
		/// <summary>
		/// Queue of pending balloons. Index 0 is the one on screen and stays there until
		/// OpenAndClose removes it.
		/// </summary>
		private List<BalloonObject> listBalloonObject = new List<BalloonObject>();
		/// <summary>
		/// Set when chat piles up; it ends the current balloon's wait early.
		/// </summary>
		private bool skipNextBalloon;

        // チャットの嘘吹き出しの色
        private Color labelTextColor = Color.white;
        public Color TextColor { get { return labelTextColor; } set { labelTextColor = value; } }

		private bool CanSetTextColor()
		{
			// Only the plain outline preset takes TextColor; Update forces the artifact presets to
			// white.
			return labelText.effectPreset == TextViewSetting.EffectPreset.Outline1;
		}

		private void Awake()
		{
			this.animator = GetComponent<Animator>();
			// Outside the lobby controller, balloons sit at zero height unless offsetY is set
			// later.
			if (!(GetController() is QuestLobbyPlayerController))
			{
				this.chatOffsetY = 0;
			}
		}

		/// <summary>
		/// Per character adjustment.
		/// </summary>
		public float offsetY
		{
			set{
				// Adds to the base height: a value of -30 gives 256.
				this.chatOffsetY = DEFAULT_OFFSET_Y + value;
			}
		}

		public void AddChatMessage (string text, float duration, bool isSound = true)
		{
			AddBalloon(new BalloonObject(
				text,
				duration,
				BalloonType.Chat,
				BalloonPriority.PartyChat,
                BalloonSubType.Normal,
                isSound
			));

			// Three or more queued entries count as a backlog, so the shown balloon is cut short
			// at its next wait check.
			if (this.listBalloonObject.Count >= 3)
			{
				this.skipNextBalloon = true;
			}

			// A count of one means the queue was empty and nothing is running, so display must
			// start here. Otherwise OpenAndClose reaches this entry later.
			if (this.listBalloonObject.Count == 1)
			{
				Setup();
			}
		}

		public void AddActionMessage (string text, float duration, BalloonSourceType sourceType, int priority, BalloonSubType subType = BalloonSubType.Normal)
		{
			switch (sourceType)
			{
			case BalloonSourceType.Player:
				break;
			case BalloonSourceType.Friend:
				break;
			case BalloonSourceType.MonsterToPlayer:
				break;
			case BalloonSourceType.MonsterToOther:
				break;
			}

			AddBalloon(new BalloonObject(
				text,
				duration,
				BalloonType.Action,
				priority,
                subType
            ));

			if (this.listBalloonObject.Count == 1)
			{
				Setup();
			}
		}

		private void AddBalloon(BalloonObject balloon)
		{
			var index = -1;
			if (this.listBalloonObject.Count > 0)
			{
				// 優先度の高いものは0番目に、同じ優先度ならば、最後尾に入れていく
				index = this.listBalloonObject
					.FindIndex(1, a => {
						return balloon.priority < a.priority;
					});
			}
			if (index < 0)
			{
				listBalloonObject.Add(balloon);
			} else {
				listBalloonObject.Insert(index, balloon);
			}
		}

		private void Setup()
		{
			// An inactive object cannot start the coroutine; the entry stays queued.
			if (!gameObject.activeInHierarchy) return;
			if (this.listBalloonObject.Count == 0)
			{
				return;
			}
			var currentObject = this.listBalloonObject [0];

			float wait = currentObject.duration;

			if (currentObject.balloonType == BalloonType.Chat)
			{
				// For chat, a backlog shortens the wait: 5 or more queued entries give 0.5
				// seconds, 3 or 4 give 1 second, and fewer use the message's own duration.
				if (listBalloonObject.Count >= 5)
				{
					wait = 0.5f;
				}
				else if (listBalloonObject.Count >= 3)
				{
					wait = 1f;
				}
				this.labelText.text = currentObject.text;
			}
			else
			{
				// チャットと分けて処理するため、アクション中のみ改行を排除
				this.labelText.text = currentObject.text.Replace("\r", string.Empty).Replace("\n", string.Empty);
			}
			if (currentObject.isSound)
			{
				SyAudio.PlaySystemSE("sys_talk_balloon_a");
			}

			// 何も起きなかった時に正しい描画が行われるよう、そのまま流す
			this.labelText.overflowMethod = UILabel.Overflow.ResizeFreely;
			// Measures the text at its natural width first. If it is maxWidth or wider, it wraps
			// at maxWidth and grows in height instead.
			this.labelText.ProcessText();
			if (labelText.printedSize.x >= maxWidth)
			{
				this.labelText.overflowMethod = UILabel.Overflow.ResizeHeight;
				this.labelText.width = maxWidth;
			}

			SetupSprite(currentObject.balloonType, currentObject.subType);

			CoroutineWrapper.BeginCoroutine(OpenAndClose(wait), this);
		}

		private void Update()
		{
			if (this.spriteFrame.gameObject.activeInHierarchy && this.spriteBackground.gameObject.activeInHierarchy)
			{
				AdjustPosition(this.spriteFrame, this.spriteBackground);
			}
			else if (this.spriteFrameNormal.gameObject.activeInHierarchy && this.spriteBackgroundNormal.gameObject.activeInHierarchy)
			{
				AdjustPosition(this.spriteFrameNormal, this.spriteBackgroundNormal);
			}

			// AddBalloon時に逐一色設定しようとすると、間に合わずに最初の策士が反映されなかったりするので
			// 毎フレーム処理を行う
			if (CanSetTextColor()) {
                if (!labelText.color.Equals(this.labelTextColor)) {
                    labelText.color = this.labelTextColor;
                }
            } else {
				if (!this.labelText.color.Equals(Color.white)) {
					this.labelText.color = Color.white;
				}
			}
		}

		private void AdjustPosition(UISprite frame, UISprite backGround)
		{
			if (!frame.gameObject.activeInHierarchy || !backGround.gameObject.activeInHierarchy)
			{
				return;
			}

			// A narrow balloon keeps the arrow under the background and is shifted to centre over
			// the player status: a width of 60 gives x = (108 - 60) * 0.5 = 24. A wider balloon
			// has its arrow pinned 27 units in from the left edge and sits at x 0.
			if (backGround.width < this.arrowLocationLimit)
			{
				// for下揃えにしている問題対応
				frame.transform.localPosition = new Vector3(backGround.transform.localPosition.x, frame.transform.localPosition.y, frame.transform.localPosition.z);
				this.transform.localPosition = new Vector3((this.playerStatusWidth-backGround.width)*0.5f, this.chatOffsetY, 0);
			}
			else
			{
				frame.transform.localPosition = new Vector3(backGround.transform.localPosition.x - (backGround.width * 0.5f) + 27f, frame.transform.localPosition.y, frame.transform.localPosition.z);
				this.transform.localPosition = new Vector3(0, this.chatOffsetY, 0);
			}
		}

		private void Open()
		{
			this.animator.Play("Open");
		}

		private void Close()
		{
			this.animator.Play("Close");
		}

		private IEnumerator OpenAndClose(float duration)
		{
			// This is the length of whatever state is playing before Open, and it is used for both
			// the open wait and the close wait.
			float animationLength = this.animator.GetCurrentAnimatorStateInfo(0).length;

			float wait = duration;

			Open();
			yield return new WaitForSeconds (animationLength);

			// The open animation time counts toward the message's duration, so a duration shorter
			// than the animation closes the balloon right after it opens.
			wait -= animationLength;
			while (wait > 0f && !this.skipNextBalloon)
			{
				yield return 0;
				wait -= Time.deltaTime;
			}
			// Cleared after use so that it shortens just one balloon's wait.
			this.skipNextBalloon = false;

			Close();
			yield return new WaitForSeconds (animationLength);

			// The list may have been cleared by now, so it is checked before the shown entry is
			// removed.
			if (this.listBalloonObject.Count > 0)
			{
				this.listBalloonObject.RemoveAt(0);
				if (this.listBalloonObject.Count > 0)
				{
					Setup();
				}
			}
		}

		private void OnDisable()
		{
			// Discards every queued balloon when the object is disabled.
			this.listBalloonObject.Clear();
		}

		public static BalloonSubType GetBalloonSubType(BalloonSourceType sourtType,  SkillUseType use_type, Category category)
		{
			// Monster-sourced and non-artifact skills get the normal balloon. Artifact skills pick
			// a style by category, and heal and buff share one style.
			if (sourtType == BalloonSourceType.MonsterToPlayer || sourtType == BalloonSourceType.MonsterToOther)
			{
				return BalloonSubType.Normal;
			}
			if (use_type != SkillUseType.artifact)
			{
				return BalloonSubType.Normal;
			}

			switch (category)
			{
			case Category.damage:
				return BalloonSubType.ArtifactSkillDamage;
			case Category.heal:
			case Category.buff:
				return BalloonSubType.ArtifactSkillHeal;
			case Category.debuff:
				return BalloonSubType.ArtifactSkillDebuff;
				
			default:
				return BalloonSubType.Normal;
			}
		}

		[SerializeField]
		private GameObject	balloonArtifactDamage;
		[SerializeField]
		private GameObject	balloonArtifactDebuff;
		[SerializeField]
		private GameObject	balloonArtifactHeal;

		private void InitSprite()
		{
			this.spriteFrame.gameObject.SetActive(false);
			this.spriteBackground.gameObject.SetActive(false);
			this.spriteFrameNormal.gameObject.SetActive(false);
			this.spriteBackgroundNormal.gameObject.SetActive(false);

			balloonArtifactDamage.SetActive(false);
			balloonArtifactDebuff.SetActive(false);
			balloonArtifactHeal.SetActive(false);
		}

		/// <summary>
		/// Hides every frame first so that only one style shows. Action uses either the normal
		/// frames or one artifact object with its own outline preset; every other type uses
		/// spriteFrame and spriteBackground.
		/// </summary>
		private void SetupSprite(BalloonType type, BalloonSubType subType = BalloonSubType.Normal)
		{
			InitSprite();

			// Reset on each call. The artifact cases override it, which also stops TextColor from
			// applying to them.
			labelText.effectPreset = TextViewSetting.EffectPreset.Outline1;

			switch (type)
			{
			case BalloonType.Action:
				switch (subType)
				{
				case BalloonSubType.ArtifactSkillDamage:
					balloonArtifactDamage.SetActive(true);
					labelText.effectPreset = TextViewSetting.EffectPreset.Outline3;
					break;
				case BalloonSubType.ArtifactSkillDebuff:
					balloonArtifactDebuff.SetActive(true);
					labelText.effectPreset = TextViewSetting.EffectPreset.Outline5;
					break;
				case BalloonSubType.ArtifactSkillHeal:
					balloonArtifactHeal.SetActive(true);
					labelText.effectPreset = TextViewSetting.EffectPreset.Outline4;
					break;
				case BalloonSubType.Normal:
					this.spriteFrameNormal.gameObject.SetActive(true);
					this.spriteBackgroundNormal.gameObject.SetActive(true);
					break;
				}
				break;
			default:
				this.spriteFrame.gameObject.SetActive(true);
				this.spriteBackground.gameObject.SetActive(true);
				break;
			}
		}

		private class BalloonObject
		{
			public string text;
			public float duration;
			public BalloonType balloonType;
			public int priority;
            public BalloonSubType subType;
            public bool isSound;

			public BalloonObject(string text, float duration, BalloonType balloonType, int priority, BalloonSubType subType = BalloonSubType.Normal, bool isSound = true)
			{
				this.text = text;
				this.duration = duration;
				this.balloonType = balloonType;
				this.priority = priority;
                this.subType = subType;
                this.isSound = isSound;
			}
		}
	}
}
