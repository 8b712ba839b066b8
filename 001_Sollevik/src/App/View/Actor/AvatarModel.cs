/*
 * Builds one skinned avatar mesh from separate equipment pieces and animates its face. For each
 * piece whose renderers use the colour-change shader, AddCombineObject remaps bone weights onto
 * the base skeleton and tints vertices with one of four random colours chosen by a UV band. Build
 * then merges those meshes, packs their textures into an atlas and rescales the UVs into it, then
 * finds the eye and mouth renderers and attaches the hand objects to the actor. Clean destroys the
 * previous build's textures and material first. Update blinks the eyes and LateUpdate keeps the
 * face on the head node.
 */
namespace App.View.Actor
{
	using BattleServer.Shared.UnityWrap;
	using System.Collections.Generic;
	using UnityEngine;

	public class AvatarModel : MonoBehaviour
	{
		private const string mainTexName = "_BaseTexture";
		private const string maskTexName = "_MaskTex";
		private const string shaderName = "12o/ChangeColorAvator";
		private const string eyeMeshName = "eye";
		private const string mouthMeshName = "mouth";

		public GameObject modelAvatar;
		public GameObject modelFace;
		public GameObject modelHead;
		public GameObject modelArmEquip;
		public GameObject modelHeadEquip;
		public GameObject modelTopEquip;
		public GameObject modelBottomEquip;
		public GameObject modelLegEquip;
		public GameObject modelRightHand;
		public GameObject modelLeftHand;
		public Texture2D[] eyeTextures;
		public Texture2D[] eyeMasks;
		public Texture2D[] mouthTextures;

		/// <summary>
		/// The avatar's own skinned renderer: its bones are the target skeleton for every piece's
		/// weights, and it receives the merged mesh.
		/// </summary>
		private SkinnedMeshRenderer baseSM;
		private MeshRenderer eyeMesh;
		private MeshRenderer mouthMesh;
		/// <summary>
		/// Set at the end of Build and cleared by Clean; Clean does nothing while it is false.
		/// </summary>
		private bool isBuild;
		private ActorAvatar actor;
		private BattleServer.Shared.Model.WeaponType weaponType;
		/// <summary>
		/// Stored by ChangeEmotion so that the blink in Update can restore the matching open eye.
		/// </summary>
		private EMOTION currentEmotion;
		/// <summary>
		/// Seconds left until the next eye change; it starts at zero, so the first blink begins on
		/// the first Update.
		/// </summary>
		private float blinkWait;
		private bool isBlinking;

		/// <summary>
		/// One row per EMOTION value: column 0 indexes eyeTextures and eyeMasks, and column 1
		/// indexes mouthTextures. DEFAULT uses 0 and 0, SMILE uses 1 and 1.
		/// </summary>
		private int[,] emotionPartsIndex = new int[,] {
		{0, 0},		{1, 1}};
		
		/// <summary>
		/// Right-hand attach positions, with the row chosen by the integer value of WeaponType:
		/// rows 0 to 3 share one offset and rows 4 to 11 another, so weapon types must cast to 0
		/// through 11.
		/// </summary>
		private Vector3[,] weaponAttachOffset = new Vector3[,] {
		{new Vector3(0.368f, 0.079f, -0.07f), new Vector3(0.0f, 0.0f, 0.0f)},		{new Vector3(0.368f, 0.079f, -0.07f), new Vector3(0.0f, 0.0f, 0.0f)},
		{new Vector3(0.368f, 0.079f, -0.07f), new Vector3(0.0f, 0.0f, 0.0f)},		{new Vector3(0.368f, 0.079f, -0.07f), new Vector3(0.0f, 0.0f, 0.0f)},
		{new Vector3(0.267f, 0.184f, -0.174f), new Vector3(0.0f, 0.0f, 0.0f)},		{new Vector3(0.267f, 0.184f, -0.174f), new Vector3(0.0f, 0.0f, 0.0f)},
		{new Vector3(0.267f, 0.184f, -0.174f), new Vector3(0.0f, 0.0f, 0.0f)},		{new Vector3(0.267f, 0.184f, -0.174f), new Vector3(0.0f, 0.0f, 0.0f)},
		{new Vector3(0.267f, 0.184f, -0.174f), new Vector3(0.0f, 0.0f, 0.0f)},		{new Vector3(0.267f, 0.184f, -0.174f), new Vector3(0.0f, 0.0f, 0.0f)},
		{new Vector3(0.267f, 0.184f, -0.174f), new Vector3(0.0f, 0.0f, 0.0f)},		{new Vector3(0.267f, 0.184f, -0.174f), new Vector3(0.0f, 0.0f, 0.0f)}	};
		

