/*
 * Final step before the login scene: it sets up the panel for a level load, plus an asset bundle
 * load when bundles are used. With bundles, it fetches the bundle list, clears Unity's cache if
 * the list changed, initialises cs_asset_bundle and loads the Login base set. Either way
 * OnLoadCompleted then initialises dbc and moves on to StartProcedureLoadLogin, or on error shows
 * an alert that quits.
 */
using UnityEngine;
using LitJson;
using System.Text;



public class StartProcedurePrepareEnterGame : StartProcedure {
	
	bool mLoadingAssetBundle = false;
	
	public StartProcedurePrepareEnterGame(StartController controller)
		:base(controller)
	{
		
	}
	
	
	
	
	
	protected override void OnStart () {
		
		
		

		
		//需要加载场景
		System.Collections.Generic.List<StartLoadingTypes> loadings = new System.Collections.Generic.List<StartLoadingTypes>();

		loadings.Add (StartLoadingTypes.LoadLevel);
		if( config.use_asset_bundle ){
			loadings.Add (StartLoadingTypes.LoadAssetBundle);
		}

		
		//让进度面板初始化
		Controller.ProgressPanel.Init( loadings );
		
		
		Controller.ProgressPanel.SetCurrentLoading( StartLoadingTypes.None );
		Controller.ProgressPanel.UpdateCurrentLoadingProgress(0.0f);
		
		
		
		
		//如果使用assetBundle的话
		if( config.use_asset_bundle ){
			

			
			
			Controller.ProgressPanel.SetTips( Singleton<LanguageWrapper>.Instance.ChangeStartText (StartTextType.tips_11), Singleton<LanguageWrapper>.Instance.ChangeStartText(StartTextType.tips_1) );
			
			
			
			Controller.ProgressPanel.SetCurrentLoading( StartLoadingTypes.LoadAssetBundle );
			mLoadingAssetBundle = true;
			
			
			string assetBundlePath = VersionVerifyConfig.GetURLHeader(config.asset_bundle_path)+config.asset_bundle_path+"/asset_list.json";
			
			
			// A single attempt; any failure or empty content ends in a quitting alert.
			WWWTextRequest(assetBundlePath, 1,1,3,OnGetAssetBundleList );
			
			
			
			
		}else{
			//直接进游戏
			OnLoadCompleted( null );
		}

		
		
	}
	
	protected override void OnUpdate () {
		
		if (mLoadingAssetBundle) {
			// Only while bundles are loading does the bar follow cs_asset_bundle.LoadProgress.
			Controller.ProgressPanel.UpdateCurrentLoadingProgress( cs_asset_bundle.LoadProgress );
		}
		
		
	}
	
	protected override void OnEnd () {
		
		
	}
	
	private void OnGetAssetBundleList( string error, string content ){
		
		if (!string.IsNullOrEmpty (error) || string.IsNullOrEmpty (content)) {
			DeviceProxy.ShowAlertDialog( Singleton<LanguageWrapper>.Instance.ChangeStartText (StartTextType.tips_16), Singleton<LanguageWrapper>.Instance.ChangeStartText (StartTextType.tips_17), Singleton<LanguageWrapper>.Instance.ChangeStartText(StartTextType.tips_5), null, Utils.GameQuit );

			return;
		}
		
		CheckAssetVersion (content);
		
		// Runs after CheckAssetVersion, so any cache clearing happens before bundles are loaded.
		cs_asset_bundle.Init(config.asset_bundle_path, Controller.AssetBundleLoadPolicy.text );
		cs_asset_bundle.LoadBase( Controller, 
		                         "Login", 
		                         OnLoadCompleted );
	}
	
	
	private void CheckAssetVersion( string jsonAssetList ){
		
		string AssetBundle_Update_Flag = "asset_bundle_update_flag";
		
		// The MD5 of the whole list text acts as a fingerprint. With no stored key, the old value
		// counts as empty.
		string newMd5 = Utils.MD5( jsonAssetList );
		string oldMd5 = string.Empty;
		
		if (PlayerPrefs.HasKey (AssetBundle_Update_Flag)) {
			oldMd5 =  PlayerPrefs.GetString(AssetBundle_Update_Flag);
		}
		
		//记录是否更新过了
		if (newMd5 != oldMd5) {
			// Any change to the list, even to one entry, wipes every cached bundle and records the
			// new fingerprint.
			Caching.CleanCache();
			PlayerPrefs.SetString( AssetBundle_Update_Flag, newMd5 );
		}
		
	}
	
	
	
	
	
	private void OnLoadCompleted( string error ){
		
		if (!string.IsNullOrEmpty (error)) {
			DeviceProxy.ShowAlertDialog( Singleton<LanguageWrapper>.Instance.ChangeStartText (StartTextType.tips_12), Singleton<LanguageWrapper>.Instance.ChangeStartText (StartTextType.tips_13), Singleton<LanguageWrapper>.Instance.ChangeStartText(StartTextType.tips_5), null, OnClickOk );
			
			return;
		}
		
		
		//初始化DBC
		dbc.Initialize();
		
		
		Controller.ProgressPanel.SetCurrentLoadingCompleted();
		
		Controller.SwitchProcedure( new StartProcedureLoadLogin( Controller ) );
		
	}
	
	
	private void OnClickOk(){
		
		Utils.GameQuit();
	}
	
}
