/*
 * Computes the vertical extent of each trunk prefab at startup. Start instantiates every prefab
 * from the TrunkController at the origin under a "Prefab Trunks" holder and, for each direct child
 * whose name contains "no_trans", stores the lowest and highest mesh points in world space on the
 * Trunk.
 */
using UnityEngine;
using System.Collections;

public class TrunkCalculator : MonoBehaviour {
	
	public TrunkController trunkController;

	ArrayList allTrunks;
	
	void Start () {
		allTrunks = new ArrayList(trunkController.prefabs);
		
		Transform platformHolder = new GameObject("Prefab Trunks").transform;
		foreach (Trunk trunk in allTrunks) {
			Trunk instantiatedTrunk = (Trunk) Instantiate(trunk, Vector3.zero, Quaternion.identity);
			instantiatedTrunk.transform.parent = platformHolder;
			
			foreach(Transform child in instantiatedTrunk.transform) {
				if(child.name.Contains("no_trans")) {
					CalculateBounds(instantiatedTrunk, child);
				}
			}
		}
	}
	
	/// <summary>
	/// Requires a MeshFilter on the child. The vertices nearest the local bottom and top along y
	/// are moved to world space and reordered, since rotation or scale on the child can swap which
	/// end is lower; ties keep the earlier vertex.
	/// </summary>
	void CalculateBounds(Trunk trunk, Transform child) {
		Mesh mesh = child.GetComponent<MeshFilter>().sharedMesh;
		
		Vector3 begin = CalculatorHelper.NearestVertice(mesh, mesh.bounds.min.y, CalculatorHelper.Axis.y);
		Vector3 end = CalculatorHelper.NearestVertice(mesh, mesh.bounds.max.y, CalculatorHelper.Axis.y);
		
		Matrix4x4 localToWorldMatrix = child.localToWorldMatrix;
		begin = localToWorldMatrix.MultiplyPoint3x4(begin);
		end = localToWorldMatrix.MultiplyPoint3x4(end);
		
		Vector3 min = begin.y < end.y ? begin : end;
		Vector3 max = begin.y < end.y ? end : begin;
	
		trunk.begin = min;
		trunk.end = max;
	}
}
