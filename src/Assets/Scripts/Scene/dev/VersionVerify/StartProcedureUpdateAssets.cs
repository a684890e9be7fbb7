using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Net;




// Brings the installed program and assets up to what the version server gave (LoadContext):
// a newer program is downloaded and handed to the installer; a newer asset version downloads every file
// of the remote asset list that is new or changed, then saves the new version and list; otherwise the
// installed files are checked and the missing or damaged ones fetched again. Then the game is prepared.
public class StartProcedureUpdateAssets : StartProcedure {

	private const int MAX_RETRY = 3;

	private List<KeyValuePair<string, DownloadFileInfo>> mDownloads = new List<KeyValuePair<string, DownloadFileInfo>>();
	private bool mUpdateProgram = false;
	private int mDownloadIndex = 0;
	private int mDownloadedBytes = 0;
	private int mTotalBytes = 0;
	private int mCurrentOffset = 0;
	private int mRetryCount = 0;
	private FileRequest mRequest = null;
	private FileStream mFile = null;



	public StartProcedureUpdateAssets(StartController controller)
		:base(controller)
	{

	}





	protected override void OnStart () {

		LoadConfigData context = Controller.LoadContext;

		mDownloads.Clear();

		if (context.NeedUpdateProgram) {

			//强制更新客户端
			Controller.ProgressPanel.SetCurrentLoading( StartLoadingTypes.UpdateProgram );

			if (config.device == DEVICE_TYPES.ios) {
				iOSMediator.OpenUpdateApp();
				Utils.GameQuit();
				return;
			}

			DownloadFileInfo program = new DownloadFileInfo();
			program.fileName = context.RemoteAssetVersion.ProgramName;
			program.size = 0;
			mDownloads.Add( new KeyValuePair<string, DownloadFileInfo>( string.Empty, program ) );
			mUpdateProgram = true;

		} else if (context.IsAssetVersionLower) {

			Controller.ProgressPanel.SetCurrentLoading( StartLoadingTypes.LotAssets );
			CollectChangedAssets( context.RemoteAssetList, context.InstallAssetList );

		} else {

			Controller.ProgressPanel.SetCurrentLoading( StartLoadingTypes.FewAssets );
			CollectBrokenAssets( context.InstallAssetList );

		}

		Controller.ProgressPanel.UpdateCurrentLoadingProgress(0.0f);

		mTotalBytes = 0;
		foreach (KeyValuePair<string, DownloadFileInfo> kv in mDownloads) {
			mTotalBytes += kv.Value.size;
		}
		mDownloadIndex = 0;
		mDownloadedBytes = 0;
		mCurrentOffset = 0;
		mRetryCount = 0;

		UpdateProgress();
		StartDownload();

	}

	protected override void OnUpdate () {

	}

	protected override void OnEnd () {

		StopDownload();

	}





	//远程列表中新增或者md5变了的文件
	private void CollectChangedAssets( Dictionary<string, Dictionary<string, AssetFileInfo>> remoteList, Dictionary<string, Dictionary<string, AssetFileInfo>> installList ){

		foreach( KeyValuePair<string, Dictionary<string, AssetFileInfo>> kvGroup in remoteList ){

			string category = kvGroup.Key;
			Dictionary<string, AssetFileInfo> installGroup = null;
			installList.TryGetValue( category, out installGroup );

			foreach( KeyValuePair<string, AssetFileInfo> kvAsset in kvGroup.Value ){

				AssetFileInfo installed = null;
				if( installGroup != null ){
					installGroup.TryGetValue( kvAsset.Key, out installed );
				}

				if( installed == null || installed.md5 != kvAsset.Value.md5 || !IsFileIntact( category, kvAsset.Value ) ){
					AddDownload( category, kvAsset.Value );
				}
			}
		}
	}



	//安装列表中缺失或者大小不对的文件
	private void CollectBrokenAssets( Dictionary<string, Dictionary<string, AssetFileInfo>> installList ){

		foreach( KeyValuePair<string, Dictionary<string, AssetFileInfo>> kvGroup in installList ){

			foreach( KeyValuePair<string, AssetFileInfo> kvAsset in kvGroup.Value ){

				if( !IsFileIntact( kvGroup.Key, kvAsset.Value ) ){
					AddDownload( kvGroup.Key, kvAsset.Value );
				}
			}
		}
	}



	private bool IsFileIntact( string category, AssetFileInfo info ){

		string path = VersionVerifyConfig.GetInstallAssetPath( category, info.fileName );
		if( !File.Exists(path) ){
			return false;
		}
		return new FileInfo(path).Length == info.size;
	}



	private void AddDownload( string category, AssetFileInfo info ){

		DownloadFileInfo download = new DownloadFileInfo();
		download.fileName = info.fileName;
		download.size = info.size;
		mDownloads.Add( new KeyValuePair<string, DownloadFileInfo>( category, download ) );
	}