		private static string combineObjectName = "CombineObject";

		/// <summary>
		/// Combine work lists that AddCombineObject fills. Most hold one entry per accepted
		/// renderer, boneWeights holds one entry per vertex, and the two texture lists gain an
		/// entry only when a texture is found. ClearCombineWork empties them after Build.
		/// </summary>
		private List<CombineInstance> combineInstances = new List<CombineInstance>();
		private List<BoneWeight> boneWeights = new List<BoneWeight>();
		private List<Texture2D> baseTextures = new List<Texture2D>();
		private List<Texture2D> maskTextures = new List<Texture2D>();
		private List<int> baseTextureIndex = new List<int>();
		private List<int> maskTextureIndex = new List<int>();
		private List<int> meshIndexList = new List<int>();

		public bool autoBlink = true;

		public ActorAvatar GetActor()
		{
			return this.actor;
		}
		/// <summary>
		/// Does nothing until Build has found the eye and mouth renderers. The emotion value
		/// indexes emotionPartsIndex directly, so it must be DEFAULT or SMILE.
		/// </summary>
		public void ChangeEmotion(EMOTION aEmotion)
		{
			if (this.modelHead == null)
			{
				return;
			}
			if (this.eyeMesh == null)
			{
				return;
			}
			if (this.mouthMesh == null)
			{
				return;
			}
			this.eyeMesh.material.SetTexture("_EyeTexture", this.eyeTextures[this.emotionPartsIndex[(int)aEmotion, 0]]);
			this.eyeMesh.material.SetTexture("_EyeMask", this.eyeMasks[this.emotionPartsIndex[(int)aEmotion, 0]]);
			this.mouthMesh.material.SetTexture("_MouthTexture", this.mouthTextures[this.emotionPartsIndex[(int)aEmotion, 1]]);

			this.currentEmotion = aEmotion;
		}

