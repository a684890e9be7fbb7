using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;

// The game's asset bundles: which ones a level needs (the load policy, StartController.AssetBundleLoadPolicy),
// loading them from config.asset_bundle_path, and the loaded ones by kind (m_UiBundle, m_RoleBundle, ...),
// which csCommon.LoadObject/LoadText/LoadAudio read from. While a kind has no bundle (config.use_asset_bundle
// off, or not loaded yet) its assets come from Resources.
//
// Load policy (JSON): { "<level>": [ "<bundle>", ... ], ... }: the bundles LoadBase loads for that level.
// Bundle names: ui, role, weapon, horse, monster, effect, skill, story, brokenable, audio, dbc.
// A bundle ships as <asset_bundle_path>/<bundle>.assetbundle; in its plain form a JSON object
// { "<asset name>": "<Resources path>", ... } naming the shipped file behind each asset it holds.
public class cs_asset_bundle
{
	public class Bundle
	{
		public string m_szName;
		public Dictionary<string, string> m_Assets = new Dictionary<string, string>();

		public Bundle(string name)
		{
			m_szName = name;
		}

		// the asset of that name, or null when the bundle doesn't hold it
		public UnityEngine.Object Load(string name, Type type)
		{
			string path;
			if (name == null || !m_Assets.TryGetValue(name, out path))
			{
				return null;
			}
			return Resources.Load(path, type);
		}
	}

	public delegate void OnLoadCompleted(string error);

	public static Bundle m_UiBundle;
	public static Bundle m_RoleBundle;
	public static Bundle m_WeaponBundle;
	public static Bundle m_HorseBundle;
	public static Bundle m_MonsterBundle;
	public static Bundle m_EffectBundle;
	public static Bundle m_SkillBundle;
	public static Bundle m_StoryBundle;
	public static Bundle m_BrokenableBundle;
	public static Bundle m_AudioBundle;
	public static Bundle m_DbcBundle;

	private const int BUNDLE_VERSION = 1;

	private static string m_szPath = string.Empty;
	private static Dictionary<string, List<string>> m_LoadPolicy = new Dictionary<string, List<string>>();

	private static int m_i32LoadTotal;
	private static int m_i32LoadDone;
	private static bool m_blLoaded;

	private cs_asset_bundle() {}

	// progress of the last LoadBase, 0..1
	public static float LoadProgress
	{
		get
		{
			if (m_i32LoadTotal <= 0)
			{
				return m_blLoaded ? 1.0f : 0.0f;
			}
			return (float)m_i32LoadDone / (float)m_i32LoadTotal;
		}
	}

	public static void Init(string path, string policyText)
	{
		m_szPath = path;
		m_LoadPolicy.Clear();
		m_i32LoadTotal = 0;
		m_i32LoadDone = 0;
		m_blLoaded = false;

		m_UiBundle = null;
		m_RoleBundle = null;
		m_WeaponBundle = null;
		m_HorseBundle = null;
		m_MonsterBundle = null;
		m_EffectBundle = null;
		m_SkillBundle = null;
		m_StoryBundle = null;
		m_BrokenableBundle = null;
		m_AudioBundle = null;
		m_DbcBundle = null;

		if (string.IsNullOrEmpty(policyText))
		{
			return;
		}

		try
		{
			JsonData doc = JsonMapper.ToObject(policyText);
			foreach (string level in ((IDictionary)doc).Keys)
			{
				List<string> bundles = new List<string>();
				JsonData list = doc[level];
				for (int i = 0; i < list.Count; i++)
				{
					bundles.Add((string)list[i]);
				}
				m_LoadPolicy[level] = bundles;
			}
		}
		catch (Exception e)
		{
			Debuger.LogWarning("cs_asset_bundle::Init, read load policy failed, error:" + e.Message);
		}
	}

	// loads the bundles the policy names for the level, one after another, then calls onCompleted
	// (null, or the error of the first bundle that failed)
	public static void LoadBase(MonoBehaviour owner, string level, OnLoadCompleted onCompleted)
	{
		List<string> bundles;
		if (!m_LoadPolicy.TryGetValue(level, out bundles))
		{
			bundles = new List<string>();
		}

		m_i32LoadTotal = bundles.Count;
		m_i32LoadDone = 0;
		m_blLoaded = false;

		owner.StartCoroutine(LoadBundles(owner, bundles, onCompleted));
	}

	private static IEnumerator LoadBundles(MonoBehaviour owner, List<string> bundles, OnLoadCompleted onCompleted)
	{
		for (int i = 0; i < bundles.Count; i++)
		{
			string name = bundles[i];
			string url = VersionVerifyConfig.GetURLHeader(m_szPath) + m_szPath + "/" + name + ".assetbundle";

			WWW loaded = null;
			WWWRequest request = new WWWRequest(owner);
			request.LoadAssetBundle(url, BUNDLE_VERSION, (WWW www) => { loaded = www; });
			while (loaded == null)
			{
				yield return null;
			}

			string error = loaded.error;
			Bundle bundle = null;
			if (string.IsNullOrEmpty(error))
			{
				bundle = ReadBundle(name, loaded.text, out error);
			}
			if (!string.IsNullOrEmpty(error))
			{
				onCompleted("load asset bundle " + name + " failed, error:" + error);
				yield break;
			}

			if (!SetBundle(name, bundle))
			{
				Debuger.LogWarning("cs_asset_bundle: unknown bundle " + name);
			}
			m_i32LoadDone += 1;
		}

		m_blLoaded = true;
		onCompleted(null);
	}

	private static Bundle ReadBundle(string name, string content, out string error)
	{
		error = null;
		Bundle bundle = new Bundle(name);
		try
		{
			JsonData doc = JsonMapper.ToObject(content);
			foreach (string asset in ((IDictionary)doc).Keys)
			{
				bundle.m_Assets[asset] = (string)doc[asset];
			}
		}
		catch (Exception e)
		{
			error = e.Message;
			return null;
		}
		return bundle;
	}

	private static bool SetBundle(string name, Bundle bundle)
	{
		switch (name)
		{
		case "ui":			m_UiBundle = bundle;			break;
		case "role":		m_RoleBundle = bundle;			break;
		case "weapon":		m_WeaponBundle = bundle;		break;
		case "horse":		m_HorseBundle = bundle;			break;
		case "monster":		m_MonsterBundle = bundle;		break;
		case "effect":		m_EffectBundle = bundle;		break;
		case "skill":		m_SkillBundle = bundle;			break;
		case "story":		m_StoryBundle = bundle;			break;
		case "brokenable":	m_BrokenableBundle = bundle;	break;
		case "audio":		m_AudioBundle = bundle;			break;
		case "dbc":			m_DbcBundle = bundle;			break;
		default:			return false;
		}
		return true;
	}
}
