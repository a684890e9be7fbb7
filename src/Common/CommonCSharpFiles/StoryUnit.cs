using UnityEngine;

//剧情单元: 剧情表(dbc_story)里的一行, 由场景的 StoryFactory 建出. Story 按激活方式(activeInfo)启动它,
//每帧推进它, 直到它做完. 建对象的单元(BUILD_*)用工厂给的 ObjectBuilder 建出场景需要的对象, 登记在剧情环境里;
//其余单元按名字操作登记过的对象. 各单元类型的参数:
//  FINISH_STORY                      结束剧情
//  BUILD_ROLE/NPC/CAMERA/UI_CAMERA   建出对象 param1, 放在 pos, 朝向 rotation
//  REMOVE_OBJECT                     销毁对象 param1
//  SET_OBJECT_POSITION               把对象 param1 放到 pos, 朝向 rotation
//  OBJECT_ANIMATION                  把对象 param1 放到 pos/rotation 后播放动作 param2, 持续 param3 秒(空: 动作长度)
//  OBJECT_ANIMATION_WITHOUT_LOCATE   同上, 不动位置
//  OBJECT_MOVE                       对象 param1 在 param2 秒内移动到 pos, 朝向 rotation
//  SET_CAMERA_VIEW                   相机 param1 放到 pos/rotation, 视角 param2(空: 不变)
//  BLANK_SCREEN_FADEIN               黑屏 param1 在 param2 秒内出现
//  BLANK_SCREEN_FADEOUT              黑屏 param1 在 param2 秒内消失, 之后等着被销毁
//  PLAY_SOUND                        播放声音 param1
//  BUILD_UI_TEXT                     在界面 param3 下的 pos 处显示文字 param1, 持续 param2 秒
//  OBJECT_ACTIVE                     对象 param1 显示(param2 不为 "0")或隐藏
public class StoryUnit
{
	public delegate GameObject ObjectBuilder(story_unit_data data);

	public StoryUnit(story_unit_data data, StoryEnv env, ObjectBuilder builder)
	{
		_data = data;
		_env = env;
		_builder = builder;
	}

	public story_unit_data Data
	{
		get { return _data; }
	}

	public bool IsStarted
	{
		get { return _started; }
	}

	public bool IsCompleted
	{
		get { return _completed; }
	}

	//做完的时间(Time.time)
	public float CompleteTime
	{
		get { return _completeTime; }
	}

	public void Start()
	{
		_started = true;
		_startTime = Time.time;
		GameObject obj = _env.GetObject(_data.param1);

		switch ((STORY_UNIT_TYPES)_data.unitType)
		{
			case STORY_UNIT_TYPES.FINISH_STORY:
				_env.FinishStory();
				break;
			case STORY_UNIT_TYPES.BUILD_ROLE:
			case STORY_UNIT_TYPES.BUILD_NPC:
			case STORY_UNIT_TYPES.BUILD_CAMERA:
			case STORY_UNIT_TYPES.BUILD_UI_CAMERA:
				obj = _builder(_data);
				if (obj != null)
				{
					obj.name = _data.param1;
					Locate(obj);
					_env.AddObject(_data.param1, obj);
				}
				break;
			case STORY_UNIT_TYPES.REMOVE_OBJECT:
				Object.Destroy(_env.RemoveObject(_data.param1));
				break;
			case STORY_UNIT_TYPES.SET_OBJECT_POSITION:
				Locate(obj);
				break;
			case STORY_UNIT_TYPES.OBJECT_ANIMATION:
			case STORY_UNIT_TYPES.OBJECT_ANIMATION_WITHOUT_LOCATE:
				if ((STORY_UNIT_TYPES)_data.unitType == STORY_UNIT_TYPES.OBJECT_ANIMATION)
				{
					Locate(obj);
				}
				_duration = Number(_data.param3);
				if (obj != null && obj.animation != null)
				{
					obj.animation.Play(_data.param2);
					if (string.IsNullOrEmpty(_data.param3))
					{
						_duration = obj.animation[_data.param2].length;
					}
				}
				break;
			case STORY_UNIT_TYPES.OBJECT_MOVE:
				_duration = Number(_data.param2);
				if (obj != null)
				{
					_from = obj.transform.position;
					obj.transform.rotation = Quaternion.Euler(_data.rotation);
				}
				break;
			case STORY_UNIT_TYPES.SET_CAMERA_VIEW:
				Locate(obj);
				if (obj != null && obj.camera != null && !string.IsNullOrEmpty(_data.param2))
				{
					obj.camera.fieldOfView = Number(_data.param2);
				}
				break;
			case STORY_UNIT_TYPES.BLANK_SCREEN_FADEIN:
				_duration = Number(_data.param2);
				obj = BlankScreen(obj);
				SetAlpha(obj, 0f);
				break;
			case STORY_UNIT_TYPES.BLANK_SCREEN_FADEOUT:
				_duration = Number(_data.param2);
				obj = BlankScreen(obj);
				SetAlpha(obj, 1f);
				break;
			case STORY_UNIT_TYPES.PLAY_SOUND:
				PlaySound();
				break;
			case STORY_UNIT_TYPES.BUILD_UI_TEXT:
				_duration = Number(_data.param2);
				_text = new GameObject("story_text_" + _data.unitId);
				GameObject parent = _env.GetObject(_data.param3);
				if (parent != null)
				{
					_text.transform.parent = parent.transform;
				}
				_text.transform.localPosition = _data.pos;
				_text.transform.localScale = Vector3.one;
				_text.AddComponent<UILabel>().text = _data.param1;
				break;
			case STORY_UNIT_TYPES.OBJECT_ACTIVE:
				if (obj != null)
				{
					obj.SetActive(_data.param2 != "0");
				}
				break;
			default:
				break;
		}

		OnFrame();
	}

