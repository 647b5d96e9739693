/*
 * Writes values as comma-terminated text to a UTF-8 file, the same shape that TextReader splits on
 * commas. Every write appends a trailing comma, including after the last field.
 */
using System;
using System.IO;
using System.Text;

public class TextWriter : IDisposable
{
    StreamWriter m_stream;

    public TextWriter( string filename )
    {
        //文字コードを指定しないとShift JISになる
        m_stream = new StreamWriter( filename, false, Encoding.UTF8 );
    }
    public void Close()
    {
        // Calls after the first do nothing, because the stream reference is cleared.
        if ( m_stream != null )
        {
            m_stream.Close();
            m_stream = null;
        }
    }
    public void WriteByte( byte val )
    {
        // Narrow integer types are widened to int so each is written as its decimal value.
        m_stream.Write( (int)val );
        WriteCannma();
    }
    public void WriteSByte( sbyte val )
    {
        m_stream.Write( (int)val );
        WriteCannma();
    }
    public void WriteInt16( Int16 val )
    {
        m_stream.Write( (int)val );
        WriteCannma();
    }
    public void WriteUInt16( UInt16 val )
    {
        m_stream.Write( (int)val );
        WriteCannma();
    }
    public void WriteInt32( Int32 val )
    {
        m_stream.Write( val );
        WriteCannma();
    }
    public void WriteFloat( Single val )
    {
        // Invariant culture keeps a dot as the decimal separator, matching the invariant parse in
        // TextReader.ReadFloat.
        m_stream.Write( val.ToString( System.Globalization.CultureInfo.InvariantCulture ) );
        WriteCannma();
    }
    public void WriteString( String val )
    {
        m_stream.Write( val );
        WriteCannma();
    }
    public void WriteCannma()
    {
        m_stream.Write( "," );
    }

    public void Dispose()
    {
        Close();
    }
}
