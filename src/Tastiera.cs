/*
 * Collects pressed keypad buttons for a puzzle combination. CheckCombination reads CurrentIndex as
 * the latest digit: a digit outside the combination releases and resets every recorded button and
 * empties the list; a digit inside it, once the recorded buttons number as many as the
 * combination's entries, marks the current ObjectPuzzle completed and empties the list.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Tastiera: MonoBehaviour
{
    [SerializeField]
    private List<int> correctCombination = new List<int> ();
    [SerializeField]
    private List<GameObject> currentPressedButton = new List<GameObject>();
    private int currentIndex;
    private ObjectPuzzle currentObject;
    public int CurrentIndex { get => currentIndex; set => currentIndex = value; }
    public ObjectPuzzle CurrentObject { get => currentObject; set => currentObject = value; }
    public void SetCurrentObject(ObjectPuzzle objectPuzzle)
    {
        currentObject = objectPuzzle;
    }
    public void SetCombination(int[] numbers)
    {
        correctCombination.Clear();
        // ToList builds a fresh list from the array, which replaces the one just cleared.
        correctCombination = numbers.ToList();
    }
    public void AddButton(GameObject button)
    {
        currentPressedButton.Add(button);
    }
    /// <summary>
    /// For combination 3,1,4 with three buttons recorded and CurrentIndex 4, the digit is present
    /// and 3 equals 3, so the puzzle completes.
    /// </summary>
    public void CheckCombination()
    {
        //controlla se l'indice è contenuto nella lista dei numeri corretti
        if (!correctCombination.Contains(currentIndex))
        {
            ResetButton();
        }
        //se i numeri premuti raggiungono i numeri corretti da inserire allora fai le seguenti azioni
        else if (currentPressedButton.Count == correctCombination.Count)
        {
            Debug.Log("COMBINAZIONE CORRETTA");
            // Needs the puzzle set beforehand through SetCurrentObject or CurrentObject.
            currentObject.IsCompleted = true;
            currentPressedButton.Clear();
        }
    }
    private void ResetButton()
    {
        if (currentPressedButton.Count == 0) return;
        foreach (var go in currentPressedButton)
        {
            BottoneTastiera bottoneTastiera = go.GetComponent<BottoneTastiera>();
            bottoneTastiera.IsPressed = false;
            bottoneTastiera.Animator.SetTrigger("Release");
            bottoneTastiera.ResetSound();
        }
        currentPressedButton.Clear();
    }
}
