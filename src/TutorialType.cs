/// <summary>
/// Three tutorial kinds: Intro is 0, Ingame is 1 and Ingame2 is 2.
/// </summary>
public enum TutorialType
{
	Intro,
	Ingame,
	Ingame2
}
