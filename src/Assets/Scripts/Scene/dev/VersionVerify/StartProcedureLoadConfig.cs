/*
 * Decides what the start sequence must load. It optionally fetches server config first. When
 * version verify is on, it chains callbacks: source asset version, then either the source asset
 * list or the installed list, then the remote version.json, then the remote asset list if the
 * installed assets are older. Results go into Controller.LoadContext, and the chosen loading
 * stages go into mValidLoadings, which OnEnd passes to the progress panel. A missing remote
 * version or remote asset list shows an alert that quits the game.
 */
using UnityEngine;
using System;
using LitJson;
using System.Collections.Generic;






public class StartProcedureLoadConfig : StartProcedure {

	/// <summary>
	/// Loading stages collected along the callback chain, in the order they were decided.
	/// </summary>
	List<StartLoadingTypes> mValidLoadings = new List<StartLoadingTypes>();

	
	
	private string mSourceAssetVersion = string.Empty;
	
	
	
	
	
	public StartProcedureLoadConfig(StartController controller)
		:base(controller)
	{
		
	}
	
	
	
	
	protected override void OnStart () {
		
		

		Controller.SceneCamera.gameObject.SetActive (true);
		Controller.ProgressCamera.gameObject.SetActive (true);

		Controller.SceneCamera.enabled = true;
		Controller.ProgressCamera.enabled = true;
		Controller.VersionInfo.SetActive (true);
		Controller.ProgressActiveSwitcher.SetActive (true);

				
		// Without server config the callback runs at once with null content and OK, which skips
		// parsing and goes straight to the version checks.
		if (config.use_server_config) {

			Controller.ProgressPanel.SetTips( Singleton<LanguageWrapper>.Instance.ChangeStartText (StartTextType.tips_15), Singleton<LanguageWrapper>.Instance.ChangeStartText(StartTextType.tips_1));


			HttpRequest request = new HttpRequest();
			string url = config.url_config_server + "/get_config.php?ver=" + config.version + "&dev=" + config.device.ToString();

			request.HttpGet (url, OnGetServerConfig );
		} else {
			OnGetServerConfig(null, System.Net.HttpStatusCode.OK );
		}
	}
	


	protected override void OnUpdate () {

	}
	
	/// <summary>
	/// Runs inside SwitchProcedure before the next procedure starts, so the panel is built from
	/// mValidLoadings before StartProcedureFirstRun sets its current loading.
	/// </summary>
	protected override void OnEnd () {
		
		//让进度面板初始化
		Controller.ProgressPanel.Init( mValidLoadings );

	}
	

	
	
	
	
