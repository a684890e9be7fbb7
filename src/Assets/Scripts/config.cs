/*
 * Holds process-wide settings as static fields with built-in defaults, and overwrites them from
 * the JSON text placed in ConfigFromFile and ConfigFromServer. UseConfig picks the named section
 * from each document and applies the file section first and the server section second, so a key
 * set in both takes the server value. Each typed getter returns the current value when a key is
 * missing, has the wrong JSON type or its lookup throws, so a partial section only changes the
 * keys it contains. Only the "default" section may set logo, channel, device, movie, update
 * notice, list server mode and language. The two source strings must be filled before UseConfig is
 * called.
 */
using UnityEngine;
using LitJson;
using System;
using TcpProto;


public static class config
{
    /// <summary>
    /// Raw JSON text; when empty or unparsable, UseConfig skips this source entirely.
    /// </summary>
    public static string ConfigFromFile = string.Empty;
    public static string ConfigFromServer = string.Empty;

    public static string version = "1.0.0";

    public static CHANNEL_TYPES channel;
    public static DEVICE_TYPES device;

    public static bool show_logo = true;

    public static string server_ip = "127.0.0.1";

    public static int server_port = 7777;

    public static bool play_movie = true;

    public static bool show_update_notice = true;

    public static LIST_SERVER_MODES list_server_mode;

    public static string language = string.Empty;

    public static string cn = string.Empty;

    public static string en = string.Empty;

    public static string tw = string.Empty;

    public static string def = string.Empty;

    public static bool use_server_config;

    public static string url_config_server = string.Empty;

    public static string url_list_server = string.Empty;

    public static string url_auth_server = string.Empty;

    public static string url_pay_server = string.Empty;

    public static bool use_asset_bundle;

    public static string asset_bundle_path = string.Empty;

    public static bool use_version_verify;

    public static string url_version_verify = string.Empty;

    public static string version_verify_install_path = string.Empty;

    public static string version_verify_source_path = string.Empty;

    public static bool open_recharge;

    public static string url_bug_report = string.Empty;

    public static bool use_data_eye;

    public static bool use_nick_name;

    public static int network_retry_interval_ms = 5000;

    public static int connect_timeout_ms = 10000;

    public static int request_timeout_ms = 15000;

    public static int non_input_kick_ms = 600000;

    public static bool examine_version;

    public static bool show_asset_version;

    /// <summary>
    /// Can be called several times with different section names; later calls only overwrite keys
    /// their sections contain, so values from earlier sections persist otherwise.
    /// </summary>
    public static void UseConfig(string configName)
    {
        JsonData jsonConfigFromFile = GetConfigNode(ConfigFromFile, configName);
        JsonData jsonConfigFromServer = GetConfigNode(ConfigFromServer, configName);
        // string.Equals is ordinal and case-sensitive here, so "Default" is treated as a
        // non-default section.
        bool isDefault = configName.Equals("default");

        if (jsonConfigFromFile != null)
        {
            ApplyConfigValues(jsonConfigFromFile, isDefault);
        }

        if (jsonConfigFromServer != null)
        {
            ApplyConfigValues(jsonConfigFromServer, isDefault);
        }
    }

    /// <summary>
    /// Applies one section onto the current fields, using each field's present value as the
    /// fallback.
    /// </summary>
    private static void ApplyConfigValues(JsonData jsonConfig, bool isDefault)
    {
        if (isDefault)
        {
            show_logo = GetBoolean(jsonConfig, "show_logo", show_logo);
            // Enum fields are read as strings first so a missing key falls back to the current
            // enum name and parses back to the same value.
            string channelString = GetString(jsonConfig, "channel", channel.ToString());
            string deviceString = GetString(jsonConfig, "device", device.ToString());
            play_movie = GetBoolean(jsonConfig, "play_movie", play_movie);
            show_update_notice = GetBoolean(jsonConfig, "show_update_notice", show_update_notice);
            string list_server_mode_str = GetString(jsonConfig, "list_server_mode", list_server_mode.ToString());
            // Parses run in order inside one try: if the channel parse fails, device,
            // list_server_mode and language keep their old values, but if device fails, channel
            // has already changed.
            try
            {
                channel = (CHANNEL_TYPES)Enum.Parse(typeof(CHANNEL_TYPES), channelString);
                device = (DEVICE_TYPES)Enum.Parse(typeof(DEVICE_TYPES), deviceString);
                list_server_mode = (LIST_SERVER_MODES)Enum.Parse(typeof(LIST_SERVER_MODES), list_server_mode_str);
                // Uses the device value parsed just above, so language detection follows the
                // device named in this same section.
                language = GetLanguageString(jsonConfig, "language", language, device);
            }
            catch (Exception ex)
            {
                Debug.LogError("ApplyConfigValues has exception, msg:" + ex.Message);
            }
        }

        // These keys apply from any section, including non-default ones.
        use_server_config = GetBoolean(jsonConfig, "use_server_config", use_server_config);
        url_config_server = GetString(jsonConfig, "url_config_server", url_config_server);
        url_list_server = GetString(jsonConfig, "url_list_server", url_list_server);
        url_auth_server = GetString(jsonConfig, "url_auth_server", url_auth_server);
        url_pay_server = GetString(jsonConfig, "url_pay_server", url_pay_server);
        use_asset_bundle = GetBoolean(jsonConfig, "use_asset_bundle", use_asset_bundle);
        asset_bundle_path = GetString(jsonConfig, "asset_bundle_path", asset_bundle_path);
        use_version_verify = GetBoolean(jsonConfig, "use_version_verify", use_version_verify);
        url_version_verify = GetString(jsonConfig, "url_version_verify", url_version_verify);
        version_verify_install_path = GetString(jsonConfig, "version_verify_install_path", version_verify_install_path);
        version_verify_source_path = GetString(jsonConfig, "version_verify_source_path", version_verify_source_path);
        open_recharge = GetBoolean(jsonConfig, "open_recharge", open_recharge);
        url_bug_report = GetString(jsonConfig, "url_bug_report", url_bug_report);
        use_data_eye = GetBoolean(jsonConfig, "use_data_eye", use_data_eye);
        use_nick_name = GetBoolean(jsonConfig, "use_nick_name", use_nick_name);
        // Integer keys only match nodes LitJson typed as int; a value stored as long or double is
        // ignored and the current value kept.
        network_retry_interval_ms = GetInt(jsonConfig, "network_retry_interval_ms", network_retry_interval_ms);
        connect_timeout_ms = GetInt(jsonConfig, "connect_timeout_ms", connect_timeout_ms);
        request_timeout_ms = GetInt(jsonConfig, "request_timeout_ms", request_timeout_ms);
        non_input_kick_ms = GetInt(jsonConfig, "non_input_kick_ms", non_input_kick_ms);
        examine_version = GetBoolean(jsonConfig, "examine_version", examine_version);
        show_asset_version = GetBoolean(jsonConfig, "show_asset_version", show_asset_version);

        // Runs after every apply, so paths coming from the server section are expanded too;
        // already-expanded paths contain no tokens and stay unchanged.
        EscapePaths();
    }

