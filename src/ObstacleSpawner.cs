using UnityEngine;
using System.Collections;

/// <summary>
/// Keeps a ring buffer per loot and batch type; obstacles are created fresh on each spawn.
/// </summary>
public class ObstacleSpawner : SingletonMonoBehaviour<ObstacleSpawner> {

	public GameObject[] ObstaclePrefabs;
    public GameObject[] LootPrefabs;
    public GameObject[] BatchPrefabs;
    GameObject momo;

    GameObject[][] ObstaclePool;
    int[] ObstacleIndexes;
    /// <summary>
    /// These sizes cap how many objects of one type can be live at once; the next spawn reuses the
    /// oldest.
    /// </summary>
    int numObstaclesPerPool = 8;

    GameObject[][] LootPool;
    int[] LootIndexes;
    int numLootPerPool = 40;

    GameObject[][] BatchPool;
    int[] BatchIndexes;
    int numBatchesPerPool = 2;

    float timeFlying = 0;
    bool spawningBatches = false;

    public float Difficulty = 1;
    public float SpawnDepth = 150;
    public float SpawnWidth = 50;

	void Awake () {
        SetInstance();

        // The spawner depends on an object tagged Momo already being in the scene when Awake runs.
        momo = GameObject.FindGameObjectWithTag("Momo");

        ObstaclePool = new GameObject[ObstaclePrefabs.Length][];
        ObstacleIndexes = new int[ObstaclePrefabs.Length];
        //for each obstacle type, create pool
        for (int i = 0; i < ObstaclePrefabs.Length; i++)
        {
            ObstaclePool[i] = new GameObject[numObstaclesPerPool];
            ObstacleIndexes[i] = 0;
            GameObject obstaclePrefab = ObstaclePrefabs[i];                             //get prefab for this type
            for (int j = 0; j < numObstaclesPerPool; j++) {                             //create pool
               GameObject newobj = (GameObject) Instantiate(obstaclePrefab, Vector3.zero, Quaternion.identity);
               // Pooled objects start with colliders off and inactive so unused ones at the origin
               // cannot be hit.
               newobj.collider.enabled = false;
               newobj.SetRecursivelyActive(false);
               ObstaclePool[i][j] = newobj;                                             //add newly created object to the pool
            }
        }

        LootPool = new GameObject[LootPrefabs.Length][];
        LootIndexes = new int[LootPrefabs.Length];
        //for each loot type, create pool
        for (int i = 0; i < LootPrefabs.Length; i++)
        {
            LootPool[i] = new GameObject[numLootPerPool];
            LootIndexes[i] = 0;
            GameObject lootPrefab = LootPrefabs[i];                                 //get prefab for this type
            for (int j = 0; j < numLootPerPool; j++)                                //create pool
            {
                GameObject newobj = (GameObject)Instantiate(lootPrefab, Vector3.zero, Quaternion.identity);
                newobj.collider.enabled = false;
                newobj.SetRecursivelyActive(false);
                LootPool[i][j] = newobj;                                            //add newly created object to the pool
            }
        }

        BatchPool = new GameObject[BatchPrefabs.Length][];
        BatchIndexes = new int[BatchPrefabs.Length];
        //for each batch type, create pool
        for (int i = 0; i < BatchPrefabs.Length; i++)
        {
            BatchPool[i] = new GameObject[numBatchesPerPool];
            BatchIndexes[i] = 0;
            GameObject batchPrefab = BatchPrefabs[i];                               //get prefab for this type
            for (int j = 0; j < numBatchesPerPool; j++)                             //create pool
            {
                GameObject newobj = (GameObject)Instantiate(batchPrefab, Vector3.zero, Quaternion.identity);
                // Batches are not given a collider toggle, so their colliders stay as the prefab
                // has them.
                newobj.SetRecursivelyActive(false);
                BatchPool[i][j] = newobj;                                           //add newly created object to the pool
            }
        }
	}

