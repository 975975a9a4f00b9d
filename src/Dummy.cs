using System.Collections;
using UnityEngine;

/// <summary>
/// Fires one pooled projectile about every 0.3 seconds from its own transform.
/// </summary>
public class Dummy : MonoBehaviour
{
    // variabile per il controllo della coroutine di shooting
    bool isShooting = true;
    // variabile di tipo PoolComponent che raccoglie il componente aggiunto a lato creatore dell'oggetto
    PoolComponent _poolComponent;

    /// <summary>
    /// Needs a PoolComponent on the same GameObject.
    /// </summary>
    void OnEnable()
    {
        // -> raccogli dal gameObject corrente il componenete PoolComponent
        _poolComponent = GetComponent<PoolComponent>();
    }

    //update del gioco
    void Update()
    {
        // se la bool di shooting è attiva -> vai dalla routine di shooting
        if (isShooting)
        {
            // diamo il comando di attivazione alla routine di shoot
            StartCoroutine(Shoot());
        }
    }

    // metodo che permette un rallentamento della creazione di particelle
    public IEnumerator Shoot()
    {
        // -> bool di shooting = false, impedisce la creazione di altre particelle nel while di update
        isShooting = false;
        // preleva dalla pool del PoolComponent un nuovo oggetto
        _poolComponent.GetProjectile(transform, transform);
        // -> rimani fermo per 0.3s
        yield return new WaitForSeconds(0.3f);
        // -> riattiva la bool di shooting = true, permetendo la ripresa di creazione di particelle
        isShooting = true;
    }
}
