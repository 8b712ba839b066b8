// Stand-in for Unity (UnityEngine): Mesh with its vertex data, CombineInstance, BoneWeight — data kept and combined, nothing drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct BoneWeight
	{
		public int boneIndex0, boneIndex1, boneIndex2, boneIndex3;
	}

	public struct CombineInstance
	{
		public Mesh mesh { get; set; }
	}

	public sealed class Mesh : Object
	{
		Vector3[] vertexList = new Vector3[0];
		Vector2[] uvList = new Vector2[0];
		Color32[] colorList = new Color32[0];
		BoneWeight[] weightList = new BoneWeight[0];
		Matrix4x4[] poseList = new Matrix4x4[0];

		// Unity hands out copies of the arrays: a change counts once it is assigned back.
		public Vector3[] vertices { get { return (Vector3[])vertexList.Clone(); } set { vertexList = (Vector3[])value.Clone(); } }
		public Vector2[] uv { get { return (Vector2[])uvList.Clone(); } set { uvList = (Vector2[])value.Clone(); } }
		public Color32[] colors32 { get { return (Color32[])colorList.Clone(); } set { colorList = (Color32[])value.Clone(); } }
		public BoneWeight[] boneWeights { get { return (BoneWeight[])weightList.Clone(); } set { weightList = (BoneWeight[])value.Clone(); } }
		public Matrix4x4[] bindposes { get { return (Matrix4x4[])poseList.Clone(); } set { poseList = (Matrix4x4[])value.Clone(); } }
		public int vertexCount { get { return vertexList.Length; } }
		public Bounds bounds { get; set; }

		public void RecalculateBounds()
		{
			if (vertexList.Length == 0)
			{
				bounds = new Bounds();
				return;
			}
			var b = new Bounds(vertexList[0], Vector3.zero);
			foreach (var v in vertexList)
				b.Encapsulate(v);
			bounds = b;
		}

		/// <summary>Appends the meshes' vertices with their uv, colours and bone weights (defaults where a mesh lacks them); vertices are taken as they are.</summary>
		public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
		{
			var v = new List<Vector3>();
			var uvs = new List<Vector2>();
			var colors = new List<Color32>();
			var weights = new List<BoneWeight>();
			foreach (var c in combine)
			{
				int n = c.mesh.vertexCount;
				v.AddRange(c.mesh.vertexList);
				uvs.AddRange(c.mesh.uvList.Length == n ? c.mesh.uvList : new Vector2[n]);
				colors.AddRange(c.mesh.colorList.Length == n ? c.mesh.colorList : new Color32[n]);
				weights.AddRange(c.mesh.weightList.Length == n ? c.mesh.weightList : new BoneWeight[n]);
			}
			vertexList = v.ToArray();
			uvList = uvs.ToArray();
			colorList = colors.ToArray();
			weightList = weights.ToArray();
			RecalculateBounds();
		}
	}
}
