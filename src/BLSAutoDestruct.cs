using UnityEngine;


//* Destroy ourself if we're not destroyed after a certain time.
public class BLSAutoDestruct : MonoBehaviour 
{
	public float DestroyTime = 5.0f;			//* How long you give me to die.
	
	private float m_fDestroyTimer = 5.0f;		//* How long yon give me to die.

	//* Just set the timer.
	void OnEnable()
	{
		// Restarts the countdown from DestroyTime on every enable, so a pooled object reused later
		// gets a full lifetime again.
		m_fDestroyTimer = DestroyTime;
	}

	void Update()
	{
		// Once the timer reaches zero it stays there, so recycling or destroying happens only once
		// per enable.
		if( m_fDestroyTimer > 0)
		{
			m_fDestroyTimer -= Time.deltaTime;
			if ( m_fDestroyTimer <= 0)
			{
				// Objects carrying Recycled go back to the pool instead of being destroyed.
				Recycled poRecycled = gameObject.GetComponent<Recycled>();
				if ( poRecycled)
				{
					poRecycled.vOnPreRecycle();
					Recycler.vRecycle(poRecycled);
				}
				else
				{
					Destroy(gameObject);
				}					
			}			
		}
	}
}