		public GameObject Build()
		{
			// Destroys the textures and material of any earlier build before the new ones replace
			// them.
			this.Clean();

			if (this.modelAvatar == null)
			{
				return null;
			}

			// Combine Work
			this.baseSM = this.modelAvatar.GetComponentInChildren<SkinnedMeshRenderer>();

			// time measures each stage for the debug logs and allTime measures the whole build.
			// Each piece below gets four random opaque colours in the order skin, main, sub1,
			// sub2, and each channel falls in 0 to 255 because the integer upper bound of
			// Random.Range is exclusive.
			float time = Time.realtimeSinceStartup;
			float allTime = time;
			// 装備のリストアップ

			// 左腕装備
			AddCombineObject(this.modelArmEquip, new Color32((byte)UnityEngine.Random.Range(0, 256), (byte)UnityEngine.Random.Range(0, 256), (byte)UnityEngine.Random.Range(0, 256), 255), new Color32((byte)UnityEngine.Random.Range(0, 256), (byte)UnityEngine.Random.Range(0, 256), (byte)UnityEngine.Random.Range(0, 256), 255), new Color32((byte)UnityEngine.Random.Range(0, 256), (byte)UnityEngine.Random.Range(0, 256), (byte)UnityEngine.Random.Range(0, 256), 255), new Color32((byte)UnityEngine.Random.Range(0, 256), (byte)UnityEngine.Random.Range(0, 256), (byte)UnityEngine.Random.Range(0, 256), 255));
			// 頭装備
			AddCombineObject(this.modelHeadEquip, new Color32((byte)UnityEngine.Random.Range(0, 256), (byte)UnityEngine.Random.Range(0, 256), (byte)UnityEngine.Random.Range(0, 256), 255), new Color32((byte)UnityEngine.Random.Range(0, 256), (byte)UnityEngine.Random.Range(0, 256), (byte)UnityEngine.Random.Range(0, 256), 255), new Color32((byte)UnityEngine.Random.Range(0, 256), (byte)UnityEngine.Random.Range(0, 256), (byte)UnityEngine.Random.Range(0, 256), 255), new Color32((byte)UnityEngine.Random.Range(0, 256), (byte)UnityEngine.Random.Range(0, 256), (byte)UnityEngine.Random.Range(0, 256), 255));
			// 上半身装備
			AddCombineObject(this.modelTopEquip, new Color32((byte)UnityEngine.Random.Range(0, 256), (byte)UnityEngine.Random.Range(0, 256), (byte)UnityEngine.Random.Range(0, 256), 255), new Color32((byte)UnityEngine.Random.Range(0, 256), (byte)UnityEngine.Random.Range(0, 256), (byte)UnityEngine.Random.Range(0, 256), 255), new Color32((byte)UnityEngine.Random.Range(0, 256), (byte)UnityEngine.Random.Range(0, 256), (byte)UnityEngine.Random.Range(0, 256), 255), new Color32((byte)UnityEngine.Random.Range(0, 256), (byte)UnityEngine.Random.Range(0, 256), (byte)UnityEngine.Random.Range(0, 256), 255));
			// 下半身装備
			AddCombineObject(this.modelBottomEquip, new Color32((byte)UnityEngine.Random.Range(0, 256), (byte)UnityEngine.Random.Range(0, 256), (byte)UnityEngine.Random.Range(0, 256), 255), new Color32((byte)UnityEngine.Random.Range(0, 256), (byte)UnityEngine.Random.Range(0, 256), (byte)UnityEngine.Random.Range(0, 256), 255), new Color32((byte)UnityEngine.Random.Range(0, 256), (byte)UnityEngine.Random.Range(0, 256), (byte)UnityEngine.Random.Range(0, 256), 255), new Color32((byte)UnityEngine.Random.Range(0, 256), (byte)UnityEngine.Random.Range(0, 256), (byte)UnityEngine.Random.Range(0, 256), 255));
			// 両足装備
			AddCombineObject(this.modelLegEquip, new Color32((byte)UnityEngine.Random.Range(0, 256), (byte)UnityEngine.Random.Range(0, 256), (byte)UnityEngine.Random.Range(0, 256), 255), new Color32((byte)UnityEngine.Random.Range(0, 256), (byte)UnityEngine.Random.Range(0, 256), (byte)UnityEngine.Random.Range(0, 256), 255), new Color32((byte)UnityEngine.Random.Range(0, 256), (byte)UnityEngine.Random.Range(0, 256), (byte)UnityEngine.Random.Range(0, 256), 255), new Color32((byte)UnityEngine.Random.Range(0, 256), (byte)UnityEngine.Random.Range(0, 256), (byte)UnityEngine.Random.Range(0, 256), 255));
			
			DebugWrap.Log("==== ListUp Time = " + (Time.realtimeSinceStartup - time), false);

			time = Time.realtimeSinceStartup;
			SkinnedMeshRenderer smr = this.baseSM;
			Mesh combMesh = new Mesh();
			// Merges all sub-meshes into one and ignores instance transforms, so the vertices stay
			// in each piece's mesh space. The bindposes come from the base mesh because every
			// weight was remapped to the base skeleton. The weight array lines up with the merged
			// vertices because both were appended in the same renderer order.
			combMesh.CombineMeshes(this.combineInstances.ToArray(), true, false);
			combMesh.bindposes = smr.sharedMesh.bindposes;
			combMesh.bounds = smr.sharedMesh.bounds;
			combMesh.boneWeights = this.boneWeights.ToArray();
			combMesh.RecalculateBounds();
			smr.sharedMesh = combMesh;
			smr.gameObject.name = combineObjectName;
			DebugWrap.Log("==== Combine Time = " + (Time.realtimeSinceStartup - time), false);

			time = Time.realtimeSinceStartup;
			// Strips from u the integer colour band that AddCombineObject read, leaving the
			// texture coordinate, so u 2.3 becomes about 0.3.
			Vector2[] uvs = smr.sharedMesh.uv;
			Vector2[] newUvs = new Vector2[uvs.Length];
			for (int i = 0;i < uvs.Length;++i)
			{
				if (uvs[i].x > 1.0f)
				{
					uvs[i].x %= 1f;
				}
			}

			// Texture Atlas
			Texture2D atlasTex = new Texture2D(512, 512);
			// One rect per packed texture, in the atlas's 0 to 1 UV space and in the order of
			// baseTextures.
			Rect[] rect = atlasTex.PackTextures(this.baseTextures.ToArray(), 0);
			int popIndex = 0;
			int texIndex = 0;
			int baseIndex = 0;
			int[] meshIndexList = this.meshIndexList.ToArray();
			// Walks the merged vertices piece by piece: meshIndexList holds each piece's vertex
			// count and baseIndex the first vertex of the current piece. With counts 100 and 50,
			// vertices 0 to 99 use rect 0; at vertex 100 baseIndex becomes 100 and texIndex takes
			// baseTextureIndex[1]. Each coordinate is then lerped into its rect, so u 0.3 in a
			// rect spanning 0.25 to 0.5 becomes 0.325.
			for (int i = 0;i < newUvs.Length;++i)
			{
				if (i >= meshIndexList[popIndex] + baseIndex)
				{
					baseIndex += meshIndexList[popIndex];
					++popIndex;
					texIndex = this.baseTextureIndex[popIndex];
				}

				newUvs[i].x = Mathf.Lerp(rect[texIndex].xMin, rect[texIndex].xMax, uvs[i].x);
				newUvs[i].y = Mathf.Lerp(rect[texIndex].yMin, rect[texIndex].yMax, uvs[i].y);
			}

			Texture2D maskTex = null;
			maskTex = new Texture2D(256, 256);
			maskTex.PackTextures(this.maskTextures.ToArray(), 0);

			DebugWrap.Log("==== Atlas Time = " + (Time.realtimeSinceStartup - time), false);

			// テクスチャ貼り付け

			time = Time.realtimeSinceStartup;
			// A new material with the colour-change shader carries the atlas and the mask and
			// replaces the pieces' own materials on the merged renderer.
			Material m = new Material(Shader.Find(AvatarModel.shaderName));
			m.SetTexture(AvatarModel.mainTexName, atlasTex);
			if (maskTex != null)
			{
				m.SetTexture(AvatarModel.maskTexName, maskTex);
			}

			smr.sharedMesh.uv = newUvs;
			smr.sharedMaterial = m;

			// The data now lives in the mesh and the material, so the lists are emptied for the
			// next Build.
			this.ClearCombineWork();

			// Renderers are matched by exact name. ChangeEmotion needs both the eye and the mouth,
			// and the blink in Update needs the eye.
			MeshRenderer[] faceMeshes = this.modelFace.GetComponentsInChildren<MeshRenderer>();
			foreach (MeshRenderer mesh in faceMeshes)
			{
				if (mesh.name == eyeMeshName)
				{
					this.eyeMesh = mesh;
				}
				else if (mesh.name == mouthMeshName)
				{
					this.mouthMesh = mesh;
				}
			}

			DebugWrap.Log("==== Total Time = " + (Time.realtimeSinceStartup - allTime), false);

			if (this.actor != null)
			{
				if (this.modelRightHand != null)
				{
					this.modelRightHand.transform.parent = this.actor.rightHandNode;
					// Uses the weaponType row last set by BuildMotion.
					this.modelRightHand.transform.localPosition = this.weaponAttachOffset[(int)this.weaponType, 0];
					this.modelRightHand.transform.localScale = Vector3.one;
				}
				if (this.modelLeftHand != null)
				{
					this.modelLeftHand.transform.parent = this.actor.leftHandNode;
					this.modelLeftHand.transform.localPosition = Vector3.zero;
					this.modelLeftHand.transform.localRotation = Quaternion.identity;
					this.modelLeftHand.transform.localScale = Vector3.one;
				}
			}

			this.isBuild = true;

			return modelAvatar;
		}

