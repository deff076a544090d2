using UnityEngine;


public class Bucket : MonoBehaviour
{
	public float	m_MinValueEasy;		// Min value to fill to on easy difficulty
	public float	m_MinValueHard;		// Min value to fill to on hard difficulty
	public float	m_MaxValueEasy	= 1.0f;		// Max fill amount on easy difficulty
	public float	m_MaxValueHard	= 1.0f;		// Max fill amount on hard difficulty
	public float	m_StartValue	= 1.0f;		// Initial value

	public float	m_FillRateEasy	= 0.2f;		// Fill value per second on easy
	public float	m_FillRateHard	= 0.2f;		// Fill value per second on hard
	public float	m_DecrementEasy	= 0.5f;		// How much bonus you get for dumping on easy difficulty
	public float	m_DecrementHard	= 0.5f;		// How much bonus you get for dumping on hard

	private float	m_Value;					// Bucket value
	private float	m_ValueBeforeDump;			// Bucket value before latest dump (used when dump cancled)
	private float	m_LastGameWorldTime;		// Game world time of last update (used for time manipulation

	public bool		m_UseTotalGameWorldTime = true;		// Use the total game world time, or just delta time

	public bool		m_ResetOnEnable = true;		// Reset value when object re-enables

	private bool	m_Initialized;
	
	public float fGetValue( )
	{
		return m_Value;
	}
	
	void Awake( )
	{
		vInit( );
	}
	
	//for init w/out Awake or on enumeration first-time enum, before Awake
	public virtual void vInit( )
	{
		vReset( );
		m_Initialized = true;
	}
	
	public bool bInitialized( )
	{
		return m_Initialized;	
	}
	
	public virtual void OnEnable( )
	{
		if( m_ResetOnEnable )
			vReset( );
	}
	
	void vReset( )
	{
		m_Value = m_StartValue;
		m_ValueBeforeDump = m_StartValue;
		// Zero means the first Update after a reset takes the whole total game world time as its
		// delta. At 30 s with a fill rate of 0.2 it adds 6, which the clamp caps at the max.
		m_LastGameWorldTime = 0;		
	}
	
	public void Update( )
	{
		// In total-time mode, time keeps counting while the game is not ready and is added in one
		// step on the next ready frame.
		if( !SessionData.bGameReady( ) )
			return;
		
		float fDifficulty = SessionData.fGetDifficulty( );
		
		// Difficulty 0 gives the easy value and 1 the hard one. With easy 0.1, hard 0.3 and
		// difficulty 0.5, the minimum is 0.2.
		float fMinValue = Mathf.Lerp( m_MinValueEasy, m_MinValueHard, fDifficulty );
		float fMaxValue = Mathf.Lerp( m_MaxValueEasy, m_MaxValueHard, fDifficulty );
		float fFillRate = Mathf.Lerp( m_FillRateEasy, m_FillRateHard, fDifficulty );

		float fDeltaTime = Time.deltaTime;
		
		if( m_UseTotalGameWorldTime )
		{
			float fGameTime = SessionData.fGetTotalGameWorldTime( );
			fDeltaTime = fGameTime - m_LastGameWorldTime;
			m_LastGameWorldTime = fGameTime;
		}

		m_Value = Mathf.Clamp( m_Value + fFillRate*fDeltaTime, fMinValue, fMaxValue );

	}
	
	public void vDump( )
	{
		float fDifficulty = SessionData.fGetDifficulty( );
		
		float fMinValue = Mathf.Lerp( m_MinValueEasy, m_MinValueHard, fDifficulty );
		float fMaxValue = Mathf.Lerp( m_MaxValueEasy, m_MaxValueHard, fDifficulty );
		float fDecrement = Mathf.Lerp( m_DecrementEasy, m_DecrementHard, fDifficulty );

		// Only one dump can be undone, because a second dump overwrites this.
		m_ValueBeforeDump = m_Value;
		m_Value = Mathf.Clamp( m_Value - fDecrement, fMinValue, fMaxValue );

	}

	public void vUnDump( )
	{
		float fDifficulty = SessionData.fGetDifficulty( );
		
		float fMinValue = Mathf.Lerp( m_MinValueEasy, m_MinValueHard, fDifficulty );
		float fMaxValue = Mathf.Lerp( m_MaxValueEasy, m_MaxValueHard, fDifficulty );

		// Re-clamped to the bounds of the current difficulty.
		m_Value = Mathf.Clamp( m_ValueBeforeDump, fMinValue, fMaxValue );

	}

	/// <summary>
	/// Weighted random pick. apoTempBucket is scratch space at least apoBucket.Length long, and its
	/// contents are overwritten.
	/// </summary>
	public static Bucket poPickBucket( Bucket[] apoBucket, Bucket[] apoTempBucket, bool bAllowDisabledBuckets )
	{
		float	fTotalValue = 0.0f;
		
		int		nNumBuckets = apoBucket.Length;
		int		nNumValid = 0;
		
		if( apoTempBucket == null || apoTempBucket.Length < nNumBuckets )
		{
			Debug.LogError("Bucket::poPickBucket: apoTempBucket too small");
			FlurryAgent.Instance.onError("Err", "Bucket::poPickBucket: apoTempBucket too small", "Bucket");
			return null;
		}
		
		//
		// count total value
		
		for( int nBucket = 0; nBucket < nNumBuckets; nBucket++ )
		{
			Bucket oBucket = apoBucket[nBucket];
			
			if( !bAllowDisabledBuckets && oBucket.enabled == false )
				continue;
			
			float fCur = oBucket.fGetValue();
			
			// Empty buckets get zero weight and are never picked.
			if( fCur <= 0.0f )
				continue;
			
			apoTempBucket[nNumValid++] = oBucket;
			fTotalValue += fCur;
		}
		
		if( nNumValid <= 0 ) // bad
			return null;
		//
		// pick one based on value
		
		float	fPickValue = Random.value * fTotalValue;
		
		Bucket	oPickBucket = null;
		
		// With values 0.2, 0.5 and 0.3 and a pick of 0.6, the pick minus 0.2 leaves 0.4, which the
		// second bucket covers.
		for( int nBucket = 0; nBucket < nNumValid; nBucket++ )
		{
			Bucket oBucket = apoTempBucket[nBucket];
			float fCur = oBucket.fGetValue();
			
			if( fCur >= fPickValue )
			{
				oPickBucket = oBucket;
				break;
			}
			
			fPickValue -= fCur;
		}
		
		// Rounding can leave the pick just above the last value, so the loop may end without a
		// choice.
		if( ! oPickBucket )
		{
			Debug.LogWarning("Bucket::poPickBucket: failed" );
			return null; // bad
		}
		
		return oPickBucket;
	}
}
