/*
 * Command kinds numbered from 0 in declaration order, with INIT at 0 and END at 28, so inserting a
 * value renumbers every value after it.
 */
namespace Drama
{
	public enum COMMAND
	{
		INIT,
		TALK,
		NARRATION,
		BGM,
		BG,
		SE,
		EFFECT,
		WAIT,
		PUT_CHARA,
		PUT_OBJ,
		SELECTION_SET,
		SELECTION,
		FADE,
		TWEEN_SCREEN,
		TUTORIAL,
		TALK_SYS,
		SCENE_CHANGE,
		EXPLANATION,
		TALK_OUT,
		CLEAR,
		CHARA_BRANCH_SET,
		STOP_SKIP,
		LOG_CLEAR,
		RENTAL,
		SKIP_BUTTON,
		FRAME_VISIBLE,
		AWAKENING,
		JOIN_IN,
		END
	}
}