		/// <summary>
		/// Records the weapon type for later Builds and moves an existing right-hand object to the
		/// matching attach position. Does nothing when Awake found no ActorAvatar child.
		/// </summary>
		public void BuildMotion(bool isMale, BattleServer.Shared.Model.WeaponType aWeaponType)
		{
			if (this.actor == null)
			{
				return;
			}

			this.weaponType = aWeaponType;

			if (this.modelRightHand != null)
			{
				this.modelRightHand.transform.localPosition = this.weaponAttachOffset[(int)this.weaponType, 0];
			}
		}

		public void Clean()
		{
			// Only a finished Build leaves textures and a material to destroy; each early return
			// below keeps isBuild set.
			if (!this.isBuild)
			{
				return;
			}
			if (this.modelAvatar == null)
			{
				return;
			}
			SkinnedMeshRenderer smr = this.modelAvatar.GetComponentInChildren<SkinnedMeshRenderer>();
			if (smr == null)
			{
				return;
			}
			if (smr.material == null)
			{
				return;
			}
			// Both atlas textures were created by Build, so they are destroyed and unset before
			// the material itself.
			Texture2D mainTex = smr.material.GetTexture(AvatarModel.mainTexName) as Texture2D;
			if (mainTex != null)
			{
				UnityEngine.Object.DestroyImmediate(mainTex);
				smr.material.SetTexture(AvatarModel.mainTexName, null as Texture2D);
			}
			mainTex = smr.material.GetTexture(AvatarModel.maskTexName) as Texture2D;
			if (mainTex != null)
			{
				UnityEngine.Object.DestroyImmediate(mainTex);
				smr.material.SetTexture(AvatarModel.maskTexName, null as Texture2D);
			}
			DebugWrap.Log("---------------------------------------",false);
			UnityEngine.Object.DestroyImmediate(smr.material);
			smr.material = null;

			this.isBuild = false;
		}


