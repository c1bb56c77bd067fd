/*
 * Sets up object pools for monster and player card prefabs and hands out pooled card objects as
 * components. Init must run before any spawn so that the named pools exist.
 */
using System.Collections.Generic;
using UnityEngine;

public class CardSpawnManager
{

    public CardSpawnManager()
    {
        
    }

    public void Init(GameObject gameObject)
    {
        InitPool(PoolNames.MonsterCard, gameObject.transform);
        InitPool(PoolNames.PlayerCard, gameObject.transform);
    }

    /// <summary>
    /// The object is deactivated before it is returned, so the caller positions and configures it
    /// and then turns it on.
    /// </summary>
    public T SpawnAndGetComponent<T>(string pollName) where T : Component
    {
        var go = MonoSingleton<QPoolSingleton>.Instance.SpawnGo(pollName);
        go.SetActive(false);
        return go.GetComponent<T>();
    }


    void InitPool(string poolName, Transform poolContainer)
    {
        // The pool name doubles as the prefab file name under Resources/Prefabs/Card.
        var prefeabPath = "Prefabs/Card/" + poolName;
        var prefab = Resources.Load<GameObject>(prefeabPath);
        MonoSingleton<QPoolSingleton>.Instance.AddSpawnPool(poolName, 10, prefab, poolContainer);
    }

    void PreSpawn(string poolName,int count)
    {
        var cardList = new List<GameObject>();
        for (int i = 0; i < count; i++)
        {
            var card = MonoSingleton<QPoolSingleton>.Instance.SpawnGo(poolName);
            card.SetActive(false);
            cardList.Add(card);
        }
        // All the cards are despawned only after the whole loop, so no spawn inside the loop can
        // reuse one that was just returned.
        foreach (var card in cardList)
        {
            MonoSingleton<QPoolSingleton>.Instance.DisSpawnGo(poolName, card);
        }
    }

}
