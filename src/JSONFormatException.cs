using System;

/// <summary>
/// Thrown by the JSON reader (ServerSimpleJSONAsync / ServerSimpleJSON) for a text it cannot read.
/// ErrorCode is added to the code shown by NetworkExceptionDialog.
/// </summary>
public class JSONFormatException : Exception
{
	public enum JSONErrorCode
	{
		NO_RESPONSE = 1,
		OBJECT_NOT_BEGIN_WITH_BRACKET_BEGIN,
		NO_OBJECT_NAME_WITH_DOUBLE_QUOTE,
		NO_SEPARATOR_AFTER_OBJECT_NAME,
		OBJECT_NOT_END_WITH_BRACKET_END,
		NO_VALUE_BEGIN_CHAR,
		NUMBER_CANNOT_PARSE_FLOAT,
		NUMBER_CANNOT_PARSE_SHORT,
		ARRAY_NOT_BEGIN_WITH_SQUARE_BRACKET_BEGIN,
		ARRAY_NOT_END_WITH_SQUARE_BRACKET_END,
		VALUE_CANNOT_PARSE_TRUE,
		VALUE_CANNOT_PARSE_FALSE,
		VALUE_CANNOT_PARSE_NULL,
	}

	private JSONErrorCode m_code;

	public JSONFormatException(JSONErrorCode code, int index, string message) : base(message)
	{
		m_code = code;
	}

	public int ErrorCode { get { return (int)m_code; } }
}
