/*
 * Bridges C# calls to native iOS functions linked into the app, passing a function name plus the
 * arguments packed into one JSON string. VoidCall and iOSCall both build that string with
 * CombineParams, which turns each non-null argument into a string value under keys arg0, arg1 and
 * so on. iOSCall then picks the native entry point from the requested return type.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using LitJson;


public class iOSObjectCClass {
	
	//ios里具体的通信方法，无返回值
	[DllImport("__Internal")]
	static extern void _VoidMethod(string funcName, string paramsJson);
	//能返回bool的方法
	[DllImport("__Internal")]
	private static extern bool _BoolMethod(string funcName, string paramsJson);
	//能返回int类型的方法
	[DllImport("__Internal")]
	private static extern int _IntMethod(string funcName, string paramsJson);
	[DllImport("__Internal")]
	private static extern string _StringMethod(string funcName, string paramsJson);
	//返回其他数据，传byte[]先
	[DllImport("__Internal")]
	private static extern void _VoidMethodWithBytes(string funcName, byte[] bufStream, string paramsJson);
	
	#region ios unity框架里通用通信方法
	public static void VoidCall(string funcName, params object[] names)
	{
		string paramsJson = CombineParams(names);
		_VoidMethod(funcName, paramsJson);
	}
	
	/// <summary>
	/// The bytes go to the native side as a separate buffer, outside the JSON.
	/// </summary>
	public static void VoidCall(string funcName, byte[] bufStream, params object[] names)
	{
		string paramsJson = CombineParams(names);
		_VoidMethodWithBytes(funcName, bufStream, paramsJson);
	}
	
	public static ReturnType iOSCall<ReturnType>(string funcName, params object[] names) 
	{
		string paramsJson = CombineParams(names);
		ReturnType returnValue;
		returnValue = default(ReturnType); 
		Debuger.Log(typeof(ReturnType).ToString());
		//调用iOS端方法时根据键值对方式传过去一个字符串
		switch (typeof(ReturnType).ToString()) {
		// Int32 and Int64 both read a 32-bit native int and widen it. Boolean and String have
		// their own entry points. Any other type returns default without a native call.
		case "System.Int32":
		case "System.Int64":
			returnValue = (ReturnType)System.Convert.ChangeType(_IntMethod(funcName, paramsJson), typeof(ReturnType));
			break;
			
		case "System.Boolean":
			returnValue = (ReturnType)(System.Object)_BoolMethod(funcName, paramsJson);
			break;
		case "System.String":
			returnValue = (ReturnType)(System.Object)_StringMethod(funcName, paramsJson);
			break;
		default:
			break;
		}
		return returnValue;
	}
	
	
	static string CombineParams(params object[] names)
	{
		string paramsJson ="{";
		int i = 0;
		if (names != null && names.Length > 0) {
			foreach(Object obj in names) {
				// Null arguments are skipped without using up an index: ("a", null, "b") gives
				// {"arg0":"a","arg1":"b"}.
				if (obj == null) {continue;}
				if (i > 0) {
						paramsJson += ",";
				}
				paramsJson = paramsJson + "\"" + "arg" + i + "\"" + ":" + "\"" + EscapeJson(GetItemString(obj)) +"\"";
				i ++;
			}
			paramsJson +="}"; 
		} else {
			// No arguments give null rather than "{}".
			paramsJson = null;
		}
		Debuger.Log(paramsJson);
		return paramsJson;
	}

	private static string EscapeJson(string s) {
		StringBuilder sb = new StringBuilder();
		foreach (char c in s) {
			switch (c) {
			case '"': sb.Append("\\\""); break;
			case '\\': sb.Append("\\\\"); break;
			case '\n': sb.Append("\\n"); break;
			case '\r': sb.Append("\\r"); break;
			case '\t': sb.Append("\\t"); break;
			default:
				if (c < ' ') {
					sb.AppendFormat("\\u{0:x4}", (int)c);
				} else {
					sb.Append(c);
				}
				break;
			}
		}
		return sb.ToString();
	}

	static string GetItemString(object item) {
		// Byte arrays are read as UTF-8 text, and everything else uses ToString, so true is sent
		// as "True".
		string ret = item.ToString();
		switch (item.GetType().ToString()) {
		case "System.Byte[]":
			ret = System.Text.Encoding.UTF8.GetString((byte[])item);
			break;
		default:
			break;
		}
		return ret;
	}
	#endregion
}
