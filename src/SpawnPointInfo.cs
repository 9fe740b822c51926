/*
 * Immutable spawn point data: position, rotation and Id are fixed at construction, and the
 * Transform overload copies the transform's current values.
 */
using UnityEngine;

public class SpawnPointInfo
{
	public SpawnPointInfo(Vector3 position, Quaternion rotation, string id)
	{
		Position = position;
		Rotation = rotation;
		Id = id;
	}


	public SpawnPointInfo(Transform transform, string id)
	{
		Position = transform.position;
		Rotation = transform.rotation;
		Id = id;
	}


	public Vector3 Position { get; }
	public Quaternion Rotation { get; }
	public string Id { get; }
}
