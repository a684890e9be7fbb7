/*
 * Base class for each start-scene step. The controller calls Start, Update and End, which forward
 * to the subclass hooks, and End also unregisters all events after OnEnd. Subclasses share helpers
 * for retried text downloads run as coroutines on the controller, for directory creation that
 * quits the game on failure, and for an optional file log.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.IO;
using LitJson;


public abstract class StartProcedure : SceneProcedure {
	
	
	private StartController mController;
	
	private bool mLogOpen = false;
	
	
	protected abstract void OnStart();
	protected abstract void OnUpdate();
	protected abstract void OnEnd();
	
	
	
	
	
	
	public StartProcedure( StartController controller){
		mController = controller;
	}
	
	
	
	public void Start(){
		OnStart ();
	}
	
	public void Update(){
		OnUpdate ();
	}
	
	public void End(){
		OnEnd ();
		UnregisterAllEvent ();
	}
	
	public StartController Controller{
		get{ return mController; }
	}
	
	
	
	
	
	
	
	
	public delegate void OnWWWRequestCompleted( string error, string content );
	
	protected void WWWTextRequest( string url, int totalRetry, int waitWhenRetries, float waitSeconds , OnWWWRequestCompleted onCompleted){
		Controller.StartCoroutine( DoHttpRequest( url, totalRetry, waitWhenRetries, waitSeconds, onCompleted ) );
	}
	
	/// <summary>
	/// Downloads url until it succeeds or the retry limit is reached. onCompleted gets (null, text)
	/// on success, or (error, empty) after totalRetry attempts. A totalRetry of 0 or less retries
	/// forever and never reports a failure. After every waitWhenRetries-th failure it pauses for
	/// waitSeconds. For example, with (0,3,3) failures 1 and 2 retry at once and failure 3 waits 3
	/// s. With totalRetry 1 the first failure is reported at once.
	/// </summary>
	IEnumerator DoHttpRequest( String url, int totalRetry, int waitWhenRetries, float waitSeconds, OnWWWRequestCompleted onCompleted ){
		
		//防止参数被设置为0
		if (waitWhenRetries < 1) {
			waitWhenRetries = 1;
		}
		
		int curTryCount = 0;
		while (true) {
			
			curTryCount += 1;
			
			WWW www = new WWW (url);
			yield return www;
			
			if (string.IsNullOrEmpty (www.error)) {
				//success
				onCompleted( null, www.text );
				break;
			}
			
			
			if( totalRetry > 0 ){
				//指定了最大重试次数
				
				//已经达到最大重试次数
				if(curTryCount >= totalRetry){
					onCompleted( www.error, string.Empty );
					break;
				}
			}
			
			
			
			
			if(curTryCount % waitWhenRetries == 0){
				yield return new WaitForSeconds (waitSeconds);
			}
			
			
		}
		
		
	}
	
	
	protected void CreateDirectory( string path, bool clearIfExists ){
		
		
		string tips_1 = Singleton<LanguageWrapper>.Instance.ChangeStartText (StartTextType.tips_3);
		string tips_2 = Singleton<LanguageWrapper>.Instance.ChangeStartText (StartTextType.tips_4);
		string tips_3 = Singleton<LanguageWrapper>.Instance.ChangeStartText (StartTextType.tips_5);

		
		// If the directory cannot be made, shows an alert whose button callback quits the game.
		if( !Utils.MakeSureDirectoryExists(path, clearIfExists ) ){
			DeviceProxy.ShowAlertDialog( tips_1, tips_2, tips_3, null, Utils.GameQuit );			
		}
	}
	
	
	
	
	
	protected void SaveLog( string text ){
		
		// Writes only when mLogOpen is true. Each entry is the short date, a tab, the text and
		// CRLF.
		if (!mLogOpen) {
			return;
		}
		
		
		string folderPath = "/sdcard/telleza";
		if (!Directory.Exists (folderPath)) {
			Directory.CreateDirectory (folderPath);
		}
		text = DateTime.Now.ToShortDateString() + "\t" + text + "\r\n";
		File.AppendAllText (folderPath+"/start.log", text);
		
	}
	
}
