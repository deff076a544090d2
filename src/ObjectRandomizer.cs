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

	/// <summary>
	/// Removes itself when no candidate has a Bucket. m_Buckets stays sized to all candidates, so
	/// later slots may be null.
	/// </summary>
	private void Awake()
	{
		if (this.m_GameObjects.Length <= 0)
		{
			UnityEngine.Object.Destroy(this);
			return;
		}
		int num = this.m_GameObjects.Length;
		this.m_Buckets = new Bucket[num];
		int num2 = 0;
		GameObject[] gameObjects = this.m_GameObjects;
		for (int i = 0; i < gameObjects.Length; i++)
		{
			GameObject gameObject = gameObjects[i];
			Bucket component = gameObject.GetComponent<Bucket>();
			if (component)
			{
				this.m_Buckets[num2++] = component;
			}
		}
		if (num2 <= 0)
		{
			UnityEngine.Object.Destroy(this);
			return;
		}
		this.m_TempBuckets = new Bucket[num];
		if (this.m_DefaultObject)
		{
			this.m_DefaultBucket = this.m_DefaultObject.GetComponent<Bucket>();
		}
	}

	private void OnEnable()
	{
		base.StartCoroutine(this.vPickObject());
	}

	/// <summary>
	/// Waits until the game is ready and the "Models" scene is loaded, then one more frame, before
	/// picking.
	/// </summary>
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
		yield return true;
		Bucket[] array = this.m_Buckets;
		for (int i = 0; i < array.Length; i++)
		{
			Bucket bucket = array[i];
			if (bucket)
			{
				if (!bucket.bInitialized())
				{
					bucket.vInit();
				}
				// Buckets that use total game world time are updated once here so their state is
				// current before the pick.
				if (bucket.m_UseTotalGameWorldTime)
				{
					bucket.Update();
				}
			}
		}
		// If nothing is picked, the default bucket is used; after that only the chosen object
		// stays active.
		Bucket bucket2 = Bucket.poPickBucket(this.m_Buckets, this.m_TempBuckets, true);
		if (!bucket2)
		{
			bucket2 = this.m_DefaultBucket;
		}
		if (bucket2)
		{
			bucket2.vDump();
			bucket2.gameObject.SetActive(true);
			Bucket[] array2 = this.m_Buckets;
			for (int j = 0; j < array2.Length; j++)
			{
				Bucket bucket3 = array2[j];
				if (bucket3 && bucket3 != bucket2)
				{
					bucket3.gameObject.SetActive(false);
				}
			}
			if (this.m_DefaultObject && this.m_DefaultObject != bucket2.gameObject)
			{
				this.m_DefaultObject.SetActive(false);
			}
		}
		yield return true;
		yield break;
	}

	/// <summary>
	/// Hides every candidate, so the next enable starts with nothing showing until a new pick is
	/// made.
	/// </summary>
	private void OnDisable()
	{
		if (this.m_Buckets != null)
		{
			Bucket[] array = this.m_Buckets;
			for (int i = 0; i < array.Length; i++)
			{
				Bucket bucket = array[i];
				if (bucket)
				{
					bucket.gameObject.SetActive(false);
				}
			}
			if (this.m_DefaultObject)
			{
				this.m_DefaultObject.SetActive(false);
			}
		}
	}
}