	public void OnFrame()
	{
		if (!_started || _completed)
		{
			return;
		}

		float elapsed = Time.time - _startTime;
		float progress = _duration > 0f ? Mathf.Clamp01(elapsed / _duration) : 1f;
		GameObject obj = _env.GetObject(_data.param1);

		switch ((STORY_UNIT_TYPES)_data.unitType)
		{
			case STORY_UNIT_TYPES.OBJECT_MOVE:
				if (obj != null)
				{
					obj.transform.position = Vector3.Lerp(_from, _data.pos, progress);
				}
				break;
			case STORY_UNIT_TYPES.BLANK_SCREEN_FADEIN:
				SetAlpha(obj, progress);
				break;
			case STORY_UNIT_TYPES.BLANK_SCREEN_FADEOUT:
				SetAlpha(obj, 1f - progress);
				if (progress >= 1f && obj != null)
				{
					_env.RemoveObject(_data.param1);
					_env.blankScreenRemoveList.Add(obj);
				}
				break;
			case STORY_UNIT_TYPES.BUILD_UI_TEXT:
				if (progress >= 1f)
				{
					Object.Destroy(_text);
				}
				break;
			default:
				break;
		}

		if (progress >= 1f)
		{
			_completed = true;
			_completeTime = Time.time;
		}
	}

	void Locate(GameObject obj)
	{
		if (obj == null)
		{
			return;
		}
		obj.transform.position = _data.pos;
		obj.transform.rotation = Quaternion.Euler(_data.rotation);
	}

	static float Number(string param)
	{
		float value;
		if (string.IsNullOrEmpty(param) || !float.TryParse(param, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value))
		{
			return 0f;
		}
		return value;
	}

	//剧情的黑屏(剧情资源 story_blank_screen), 已有同名的就用它
	GameObject BlankScreen(GameObject obj)
	{
		if (obj == null)
		{
			GameObject prefab = csCommon.LoadObject(cs_asset_bundle.m_StoryBundle, "prefabs/char/fight/story/", "story_blank_screen") as GameObject;
			obj = prefab != null ? Object.Instantiate(prefab) as GameObject : new GameObject();
			obj.name = _data.param1;
			_env.AddObject(_data.param1, obj);
		}
		return obj;
	}

	static void SetAlpha(GameObject obj, float alpha)
	{
		if (obj == null)
		{
			return;
		}
		UIRect rect = obj.GetComponent<UIRect>();
		if (rect != null)
		{
			rect.alpha = alpha;
		}
	}

	void PlaySound()
	{
		GameObject sound = new GameObject("story_sound_" + _data.unitId);
		_env.AddObject(sound.name, sound);
		AudioClip clip = csCommon.LoadAudio(cs_asset_bundle.m_AudioBundle, "audio/story/", _data.param1);
		Audior.PlayOneShot(sound.AddComponent<AudioSource>(), clip);
	}

	private story_unit_data _data;
	private StoryEnv _env;
	private ObjectBuilder _builder;
	private bool _started = false;
	private bool _completed = false;
	private float _startTime;
	private float _completeTime;
	private float _duration;
	private Vector3 _from;
	private GameObject _text;
}
