/*
 * Static helpers for version verification. They build URLs for bundled source files, the remote
 * server and the local install folder, read and write asset_version.json and asset_list.json, and
 * compare dotted version strings. Asset lists are two-level dictionaries mapping category to file
 * name to AssetFileInfo. Category and file names are rejected when rooted, when they contain a
 * colon, or when they have a ".." segment.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using System;
using System.IO;
using System.Collections.Generic;


public class VersionVerifyConfig
{
	private VersionVerifyConfig(){}


	/// <summary>
	/// Seconds since 1970-01-01 from UtcNow, truncated to uint. The remote URLs append it as time=,
	/// so the query string changes each second.
	/// </summary>
	static public uint GetLocalUTC(){

		DateTime nowDate = System.DateTime.UtcNow;
		DateTime utcBasic = DateTime.Parse ("1970-01-01 00:00:00");
		uint uiTime = (uint)(((nowDate.Ticks - utcBasic.Ticks) / TimeSpan.TicksPerSecond));
		return uiTime;

	}

	static public string GetRemoteVersionURL(){


		string url = config.url_version_verify + "/version.json" + "?time="+GetLocalUTC();
		return url;
	}

	static public string GetRemoteAssetListURL( string assetUrl ){

		string url = assetUrl+"/asset_list.json"+"?time="+GetLocalUTC();
		return url;
	}

	static public string GetSourceAssetListURL(){

		string strUrlHeader = GetURLHeader(config.version_verify_source_path);
		string url = strUrlHeader+config.version_verify_source_path+"/asset_list.json";
		return url;
	}

	static public string GetSourceAssetVersionURL(){
		
		string strUrlHeader = GetURLHeader(config.version_verify_source_path);
		string url = strUrlHeader+config.version_verify_source_path+"/asset_version.json";
		return url;
	}

	static public string GetSourceAssetURL( string category, string fileName ){

		string strUrlHeader = GetURLHeader(config.version_verify_source_path);
		string url = strUrlHeader+config.version_verify_source_path + "/" + category + "/" + fileName;
		return url;
	}

	static public string GetURLHeader(string path){
		
		if( path.IndexOf("jar:")!=0 ){
			return "file://";	
		}else{
			return string.Empty;
		}
		
	}


	static public string GetInstallAssetVersionPath(){

		string path = config.version_verify_install_path + "/asset_version.json";
		return path;
	}

	static public string GetInstallAssetListPath(){
		
		string path = config.version_verify_install_path + "/asset_list.json";
		return path;
	}


	static public string GetInstallAssetPath( string category, string fileName ){
		
		// Throws rather than building a path from a rejected name; null parts pass the check.
		if( !IsRelativeAssetName(category) || !IsRelativeAssetName(fileName) ){
			throw new ArgumentException( "Asset path leaves the install folder: " + category + "/" + fileName );
		}
		string path = config.version_verify_install_path + "/" + category + "/" + fileName;
		return path;
	}


	/// <summary>
	/// Splits on both slash kinds, so "ui/../../x" fails while "ui/a..b" passes; null counts as
	/// acceptable.
	/// </summary>
	static private bool IsRelativeAssetName( string name ){

		if( name == null ){
			return true;
		}
		if( Path.IsPathRooted(name) || name.IndexOf(':') >= 0 ){
			return false;
		}
		foreach( string part in name.Split( new char[]{'/', '\\'} ) ){
			if( part == ".." ){
				return false;
			}
		}
		return true;
	}


	static public string GetDownloadAssetURL( string assetUrl, string category, string fileName ){

		// An empty category drops its segment, giving base/file rather than base//file.
		if (string.IsNullOrEmpty (category)) {
			string url = assetUrl + "/" + fileName + "?time="+GetLocalUTC();
			return url;
		} else {
			string url = assetUrl + "/" + category + "/" + fileName + "?time="+GetLocalUTC();
			return url;
		}
	}

	static public string GetDownloadProgramURL( string assetUrl, string fileName ){

		string url = assetUrl + "/" +fileName + "?time="+GetLocalUTC();
		return url;
	}


	static public string LoadInstallAssetVersion(){
		string path = GetInstallAssetVersionPath();

		if (!File.Exists (path)) {
			
			return string.Empty;
		}
		string jsonString  = File.ReadAllText(path);
		return ReadAssetVersion (jsonString);

	}




	/// <summary>
	/// Clears the list first, so a missing file or unreadable JSON leaves it empty.
	/// </summary>
	static public void LoadInstallAssetList( Dictionary<string, Dictionary<string, AssetFileInfo>> assetList ){

		assetList.Clear ();

		string path = GetInstallAssetListPath();

		if (!File.Exists (path)) {
			
			return;
		}
		string jsonString  = File.ReadAllText(path);
		ReadAssetList (jsonString, assetList);

	}


	static public void LoadAssetBundleFileList( Dictionary<string, Dictionary<string, AssetFileInfo>> assetFileList ){
		
		assetFileList.Clear ();

		string path = config.asset_bundle_path + "/asset_list.json";

		if (!File.Exists (path)) {
			
			return;
		}
		string jsonString  = File.ReadAllText(path);
		ReadAssetList (jsonString, assetFileList);
	}








	/// <summary>
	/// Expects {"version": "..."}. Returns empty on bad JSON or a missing or non-string key,
	/// logging a warning.
	/// </summary>
	static public string ReadAssetVersion( string jsonString ){

		string strVersion = string.Empty;
		
		try{

			JsonData doc = JsonMapper.ToObject(jsonString);
			strVersion  = (string)doc["version"];
			
		}catch( Exception e ){
			Debuger.LogWarning( "ReadAssetVersion failed, error:" + e.Message );
		}
		
		return strVersion;

	}




	/// <summary>
	/// Fills assetList from JSON shaped as {"category": [{"name", "md5", "size"}, ...]}. Any
	/// exception clears the whole list, so callers see either every entry or none. That includes a
	/// rejected name, a duplicate file name within a category, or a value of the wrong type.
	/// </summary>
	static public void ReadAssetList( string jsonString, Dictionary<string, Dictionary<string, AssetFileInfo>> assetList ){
		
		assetList.Clear ();
		try{
			
			JsonData doc = JsonMapper.ToObject(jsonString);
			
			foreach (string category in ((IDictionary)doc).Keys) {
				
				if( !IsRelativeAssetName(category) ){
					throw new InvalidDataException( "Invalid asset category: " + category );
				}
				Dictionary<string, AssetFileInfo> mapFileGroup = new Dictionary<string, AssetFileInfo>();
				JsonData jsonTreasureList = doc[category];
				for(int i=0; i<jsonTreasureList.Count; i++){
					
					JsonData file = jsonTreasureList[i];
					
					AssetFileInfo info = new AssetFileInfo();
					info.fileName = (string)file["name"];
					if( !IsRelativeAssetName(info.fileName) ){
						throw new InvalidDataException( "Invalid asset file name: " + info.fileName );
					}
					info.md5 =  (string)file["md5"];
					info.size = (int)file["size"];
					
					mapFileGroup.Add( info.fileName, info );
					
					
				}
				
				assetList.Add( category, mapFileGroup );
			}
			
		}catch( Exception e ){
			Debuger.Log( e.Message );
			assetList.Clear();
		}
		
	}







	/// <summary>
	/// Failures are logged, not thrown.
	/// </summary>
	static public void SaveInstallAssetVersion( string version ){

		try{

			JsonData doc = new JsonData();
			doc["version"] = version;

			string path = GetInstallAssetVersionPath();
			Save2File( path, doc.ToJson(), false );


		}catch( Exception e ){
			Debug.LogWarning( "Call SaveInstallAssetVersion Failed, error:" + e.Message );
		}
	}




	/// <summary>
	/// Unlike SaveInstallAssetVersion, write failures propagate to the caller.
	/// </summary>
	static public void SaveAssetList( string assetList ){

		string path = GetInstallAssetListPath();
		Save2File( path, assetList, false );
		
	}




	/// <summary>
	/// Compares numerically part by part, padding the shorter list with zeros. For example, "1.10"
	/// vs "1.9" gives 1, "1.2" vs "1.2.0" gives 0, and "1.2" vs "1.3" gives -1. Empty parts and
	/// non-numbers count as 0, so "" compares like "0".
	/// </summary>
	static public int CompareVersion( string version1, string version2 ){
		
		List<int> digits1 = ParseVersion(version1);
		List<int> digits2 = ParseVersion(version2);
		
		//a little fix
		if(digits1.Count <=0)
			return -1;
		//a little fix
		if(digits2.Count <=0)
			return 1;
		
		int digitCount = digits1.Count;
		if(digits2.Count>digitCount)
			digitCount = digits2.Count;
		
		int digitValue1 = 0;
		int digitValue2 = 0;
		
		for(int i=0; i<digitCount; i++){
			digitValue1 = 0;
			digitValue2 = 0;
			
			if (i<digits1.Count)
				digitValue1 = digits1[i];
			
			if (i<digits2.Count)
				digitValue2 = digits2[i];
			
			if( digitValue1<digitValue2 ){
				return -1;
			}else
				if( digitValue1>digitValue2 ){
					return 1;
				}
			
		}
		
		return 0;
	}
	
	
	
	
	/// <summary>
	/// Split yields at least one element for non-null input, so "" becomes [0] and "2..5" becomes
	/// [2, 0, 5]; a null version throws.
	/// </summary>
	static private List<int> ParseVersion( string version ){
		
		List<int> digits = new List<int>();
		string[] strDigits = version.Split( new char[]{'.'} );
		
		if (strDigits != null && strDigits.Length > 0) {
			
			for(int i=0; i<strDigits.Length; i++){
				
				string strDigit = strDigits[i];
				if(strDigit.Length<=0){
					digits.Add(0);
				}else{
					
					try{
						int digit = int.Parse(strDigits[i]);
						digits.Add(digit);
					}catch( Exception e ){
						Debuger.Log(e.Message);
						digits.Add(0);
					}
					
				}
				
			}
			
		}
		return digits;
		
	}





	/// <summary>
	/// append false replaces the file's content.
	/// </summary>
	static private void Save2File( string filePath, string str, bool append ){
		StreamWriter writer = new StreamWriter( filePath, append );
		writer.Write(str);
		writer.Close();
		writer.Dispose();
	}


}
