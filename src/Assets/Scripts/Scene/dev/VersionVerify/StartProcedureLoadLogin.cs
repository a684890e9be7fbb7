/*
 * Loads the Login scene asynchronously, shows the loader's progress on the panel each frame, and
 * marks the stage complete when loading finishes.
 */
using UnityEngine;
using System.Collections;


public class StartProcedureLoadLogin : StartProcedure {
	
	
	public AsyncOperation mLevelLoader;
	
	public StartProcedureLoadLogin(StartController controller)
		:base(controller)
	{
		
		
	}
	
	
	
	
	
	
	protected override void OnStart () {
		
		Controller.ProgressPanel.SetTips(Singleton<LanguageWrapper>.Instance.ChangeStartText (StartTextType.tips_14),Singleton<LanguageWrapper>.Instance.ChangeStartText(StartTextType.tips_1));
		Controller.ProgressPanel.SetCurrentLoading(StartLoadingTypes.LoadLevel);
		// StartCoroutine runs LoadScene up to its first yield immediately, so mLevelLoader is set
		// before OnUpdate reads it.
		Controller.StartCoroutine( LoadScene() );
		
	}
	
	protected override void OnUpdate () {
		
		Controller.ProgressPanel.UpdateCurrentLoadingProgress(mLevelLoader.progress);
		
	}
	
	protected override void OnEnd () {
		
	}
	
	
	
	
	
	private IEnumerator LoadScene(){

		mLevelLoader = Application.LoadLevelAsync("Login");
		yield return mLevelLoader;
		
		Controller.ProgressPanel.SetCurrentLoadingCompleted();

	}
	


	
}
