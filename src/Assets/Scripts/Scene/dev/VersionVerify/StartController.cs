/*
 * Runs the start scene as a chain of procedures. OnStart begins with StartProcedureShowLogo and
 * OnUpdate ticks whichever procedure is current. Each procedure hands control on by calling
 * SwitchProcedure, and procedures share the scene objects held here and the LoadContext data.
 */
using UnityEngine;
using LitJson;





public class StartController : SceneController {

	public GameObject VersionInfo;
	public GameObject Logo;

	public Camera SceneCamera;
	public Camera ProgressCamera;

	public GameObject ProgressActiveSwitcher;

	public ProgressPanel ProgressPanel;

	public StartAudioControl AudioControl;

	public TextAsset AssetBundleLoadPolicy;
	public TextAsset AssetBundleStartLang;
	
	public LoadConfigData LoadContext = new LoadConfigData();
	
	private StartProcedure mCurrentProcedure;



	public StartController(){

	}



	protected override void OnAwake(){

		dbc.InitializeStartLang (AssetBundleStartLang);

		DisableEscapeKeyDown = true;

		// Raises the .NET limit on concurrent HTTP connections per host to 256.
		System.Net.ServicePointManager.DefaultConnectionLimit = 256;
	
	}



	protected override void OnStart(){
		
		SwitchProcedure( new StartProcedureShowLogo( this ) );
		
	}



	protected override void OnUpdate(){
		
		if (mCurrentProcedure != null) {
			mCurrentProcedure.Update();
		}

		
	}

	protected override void OnQuit(){
		
		SwitchProcedure (null);
	}



	/// <summary>
	/// Ends the old procedure before the new one starts. Passing null only ends the current one,
	/// which is what OnQuit does.
	/// </summary>
	public void SwitchProcedure( StartProcedure procedure ){
		
		if (mCurrentProcedure != null) {
			mCurrentProcedure.End ();
		}
		
		mCurrentProcedure = procedure;
		
		if (mCurrentProcedure != null) {
			mCurrentProcedure.Start ();
		}
		
	}







}