	private void OnGetServerConfig( string content, System.Net.HttpStatusCode errorCode ){
		
		
		if (errorCode == System.Net.HttpStatusCode.OK) {
			if( !string.IsNullOrEmpty(content) ){
				
				try{
					
					JsonData jsonData = LitJson.JsonMapper.ToObject(content);
					int ret = (int)jsonData["ret"];
					// Any ret other than 1, or a parse or cast failure, leaves the existing config
					// in place; the exception is only logged.
					if( ret == 1 ){
						//服务器要求使用此配置
						string configData = (string)jsonData["data"];
						
						config.ConfigFromServer = configData;

						config.UseConfig("default");
						

						
					}
					
				}catch( System.Exception e ){
					Debug.LogWarning( "LoginProcedurePlayMovie::OnGetServerConfig has exception, error:" + e.Message );
				}





				try{

					//处理线程日志规则
					JsonData jsonAllConfig = LitJson.JsonMapper.ToObject (config.ConfigFromServer);
					JsonData jsonThreadLog = jsonAllConfig["thread_log"];
					
					bool enableThreadLog = (bool)jsonThreadLog["enable"];
					
					if(enableThreadLog){
						
						JsonData jsonThreadLogRules = jsonThreadLog["rules"];
						ThreadLog.Init( jsonThreadLogRules );
						
					}
				}catch( System.Exception ){
					
				}



				
				
				
				
				
			}
		}
		
		

		// With version verify off, all asset checks are skipped and StartProcedurePrepareEnterGame
		// runs directly.
		if( !config.use_version_verify ){
			//强制关闭资源库和动态下载
			Controller.SwitchProcedure( new StartProcedurePrepareEnterGame( Controller ) );
			return;
		}
		
		
		
		
		Controller.ProgressPanel.SetTips( Singleton<LanguageWrapper>.Instance.ChangeStartText (StartTextType.get_versions_info), Singleton<LanguageWrapper>.Instance.ChangeStartText(StartTextType.tips_1) );
		Controller.ProgressPanel.SetCurrentLoading( StartLoadingTypes.None );
		Controller.ProgressPanel.UpdateCurrentLoadingProgress(0.0f);
		
		
		SaveLog("StartProcedureLoadConfig::OnStart 1");
		
		// The arguments (1,1,3) mean a single attempt. A failure goes straight to
		// OnGetSourceAssetVersion, which then treats the source version as empty.
		WWWTextRequest(VersionVerifyConfig.GetSourceAssetVersionURL(), 1,1,3,OnGetSourceAssetVersion );
		
		SaveLog("StartProcedureLoadConfig::OnStart 2");
	}
	
	
	
	
	
	
	private void OnGetSourceAssetVersion( string error, string content ){
		
		
		SaveLog("StartProcedureLoadConfig::OnGetSourceAssetVersion, error:"+error );
		
		
		mSourceAssetVersion = string.Empty;
		if (string.IsNullOrEmpty (error) && !string.IsNullOrEmpty (content)) {
			mSourceAssetVersion = VersionVerifyConfig.ReadAssetVersion( content );
		}
		
		
		
		
		Controller.LoadContext.InstallAssetVersion = VersionVerifyConfig.LoadInstallAssetVersion ();
		// The installed version is empty when no version file exists, and CompareVersion parses
		// empty as 0. For example, installed "" against source "1.0" gives -1, so the source list
		// is fetched. If both are empty they compare equal, and the installed list is loaded
		// instead.
		int ret = VersionVerifyConfig.CompareVersion(Controller.LoadContext.InstallAssetVersion, mSourceAssetVersion );
		
		if (ret < 0) {
			
			WWWTextRequest(VersionVerifyConfig.GetSourceAssetListURL(), 1,1,3,OnGetSourceAssetList );
			
		} else {
			
			VersionVerifyConfig.LoadInstallAssetList( Controller.LoadContext.InstallAssetList );
			// The arguments (0,3,3) retry without limit, pausing 3 s after every third failure, so
			// the callback only runs once the remote version has been fetched.
			WWWTextRequest(VersionVerifyConfig.GetRemoteVersionURL(), 0,3,3, OnGetRemoteVersion );
			
			
			
		}
		

	}
	
	
	
	
	
	
	private void OnGetSourceAssetList( string error, string content ){
		
		
		SaveLog("StartProcedureLoadConfig::OnGetSourceAssetList, error:"+error );
		
		
		if (string.IsNullOrEmpty (error) && !string.IsNullOrEmpty (content)) {
			VersionVerifyConfig.ReadAssetList (content, Controller.LoadContext.InstallAssetList);
		}
		
		
		
		
		
		
		
		//判断一下是否首次运行
		if( Controller.LoadContext.InstallAssetList.Count > 0 ){
			Controller.LoadContext.IsFirstRun = true;
			mValidLoadings.Add(StartLoadingTypes.FirstRun);
			Controller.LoadContext.InstallAssetVersion = mSourceAssetVersion;
			Controller.LoadContext.InstallAssetListJson = content;
		}

		
		
		

		
		
		
		WWWTextRequest(VersionVerifyConfig.GetRemoteVersionURL(), 0,3,3, OnGetRemoteVersion );
		
		
	}
	
	
	
	
	