    void Start()
    {
        // Only random spawning is started; spawnBatches stays idle unless something else starts
        // it.
        StartCoroutine(spawnRandomStuff());
    }

    IEnumerator spawnBatches()
    {
        while (true)
        {
            // One cycle is 10 s of normal spawning and then four batches 4 s apart, about 26 s in
            // total.
            yield return new WaitForSeconds(10.0f);
            //cycle: 10 seconds normal, then a run of four batches
            spawningBatches = true;
            for (int i = 0; i < 4; i++)
            {
                SpawnBatch();
                yield return new WaitForSeconds(4.0f);
            }
            spawningBatches = false;
        }
    }

    IEnumerator spawnRandomStuff()
    {
		while (true) {
            // Per-frame chance is deltaTime times Difficulty, cut to 0.4 during batches, times a
            // 1.4/5 gate; at Difficulty 1 this is about 0.28 obstacles per second.
            if (Random.Range(0.0f, 1.0f) < Time.deltaTime * Difficulty * (spawningBatches ? 0.4f : 1.0f)                      //spawn at constant rate
                && Random.Range(0.0f, 5.0f) < 1.4f)                                                  //chance that obstacle spawns
            {
                    spawnObstacle();
            }
            yield return new WaitForEndOfFrame();
		}
	}

	void Update () {
        timeFlying += Time.deltaTime;
        // Grows linearly with no cap: 30 s gives 1.5, 120 s gives 3.
        Difficulty = timeFlying / 60.0f + 1;                                                        //1 is normal difficulty, 2 is two times as hard after 60 seconds
	}

    public GameObject SpawnLoot()
    {
        Vector3 pos = momo.transform.position;
        pos += Vector3.forward * 150;
        // The integer overload of Random.Range excludes 50, so offsets run from -50 to 49.
        pos += Vector3.left * Random.Range(-50, 50);
        return SpawnLootAt(pos);
    }

    public GameObject SpawnLootAt(Vector3 position)
    {
        //sets one of the loot objects in the pool to spawn, returns the gameobject so Guard can add star
        int lootType = Random.Range(0, LootPool.Length);
        // Index is advanced and wrapped to reuse the oldest loot; an empty LootPrefabs array makes
        // this throw.
        GameObject newLoot = LootPool[lootType][LootIndexes[lootType]++];
        LootIndexes[lootType] %= numLootPerPool;
        newLoot.transform.position = position;
        newLoot.SetRecursivelyActive(true);
        newLoot.collider.enabled = true;
        return newLoot;
    }

    public GameObject SpawnBatch() {
        Vector3 pos = momo.transform.position;
        pos += Vector3.forward * 150;
        pos += Vector3.left * Random.Range(-10, 10);                        //starting position 150 in front, and random xoffset ranging from -10 to 10
        //type
        int batchType = Random.Range(0, BatchPool.Length);                  //sets one of the batch objects in the pool to spawn
        GameObject newBatch = BatchPool[batchType][BatchIndexes[batchType]++];
        BatchIndexes[batchType] %= numBatchesPerPool;
        newBatch.transform.position = pos;
        newBatch.SetRecursivelyActive(true);
        return newBatch;
    }

    void spawnObstacle() {
        // Each obstacle is a new instance rather than pooled, so ObstaclePool is filled but not
        // read here.
        GameObject newObstacle = (GameObject)Instantiate(ObstaclePrefabs[Random.Range(0, ObstaclePrefabs.Length)]);        //create random obstacle
        //position
        newObstacle.transform.position = momo.transform.position + Vector3.forward * SpawnDepth + Vector3.left * Random.Range(-SpawnWidth, SpawnWidth);
        Vector3 euler = newObstacle.transform.eulerAngles;
        euler.y = Random.Range(0, 360);
        newObstacle.transform.eulerAngles = euler;

        // Base speed is an integer from 5 to 14, scaled by the current difficulty.
        newObstacle.GetComponent<Obstacle>().Speed = Random.Range(5, 15) * Difficulty;
        newObstacle.GetComponent<Obstacle>().Static = false;
    }
}
