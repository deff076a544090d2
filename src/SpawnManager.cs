/*
 * Spawns objects from its child SpawnBuckets on a countdown. Each ready frame subtracts the frame
 * time; when the timer runs out, it is refilled based on difficulty, and one bucket is chosen and
 * spawns under the parent transform. Other code can push the next spawn to a fixed retry delay or
 * look up a bucket by type.
 */
using UnityEngine;

public class SpawnManager : MonoBehaviour {
    public float m_SpawnTimeEasy;
    public float m_SpawnTimeHard;
    public float m_SpawnTimeMin = .5f;
    public float m_SpawnTimeVariance = 1f;
    public float m_SpawnTimeRandom = 1f;
    
    public float m_SpawnTimeRetry;
    
    public GameObject m_ParentToObject;
    private Transform m_ParentToTransform;
    
    private SpawnBucket[]  m_Buckets;
    private SpawnBucket[]  m_TempBuckets;

    private float m_SpawnTimeRemaining = 0.0f;

    private void OnDestroy() {
        m_ParentToTransform = null;
    }
    
    /// <summary>
    /// A zero timer means the first ready frame spawns. The bucket array is still null on the first
    /// enable, because Start runs after OnEnable; later enables turn the buckets back on.
    /// </summary>
    private void OnEnable() {
        vReset();
        
        if(m_Buckets != null) {
            foreach(SpawnBucket poBucket in m_Buckets) {
                if(poBucket != null) {
                    poBucket.enabled = true;
                }
            }
        }
    }
    
    private void vReset() {
        m_SpawnTimeRemaining = 0;
    }
    
    // Use this for initialization
    private void Start() {
        if(m_ParentToObject) {
            m_ParentToTransform = m_ParentToObject.transform;
        }
        
        // Includes inactive children and components on this object itself.
        m_Buckets = base.GetComponentsInChildren<SpawnBucket>(true);
        
        if(m_Buckets == null || m_Buckets.Length == 0) {
            Debug.LogWarning("SpawnManager::Start: requires SpawnBucket(s)");
            Destroy(this);
            return;
        }
        
        // A scratch array of matching size, handed to Bucket.poPickBucket.
        m_TempBuckets = new SpawnBucket[m_Buckets.Length];
    }
    
    // Update is called once per frame
    void Update() {
        if (!BLSEnvironmentManager.bReady() || !SessionData.bGameReady()) {
            return;
        }
        
        m_SpawnTimeRemaining -= Time.deltaTime;
        if(m_SpawnTimeRemaining > 0) { 
            return; 
        }
        
        vResetSpawnTimer();
        Bucket poBucketBase = Bucket.poPickBucket(m_Buckets, m_TempBuckets, false);
        if(!poBucketBase) { 
            return; 
        }
        
        SpawnBucket poBucket = (SpawnBucket)poBucketBase;
        poBucket.vSpawn(m_ParentToTransform);
    }
    
    // adjust timer by difficulty
    void vResetSpawnTimer() {
        float fDifficulty = SessionData.fGetDifficulty();
        
        float fSpawnTime = Mathf.Lerp(m_SpawnTimeEasy, m_SpawnTimeHard, fDifficulty);
        
        float fSinusoidal = (Mathf.Sin(Time.time) * m_SpawnTimeVariance);
        float fRandom = Random.Range(-m_SpawnTimeRandom, m_SpawnTimeRandom);
        
        float fTime = fSpawnTime + fSinusoidal + fRandom;
        
        // Leftover negative time is carried over. With easy 4 and hard 2 at difficulty 0.5 the
        // base is 3; a sine term of 0.5, a random -0.2 and -0.1 left over put the next spawn 3.2 s
        // away. The result is never less than m_SpawnTimeMin.
        m_SpawnTimeRemaining = Mathf.Max(m_SpawnTimeMin, m_SpawnTimeRemaining + fTime);
    }
    
    public SpawnBucket poGetBucket(string szType) {
        if(m_Buckets == null) {
            return null;
        }
    
        foreach(SpawnBucket poBucket in m_Buckets) {
            if(poBucket != null && poBucket.m_Type == szType) {
                return poBucket;
            }
        }
        
        return null;
    }

    public void vRetry() {
        // Overrides the countdown outright, whether that makes it longer or shorter.
        m_SpawnTimeRemaining = m_SpawnTimeRetry;
    }
}
