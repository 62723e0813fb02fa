/*
 * Shows terms pages one at a time inside a panel, using a shared page index and Next, Back and
 * Accept buttons. Reset returns the viewer to the first page. Back is hidden on the first page,
 * and Accept replaces Next on the last page. Closing the panel unchecks the accept toggle and
 * accepting checks it, and both reset the pages first. Every method indexes pages directly, so it
 * needs at least one page.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnRegestrationReadLicense : MonoBehaviour {

    public GameObject togglePanel;
    public GameObject[] pages;
    public Toggle acceptToggle;
    public GameObject nextButton;
    public GameObject backButton;
    public GameObject acceptButton;

    /// <summary>
    /// Index of the single page kept active by Reset, NextPage and BackPage.
    /// </summary>
    private int currentPage = 0;

    public void OpenTerms() {
        Reset();
        togglePanel.SetActive(true);
    }

    public void CloseTerms() {
        acceptToggle.isOn = false;
        Reset();
        togglePanel.SetActive(false);
    }

    public void AcceptTerms() {
        acceptToggle.isOn = true;
        Reset();
        togglePanel.SetActive(false);
    }

    private void Reset() {
        nextButton.SetActive(true);
        backButton.SetActive(false);
        acceptButton.SetActive(false);
        // Hides the current page before jumping to 0, so a panel closed on page 3 reopens showing
        // only page 0.
        pages[currentPage].SetActive(false);
        currentPage = 0;
        pages[currentPage].SetActive(true);
    }

    public void NextPage() {
        if (currentPage == 0)
        {
            backButton.SetActive(true);
        }
        pages[currentPage].SetActive(false);
        currentPage++;
        pages[currentPage].SetActive(true);
        // With 3 pages, the second NextPage call moves the index from 1 to 2, which equals
        // Length-1, so Next gives way to Accept.
        if (currentPage == pages.Length-1){
            nextButton.SetActive(false); 
            acceptButton.SetActive(true); 
        } else if (!nextButton.activeInHierarchy)
        {
            nextButton.SetActive(true);
        }   
    }

    public void BackPage() {
        // On page 0 the call does nothing.
        if (currentPage != 0)
        {
            if (currentPage == pages.Length - 1)
            {
                nextButton.SetActive(true);
                acceptButton.SetActive(false);
            }
            pages[currentPage].SetActive(false);
            currentPage--;
            pages[currentPage].SetActive(true);
            if (currentPage == 0)
            {
                backButton.SetActive(false);
            } else if (!backButton.activeInHierarchy)
            {
                backButton.SetActive(true);
            }
        }
    }

}
