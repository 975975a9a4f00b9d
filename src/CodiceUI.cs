/*
 * Keeps one digit that UI buttons step up or down, wrapping between 0 and 9, shows it in the
 * passed text and, after each step, records whether it equals the serialized code.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;

public class CodiceUI : MonoBehaviour
{
    public bool IsCorrect => isCorrect;
    [SerializeField] 
    private int code;
    [SerializeField] 
    private UnityEvent puzzleComplete;
    
    private int currentIndex;
    private bool isCorrect;

    public void IncrementValue(TextMeshProUGUI text)
    {
        currentIndex++;
        if(currentIndex > 9)
        {
            currentIndex = 0;
        }
        text.text = currentIndex.ToString();
        CheckValue();
    }

    public void DecrementValue(TextMeshProUGUI text)
    {
        currentIndex--;
        if(currentIndex < 0)
        {
            currentIndex = 9;
        }
        text.text = currentIndex.ToString();
        CheckValue();
    }

    private void CheckValue()
    {
        if(currentIndex == code)
        {
            isCorrect = true;
        }
        else
        {
            isCorrect = false;
        }
        // Raised on every step, match or not, so listeners read IsCorrect to tell which.
        puzzleComplete?.Invoke();
    }
}
