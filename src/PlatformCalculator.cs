/*
 * Builds collision data for platform prefabs at startup. Start instantiates every prefab from the
 * PlatformController at the origin under one holder object, then treats each direct child whose
 * name contains "_colide" as the collision mesh: InitPlatform turns it into a frozen,
 * collider-only body, and InitBounds stores the platform's leftmost and rightmost points in world
 * space on the Platform. Spot placement along SpotLine settings works in each mesh's local space
 * and converts points to world space.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class PlatformCalculator : MonoBehaviour {
	public PlatformController platformController;
	public List<SpotLine> lines;
	ArrayList allPlatforms;
	
	void Start () {
		// Copied into an ArrayList so the foreach below can cast each element to Platform.
		allPlatforms = new ArrayList(platformController.prefabs);
		
		Transform platformHolder = new GameObject("Prefab Platforms").transform;
		foreach (Platform platform in allPlatforms) {
			Platform instantiatedPlatform = (Platform) Instantiate(platform, Vector3.zero, PlatformController.rotation);
			instantiatedPlatform.transform.parent = platformHolder.transform;
			
			Debug.Log(instantiatedPlatform.name);
			
			foreach (Transform child in instantiatedPlatform.transform) {
				if (!child.name.Contains("_colide")) {
				} else {
					InitPlatform(instantiatedPlatform, child);
					InitBounds(instantiatedPlatform, child);
					InitSpots(instantiatedPlatform, child);
				}
			}
		}
	}
	
	/// <summary>
	/// Makes the child a static physics body: no gravity, all motion frozen, and a heavy mass; a
	/// MeshCollider is added if missing, then the renderer and filter are removed so only collision
	/// remains. Destroy takes effect at the end of the frame, after the rest of Start has run.
	/// </summary>
	void InitPlatform (Platform platform, Transform child) {
		Rigidbody rigidbody = child.GetComponent<Rigidbody>();
		if (rigidbody == null) {
			child.gameObject.AddComponent<Rigidbody>();
		}
		rigidbody = child.gameObject.GetComponent<Rigidbody>();
		rigidbody.useGravity = false;
		rigidbody.constraints = RigidbodyConstraints.FreezeAll;
		rigidbody.mass = 1000;
		
		MeshCollider meshCollider = child.GetComponent<MeshCollider>();
		if (meshCollider == null) {
			child.gameObject.AddComponent<MeshCollider>();
		}

		MeshFilter meshFilter = child.gameObject.GetComponent<MeshFilter>();
		if (meshFilter != null) {
			Destroy(child.gameObject.GetComponent<MeshRenderer>());
			Destroy(child.gameObject.GetComponent<MeshFilter>());
		}
	}
	
	void InitSpots (Platform platform, Transform child) {
	}
	
	void InitSpotsByLine (SpotLine line, Platform platform, Transform child) {
		MeshCollider meshCollider = child.GetComponent<MeshCollider>();
		Mesh mesh = meshCollider.sharedMesh;
			
		// The leftover width is split evenly on both ends: width 10 with distance 3 gives mod 1,
		// so points run from min + 0.5 + margin up to max - 0.5 in steps of 3.
		float mod = mesh.bounds.size.x % line.distance;	
		float startX = mesh.bounds.min.x + (mod / 2) + line.margin;
		float endX = mesh.bounds.max.x - (mod / 2);
			
		for (float x = startX; x <= endX; x += line.distance) {
			// The nearest vertex to the top edge at this x supplies the surface height; x is then
			// forced back to the grid value and the line's height added.
			Vector3 p = CalculatorHelper.NearestVertice(mesh, new Vector3(x, mesh.bounds.max.y, 0));
			p.x = x;
			p.y += line.height;
			p = CalculatorHelper.LocalToWorldPosition(child, p);
			p.z = 0;
		}
	}
	
	void InitBounds (Platform platform, Transform child) {
		MeshCollider meshCollider = child.GetComponent<MeshCollider>();
		Mesh mesh = meshCollider.sharedMesh;
		
		// Picks the vertices closest to the mesh's local left and right edges along x.
		Vector3 begin = CalculatorHelper.NearestVertice(mesh, mesh.bounds.min.x, CalculatorHelper.Axis.x);
		Vector3 end = CalculatorHelper.NearestVertice(mesh, mesh.bounds.max.x, CalculatorHelper.Axis.x);
		
		Matrix4x4 localToWorldMatrix = child.localToWorldMatrix;
		begin = localToWorldMatrix.MultiplyPoint3x4(begin);
		end = localToWorldMatrix.MultiplyPoint3x4(end);
		
		// Ordered again after the world transform because the platform's rotation can flip which
		// end is leftmost.
		Vector3 min = begin.x < end.x ? begin : end;
		Vector3 max = begin.x < end.x ? end : begin;
		
		platform.begin = min;
		platform.end = max;				
	}
	
	/// <summary>
	/// Serializable so lines can be edited in the inspector: spacing between spots, height above
	/// the surface and left margin.
	/// </summary>
	[Serializable]
	public class SpotLine {
		public float distance;
		public float height;
		public float margin;
	}
}
