/*
 * Declares a player taking a gacha execution response and direction kind, plus playing state and
 * end callback.
 */
using System;

public interface IGachaDirectionPlayer
{
	bool IsPlaying { get; }

	void Play(GameGachaExecResponse resp, GachaDirectionDef dir_type);

	void SetEndEvent(Action callback);
}
