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

}