		private void ClearCombineWork()
		{
			this.combineInstances.Clear();
			this.boneWeights.Clear();
			this.baseTextures.Clear();
			this.maskTextures.Clear();
			this.baseTextureIndex.Clear();
			this.maskTextureIndex.Clear();
			this.meshIndexList.Clear();
		}

		/// <summary>
		/// Returns without adding anything if the object is null, has no skinned renderer, or its
		/// first renderer has no mesh. Otherwise it appends data for each renderer that uses the
		/// colour-change shader and skips any other renderer.
		/// </summary>
		private void AddCombineObject(GameObject go, Color32 aSkinColor, Color32 aMainColor, Color32 aSub1Color, Color32 aSub2Color)
		{
			if (go == null)
			{
				return;
			}
			go.SetActive(true);
			SkinnedMeshRenderer[] arrSMR = go.GetComponentsInChildren<SkinnedMeshRenderer>();
			if (arrSMR.Length == 0)
			{
				return;
			}
			if (arrSMR[0].sharedMesh == null)
			{
				return;
			}

			go.transform.parent = this.modelAvatar.transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localRotation = Quaternion.identity;
			foreach (SkinnedMeshRenderer smr in arrSMR)
			{
				if (smr.material.shader.name == AvatarModel.shaderName)
				{
					#region Bone
					Transform[] bones = smr.bones;
					List<int> boneIndex = new List<int>();

					// Finds each of the piece's bones by name in the base skeleton. The result
					// maps a piece bone index to a base bone index, and a bone that is not found
					// maps to 0, the root.
					foreach (Transform bone in bones)
					{
						int i = 0;
						for (; i < this.baseSM.bones.Length; ++i)
						{
							if (bone.name == this.baseSM.bones[i].name)
							{
								// BoneIndex登録
								boneIndex.Add(i);
								break;
							}
						}
						if (i == this.baseSM.bones.Length)
						{
							// Bone見つからなかった時はRootに
							boneIndex.Add(0);
							DebugWrap.Log("bone_err : " + bone.name, true);
						}
					}
					BoneWeight[] boneWeights = smr.sharedMesh.boneWeights;
					int[] bonesPerVertex = boneIndex.ToArray();

					// Each weight's four indices pass through that map: with piece bones [hip,
					// arm] found at base indices 0 and 5, a weight on piece bone 1 now points at
					// base bone 5.
					foreach (BoneWeight boneWeight in boneWeights)
					{
						BoneWeight weight = boneWeight;
						weight.boneIndex0 = bonesPerVertex[boneWeight.boneIndex0];
						weight.boneIndex1 = bonesPerVertex[boneWeight.boneIndex1];
						weight.boneIndex2 = bonesPerVertex[boneWeight.boneIndex2];
						weight.boneIndex3 = bonesPerVertex[boneWeight.boneIndex3];

						this.boneWeights.Add(weight);
					}
					#endregion

					#region Texture
					Texture2D tex;
					tex = smr.material.GetTexture(AvatarModel.mainTexName) as Texture2D;
					if (tex != null)
					{				
						// The index is the texture's position in baseTextures, which matches its
						// rect from PackTextures. A missing texture adds no entry and falls back
						// to rect 0.
						this.baseTextureIndex.Add(this.baseTextures.Count);
						this.baseTextures.Add(tex);
					}
					else
					{
						DebugWrap.LogError("<<< No Texture Error >>>");
						this.baseTextureIndex.Add(0);
					}

					tex = smr.material.GetTexture(AvatarModel.maskTexName) as Texture2D;
					if (tex != null)
					{
						this.maskTextureIndex.Add(this.maskTextures.Count);
						this.maskTextures.Add(tex);
					}
					else
					{
						this.maskTextureIndex.Add(0);
					}
					#endregion

					#region UV
					Vector2[] uvs = smr.sharedMesh.uv;
					Color32[] colors = new Color32[uvs.Length];
					// The integer part of u picks the colour: above 4 is skin, above 3 sub2, above
					// 2 sub1, above 1 main, and anything else mid grey, so u 2.3 gets aSub1Color.
					for (int i = 0; i < uvs.Length; ++i)
					{
						if (uvs[i].x > 4.0f)
						{
							colors[i] = aSkinColor;
						}
						else if (uvs[i].x > 3.0f)
						{
							colors[i] = aSub2Color;
						}
						else if (uvs[i].x > 2.0f)
						{
							colors[i] = aSub1Color;
						}
						else if (uvs[i].x > 1.0f)
						{
							colors[i] = aMainColor;
						}
						else
						{
							colors[i] = new Color32(128,128,128,255);
						}
					}
					smr.sharedMesh.colors32 = colors;
					#endregion

					#region Mesh
					CombineInstance inst;
					inst = new CombineInstance();
					inst.mesh = smr.sharedMesh;
					// The vertex count lets Build find where this piece's vertices begin in the
					// merged mesh.
					this.meshIndexList.Add(inst.mesh.vertexCount);
					this.combineInstances.Add(inst);
					#endregion
					go.SetActive(false);
				}
			}
		}

