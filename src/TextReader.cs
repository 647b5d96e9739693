/*
 * 
 * ＣＳＶ形式のテキストファイルを読み込む
 */

using System;
using System.IO;

/// <summary>
/// Reads comma-terminated fields in order. Every value, including the last, must be followed by a
/// comma, which is how TextWriter writes them.
/// </summary>
public class TextReader
{
    int m_iPos;
    string m_stData;

    public TextReader( System.IO.Stream stream )
    {
        using ( StreamReader reader = new StreamReader( stream ) )
        {
            // The whole stream is read into memory here. After Close, any read throws because the
            // text is gone.
            m_stData = reader.ReadToEnd();
            m_iPos = 0;
            stream.Close();
        }
    }
    public TextReader( byte[] buffer )
    {
        using ( Stream stream = new MemoryStream( buffer ) )
        {
            using ( StreamReader reader = new StreamReader( stream ) )
            {
                m_stData = reader.ReadToEnd();
                m_iPos = 0;
                stream.Close();
            }
        }
    }
    public void Close()
    {
        m_stData = null;
    }

    string GetToken()
    {
        // Without a following comma, IndexOf returns -1, the length goes negative and Substring
        // throws.
        int cnext = this.m_stData.IndexOf( ',', this.m_iPos );
        int length = cnext - this.m_iPos;
        string result = this.m_stData.Substring( this.m_iPos, length );
        this.m_iPos = cnext + 1;
        return result;
    }
    /// <summary>
    /// カンマを含む探索用
    /// </summary>
    public void MoveNextWord()
    {
        // Steps over one character without reading a field.
        this.m_iPos += 1;
    }

	/// <summary>
	/// Data読み込み　byte
	/// </summary>
	/// <returns>The byte.</returns>
	public byte ReadByte()
    {
        // An empty field such as ",," gives an empty token, and Parse throws FormatException on
        // it.
        return Byte.Parse( GetToken() );
    }

	/// <summary>
	/// Data読み込み　SByte
	/// </summary>
	/// <returns>The S byte.</returns>
	public sbyte ReadSByte()
    {
        return SByte.Parse( GetToken() );
    }

	/// <summary>
	/// Data読み込み　Int16
	/// </summary>
	/// <returns>The int16.</returns>
	public short ReadInt16()
    {
        return Int16.Parse( GetToken() );
    }

	/// <summary>
	/// Data読み込み UInt16
	/// </summary>
	/// <returns>The U int16.</returns>
	public ushort ReadUInt16()
    {
        return UInt16.Parse( GetToken() );
    }

	/// <summary>
	/// Data読み込み　Int32
	/// </summary>
	/// <returns>The int32.</returns>
	public int ReadInt32()
    {
        return Int32.Parse( GetToken() );
    }

	/// <summary>
	/// Data読み込み　float
	/// </summary>
	/// <returns>The float.</returns>
	public float ReadFloat()
    {
        return float.Parse( GetToken(), System.Globalization.CultureInfo.InvariantCulture );
    }

	/// <summary>
	/// Data読み込み　string
	/// </summary>
	/// <returns>The string.</returns>
	public string ReadString()
    {
        return GetToken();
    }
}