	private void OnGetRemoteVersion( string error, string content ){
		
		
		SaveLog("StartProcedureLoadConfig::OnGetRemoteVersion, error:"+error );
		
		Controller.LoadContext.RemoteAssetVersion = null;
		if (string.IsNullOrEmpty (error) && !string.IsNullOrEmpty (content)) {
			Controller.LoadContext.RemoteAssetVersion = ReadVersionJson( content );
		}
		
		// Null means the content was empty or ReadVersionJson failed; the alert's callback quits
		// the game.
		if (Controller.LoadContext.RemoteAssetVersion == null) {
			
			DeviceProxy.ShowAlertDialog( Singleton<LanguageWrapper>.Instance.ChangeStartText(StartTextType.tips_8), Singleton<LanguageWrapper>.Instance.ChangeStartText(StartTextType.tips_9), Singleton<LanguageWrapper>.Instance.ChangeStartText(StartTextType.tips_5), null, Utils.GameQuit );
			return;
		}
		
		
		int ret1 = VersionVerifyConfig.CompareVersion( Controller.LoadContext.InstallAssetVersion,  Controller.LoadContext.RemoteAssetVersion.AssetVersion );
		
		
		
		//强制更新客户端的需要去下载
		int ret2 = VersionVerifyConfig.CompareVersion( config.version,  Controller.LoadContext.RemoteAssetVersion.ProgramVersion );
		// The client's config.version being lower than the remote program version marks a program
		// update; for example, "1.2" against "1.3" gives -1.
		Controller.LoadContext.NeedUpdateProgram = ret2 < 0;
		if (Controller.LoadContext.NeedUpdateProgram) {
			mValidLoadings.Add(StartLoadingTypes.UpdateProgram);
		}
		
		
		// Both branches end in OnCompleted. The lower-version branch first needs the remote asset
		// list from the URL given in version.json.
		Controller.LoadContext.IsAssetVersionLower = Controller.LoadContext.InstallAssetList == null || ret1 < 0;
		if( Controller.LoadContext.IsAssetVersionLower ){
			
			mValidLoadings.Add(StartLoadingTypes.LotAssets);
			
			
			string strAssetUrl = Controller.LoadContext.RemoteAssetVersion.AssetUrl;
			
			WWWTextRequest(VersionVerifyConfig.GetRemoteAssetListURL(strAssetUrl), 0,3,3, OnGetRemoteAssetList );
			
			
		} else {
			
			mValidLoadings.Add(StartLoadingTypes.FewAssets);
			
			OnCompleted();
		}
		

		
	}
	
	
	
	private void OnGetRemoteAssetList( string error, string content ){
		
		SaveLog("StartProcedureLoadConfig::OnGetRemoteAssetList, error:"+error );
		
		
		// Cleared first, so a failed fetch leaves empty JSON and a null list, which the check
		// below treats as fatal.
		Controller.LoadContext.RemoteAssetListJson = string.Empty;
		Controller.LoadContext.RemoteAssetList = null;
		
		if (string.IsNullOrEmpty (error) && !string.IsNullOrEmpty (content)) {
			Controller.LoadContext.RemoteAssetListJson = content;
			
			Controller.LoadContext.RemoteAssetList = new Dictionary<string, Dictionary<string, AssetFileInfo>> ();
			VersionVerifyConfig.ReadAssetList (content, Controller.LoadContext.RemoteAssetList);
			
			
		}
		
		if (string.IsNullOrEmpty (Controller.LoadContext.RemoteAssetListJson) || Controller.LoadContext.RemoteAssetList.Count<0) {
			
			DeviceProxy.ShowAlertDialog( Singleton<LanguageWrapper>.Instance.ChangeStartText(StartTextType.tips_8), Singleton<LanguageWrapper>.Instance.ChangeStartText(StartTextType.tips_9), Singleton<LanguageWrapper>.Instance.ChangeStartText(StartTextType.tips_5), null, Utils.GameQuit );
			return;
		}
		
		OnCompleted ();
		
	}
	
	
	
	
	
	/// <summary>
	/// Returns null if parsing fails or any of the five keys cannot be read as a string; the
	/// exception is only logged.
	/// </summary>
	private RemoteVersionInfo ReadVersionJson( string content ){

		
		try {
			
			RemoteVersionInfo  info = new RemoteVersionInfo();
			JsonData doc = JsonMapper.ToObject(content);
			info.ProgramVersion  = (string)doc["program_version"];
			info.ProgramName = (string)doc["program_name"];
			info.AssetVersion = (string)doc["asset_version"];
			info.AssetUrl = (string)doc["asset_url"];
			info.NoticeUrl = (string)doc["gonggao_url"];
			
			return info;
		} catch (Exception e) {
			Debuger.LogWarning( "NewStartProcedureCheckVersion::ReadVersionJson has exception, msg:" + e.Message );
		}
		
		return null;
	}
	
	
	
	private void OnCompleted(){

		// clearIfExists is false here, so an existing install folder keeps its files.
		CreateDirectory(config.version_verify_install_path, false );
		

		Controller.VersionInfo.SetActive( true );
		Controller.ProgressPanel.SetVersionInfo( config.version, Controller.LoadContext.InstallAssetVersion );
		Controller.SwitchProcedure(new StartProcedureFirstRun( Controller ) );
		
	}
	
	
	
}
