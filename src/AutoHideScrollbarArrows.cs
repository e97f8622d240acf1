/*
 * Shows the up and down arrow objects depending on the scrollbar position. Both are hidden when
 * the handle nearly fills the track. Refresh runs on enable and on every value change through a
 * listener added in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Scrollbar))]
public class AutoHideScrollbarArrows : MonoBehaviour
{
    public GameObject ArrowDown;

    public GameObject ArrowUp;

    private Scrollbar scrollbar;

    private void Awake()
    {
        this.scrollbar = this.GetComponent<Scrollbar>();
        this.scrollbar.onValueChanged.AddListener(this.ValueChanged);
    }

    private void Refresh()
    {
        var value = this.scrollbar.value;
        var size = this.scrollbar.size;
        // Example: with size 0.5 and value 0, the up arrow shows and the down arrow hides. With
        // size 0.995 both are hidden, whatever the value.
        if (size < 0.99f)
        {
            this.ArrowDown.SetActive(value > 0);
            this.ArrowUp.SetActive(value < 1);
        }
        else
        {
            this.ArrowDown.SetActive(false);
            this.ArrowUp.SetActive(false);
        }
    }

    private void OnEnable()
    {
        this.Refresh();
    }

    private void ValueChanged(float value)
    {
        this.Refresh();
    }
}
