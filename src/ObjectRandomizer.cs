/*
 * Activates one randomly picked object from a set each time the component is enabled. Awake
 * collects the Bucket components of m_GameObjects and destroys itself if there are none. The
 * coroutine waits for the game and the Models scene, initialises the buckets and asks
 * Bucket.poPickBucket for one, falling back to the default object's bucket. It then deactivates
 * every other bucket and the default object, and OnDisable deactivates them all.
 */
using System;
using System.Collections;
using UnityEngine;

public class ObjectRandomizer : MonoBehaviour
{
	public GameObject m_DefaultObject;

	public GameObject[] m_GameObjects;

	private Bucket[] m_Buckets;

	private Bucket[] m_TempBuckets;

	private Bucket m_DefaultBucket;

	private void Awake()
	{
		if (this.m_GameObjects.Length <= 0)
		{
			UnityEngine.Object.Destroy(this);
			return;
		}
		int nNumObjects = this.m_GameObjects.Length;
		// Sized for all objects; slots past nNumBuckets stay null, and every loop skips them.
		this.m_Buckets = new Bucket[nNumObjects];
		int nNumBuckets = 0;
		for (int i = 0; i < this.m_GameObjects.Length; i++)
		{
			Bucket poBucket = this.m_GameObjects[i].GetComponent<Bucket>();
			if (poBucket)
			{
				this.m_Buckets[nNumBuckets++] = poBucket;
			}
		}
		if (nNumBuckets <= 0)
		{
			UnityEngine.Object.Destroy(this);
			return;
		}
		this.m_TempBuckets = new Bucket[nNumObjects];
		if (this.m_DefaultObject)
		{
			this.m_DefaultBucket = this.m_DefaultObject.GetComponent<Bucket>();
		}
	}

	private void OnEnable()
	{
		base.StartCoroutine(this.vPickObject());
	}

	private IEnumerator vPickObject()
	{
		while (!SessionData.bGameReady())
		{
			yield return true;
		}
		while (!SceneManager.isSceneLoaded("Models"))
		{
			yield return true;
		}
		// Waits one more frame after the Models scene loads before picking.
		yield return true;
		for (int i = 0; i < this.m_Buckets.Length; i++)
		{
			Bucket poBucket = this.m_Buckets[i];
			if (poBucket)
			{
				if (!poBucket.bInitialized())
				{
					poBucket.vInit();
				}
				if (poBucket.m_UseTotalGameWorldTime)
				{
					// Buckets using total world time get one manual Update before the pick.
					poBucket.Update();
				}
			}
		}
		Bucket poPickedBucket = Bucket.poPickBucket(this.m_Buckets, this.m_TempBuckets, true);
		if (!poPickedBucket)
		{
			poPickedBucket = this.m_DefaultBucket;
		}
		if (poPickedBucket)
		{
			poPickedBucket.vDump();
			poPickedBucket.gameObject.SetActive(true);
			for (int j = 0; j < this.m_Buckets.Length; j++)
			{
				Bucket poBucket = this.m_Buckets[j];
				if (poBucket && poBucket != poPickedBucket)
				{
					poBucket.gameObject.SetActive(false);
				}
			}
			// The default object stays active only when its own bucket was picked.
			if (this.m_DefaultObject && this.m_DefaultObject != poPickedBucket.gameObject)
			{
				this.m_DefaultObject.SetActive(false);
			}
		}
		yield return true;
		yield break;
	}

	private void OnDisable()
	{
		if (this.m_Buckets != null)
		{
			for (int i = 0; i < this.m_Buckets.Length; i++)
			{
				Bucket poBucket = this.m_Buckets[i];
				if (poBucket)
				{
					poBucket.gameObject.SetActive(false);
				}
			}
			if (this.m_DefaultObject)
			{
				this.m_DefaultObject.SetActive(false);
			}
		}
	}
}
