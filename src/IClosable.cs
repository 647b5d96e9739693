/// <summary>
/// Single-method contract exposing Close, with no arguments and no result.
/// </summary>
public interface IClosable
{
	void Close();
}
