using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class Door : MonoBehaviour
{
    [SerializeField]
    private List<int> correctCombination = new List<int>(); //combinazione corretta della porta

    [SerializeField]
    private List<GameObject> currentPressedButton = new List<GameObject>(); //variabile che memorizza il numero di bottoni premuti uno di seguito all'altro cosi' da verificare se corrisponde alla combinazione corretta
    [SerializeField]
    private UnityEvent doorCompleate;

    private int currentIndex;
    public int CurrentIndex { get { return currentIndex; } set { currentIndex = value; } }

    public List<GameObject> CurrentPressedButton { get { return currentPressedButton; } }

    //inseriamo il bottone premuto nella lista per poi verificare se la combinazione inserita corrisponde a quella interna della porta
    public void AddButton(GameObject button)
    {
        currentPressedButton.Add(button);
    }

    //metodo per verificare se la combinazione e' corretta, se si verra' invocato il metodo per sbloccare la porta, altrimenti ResetButton() che fa premere in reverse tutti i bottoni che devono quindi tornare su
    public void CheckCombination()
    {
        //verifica se l'indice premuto è uguale a quello nella stessa posizione della combinazione corretta
        if (correctCombination[currentPressedButton.Count - 1] != currentIndex)
        {
            // A wrong index releases every pressed button and empties the list, restarting the
            // attempt.
            ResetButton();
            return;
        }

        //se la lista dei bottoni premuti è uguale alla combinazione corretta, la porta viene sbloccata
        if (currentPressedButton.Count == correctCombination.Count)
        {
            // Clearing before invoking lets the door be solved again from an empty list.
            currentPressedButton.Clear();
            doorCompleate?.Invoke();
        }
    }

    private void ResetButton()
    {
        // Nothing pressed means no buttons to release.
        if (currentPressedButton.Count == 0) return;

        foreach (GameObject b in currentPressedButton)
        {
            // Every stored object is expected to carry a BottoneDoor; one without it throws here.
            BottoneDoor bt = b.GetComponent<BottoneDoor>();
            bt.Animator.SetTrigger("Release");
            bt.ResetSound();
        }
        currentPressedButton.Clear();
    }
}
