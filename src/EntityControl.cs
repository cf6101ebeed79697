using UnityEngine;

/// <summary>
/// Entity control class.
/// </summary>
[System.Serializable]
public class EntityControlRotation {

	/// <summary>
	/// Euler angles for this rotation, paired with collider centers to use in it.
	/// </summary>
	public Vector3 angles;

	public EntityControlCollider[] colliders;

}

[System.Serializable]
public class EntityControlCollider {

	public Collider colliderObject;
	public Vector3 center;

}

public class EntityControl : MonoBehaviour {

	public int rotationId;
	public bool packable = true;
	public EntityControlRotation[] rotations;

	// Triggers

	// Entity.LoadParameters sends it after setting rotationId: turns the entity and moves its
	// colliders' centers to that rotation's
	void OnRotation() {
		if (rotationId < 0 || rotationId >= rotations.Length) return;
		EntityControlRotation rotation = rotations[rotationId];
		transform.eulerAngles = rotation.angles;
		foreach (EntityControlCollider entityCollider in rotation.colliders) {
			BoxCollider box = entityCollider.colliderObject as BoxCollider;
			if (box) box.center = entityCollider.center;
		}
	}

}