		/// <summary>
		/// Hides the equipment objects so they do not render on their own before Build merges them.
		/// </summary>
		void Awake()
		{
			if (this.modelArmEquip != null)
			{
				this.modelArmEquip.SetActive(false);
			}
			if (this.modelHeadEquip != null)
			{
				this.modelHeadEquip.SetActive(false);
			}
			if (this.modelTopEquip != null)
			{
				this.modelTopEquip.SetActive(false);
			}
			if (this.modelBottomEquip != null)
			{
				this.modelBottomEquip.SetActive(false);
			}
			if (this.modelLegEquip != null)
			{
				this.modelLegEquip.SetActive(false);
			}

			this.actor = this.GetComponentInChildren<ActorAvatar>();
		}
			#region Blink
		/// <summary>
		/// Alternates closed and open eyes: the closed eye, eyeTextures[1], lasts 0.05 to 0.1
		/// seconds, then the current emotion's eye stays for 0.2 to 3 seconds.
		/// </summary>
		void Update()
		{
			if (autoBlink == true)
			{
				if (this.eyeMesh != null)
				{
					this.blinkWait -= Time.deltaTime;
					if (this.blinkWait <= 0)
					{
						if (isBlinking)
						{
							this.eyeMesh.material.SetTexture("_EyeTexture", this.eyeTextures[this.emotionPartsIndex[(int)this.currentEmotion, 0]]);
							this.eyeMesh.material.SetTexture("_EyeMask", this.eyeMasks[this.emotionPartsIndex[(int)this.currentEmotion, 0]]);
							this.blinkWait = UnityEngine.Random.Range(0.2f, 3f);
						}
						else
						{
							this.eyeMesh.material.SetTexture("_EyeTexture", this.eyeTextures[1]);
							this.eyeMesh.material.SetTexture("_EyeMask", this.eyeMasks[1]);
							this.blinkWait = UnityEngine.Random.Range(0.05f, 0.1f);
						}
						isBlinking = !isBlinking;
					}
				}
			}
		}
		#endregion

		/// <summary>
		/// Runs after animation, so the face and head objects follow the head node's posed position
		/// and rotation in the same frame.
		/// </summary>
		private void LateUpdate()
		{
			if (this.actor != null)
			{
				this.modelFace.transform.position = this.actor.headNode.position;
				this.modelHead.transform.position = this.actor.headNode.position;
				this.modelFace.transform.rotation = this.actor.headNode.rotation;
				this.modelHead.transform.rotation = this.actor.headNode.rotation;

			}
		}

		public enum BASE_TYPE
		{
			MALE1 = 0, 
			MALE2, 
			FEMALE1, 
			FEMALE2, 
			COUNT
		}

		public enum FACIAL_PARTS_ID
		{
			EYE = 0, 
			MOUTH, 
			COUNT
		}

		public enum EYE_TYPE
		{
			DEFAULT = 0, 
			BLINK, 
			COUNT
		}

		public enum MOUTH_TYPE
		{
			DEFAULT = 0, 
			TALK_OPEN, 
			COUNT
		}

		public enum EMOTION
		{
			DEFAULT = 0, 
			SMILE, 
			COUNT
		}

	}
}
