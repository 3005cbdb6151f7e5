using UnityEngine;

/// <summary>
/// Geometry helpers for mesh vertices and transforms, used to find a mesh's extreme points along
/// one axis or nearest to a point.
/// </summary>
public static class CalculatorHelper {
	
	/// <summary>
	/// Compares only the chosen coordinate (the enum value indexes the Vector3, x=0, y=1, z=2); on
	/// a tie the earlier vertex wins, and an empty vertex array throws at index 0.
	/// </summary>
	public static Vector3 NearestVertice(Mesh mesh, float point, Axis axisToCompare) {
		Vector3 result = mesh.vertices[0];
		
		for (int i = 1; i < mesh.vertices.Length; i++) {
			float distToTest = mesh.vertices[i][((int) axisToCompare)];
			float distResult = result[((int) axisToCompare)];
			if (Mathf.Abs(point - distToTest) < Mathf.Abs(point - distResult)) {
				result = mesh.vertices[i];
			}
		}
		return result;
	}
	
	public static Vector3 NearestVertice(Mesh mesh, Vector3 point) {
		Vector3 result = mesh.vertices[0];
		
		for (int i = 1; i < mesh.vertices.Length; i++) {
			float distToTest = Vector3.Distance(mesh.vertices[i], point);
			float distResult = Vector3.Distance(result, point);
			if (distToTest < distResult) {
				result = mesh.vertices[i];
			}
		}
		return result;
	}
	
	/// <summary>
	/// Mirrors the point across the YZ plane: (2, 3, 4) becomes (-2, 3, 4).
	/// </summary>
	public static Vector3 Rotate (Vector3 old) {
		old.x = old.x * -1;
		return old;
	}
	
	public static Vector3 LocalToWorldPosition(Transform child, Vector3 point) {
		Matrix4x4 localToWorldMatrix = child.localToWorldMatrix;
		return localToWorldMatrix.MultiplyPoint3x4(point);
	}

	public enum Axis {
		x, y, z
	}
}
