/*
 * Loads the "juego" scene in the background, updating a percent label and a fill bar each frame
 * until the load is done and the bar is full.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class loadingScene : MonoBehaviour {

	public UILabel lblProgress;
	public UISprite sprtLoadingColor;

	// Use this for initialization
	IEnumerator Start () {
		AsyncOperation async = Application.LoadLevelAsync ("juego");
		// Also waits for the bar to read 1, which the 0.9 branch sets.
		while (!async.isDone || sprtLoadingColor.fillAmount != 1)
		{
			float prog = Mathf.Round(async.progress*100);
			lblProgress.text = Localization.Get("LabelLoading") + " " + prog.ToString()+"%";
			sprtLoadingColor.fillAmount = async.progress; 

			// Unity reports 0.9 when loading is finished but the scene is not yet active, so 0.9
			// is shown as 100%.
			if(async.progress >= 0.9f) {
				lblProgress.text = Localization.Get("LabelLoading") + " 100%";
				sprtLoadingColor.fillAmount = 1;	
			} 
			
			yield return null;
		}
	}
}
