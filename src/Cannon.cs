/*
 * Base for launchers that pick a prefab from managedObjects, spawn it at the cannon with a random
 * spin and push it at a random angle between minAngle and maxAngle. Selection uses per-object
 * frequency counters: each pick raises the chosen object's counter and lowers every other one,
 * clamped to forceFrequency..excludeFrequency. Subclasses supply SpawnRate and drive
 * Throw(Select()) from their own timers.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class Cannon : Thrower
{
	public int forceFrequency;
	public int excludeFrequency;
	public float minAngle;
	public float maxAngle;
	public Point point;
	
	public List<ManagedObject> managedObjects;

	protected Transform _cachedTransform;
	
	public override float FrenzyFactor
	{
		get
		{
		return base.FrenzyFactor;
		}
		set
		{
			if (_frenzyFactor == value)
			return ;
			
			base.FrenzyFactor = value;
			
			// The spawn rate is recomputed only when the frenzy factor changes, e.g. SpawnRate 2
			// with factor 1.5 gives 3 per second.
			_spawnRate = SpawnRate * _frenzyFactor;
		}
	}
	
	public Transform cachedTransform {
		get {
			if (_cachedTransform == null){
				_cachedTransform = transform;
			}
			
			return _cachedTransform;
		}
	}
	
	protected virtual GameObject Select ()
	{
		// Force throw
		ManagedObject ret = managedObjects.Find(delegate(ManagedObject obj) {
			// An object whose counter has sunk to forceFrequency, after going unpicked for several
			// throws, is thrown next without a random draw.
			return obj.Frequency <= forceFrequency;
		});
		
		if (ret == null)
		{
			// Random throw
			List<ManagedObject> targets = new List<ManagedObject>(managedObjects);
			targets.RemoveAll(delegate(ManagedObject obj) {
				// Objects whose counter has reached excludeFrequency are left out of the random
				// draw; if every object is excluded the list is empty and indexing it throws.
				return obj.Frequency >= excludeFrequency;
			});
			// Random.Range with int arguments excludes the upper bound, so every remaining index
			// can come up.
			ret = targets[Random.Range (0, targets.Count)];
		}
		
		// E.g. with forceFrequency -3 and excludeFrequency 3, a pick moves the chosen counter from
		// 0 to 1 and the others to -1; three picks in a row exclude an object, and three misses
		// force one.
		foreach (ManagedObject obj in managedObjects)
			obj.UpdateFrequency(ret.Prefab, forceFrequency, excludeFrequency);
		
		return ret.Prefab;
	}
	
	protected void Throw (GameObject prefab)
	{
		// No objects are thrown once lives run out.
		if (GameManager.Lives <= 0)
			return;
		
		Quaternion rotation = Quaternion.Euler (Random.value * 360f, Random.value * 360f, Random.value * 360f);
		GameObject obj = Spawner.Spawn (prefab, cachedTransform.position, rotation);
		
		
		VelocityMovement movement = obj.GetComponent<VelocityMovement> ();
		if (movement)
			movement.Register (this);
		
		Vector3 torque = new Vector3(Random.value, Random.value, Random.value);
		// Random.value lies in 0..1, so the torque axis has non-negative components; normalizing
		// gives every throw the same torque magnitude.
		obj.rigidbody.AddTorque(torque.normalized * _torqueMagnitude);
		
		float angle = Random.Range(minAngle, maxAngle) * Mathf.Deg2Rad;
		// The angle is measured from +x in the XY plane, so 0 degrees throws right and 90 straight
		// up; VelocityChange sets speed regardless of mass.
		Vector3 velocity = new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0);
		obj.rigidbody.AddForce(velocity * _velocityMagnitude, ForceMode.VelocityChange);
	}
	
	[System.Serializable]
	public class Point
	{
		public Transform transform;
		public Vector3 offset;
		
		public Vector3 Position {
			get {
				return transform.position + offset;
			}
		}
	}
	
	[System.Serializable]
	public class ManagedObject
	{
		public Food.Kind kind;
		public GameObject prefab;
		private int frequency;
		
		public int Frequency {
			get {
				return frequency;
			}
		}
		
		public GameObject Prefab {
			get {
				return prefab;
			}
		}
		
		public void UpdateFrequency (GameObject prefab, int minFrequency, int maxFrequency)
		{
			// The chosen object's counter restarts from zero if it was negative before
			// incrementing, e.g. -2 becomes 1.
			if (this.prefab == prefab) {
				if (frequency < 0)
					frequency = 0;
			
				frequency++;
			
			} else {
				frequency--;
			}
		
			// Callers pass forceFrequency and excludeFrequency as the clamp bounds.
			frequency = Mathf.Clamp(frequency, minFrequency, maxFrequency);
		}
		
		public void Reset ()
		{
			frequency = 0;
		}
	}
}
