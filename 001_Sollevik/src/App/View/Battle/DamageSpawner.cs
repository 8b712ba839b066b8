/*
 * Spawns damage number prefabs, moving each offset away from those spawned in the last second and
 * clamping it inside the anchor widget. RandomizeOffsetGenerator keeps a time-stamped queue of
 * accepted offsets. Generate first drops expired entries, then tries the requested point and
 * random points near it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BattleServer.Shared.Model;
using UnityEngine;

namespace App.View.Battle
{
	/// <summary>
	/// ダメージを表示させるオブジェクトにかぶりが起きないようにずらして表示するスポナー.
	/// </summary>
	public class DamageSpawner : Prefab2dSpawner {

		private class RandomizeOffsetGenerator {
			private const int QUEUE_MAX = 10;
			private const int MAX_TRY_COUNT = 10;
			private const float SPAWN_DURATION = 1f;

			private class SpawnedOffset {
				public float time;
				public Vector2 offset;
				public SpawnedOffset(float time, Vector2 offset) {
					this.time = time;
					this.offset = offset;
				}
			}

			private class CircleArea {
				Vector2 center;
				float radius;
				public CircleArea(Vector2 center, float radius) {
					this.center = center;
					this.radius = radius;
				}
				public bool Contains(Vector2 point) {
					return this.radius * this.radius > (this.center - point).sqrMagnitude;
				}
				public Vector2 InsidedRandomPoint() {
					return UnityEngine.Random.insideUnitCircle * this.radius + this.center;
				}
			}

			Queue<SpawnedOffset> queue;
			public RandomizeOffsetGenerator() {
				this.queue = new Queue<SpawnedOffset>();
			}

			private void Dequeue() {
				// Entries older than SPAWN_DURATION seconds by Time.time are dropped from the
				// front. The queue stays in time order because each entry is stamped when it is
				// added.
				while (this.queue.Count > 0 && this.queue.Peek().time < Time.time - SPAWN_DURATION) {
					this.queue.Dequeue();
				}
			}

			private Vector2 Enqueue(Vector2 offset, float randomRadius = 100, float containRadius = 30) {
				int tryCounter = 0;
				var spawnedOffsets = this.queue.ToArray();
				while (tryCounter < MAX_TRY_COUNT) {
					Vector2 point = offset;

					// Try 0 uses the requested point, and tries 1 to 9 pick a random point within
					// randomRadius (100) of it. A point within containRadius (30) of any recent
					// offset is rejected. After ten rejections the requested offset is returned
					// and not recorded.
					if (tryCounter > 0) {
						point = new CircleArea(offset, randomRadius).InsidedRandomPoint();
					}

					if (Array.Exists(spawnedOffsets, obj => new CircleArea(obj.offset, containRadius).Contains(point))) {
						// 一定以上近いやつあったら
						tryCounter++;
					} else {
						this.queue.Enqueue(new SpawnedOffset(Time.time, point));
						return point;
					}
				}
				// どうにもうまく置けなきゃ諦める
				return offset;
			}

			public Vector3 Generate(Vector3 offset) {
				this.Dequeue();
				return this.Enqueue(new Vector2(offset.x, offset.y));
			}
		}

		[SerializeField]
		public GameObject anchorObject;
		private UIWidget anchor;

		private RandomizeOffsetGenerator generator;

		private void Start() {
			generator = new RandomizeOffsetGenerator();
			if(anchorObject != null)
			{
				anchor = anchorObject.GetComponent<UIWidget>();
			}
		}

		public GameObject Spawn(int amount, Vector2 offset, bool showBackground, bool critical, float weakMagnification, BattleServer.Shared.Model.DamageCommandType type) {
			offset = generator.Generate(offset);
			// バトルポート領域内に収める
			if(anchor != null)
			{
				var halfWidth = (anchor.GetWidth () / 2);
				var halfHeight = (anchor.GetHeight () / 2);
				// Keeps the number inside the anchor, with an extra margin at the right and top.
				// For example, a 400 by 200 anchor allows x from -200 to 150 and y from -100 to
				// 80.
				offset.x = Mathf.Clamp(offset.x, -halfWidth * 1f, halfWidth - 50);
				offset.y = Mathf.Clamp(offset.y, -halfHeight * 1f, halfHeight - 20);
			}
			var obj = this.Spawn(offset);
			// The spawned prefab must carry a DamageNumberView.
			var view = obj.GetComponent<DamageNumberView>();
			view.SetUp(amount, showBackground, critical, weakMagnification, type);
			return obj;
		}

		public GameObject Spawn(int amount, Vector2 offset, bool showBackground, bool critical, BattleServer.Shared.Model.DamageCommandType type) {
			// Uses a neutral weakness multiplier of 1, so no marker is shown.
			return Spawn(amount, offset, showBackground, critical, 1f, type);
		}
	}
}
