/*
 * Keeps pools of inactive, reusable prefab copies grouped by string key, with one list of
 * instances per prefab, all parented to this object. Start checks that keys are unique and builds
 * pools marked to start early; GetPooledObj builds any other pool on first use. It then hands out
 * an inactive instance, or a new one when growth is allowed. Callers activate what they receive
 * and return it by deactivating it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class PoolManager : MonoBehaviour
{

    [Serializable]
    public class PoolingObjDetail
    {
        public string key;
        public List<GameObject> poolingObjWithSameKey;
        /// <summary>
        /// Instances created per prefab, so two prefabs with poolSize 3 give six objects.
        /// </summary>
        public int poolSize;
        public bool startPoolingAtStart = true;
        /// <summary>
        /// When false, GetPooledObj returns null once every instance of the chosen prefab is
        /// active.
        /// </summary>
        public bool canGrow = true;

    }

    public class PooledObj
    {
        /// <summary>
        /// The outer index matches the prefab's index in poolingObjWithSameKey.
        /// </summary>
        public List<List<GameObject>> pool;
    }

    public static PoolManager Instance;

    public List<PoolingObjDetail> poolingObjDetailList = new List<PoolingObjDetail>();
    Dictionary<string, PooledObj> pooledObj = new Dictionary<string, PooledObj>();


    private void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        if (IsPoolingObjDetailHaveSameKey() == false)
        {
            foreach (PoolingObjDetail pi in poolingObjDetailList)
            {
                if (pi.startPoolingAtStart)
                    StartPoolingForThisKey(pi.key);
            }

        }
        else
        {
            throw new Exception("all key must be different");
        }

    }

    public void StartPoolingForThisKey(string key)
    {

        // A key missing from the list leaves this null and the loop below throws; a key already
        // built makes the final Add throw, because Dictionary.Add rejects duplicate keys.
        PoolingObjDetail poolingObjDetail = poolingObjDetailList.Find((c) => c.key.Equals(key));

        PooledObj pool = new PooledObj();
        pool.pool = new List<List<GameObject>>();

        for (int i = 0; i < poolingObjDetail.poolingObjWithSameKey.Count; i++)
        {
            pool.pool.Insert(i, new List<GameObject>());

            for (int k = 0; k < poolingObjDetail.poolSize; k++)
            {
                var pooled = Instantiate(poolingObjDetail.poolingObjWithSameKey[i]);
                // Created inactive and under this object, so each stays hidden until handed out.
                pooled.SetActive(false);
                pooled.transform.SetParent(transform);
                pool.pool[i].Add(pooled);
            }

        }

        pooledObj.Add(key, pool);
    }

    public GameObject GetPooledObj(string key, int index = -1)
    {

        PoolingObjDetail poolingObjDetail = poolingObjDetailList.Find((c) => c.key.Equals(key));
        if (poolingObjDetail == null) throw new Exception("key does not exist");

        if (pooledObj.ContainsKey(key) == false)
        {
            StartPoolingForThisKey(key);
        }

        if (index == -1)
            index = UnityEngine.Random.Range(0, poolingObjDetail.poolingObjWithSameKey.Count);

        for (int i = 0; i < pooledObj[key].pool[index].Count; i++)
        {
            var pooled = pooledObj[key].pool[index][i];

            if (pooled.activeInHierarchy == false)
            {
                // The returned object is still inactive, and until the caller activates it the
                // next call would hand out the same one. Moving it to the end makes later searches
                // try other free instances first.
                pooledObj[key].pool[index].RemoveAt(i);
                pooledObj[key].pool[index].Add(pooled);
                return pooled;
            }

        }


        if (poolingObjDetail.canGrow)
        {

            var grown_obj = Instantiate(poolingObjDetail.poolingObjWithSameKey[index]);
            grown_obj.transform.SetParent(transform);
            grown_obj.SetActive(false);

            pooledObj[key].pool[index].Add(grown_obj);
            return grown_obj;
        }

        return null;
    }

    public void PoolThisObject(PoolingObjDetail objDetail)
    {
        poolingObjDetailList.Add(objDetail);

        if (IsPoolingObjDetailHaveSameKey() == false)
        {
            StartPoolingForThisKey(objDetail.key);
        }
        else
        {
            // Removing the entry before throwing keeps the list free of the duplicate.
            poolingObjDetailList.Remove(objDetail);
            throw new Exception("all key must be different");
        }


    }

    public void RecycleThisGameObject(GameObject obj)
    {
        obj.SetActive(false);
    }

    public void InactivePool()
    {
        var keys = pooledObj.Keys;

        foreach (string key in keys)
        {
            for (int i = 0; i < pooledObj[key].pool.Count; i++)
            {
                for (int j = 0; j < pooledObj[key].pool[i].Count; j++)
                {
                    pooledObj[key].pool[i][j].SetActive(false);
                }
            }
        }
    }

    bool IsPoolingObjDetailHaveSameKey()
    {
        // Keys a, b, a give 2 distinct keys against 3 entries, so this returns true.
        return poolingObjDetailList.Select(c => c.key).Distinct().Count() != poolingObjDetailList.Count;
    }
}
