/// <summary>
/// With no access modifier this enum is internal; OBJECT_ACTIVE, the last member, is 16.
/// </summary>
enum STORY_UNIT_TYPES
{
	NONE = 0,			// 空
	FINISH_STORY,		// 结束剧情
	BUILD_ROLE,			// 创建玩家角色
	BUILD_NPC,			// 创建npc
	REMOVE_OBJECT,		// 移除对象
	SET_OBJECT_POSITION, // 设置对象位置
	OBJECT_ANIMATION,	// 对象动画
	OBJECT_MOVE,		// 对象移动
	BUILD_CAMERA,		// 创建相机，跟谁跟我用
	SET_CAMERA_VIEW,	// 设置相机朝向
	BLANK_SCREEN_FADEOUT,	// 淡出黑屏
	BLANK_SCREEN_FADEIN,	// 淡入黑屏
	PLAY_SOUND,		// 播放声音
	BUILD_UI_CAMERA,		// 创建UI相机，跟谁跟我用
	BUILD_UI_TEXT,		// 创建UI文字
	OBJECT_ANIMATION_WITHOUT_LOCATE, //对象动画，不受位置修正影响
	OBJECT_ACTIVE,
}
