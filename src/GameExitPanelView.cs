/*
 * Shows an end-of-game panel with three buttons whose labels and click actions are supplied on
 * each call. Hide removes those actions, so the next Show starts with only its own listeners.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class GameExitPanelView : MonoBehaviour
{
	#region Editor Fields

	[SerializeField] private Button _newGameButton;
	[SerializeField] private Button _repeatGameButton;
	[SerializeField] private Button _exitButton;
	
	#endregion

	#region Public Members

	public bool IsActive
	{
		get {
			return gameObject.activeInHierarchy;
		}
	}

	#endregion

	#region Public Methods

	public void Show(
		string newGameButtonText, 
		string repeatGameButtonText, 
		string exitButtonText, 
		UnityAction newGameAction, 
		UnityAction repeatGameAction, 
		UnityAction exitAction)
	{
		// Expects each button's label to be a Text component on the button's second child.
		_newGameButton.transform.GetChild(1).GetComponent<Text>().text = newGameButtonText;
		_repeatGameButton.transform.GetChild(1).GetComponent<Text>().text = repeatGameButtonText;
		_exitButton.transform.GetChild(1).GetComponent<Text>().text = exitButtonText;
		
		// Listeners are added, not replaced, so calling Show twice without Hide in between makes
		// one click run both actions.
		_newGameButton.onClick.AddListener(newGameAction);
		_repeatGameButton.onClick.AddListener(repeatGameAction);
		_exitButton.onClick.AddListener(exitAction);
		
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
		_newGameButton.onClick.RemoveAllListeners();
		_repeatGameButton.onClick.RemoveAllListeners();
		_exitButton.onClick.RemoveAllListeners();
	}

	#endregion
}
