using UnityEngine;
using System.Collections;


// First step of the start scene: reads the game's shipped config file (Resources "config", its "default"
// node), asks the device for its information (kept in cs_start for bug and TLog reports), shows the logo
// for a while if the config wants it, starts the start music and goes on to loading the server config.
public class StartProcedureShowLogo : StartProcedure {

	private const float LOGO_SHOW_SECONDS = 2.0f;

	private float mLogoEndTime = 0.0f;



	public StartProcedureShowLogo(StartController controller)
		:base(controller)
	{

	}





	protected override void OnStart () {

		LoadConfigFile();

		//设备信息, 错误报告和TLog要用
		DeviceProxy.GetDeviceInfomation( OnGetDeviceInfomation );
		DeviceProxy.GetTLogInfomation( OnGetTLogInfomation );

		//进度界面先不显示
		Controller.ProgressActiveSwitcher.SetActive (false);
		Controller.VersionInfo.SetActive (false);
		Controller.ProgressCamera.enabled = false;

		Controller.Logo.SetActive (config.show_logo);
		mLogoEndTime = Time.time;
		if (config.show_logo) {
			mLogoEndTime += LOGO_SHOW_SECONDS;
		}

	}

	protected override void OnUpdate () {

		if (Time.time < mLogoEndTime) {
			return;
		}

		Controller.SwitchProcedure( new StartProcedureLoadConfig( Controller ) );

	}

	protected override void OnEnd () {

		Controller.Logo.SetActive (false);
		Controller.AudioControl.OpenAudio ();

	}





	private void LoadConfigFile(){

		TextAsset configFile = Resources.Load("config", typeof(TextAsset)) as TextAsset;
		if (configFile == null) {
			Debuger.LogWarning( "StartProcedureShowLogo: no config file, the defaults stay" );
			return;
		}

		config.ConfigFromFile = configFile.text;
		config.UseConfig("default");

		//设备类型以配置为准
		DeviceProxy.Init(config.device);

	}



	private void OnGetDeviceInfomation( DeviceBaseInfo di ){

		cs_start.m_deviceBaseInfo = di;

	}



	private void OnGetTLogInfomation( TLogBaseInfo tLogInfo ){

		cs_start.m_TLogBaseInfo = tLogInfo;

	}

}
