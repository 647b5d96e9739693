/// <summary>
/// Intro steps numbered 0 to 16 in declaration order, ending with End at 16, while None stands
/// apart at 99.
/// </summary>
public enum TutorialIntroDef
{
	DataTransferConfirmation,
	TutorialDownload,
	RTS_0,
	Drama_1_1a,
	RTS_1,
	Drama_1_1b,
	MAP_1,
	Drama_1_2a,
	RTS_2,
	Drama_1_2b,
	MAP_2,
	SIM_1,
	OpMovie,
	InputName,
	WaitDownload,
	GameSummary,
	End,
	None = 99
}
