/*
 * Shows a loading-screen prefab over the canvas tagged MainCanvas and loads a scene in the
 * background. LoadScene creates the view and starts a coroutine that fills the progress bar by
 * elapsed time. The new scene activates only after that timer has run out and Unity reports the
 * load at 0.9.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using UnityEngine.UI;

public class AsyncSceneLoadingView : MonoBehaviour
{
	private const string PrefabName = "Prefabs/LoadingScreen";

	[SerializeField]
	private Slider _loadingProgressBar;
	[SerializeField]
	private Text _loadingPercent;

	private AsyncOperation _asyncOperation;

	private WaitForEndOfFrame _waitForEndOfFrame = new WaitForEndOfFrame();

	/// <summary>
	/// Used default scene loading with custom timer
	/// </summary>
	/// <param name="sceneName">Next scene name</param>
	/// <param name="loadignTime">Loading timer</param>
	public static void LoadScene(string sceneName, float loadignTime)
	{
		// Requires an object tagged MainCanvas in the open scene, because the loading view is
		// parented under its transform.
		GameObject canvas = GameObject.FindGameObjectWithTag("MainCanvas");
		GameObject loadingView = Instantiate(Resources.Load(PrefabName), canvas.transform) as GameObject; 
		AsyncSceneLoadingView view = loadingView.GetComponent<AsyncSceneLoadingView>();
		view.InitLoadingScene(sceneName, loadignTime);
	}

	private void InitLoadingScene(string sceneName, float loadignTime)
	{
		StartCoroutine(StartLoadingScene(sceneName, loadignTime));
	}

	IEnumerator StartLoadingScene(string sceneName, float loadignTime)
	{
		_loadingProgressBar.value = 0;
		_loadingPercent.text = (0f).ToString("P0");
		_asyncOperation = SceneManager.LoadSceneAsync(sceneName);
		// Holds the loaded scene back, and Unity keeps progress at 0.9 until this is set true
		// again at the end.
		_asyncOperation.allowSceneActivation = false;
		float currentloadingTimer = 0;
		float percent = 0;
		while(percent < 1)
		{
			// The bar follows time, not load progress: with loadignTime 2, about one second in,
			// percent is 0.5 and the text shows 50%.
			percent = currentloadingTimer / loadignTime;
			if(percent > 1)
				percent = 1;
			
			// Percent is computed before the timer advances, so the first frame shows 0 and the
			// loop ends only after a full bar has been drawn.
			yield return _waitForEndOfFrame;
			_loadingProgressBar.value = percent;
			_loadingPercent.text = percent.ToString("P0");
			currentloadingTimer += Time.smoothDeltaTime;
		}

		// Loading may still be behind when the timer finishes, so this waits for Unity's 0.9 mark
		// before allowing activation.
		while(_asyncOperation.progress < 0.9f)
		{
			yield return null;
		}

		_asyncOperation.allowSceneActivation = true;
	}
}
