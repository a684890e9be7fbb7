/*
 * Installs bundled assets on a first run. When LoadContext marks a first run, it recreates each
 * category folder and saves the source version and asset list. A coroutine then copies each listed
 * file from the source folder into the install folder, updating progress as it goes, and finally
 * hands over to StartProcedureUpdateAssets. When it is not a first run, it goes to
 * StartProcedureUpdateAssets straight away.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using LitJson;
using System.Collections.Generic;




public class StartProcedureFirstRun : StartProcedure {
	
	
	
	
	public StartProcedureFirstRun(StartController controller)
		:base(controller)
	{}
	
	
	
	
	
	protected override void OnStart () {
		
		
		if (!Controller.LoadContext.IsFirstRun) {
			
			Controller.SwitchProcedure( new StartProcedureUpdateAssets( Controller ) );
			return;
		}
		
		
		//UI 元素设置
		Controller.ProgressPanel.SetTips( Singleton<LanguageWrapper>.Instance.ChangeStartText (StartTextType.check_versions), string.Empty );
		Controller.ProgressPanel.SetCurrentLoading( StartLoadingTypes.FirstRun );
		Controller.ProgressPanel.UpdateCurrentLoadingProgress(0.0f);
		
		
		//需要创建目录
		foreach( KeyValuePair<string, Dictionary<string, AssetFileInfo>> kvGroup in Controller.LoadContext.InstallAssetList ){
			string category = kvGroup.Key;
			// clearIfExists is true, so any previous content of each category folder is wiped
			// before copying.
			CreateDirectory( config.version_verify_install_path+"/"+category, true );			
		}
		
		
		//尽早保存安装资源列表和版本信息
		VersionVerifyConfig.SaveInstallAssetVersion( Controller.LoadContext.InstallAssetVersion );
		VersionVerifyConfig.SaveAssetList( Controller.LoadContext.InstallAssetListJson );
		

		
		Controller.StartCoroutine( CopyFiles(  Controller.LoadContext.InstallAssetList ) );
		
		
	}


	
	

	protected override void OnUpdate () {

		
	}
	
	protected override void OnEnd () {

		
	}
	
	
	
	private IEnumerator CopyFiles( Dictionary<string, Dictionary<string, AssetFileInfo>> assetList ){
		
		int totalCopyCount = CalcCopyFileCount (assetList);
		int currentCopyCount = 0;
		
		
		foreach( KeyValuePair<string, Dictionary<string, AssetFileInfo>> kvGroup in assetList ){
			
			string category = kvGroup.Key;
			Dictionary<string, AssetFileInfo> group = kvGroup.Value;
			
			
			
			foreach( KeyValuePair<string, AssetFileInfo> kvAsset in group ){
				
				WWW www = new WWW( VersionVerifyConfig.GetSourceAssetURL(category, kvAsset.Value.fileName) );
				yield return www;
				
				// A failed read writes nothing but still counts toward progress, so the loop
				// carries on to the switch at the end.
				if (www.error ==null) {
					File.WriteAllBytes( VersionVerifyConfig.GetInstallAssetPath( category, kvAsset.Value.fileName ), www.bytes );
				}
				
				currentCopyCount += 1;
				UpdateProgress(currentCopyCount, totalCopyCount );
				
			}
		}
		
		
		
		
		Controller.ProgressPanel.SetCurrentLoadingCompleted();
		Controller.SwitchProcedure( new StartProcedureUpdateAssets( Controller ) );
		
	}
	
	
	
	
	
	
	
	private int CalcCopyFileCount( Dictionary<string, Dictionary<string, AssetFileInfo>> assetList ){
		
		int iCount = 0;
		foreach( KeyValuePair<string, Dictionary<string, AssetFileInfo>> kvGroup in assetList ){
			iCount += kvGroup.Value.Count;
		}
		return iCount;
	}
	
	
	private void UpdateProgress( int currentCopyCount, int totalCopyCount ){
		
		// With no files the bar reads complete; otherwise, for example, 3 of 12 copied gives 0.25.
		float progress = 1.0f;
		if (totalCopyCount > 0) {
			progress = (float)currentCopyCount/(float)totalCopyCount;
		}
		
		Controller.ProgressPanel.UpdateCurrentLoadingProgress (progress);
	}
	


	
	
}
