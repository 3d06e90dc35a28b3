using UnityEngine;

/// <summary>
/// The help window; it opens at its first page.
/// </summary>
public class Hints : MonoBehaviour
{
    public GameObject[] pages;

    public void OpenHintPanel()
    {
        gameObject.SetActive(true);
        for (int i = 0; i < pages.Length; i++)
            pages[i].SetActive(i == 0);
    }

    public void CloseHintPanel()
    {
        gameObject.SetActive(false);
    }
}