    public static void EscapePaths()
    {
        ReplacePathString(ref asset_bundle_path);
        ReplacePathString(ref version_verify_install_path);
        ReplacePathString(ref version_verify_source_path);
    }

    /// <summary>
    /// Replaces placeholder tokens with Unity application directories; both $app_pdata_path$ and
    /// $ios_doc_path$ map to persistentDataPath.
    /// </summary>
    private static void ReplacePathString(ref string path)
    {
        path = path.Replace("$app_data_path$", UnityEngine.Application.dataPath);
        path = path.Replace("$app_pdata_path$", UnityEngine.Application.persistentDataPath);
        path = path.Replace("$app_assets_path$", UnityEngine.Application.streamingAssetsPath);
        path = path.Replace("$ios_doc_path$", UnityEngine.Application.persistentDataPath);
    }

    /// <summary>
    /// Resolves the language to the text of another key in the same section. Example: language
    /// "auto" and the system language "en" present as a key gives jsonConfig["en"]; if "en" is
    /// absent, the "def" node is used. A named language such as "tw" reads jsonConfig["tw"]
    /// directly.
    /// </summary>
    private static string GetLanguageString(JsonData jsonConfig, string name, string defaultValue, DEVICE_TYPES currentDevice)
    {
        try
        {
            // Read before anything else, so if this lookup throws, the whole call falls back to
            // defaultValue even when the named language key exists.
            JsonData defaultNode = jsonConfig["def"];
            JsonData languageNode = jsonConfig[name];
            if (languageNode.IsString)
            {
                if (((string)languageNode).Equals("auto"))
                {
                    string sysLang = DeviceProxy.getCurrentSystemlanguage(currentDevice);
                    // JsonData is cast to IDictionary so key presence can be tested without an
                    // indexer lookup.
                    if (((System.Collections.IDictionary)jsonConfig).Contains(sysLang))
                    {
                        defaultNode = jsonConfig[sysLang];
                    }
                }
                else
                {
                    defaultNode = jsonConfig[(string)languageNode];
                }
                // A non-string target node makes this cast throw; the catch below logs it and
                // keeps defaultValue.
                return (string)defaultNode;
            }
        }
        catch (Exception ex)
        {
            Debug.LogWarning("read config error:" + ex.Message);
        }
        // Also reached when the language node is not a string, without any warning.
        return defaultValue;
    }

    /// <summary>
    /// Same pattern as GetString and GetBoolean: any exception from the lookup is swallowed and the
    /// fallback returned.
    /// </summary>
    private static int GetInt(JsonData jsonConfig, string name, int defaultValue)
    {
        try
        {
            JsonData node = jsonConfig[name];
            if (node.IsInt)
            {
                return (int)node;
            }
        }
        catch (Exception)
        {
        }

        return defaultValue;
    }

    private static string GetString(JsonData jsonConfig, string name, string defaultValue)
    {
        try
        {
            JsonData node = jsonConfig[name];
            if (node.IsString)
            {
                return (string)node;
            }
        }
        catch (Exception)
        {
        }

        return defaultValue;
    }

    private static bool GetBoolean(JsonData jsonConfig, string name, bool defaultValue)
    {
        try
        {
            JsonData node = jsonConfig[name];
            if (node.IsBoolean)
            {
                return (bool)node;
            }
        }
        catch (Exception)
        {
        }

        return defaultValue;
    }

    /// <summary>
    /// Parses the whole JSON text on each call and returns the named section, or null when the text
    /// is empty, fails to parse or the lookup throws.
    /// </summary>
    private static JsonData GetConfigNode(string jsonContent, string configName)
    {
        if (string.IsNullOrEmpty(jsonContent))
        {
            return null;
        }

        JsonData node = null;
        try
        {
            JsonData ret = JsonMapper.ToObject(jsonContent);
            if (ret != null)
            {
                node = ret[configName];
            }
        }
        catch (Exception)
        {
        }

        return node;
    }
}
