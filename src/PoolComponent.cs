using System.Collections;
using UnityEngine;
using UnityEngine.Pool;

/// <summary>
/// Recycles projectiles through a Unity ObjectPool and returns each one automatically after 2
/// seconds.
/// </summary>
public class PoolComponent : MonoBehaviour
{
    [Header("Projectile Pool Settings")]
    // prende il prefab che verrà usato cloni senza doverlo distruggere e ricreare più volto
    [SerializeField] private GameObject obj;
    // il limite predefinito di oggetti per la pool di oggetti
    [SerializeField] private int defaulCapacity;
    // la capacità massima dell'oggetto
    [SerializeField] private int maxSize;
    // bool di sicurezza per tenere traccia se più referenze vengono cambiate o ne viene inserita una stessa più volte per errore    
    [SerializeField] private bool collectionCheck = true;

    // l' IObjectPool che dentro conterrà l'oggetto predefinito e la fase del suo ciclo di vita
    private IObjectPool<GameObject> objectPool;
    // il folder che contiene l'oggetto che viene spawnato e distrutto
    private Transform folder;

    /// <summary>
    /// A new folder and a new pool are created on every enable; the previous folder goes with every
    /// projectile in it, and their pending releases with it.
    /// </summary>
    void OnEnable()
    {
        StopAllCoroutines();
        if (folder != null) Destroy(folder.gameObject);
        // inizializzazione del folder
        folder = new GameObject("Object Pools").transform;
        // The projectiles become children of this object, so they follow its transform.
        folder.SetParent(transform, false);

        // creiamo l'istanza di object pool
        objectPool = new ObjectPool<GameObject>(
            //inseriamo la funzione di creazione del cloneprefab
            () => CreateProjectile(),

            //definiamo le funzioni i fase di get / releasa dall'oggetto 
            OnGetFromPool,
            OnReleseToPool,
            OnDestroyPooledObject,

            // definiamo i parametri di controllo dell'obiettivo
            collectionCheck, 
            
            // variabili che abbiamo definito in editor
            defaulCapacity, maxSize
            );
    }
    
    // perme di rilasciare attivamente il prefab
    public void ReleaseProjctile(GameObject @object)
    {
        // With collectionCheck on, releasing the same object twice throws.
        objectPool.Release(@object);
    }

    // disattiva il gameobject passato come parametro
    void OnReleseToPool(GameObject @object)
    {
        @object.SetActive(false);
    }

    //Questa funzione si occupa di : 
    //- recuperare dalla pool il prossimo oggetto disponibile da instanziare (una classica projectile) 
    //- impostarne posizione e rotazione e programmarne il rilascio automatico nella pool.
    public GameObject GetProjectile(Transform muzzle, Transform muzzleTip)
    {
        // variabili di appoggio per poi restituirla
        GameObject @object;

        // -> avvio prelievo del prossimo elemento dell'obiettivo da creare
        @object = objectPool.Get();
        // assegnazione posizione e rotazione dell'oggetto
        @object.transform.SetPositionAndRotation(muzzleTip.position, muzzle.rotation);
        // impostiamo il folder come padre dell'obiect creato
        @object.transform.parent = folder;
        
        // dopo tot secondi l'obiettivo sarà rilasciato nella object pool per poi essere riutilizzato
        StartCoroutine(DestroyPooledObject(@object));
        
        // viene restituito l'oggetto
        return @object;
    }


    void OnGetFromPool(GameObject @object)
    {
        // attiviamo il cloneObject (e non il prefab)
        @object.SetActive(true);
    }
    
    // funzione del ciclo di vita di IObjectPool che crea un gameobject e viene inserito come elemento per IObjectPool
    GameObject CreateProjectile()
    {
        // Instantiate runs only when the pool has no inactive object to reuse.
        return Instantiate(obj);
    }
    
    // viene chiamata quando:
    // - poool.Clear()
    // - oppure viene superato il Max size della pool
    // - in caso di caricamento di più scene (evitando presenze fantasma)
    void OnDestroyPooledObject(GameObject @object)
    {
        // Runs when the pool discards an object, e.g. a release with the pool already holding
        // maxSize.
        Destroy(@object);
    }

    // rilasciatore automatico dei prefab dopo tot secondi
    IEnumerator DestroyPooledObject(GameObject @object)
    {
        // Stopping this component's coroutines would leave the projectile active and never
        // released.
        yield return new WaitForSeconds(2);
        ReleaseProjctile(@object);
    }
}
