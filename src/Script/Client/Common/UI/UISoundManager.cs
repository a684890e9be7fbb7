/*
 * Plays named UI sound effects configured in the inspector. Each SoundEffect pairs clips with
 * per-clip delays, and UISoundManager indexes the effects by name, registers itself as
 * UI.SoundManager, and attaches a listener and a source to the scene camera. Play looks up a name
 * and plays each clip either at once or through a delay coroutine. PlayClip sends the clip to the
 * city map camera's source while the main UI and city map are active, and otherwise to the camera
 * source, which SetBGMMute can stop together with any pending delayed clips.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// soundClip and timeDelay are parallel arrays: timeDelay[i] is the delay in seconds for
/// soundClip[i], so timeDelay needs an entry for every clip.
/// </summary>
[Serializable]
public class SoundEffect
{
    //音效名称
    public string soundEffectName;
    //音效片段
    public AudioClip[] soundClip;
    //每个音效片段播放延迟时间
    public float[] timeDelay;
    //备注信息
    public string note = "中文备注";
}

//定义音效名称常量
public class SoundName
{
    /// <summary>
    /// Play looks effects up by these string values, not by the constant names, so GetMoney finds
    /// the effect named "GetCoin" and ChageCard finds "ChangeCard".
    /// </summary>
    public const string ButtonClick = "ButtonClick";
    public const string ListItemClick = "ListItemClick";
    public const string Prompt = "Prompt";
    public const string Warning = "Warning";
    public const string GetReward = "GetReward";
    public const string GetItem = "GetItem";
    public const string GetMoney = "GetCoin";
    public const string GetRMB = "GetRMB";
    public const string RoleLevelUp = "RoleLevelUp";
    public const string SkillLevelUp = "SkillLevelUp";
    public const string BackpackUp = "BackpackUp";
    public const string EquipWear = "EquipWear";
    public const string EquipOff = "EquipOff";
    public const string EquipUpgrade = "EquipUpgrade";
    public const string EquipEvolution = "EquipEvolution";
    public const string Composs = "Composs";
    public const string Decomposs = "Decomposs";
    public const string ChageCard = "ChangeCard";
    public const string RandomScrollRoll = "RandomScrollRoll";
    public const string RandomScrollStop = "RandomScrollStop";
    public const string AreaCombo = "AreaCombo";
    public const string BlessIncrease = "BlessIncrease";
    public const string BlessBigCrit = "BlessBigCrit";
    public const string BlessSmallCrit = "BlessSmallCrit";
    public const string HorseAdvance = "HorseAdvance";
    public const string Bet = "Bet";
    public const string LotteryWin = "LotteryWin";
    public const string StartWheel = "StartWheel";
    public const string NewMessage = "NewMessage";
    public const string NewSkill = "NewSkill";
    public const string NewFunction = "NewFunction";
    public const string NewLevel = "NewLevel";
    public const string LevelRate = "LevelRate";
    public const string AreaRate = "AreaRate";
    public const string PageTurning = "PageTurning";
    public const string DemonAppear = "DemonAppear";
    public const string NumberRoll = "NumberRoll";
    public const string EquipDrop = "EquipDrop";
    public const string BossAppear = "BossAppear";
    public const string BattleWin = "BattleWin";
    public const string BattleLose = "BattleLose";
    public const string EquipLottery = "EquipLottery";
    public const string DemonBefall = "DemonBefall";
    public const string UpTips = "UpTips";
    public const string Dice = "Dice";
    public const string ClickRole = "ClickRole";
}


/// <summary>
/// 界面音效管理
/// </summary>
public class UISoundManager : MonoBehaviour
{
    /// <summary>
    /// Set in the inspector; ReloadIndex walks this array from Awake, so it must be assigned before
    /// the component wakes.
    /// </summary>
    public SoundEffect[] soundEffects = null;
    //声音组件，每个场景有且仅有一个
    AudioListener soundListener = null;
    //声音播放源
    AudioSource soundSource = null;
    /// <summary>
    /// Name-to-effect cache built from soundEffects; entries are only ever added, never removed.
    /// </summary>
    Dictionary<string, SoundEffect> soundIndex = new Dictionary<string, SoundEffect>();
    void Awake()
    {
        UI.SoundManager = this;
        ReloadIndex();
        // Prefers the "Main Camera" object and falls back to "UICamera"; the listener and source
        // are added only when missing, so existing components are reused.
        GameObject parent = GameObject.Find("Main Camera");
        if (parent == null)
            parent = GameObject.Find("UICamera");
        soundListener = parent.GetComponent<AudioListener>();
        if (soundListener == null)
            soundListener = parent.AddComponent<AudioListener>();
        soundSource = parent.GetComponent<AudioSource>();
        
        if (null == soundSource)
        {
            soundSource = parent.AddComponent<AudioSource>();
        }
        Audior.AudioStateChange();
    }

    /// <summary>
    /// 设置静音
    /// </summary>
    public void SetBGMMute(bool bMute)
    {
        if (null == soundSource)
            return;

        //声音不是激活状态则设置无效       
        if (soundSource.enabled == false)
            return;
        // Muting also stops every coroutine on this component, which cancels clips still waiting
        // in DelayPlay; unmuting restarts the source only when it is not already playing.
        if (bMute)
        {
            soundSource.Stop();
            StopAllCoroutines();
        }
        else
        {
            if (soundSource.isPlaying == false)
            {
                soundSource.Play();
            }
        }
    }

    /// <summary>
    /// 重载索引
    /// </summary>
    private void ReloadIndex()
    {
        for (int i = 0; i < soundEffects.Length; ++i)
        {
            // When names repeat, the first effect in the array wins and later ones are skipped,
            // which also keeps repeated reloads from throwing on duplicate keys.
            if (!soundIndex.ContainsKey(soundEffects[i].soundEffectName))
                soundIndex.Add(soundEffects[i].soundEffectName, soundEffects[i]);
        }
    }

    /// <summary>
    /// 播放
    /// </summary>
    /// <param name="soundName">音效名称</param>
    public void Play(string soundName)
    {
        SoundEffect effect = null;
        // An unknown name triggers one reindex, so effects added to the array after Awake can
        // still be found; if the name is still missing, a warning is logged and nothing plays.
        if (!soundIndex.ContainsKey(soundName))
            ReloadIndex();
        bool isEffectExist = soundIndex.ContainsKey(soundName);

        if (isEffectExist == false)
        {
            Debuger.LogWarning("Sound effect '" + soundName + "' is not in the array!");
            return;
        }
        effect = soundIndex[soundName];
   
        //处理每一小段声音
        for (int i = 0; i < effect.soundClip.Length; ++i)
        {
            // Delays under one second are ignored and the clip plays at once; for example, delays
            // {0, 0.5, 1.5} play the first two clips immediately and the third after 1.5 seconds.
            if (effect.timeDelay[i] < 1)
            {
                PlayClip(effect.soundClip[i]);
            }
            else
            {
                StartCoroutine(DelayPlay(effect.soundClip[i], effect.timeDelay[i]));
            }
        }
    }
    /// <summary>
    /// 延迟播放全局音效片段
    /// </summary>
    /// <param name="soundClip"></param>
    /// <param name="delayTime"></param>
    /// <returns></returns>
    private IEnumerator DelayPlay(AudioClip soundClip, float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        PlayClip(soundClip);
    }

    private void PlayClip(AudioClip soundClip)
    {
        //空音效片段
        if (null == soundClip)
        {
            Debuger.LogWarning("There is no sound clip in the sound effect");
            return;
        }
        //播放
        if (null != UI.MainUI && LevelData.CityInstanceMap.activeInHierarchy)
        {
            Transform mapCamera = LevelData.CityInstanceMap.transform.Find("MapBarrier/MapCamera");
            if (null != mapCamera)
            {
                AudioSource mapaudio = mapCamera.GetComponent<AudioSource>();
                Audior.PlayOneShot(mapaudio, soundClip);
            }
        }
        else
        {
            Audior.PlayOneShot(soundSource, soundClip);
        }
    }
}
