/*
 * Merges every SkinnedMeshRenderer under the given object into one renderer added to that object.
 * It shifts each source mesh's bone indices, joins all bones and bindposes in one shared order,
 * and destroys the source objects. The merged mesh keeps only the first renderer's material.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkinnedMeshCombiner
{
	public static void Combine(GameObject go)
	{
		SkinnedMeshRenderer[] smrs = go.GetComponentsInChildren<SkinnedMeshRenderer> ();
		List<Transform> bones = new List<Transform> ();
		List<Matrix4x4> bindposes = new List<Matrix4x4> ();
		List<BoneWeight> boneWeights = new List<BoneWeight> ();
		List<CombineInstance> combineInstances = new List<CombineInstance> ();
		
		int offset = 0;
		for (int i = 0; i < smrs.Length; i++) {
			SkinnedMeshRenderer smr = smrs [i];
			
			// BoneWeightを書き換えておます
			BoneWeight[] bws = smr.sharedMesh.boneWeights;
			// Each renderer's bone indices point into its own bones array, so they are shifted by
			// the count of bones gathered so far. For example, if the first renderer has 3 bones,
			// index 1 in the second renderer becomes 4.
			foreach (BoneWeight bw in bws) {
				BoneWeight bw2 = bw;
				bw2.boneIndex0 += offset;
				bw2.boneIndex1 += offset;
				bw2.boneIndex2 += offset;
				bw2.boneIndex3 += offset;
				boneWeights.Add (bw2);
			}
			
			// ボーンの数だけオフセットを増やしておきます
			offset += smr.bones.Length;
			
			// ボーン情報を収集しておきます
			bones.AddRange (smr.bones);
			
			// メッシュの情報を収集しておきます
			bindposes.AddRange (smr.sharedMesh.bindposes);
			combineInstances.Add (new CombineInstance () { mesh = smr.sharedMesh });
			Object.Destroy (smr.gameObject);
		}
		
		// ひとつのskinned mesh renderer上にまとめます
		SkinnedMeshRenderer meshN = go.AddComponent<SkinnedMeshRenderer> ();

		meshN.sharedMesh = new Mesh ();
		// This merges everything into a single submesh and ignores transforms. Vertex order
		// follows combineInstances, so it matches the order of the collected bone weights.
		meshN.sharedMesh.CombineMeshes (combineInstances.ToArray (), true, false);
		
		// マテリアルはAtlas化する前提で1枚だけ引き継ぎます
		meshN.sharedMaterial = smrs [0].GetComponent<Renderer>().material ;

		// 再設定
		meshN.bones = bones.ToArray ();
		meshN.sharedMesh.boneWeights = boneWeights.ToArray ();
		meshN.sharedMesh.bindposes = bindposes.ToArray ();
		meshN.sharedMesh.RecalculateBounds ();
	}
}