	private void StartDownload(){

		if( mDownloadIndex >= mDownloads.Count ){
			OnDownloadsCompleted();
			return;
		}

		KeyValuePair<string, DownloadFileInfo> item = mDownloads[mDownloadIndex];
		string category = item.Key;
		string fileName = item.Value.fileName;
		string assetUrl = Controller.LoadContext.RemoteAssetVersion.AssetUrl;

		string url;
		string path;
		if( mUpdateProgram ){
			url = VersionVerifyConfig.GetDownloadProgramURL( assetUrl, fileName );
			path = config.version_verify_install_path + "/" + fileName;
		}else{
			CreateDirectory( config.version_verify_install_path + "/" + category, false );
			url = VersionVerifyConfig.GetDownloadAssetURL( assetUrl, category, fileName );
			path = VersionVerifyConfig.GetInstallAssetPath( category, fileName );
		}

		try{
			mFile = new FileStream( path, mCurrentOffset > 0 ? FileMode.Append : FileMode.Create, FileAccess.Write );
		}catch( System.Exception e ){
			Debuger.LogWarning( "StartProcedureUpdateAssets: can't write " + path + ", error:" + e.Message );
			OnDownloadFailed();
			return;
		}

		SaveLog( "StartProcedureUpdateAssets::StartDownload " + url + " from " + mCurrentOffset );

		FileRequest request = new FileRequest();
		mRequest = request;
		request.HttpGet( url, mCurrentOffset, config.request_timeout_ms, item.Value, ( FileRequest.EventType eventType, HttpStatusCode httpError, System.Object userData, byte[] recvData ) => {
			//只处理当前的请求
			if( request == mRequest ){
				OnFileEvent( eventType, httpError, recvData );
			}
		});
	}



	private void OnFileEvent( FileRequest.EventType eventType, HttpStatusCode httpError, byte[] recvData ){

		switch( eventType ){

		case FileRequest.EventType.DataReceive:
			mFile.Write( recvData, 0, recvData.Length );
			mCurrentOffset += recvData.Length;
			UpdateProgress();
			break;

		case FileRequest.EventType.Completed:
			{
				CloseFile();
				mRequest = null;

				DownloadFileInfo info = mDownloads[mDownloadIndex].Value;
				if( info.size > 0 && mCurrentOffset != info.size ){
					//大小不对，整个文件重新下载
					Debuger.LogWarning( "StartProcedureUpdateAssets: " + info.fileName + " has " + mCurrentOffset + " bytes, " + info.size + " expected" );
					mCurrentOffset = 0;
					RetryDownload();
					return;
				}

				mDownloadedBytes += mCurrentOffset;
				mCurrentOffset = 0;
				mRetryCount = 0;
				mDownloadIndex += 1;
				UpdateProgress();
				StartDownload();
			}
			break;

		case FileRequest.EventType.SIZE_NOT_MATCH:
			//续传位置不对，整个文件重新下载
			CloseFile();
			mRequest = null;
			mCurrentOffset = 0;
			RetryDownload();
			break;

		default:
			Debuger.LogWarning( "StartProcedureUpdateAssets: download failed, " + eventType + " " + httpError );
			CloseFile();
			mRequest = null;
			RetryDownload();
			break;
		}
	}



	//从当前位置续传
	private void RetryDownload(){

		mRetryCount += 1;
		if( mRetryCount > MAX_RETRY ){
			OnDownloadFailed();
			return;
		}
		StartDownload();
	}



	private void OnDownloadFailed(){

		StopDownload();
		DeviceProxy.ShowAlertDialog( Singleton<LanguageWrapper>.Instance.ChangeStartText(StartTextType.tips_8), Singleton<LanguageWrapper>.Instance.ChangeStartText(StartTextType.tips_9), Singleton<LanguageWrapper>.Instance.ChangeStartText(StartTextType.tips_5), null, Utils.GameQuit );
	}



	private void OnDownloadsCompleted(){

		Controller.ProgressPanel.SetCurrentLoadingCompleted();

		LoadConfigData context = Controller.LoadContext;

		if( mUpdateProgram ){
			//交给安装程序
			string path = config.version_verify_install_path + "/" + context.RemoteAssetVersion.ProgramName;
			DeviceProxy.OpenApk( path );
			Utils.GameQuit();
			return;
		}

		if( context.IsAssetVersionLower ){
			//保存新的资源版本和列表
			context.InstallAssetVersion = context.RemoteAssetVersion.AssetVersion;
			context.InstallAssetListJson = context.RemoteAssetListJson;
			context.InstallAssetList = context.RemoteAssetList;
			VersionVerifyConfig.SaveInstallAssetVersion( context.InstallAssetVersion );
			VersionVerifyConfig.SaveAssetList( context.InstallAssetListJson );

			Controller.ProgressPanel.SetVersionInfo( config.version, context.InstallAssetVersion );
		}

		Controller.SwitchProcedure( new StartProcedurePrepareEnterGame( Controller ) );
	}



	private void StopDownload(){

		if( mRequest != null ){
			FileRequest request = mRequest;
			mRequest = null;
			request.Cancel();
		}
		CloseFile();
	}



	private void CloseFile(){

		if( mFile != null ){
			mFile.Close();
			mFile = null;
		}
	}



	private void UpdateProgress(){

		float progress = 1.0f;
		if( mTotalBytes > 0 ){
			progress = (float)(mDownloadedBytes + mCurrentOffset) / (float)mTotalBytes;
		}else if( mDownloads.Count > 0 ){
			progress = (float)mDownloadIndex / (float)mDownloads.Count;
		}

		Controller.ProgressPanel.UpdateCurrentLoadingProgress( progress );

		string size = Utils.ConvertSizeToMBText( mDownloadedBytes + mCurrentOffset ) + "/" + Utils.ConvertSizeToMBText( mTotalBytes );
		Controller.ProgressPanel.SetTips( Singleton<LanguageWrapper>.Instance.ChangeStartText(StartTextType.StartProcedureUpdateAssets_1).Replace( "$", size ), string.Empty );
	}

}
