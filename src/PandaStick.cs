/*
 * Drops loot stars for the panda and relays their events: LootStarCollected fires when a LootStar
 * is collected and LootStarTimeOut when a dropped star times out. Awake also builds a hidden pool
 * of loot objects, one per initial life.
 */
using System;
using UnityEngine;

public class PandaStick : SingletonMonoBehaviour<PandaStick>
{
    public virtual event LootStarCollectedEvent LootStarCollected;
    public virtual event TimeOutEventHandler LootStarTimeOut;

    public GameObject LootPrefab;
    public float StarLifetime = 3;
    public float UpForce = 50;
    public float DownForce = 30;
    public float LocalHeight = -10;
    
    private int _numberOfLootPickedUp = 0;
    private GameObject[] lootPool;
    private Loot[] loot;

    protected void Awake()
    {
        SetInstance();
        // Panda.Instance must already be set when this Awake runs, since the pool size comes from
        // its initLifeCount.
        lootPool = new GameObject[Panda.Instance.initLifeCount];
        loot = new Loot[Panda.Instance.initLifeCount];
        _numberOfLootPickedUp = 0;
        for (int i = 0; i < lootPool.Length; ++i)
        {
            GameObject go = (GameObject)Instantiate(LootPrefab, transform.position, Quaternion.identity);
            go.transform.parent = transform;
            go.collider.enabled = false;
            go.SetRecursivelyActive(false);
            lootPool[i] = go;
            loot[i] = go.GetComponent<Loot>();
            loot[i].Triggered += onLootCollected;        
        }
    }

    private void onLootCollected(GameTrigger trigger, EventArgs args)
    {
        // Every collected loot is counted, even with no subscribers or when it is not a LootStar.
        _numberOfLootPickedUp++;
        if (LootStarCollected != null)
        {
            if (trigger is LootStar)
            {
                LootStarCollected((LootStar)trigger);
            }
        }
    }
    private void OnStarTimeOut()
    {
        if (LootStarTimeOut != null)
        {
            LootStarTimeOut();
        }
    }
    protected void Start()
    {
    }

    protected void Update()
    {

    }

    protected void OnCollisionEnter(Collision c)
    {
    }

    public void DropStar()
    {
        if (LootPrefab)
        {
            // Each drop instantiates a fresh star rather than taking one from the pool, and
            // subscribes to its collected and time-out events.
            GameObject go = (GameObject)Instantiate(LootPrefab, transform.position, Quaternion.identity);
            go.transform.parent = transform;
            go.collider.enabled = true;
            go.SetRecursivelyActive(true);
            // With the defaults the star gets lifetime 3, the vectors (0, 50, 0) and (0, -30, 0),
            // and a height 10 below this object.
            go.GetComponent<LootStar>().Drop(StarLifetime, UpForce * Vector3.up, new Vector3(0, -DownForce, 0), null, transform.position.y + LocalHeight);
            go.GetComponent<LootStar>().Triggered += onLootCollected;
            go.GetComponent<LootStar>().TimeOut += OnStarTimeOut;
        }
    }
}
