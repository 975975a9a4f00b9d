using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Moves a UI cursor next to whichever Selectable the EventSystem has selected, for keyboard and
/// gamepad menus.
/// </summary>
public class MenuCursorFollower : MonoBehaviour
{
    [Header("References")]
    [SerializeField] private RectTransform cursor;      // asset del cursore (in Canvas)
    [SerializeField] private RectTransform cursorParent;// di solito lo stesso Canvas (root)
    [SerializeField] private RectTransform layoutRoot;  // opzionale: root dei layout (VerticalLayout)
    [SerializeField] private Selectable firstSelected;  // bottone iniziale (es. Singleplayer)

    [Header("Offset")]
    [Tooltip("Positivo = a destra del bottone, Negativo = a sinistra")]
    [SerializeField] private Vector2 offset = new Vector2(40f, 0f);

    private GameObject lastSelected;

    void Start()
    {
        if (cursor == null || cursorParent == null)
        {
            Debug.LogError("[MenuCursorFollower] Assegna cursor e cursorParent in Inspector.");
            // Disabling stops Update, which would otherwise dereference the missing references.
            enabled = false;
            return;
        }

        // Assicura rendering corretto dentro Canvas
        cursor.localScale = Vector3.one;
        // Last sibling draws on top of the buttons.
        cursor.SetAsLastSibling();

        // Imposta selected iniziale (spesso serve per far partire il tracking col mouse)
        if (EventSystem.current != null && firstSelected != null)
        {
            // Clearing first makes the following selection count as a change, so select events
            // fire even if it was already selected.
            EventSystem.current.SetSelectedGameObject(null);
            EventSystem.current.SetSelectedGameObject(firstSelected.gameObject);
            lastSelected = firstSelected.gameObject;

            // IMPORTANTISSIMO: aspetta che il layout/anchors siano calcolati
            StartCoroutine(SnapInitialAfterLayout());
        }
        else
        {
            Debug.LogWarning("[MenuCursorFollower] EventSystem o firstSelected mancanti.");
        }
    }

    void Update()
    {
        // Runs before any selection access, since there may be no EventSystem in the scene.
        if (EventSystem.current == null) return;

        var current = EventSystem.current.currentSelectedGameObject;

        // Se tastiera/gamepad hanno perso la selezione, riprendi col firstSelected
        if (current == null)
        {
            // Reselects the first button so navigation keeps working; the cursor moves on the next
            // frame.
            if (firstSelected != null)
            {
                EventSystem.current.SetSelectedGameObject(firstSelected.gameObject);
            }
            return;
        }

        // Se non cambia nulla, non fare niente
        if (current == lastSelected) return;

        lastSelected = current;
        SnapCursorTo(current);
    }

    /// <summary>
    /// The first frame's rects may be unset until layout runs, so snapping immediately would place
    /// the cursor wrongly.
    /// </summary>
    private System.Collections.IEnumerator SnapInitialAfterLayout()
    {
        // aspetta 1 frame così posizioni/size dei bottoni sono vere
        yield return null;

        // opzionale ma spesso utile: forza layout immediato
        if (layoutRoot != null)
            LayoutRebuilder.ForceRebuildLayoutImmediate(layoutRoot);
        else
            LayoutRebuilder.ForceRebuildLayoutImmediate(cursorParent);

        if (lastSelected != null)
            SnapCursorTo(lastSelected);
    }

    private void SnapCursorTo(GameObject selectedGO)
    {
        RectTransform target = selectedGO.GetComponent<RectTransform>();
        if (target == null) return;

        // punto sul lato destro: (xMax, centro Y)
        Vector3 worldPoint = target.TransformPoint(new Vector3(target.rect.xMax, target.rect.center.y, 0f));

        // world -> screen
        Vector2 screenPoint = RectTransformUtility.WorldToScreenPoint(null, worldPoint);

        // screen -> local nel parent del cursore
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(cursorParent, screenPoint, null, out Vector2 localPoint))
        {
            cursor.anchoredPosition = localPoint + offset;
        }
    }
}
