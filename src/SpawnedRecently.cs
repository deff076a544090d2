/*
 * Tags an object as newly spawned and removes itself on its fifth Update.
 */
using UnityEngine;

public class SpawnedRecently : MonoBehaviour
{
	int m_nFramesAlive = 0;
	void Update()
	{
		if(m_nFramesAlive > 3)
		{
			Destroy(this);
			return;
		}
		m_nFramesAlive++;
	}
}
