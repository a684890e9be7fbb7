/*
 * Plain data types for the start sequence: per-file asset entries, the parsed remote version.json,
 * and LoadConfigData. StartController.LoadContext holds the LoadConfigData object that the start
 * procedures share to pass versions, asset lists and flags from one step to the next.
 */
using System.Collections.Generic;


public class AssetFileInfo{
	public string fileName;
	public string md5;
	public int size;
}



public class DownloadFileInfo{
	public string fileName;
	public int size;
}


public class RemoteVersionInfo{

	public string ProgramVersion;
	public string ProgramName;
	public string AssetVersion;
	public string AssetListJson = string.Empty;
	public string AssetUrl = string.Empty;
	public string NoticeUrl = string.Empty;
}


public class LoadConfigData{
	
	public bool IsFirstRun;
	public bool IsAssetVersionLower;
	public bool NeedUpdateProgram;
	
	public string InstallAssetVersion = string.Empty;
	public string InstallAssetListJson = string.Empty;
	/// <summary>
	/// Maps category to file name to entry, as filled by VersionVerifyConfig.ReadAssetList.
	/// </summary>
	public Dictionary<string, Dictionary<string, AssetFileInfo>> InstallAssetList = new Dictionary<string, Dictionary<string, AssetFileInfo>>();
	
	public RemoteVersionInfo RemoteAssetVersion = new RemoteVersionInfo();
	public Dictionary<string, Dictionary<string, AssetFileInfo>> RemoteAssetList = new Dictionary<string, Dictionary<string, AssetFileInfo>>();
	public string RemoteAssetListJson = string.Empty;

}
