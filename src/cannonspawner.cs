/*
 * Queues prefab and position pairs through loadcannon and instantiates them in Update in first-in,
 * first-out order, at most two per frame. The two lists must stay the same length.
 */
using UnityEngine;
using System.Collections.Generic;

public class cannonspawner : MonoBehaviour
{
	public List<Vector3> spawnposition;
	public List<GameObject> prefab;
	// Use this for initialization
	void Start ()
	{
		// Start replaces both lists, so entries queued before Start are discarded.
		prefab = new List<GameObject>();
		spawnposition = new List<Vector3>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (prefab.Count>0)
		{
			GameObject temp = Instantiate(prefab[0]);
			temp.GetComponent<Transform>().position = spawnposition[0];
			spawnposition.RemoveAt(0);
			prefab.RemoveAt(0);
			if (prefab.Count>0)
			{
				temp = Instantiate(prefab[0]);
				temp.GetComponent<Transform>().position = spawnposition[0];
				spawnposition.RemoveAt(0);
				prefab.RemoveAt(0);
			}
		}
	}
	public void loadcannon(Vector3 spawnpos, GameObject fab)
	{
		spawnposition.Add(spawnpos);
		prefab.Add(fab);
	}
}
