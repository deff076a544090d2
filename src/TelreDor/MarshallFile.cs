/*
 * Saves the supported fields of objects to a hash-checked, optionally encrypted file by reflection
 * and loads them back. Writing builds every record in m_oData and touches the file only in Finish,
 * which pads to a multiple of four bytes, prepends a 4-byte FNV-1a hash, encodes when a key was
 * given and writes. Reading loads, decodes and checks the whole file in the constructor, then each
 * Unmarshall consumes the next record from m_nReadOffset. Records hold a status byte, a signature
 * hash and raw values without names, so objects must be read in the order, and with the statics
 * and excludeFields arguments, used to write them.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Reflection;
using System.Linq;
using System.Text;
using UnityEngine;

namespace TelreDor
{
public class MarshallFile
{
    public enum StreamType
    {
        STREAM_IN = 0,
        STREAM_OUT,
    }

    /// <summary>
    /// One instance serves one direction. Every early return leaves Valid false and m_eStreamType
    /// at its default STREAM_IN, so a writer whose construction failed also refuses Marshall.
    /// </summary>
    public MarshallFile( string sFileName, StreamType eStreamType, byte[] oEncryptKey )
    {
        if( (eStreamType == StreamType.STREAM_IN)
            && !File.Exists(sFileName) )
        {
            Debug.LogWarning( sFileName + " does not exist.  Skipping load." );
            return;
        }
        // The key is checked before the file is opened, so a wrong-sized key neither creates nor
        // empties a file. A null key means no encoding.
        if( oEncryptKey != null && oEncryptKey.Length != 16 )
        {
            Debug.LogWarning( "Encryption Key must be 16 bytes" );
            return;
        }
        if( oEncryptKey != null )
        {
            m_oEncoder = new MarshallEncrypt( oEncryptKey );
        }

        // FileMode.Create creates or empties the target now, before any record exists, so an
        // output file that is never finished is left empty.
        m_oFile = File.Open( sFileName, 
                        (eStreamType==StreamType.STREAM_IN)? FileMode.Open : FileMode.Create);

        if( eStreamType == StreamType.STREAM_IN )
        {
            if (m_oFile == null)
                return;

            // A file under 8 bytes cannot hold the 4-byte hash plus any data, so it is closed
            // and left invalid.
            if( m_oFile.Length < 8 )
            {
                Destroy();
                return;
            }

            // The whole file is read at once and the stream closed, so for reading m_oFile is null
            // from here on and Finish only calls Destroy.
            byte[] oFileBytes = new byte[ m_oFile.Length ];
            m_oFile.Read( oFileBytes, 0, oFileBytes.Length );
            m_oFile.Close();
            m_oFile = null;

            // Decoding covers the hash prefix too, matching Finish, which encodes after prepending
            // the hash.
            if( m_oEncoder != null )
            {
                m_oEncoder.DecodeBytes( oFileBytes );
            }

            m_oData.AddRange( oFileBytes );

            // m_nReadOffset is still 4 here, so the hash is taken over bytes 4 to the end and
            // compared with bytes 0 to 3; for a 12-byte file, bytes 4 to 11 are hashed.
            byte[] oDataHash = FNV_Hash(m_oData.GetRange(m_nReadOffset, m_oData.Count-m_nReadOffset).ToArray() );
            byte[] oHashRetreived = m_oData.GetRange(0, m_nReadOffset).ToArray();
            for( int i=0; i<m_nReadOffset; ++i )
            {
                // A mismatch returns before m_bValid is set, so Valid stays false.
                if( oDataHash[i] != oHashRetreived[i] )
                {
                    Debug.LogWarning( "Hash Mismatch!" );
                    return;
                }
            }
        }

        // Reached only after every check passes.
        m_eStreamType = eStreamType;
        m_bValid = true;
    }

    public bool Valid { get { return m_bValid; } }

    private void DebugPrint( string sStr )
    {
        Debug.Log( sStr );
    }

    /// <summary>
    /// 32-bit FNV-1a: each byte is XORed into the hash, which is then multiplied by the FNV prime;
    /// uint multiplication wraps modulo 2^32 in the default unchecked context. An empty chunk
    /// yields the starting value. BitConverter gives the bytes in the platform's byte order, which
    /// write and read share on the same platform.
    /// </summary>
    private byte[] FNV_Hash( byte[] oChunk )
    {
        uint nHash = 2166136261;
        for( int i=0; i<oChunk.Length; ++i )
        {
            nHash ^= (uint)oChunk[i];
            nHash *= 16777619;
        }

        return BitConverter.GetBytes(nHash);
    }

    /// <summary>
    /// Only an open output stream is written; for input, or after an earlier Finish or Destroy,
    /// this just runs Destroy.
    /// </summary>
    public void Finish()
    {
        if( (m_oFile != null) && (m_eStreamType == StreamType.STREAM_OUT) )
        {
            int nCurrentPos = m_oData.Count;
            // Pads to a multiple of four with random bytes: 13 bytes gives 13 % 4 = 1 and three
            // pad bytes, while 12 bytes gives 4 - 0 = 4, which skips padding. Padding sits after
            // the last record, where Unmarshall calls that match the writes do not reach.
            if( 4 - (nCurrentPos%4) != 4 )
            {
                System.Random random = new System.Random();
                int padNrOfBytes = 4-(nCurrentPos%4);
                while( padNrOfBytes-- != 0 )
                {
                    // Next(0, 255) returns 0 to 254.
                    m_oData.Add( (byte)random.Next(0, 255) );
                }
            }

            // The hash covers the padded data before it is prepended, which is exactly the span
            // the constructor hashes from offset 4 when reading.
            byte[] oDataHash = FNV_Hash( m_oData.ToArray() );
            m_oData.InsertRange( 0, oDataHash );
            byte[] oData = m_oData.ToArray();

            if( m_oEncoder != null )
            {
                // Encoding runs after the hash is prepended, the reverse of the constructor, which
                // decodes before checking the hash.
                m_oEncoder.EncodeBytes( oData );
            }

            m_oFile.Write( oData, 0, oData.Length );

            m_oFile.Flush();
        }

        Destroy();
    }

    /// <summary>
    /// Closes the stream if open; later calls find m_oFile null and do nothing. It does not write,
    /// so calling it instead of Finish on a writer discards the records.
    /// </summary>
    public void Destroy()
    {
        if( m_oFile != null )
        {
            m_oFile.Close();
            m_oFile = null;
        }
    }

    private void Append( byte[] oByteArray )
    {
        m_oData.AddRange( oByteArray );
    }

    /// <summary>
    /// Writes a 4-byte length then the UTF-8 bytes. A null string is written as an empty one.
    /// </summary>
    private void AppendString( string sStr )
    {
        if( sStr == null )
            sStr = string.Empty;

        UTF8Encoding oEncoder = new UTF8Encoding();
        byte[] oEncodedString = oEncoder.GetBytes( sStr );

        // The prefix counts UTF-8 bytes, not characters: "é" is written as length 2 followed by
        // two bytes.
        int nStringSize = oEncodedString.Length;
        byte[] oSizeBytes = BitConverter.GetBytes( nStringSize );

        m_oData.AddRange( oSizeBytes );
        m_oData.AddRange( oEncodedString );
    }

    /// <summary>
    /// Returns null without moving m_nReadOffset when fewer than nSize bytes remain; otherwise
    /// returns a copy of the next nSize bytes and advances past them.
    /// </summary>
    private byte[] Read( int nSize )
    {
        if( (m_nReadOffset + nSize) > m_oData.Count )
        {
            return null;
        }

        byte[] oRetrievedData = new byte[nSize];
        List<byte> retreivedData = m_oData.GetRange( m_nReadOffset, nSize );
        oRetrievedData = retreivedData.ToArray();
        m_nReadOffset += nSize;

        return oRetrievedData;
    }

    private string ReadString()
    {
        // Reads the 4-byte length written by AppendString, then that many bytes; a short read at
        // either step returns null, which callers treat as failure. A length of 0 gives an empty
        // string.
        byte[] oStringSizeBytes = Read(4);
        if( oStringSizeBytes == null )
        {
            return null;
        }
        int nStringSize = BitConverter.ToInt32(oStringSizeBytes, 0);
        byte[] oEncodedString = Read(nStringSize);
        if( oEncodedString == null )
        {
            return null;
        }

        UTF8Encoding oEncoder = new UTF8Encoding();

        return oEncoder.GetString(oEncodedString);
    }

    /// <summary>
    /// Maps each supported field type to one signature character; '0' marks an unsupported type,
    /// which Marshall and Unmarshall both skip. Only these 13 scalar types and their
    /// one-dimensional arrays are supported.
    /// </summary>
    private char GetTypeSignature( Type type )
    {
        switch( Type.GetTypeCode(type) )
        {
            case TypeCode.Boolean :
                return 'z';
            case TypeCode.Byte :
                return 'b';
            case TypeCode.Char :
                return 'c';
            case TypeCode.Double :
                return 'r';
            case TypeCode.Int16 :
                return 'w';
            case TypeCode.Int32 :
                return 'i';
            case TypeCode.Int64 :
                return 'l';
            case TypeCode.SByte :
                return 'B';
            case TypeCode.Single :
                return 'f';
            case TypeCode.UInt16 :
                return 'W';
            case TypeCode.UInt32 :
                return 'I';
            case TypeCode.UInt64 :
                return 'L';
            case TypeCode.String :
                return 'S';
            // Arrays report TypeCode.Object. Decimal, DateTime and other codes also land here and,
            // matching no listed array type, get '0', as do fields of any other class or struct
            // type.
            case TypeCode.Object :
            default :
                if( type == typeof( bool[] ) )
                    return '1';
                else if( type == typeof( byte[] ) )
                    return '2';
                else if( type == typeof( char[] ) )
                    return '3';
                else if( type == typeof( double[] ) )
                    return '4';
                else if( type == typeof( short[] ) )
                    return '5';
                else if( type == typeof( int[] ) )
                    return '6';
                else if( type == typeof( long[] ) )
                    return '7';
                else if( type == typeof( sbyte[] ) )
                    return '8';
                else if( type == typeof( float[] ) )
                    return '9';
                else if( type == typeof( ushort[] ) )
                    return 'A';
                else if( type == typeof( uint[] ) )
                    return 'C';
                else if( type == typeof( ulong[] ) )
                    return 'D';
                else if( type == typeof( string[] ) )
                    return 'E';

                // Unsupported
                return '0';
        }
    }

    /// <summary>
    /// Writes one record: a status byte, then, if it is 1, the 4-byte signature hash and the values
    /// in field order. Returns false with nothing written on an input stream, false after writing
    /// status 0 for a null object, and true after writing status 0 when no field qualifies.
    /// </summary>
    public bool Marshall( object obj, bool statics = true, string[] excludeFields = null )
    {
        // Write a status byte: 0 if object is invalid, 1 if object is valid.
        byte[] bStatus = new byte[1];
        bStatus[0] = 0;

        if( m_eStreamType == StreamType.STREAM_IN )
        {
            DebugPrint( "Cannot Marshall data on an IN stream" );
            return false;
        }

        if( obj == null )
        {
            DebugPrint( "Object passed to Marshall is null" );
            Append( bStatus );
            return false;
        }

        System.Type type = obj.GetType();

        // GetFields with these flags does not return private fields declared in base classes, so
        // those are never written. Write and read both rely on GetFields giving the same order for
        // the same type.
        BindingFlags allBindings = BindingFlags.FlattenHierarchy | BindingFlags.Public | BindingFlags.NonPublic |
                                    BindingFlags.Instance | BindingFlags.Static;
        List<FieldInfo> oMarshallableFields = new List<FieldInfo>();
        string sTypeSignature = type.Name + ":";
        string sTypeIdentifier = string.Empty;
        foreach( FieldInfo field in type.GetFields( allBindings ) )
        {
            // Constants are skipped; statics are skipped only when statics is false.
            if( field.IsLiteral || (field.IsStatic && !statics) )
                continue;

            char c = this.GetTypeSignature( field.FieldType );
            if( c != '0' )
            {
                // An excluded name drops the field from both the signature and the data, so the
                // reader must exclude the same names.
                if( (excludeFields != null) && excludeFields.Contains(field.Name) )
                    continue;

                sTypeSignature += c;
                sTypeIdentifier += field.Name;
                oMarshallableFields.Add( field );
            }
        }

        if( oMarshallableFields.Count == 0 )
        {
            DebugPrint( "No fields to marshall in class " + type.Name );
            Append( bStatus );
            return true;
        }

        // Now set the status and write the Status byte
        bStatus[0] = 1;
        Append( bStatus );

        // For class Foo with int a then string b, the signature is "Foo:iS:ab"; its hash changes
        // if the type name, any field's type, name or order, or the chosen field set changes.
        sTypeSignature = sTypeSignature + ":" + sTypeIdentifier;

        byte[] oSignatureBytes = new byte[sTypeSignature.Length];
        for( int i=0; i<sTypeSignature.Length; ++i )
        {
            // The cast keeps the low 8 bits of each UTF-16 character; Unmarshall builds its bytes
            // the same way.
            oSignatureBytes[i] = (byte)sTypeSignature[i];
        }

        oSignatureBytes = FNV_Hash( oSignatureBytes );
        Append( oSignatureBytes );

        foreach( FieldInfo field in oMarshallableFields ) 
        {
            string sFieldName = field.Name;
            // Static fields are read with a null target, and with statics true their values are
            // repeated in every record of that type.
            object oValue = field.GetValue( field.IsStatic ? null : obj );
            // sValueText collects a readable form of each value but is never output.
            string sValueText = sFieldName + ": ";
            byte[] oByteArray = null;

            // Widths written: bool, byte and sbyte 1 byte; char, short and ushort 2; int, uint and
            // float 4; long, ulong and double 8; strings and arrays carry a 4-byte length first.
            switch( Type.GetTypeCode(field.FieldType) )
            {
                case TypeCode.Boolean :
                    sValueText += "BO: " + oValue.ToString();
                    oByteArray = BitConverter.GetBytes( (Boolean)oValue );
                    break;
                case TypeCode.Byte :
                    sValueText += "UB: " + oValue.ToString();
                    oByteArray = new byte[] { (byte)oValue };
                    break;
                case TypeCode.Char :
                    sValueText += "CH: " + oValue.ToString();
                    oByteArray = BitConverter.GetBytes( (Char)oValue );
                    break;
                case TypeCode.Double :
                    sValueText += "DO: " + oValue.ToString();
                    oByteArray = BitConverter.GetBytes( (Double)oValue );
                    break;
                case TypeCode.Int16 :
                    sValueText += "SS: " + oValue.ToString();
                    oByteArray = BitConverter.GetBytes( (Int16)oValue );
                    break;
                case TypeCode.Int32 :
                    sValueText += "SI: " + oValue.ToString();
                    oByteArray = BitConverter.GetBytes( (Int32)oValue );
                    break;
                case TypeCode.Int64 :
                    sValueText += "SL: " + oValue.ToString();
                    oByteArray = BitConverter.GetBytes( (Int64)oValue );
                    break;
                case TypeCode.SByte :
                    sValueText += "SB: " + oValue.ToString();
                    // The sbyte is reinterpreted, so -1 is stored as 255; Unmarshall casts it back
                    // to -1.
                    oByteArray = new byte[] { (byte)(sbyte)oValue };
                    break;
                case TypeCode.Single :
                    sValueText += "SN: " + oValue.ToString();
                    oByteArray = BitConverter.GetBytes( (Single)oValue );
                    break;
                case TypeCode.UInt16 :
                    sValueText += "US: " + oValue.ToString();
                    oByteArray = BitConverter.GetBytes( (UInt16)oValue );
                    break;
                case TypeCode.UInt32 :
                    sValueText += "UI: " + oValue.ToString();
                    oByteArray = BitConverter.GetBytes( (UInt32)oValue );
                    break;
                case TypeCode.UInt64 :
                    sValueText += "UL: " + oValue.ToString();
                    oByteArray = BitConverter.GetBytes( (UInt64)oValue );
                    break;
                case TypeCode.String :
                    sValueText += "SZ: " + (string)oValue;
                    // A null string is written as empty and so reads back as "", not null.
                    AppendString( (string)oValue );
                    break;
                default :
                    // Only exact one-dimensional array types reach a call here; jagged and
                    // multi-dimensional arrays got '0' and were never listed.
                    if( field.FieldType == typeof( bool[] ) )
                        vMarshallArray<bool>( oValue, TypeCode.Boolean );
                    else if( field.FieldType == typeof( byte[] ) )
                        vMarshallArray<byte>( oValue, TypeCode.Byte );
                    else if( field.FieldType == typeof( char[] ) )
                        vMarshallArray<char>( oValue, TypeCode.Char );
                    else if( field.FieldType == typeof( double[] ) )
                        vMarshallArray<double>( oValue, TypeCode.Double );
                    else if( field.FieldType == typeof( short[] ) )
                        vMarshallArray<short>( oValue, TypeCode.Int16 );
                    else if( field.FieldType == typeof( int[] ) )
                        vMarshallArray<int>( oValue, TypeCode.Int32 );
                    else if( field.FieldType == typeof( long[] ) )
                        vMarshallArray<long>( oValue, TypeCode.Int64 );
                    else if( field.FieldType == typeof( sbyte[] ) )
                        vMarshallArray<sbyte>( oValue, TypeCode.SByte );
                    else if( field.FieldType == typeof( float[] ) )
                        vMarshallArray<float>( oValue, TypeCode.Single );
                    else if( field.FieldType == typeof( ushort[] ) )
                        vMarshallArray<ushort>( oValue, TypeCode.UInt16 );
                    else if( field.FieldType == typeof( uint[] ) )
                        vMarshallArray<uint>( oValue, TypeCode.UInt32 );
                    else if( field.FieldType == typeof( ulong[] ) )
                        vMarshallArray<ulong>( oValue, TypeCode.UInt64 );
                    else if( field.FieldType == typeof( string[] ) )
                        vMarshallArray<string>( oValue, TypeCode.String );
                    break;
            }

            // Strings and arrays append inside their own calls and leave oByteArray null.
            if( oByteArray != null )
            {
                Append( oByteArray );
            }
        }

        return true;
    }

    /// <summary>
    /// Writes a 4-byte element count then each element. String arrays use length-prefixed strings.
    /// A null array is written as an empty one.
    /// </summary>
    public void vMarshallArray<T>( object oValue, TypeCode eTypeCode )
    {
        if( eTypeCode == TypeCode.String )
        {
            // String arrays go through AppendString per element instead of
            // paoBitConverterGetBytes, which has no string case.
            string[] oArrayAsStringType = (string[])oValue ?? new string[0];
            // Add in the size of array first
            byte[] oSizeBytes = BitConverter.GetBytes( oArrayAsStringType.Length );
            Append( oSizeBytes );
            foreach( string sStr in oArrayAsStringType )
            {
                AppendString( sStr );
            }
        }
        else
        {
            T[] oArrayAsType = (T[])oValue ?? new T[0];
            // Add in the size of array first
            byte[] oSizeBytes = BitConverter.GetBytes( oArrayAsType.Length );
            Append( oSizeBytes );
            foreach( T oIndividualElement in oArrayAsType )
            {
                // For int[] { 1, 2 } this writes a count of 2 and then two 4-byte values, 12 bytes
                // in all; an empty or null array writes only the 4-byte count of 0.
                oSizeBytes = paoBitConverterGetBytes( oIndividualElement, eTypeCode );
                Append( oSizeBytes );
            }
        }
    }

    /// <summary>
    /// Converts one boxed scalar to bytes with the widths used by Marshall; the unboxing casts need
    /// oValue to be exactly the type eTypeCode names. String, Object and other codes return null.
    /// </summary>
    public byte[] paoBitConverterGetBytes( object oValue, TypeCode eTypeCode )
    {
        switch( eTypeCode )
        {
            case TypeCode.Boolean :
                return BitConverter.GetBytes( (Boolean)oValue );
            case TypeCode.Byte :
                return new byte[] { (byte)oValue };
            case TypeCode.Char :
                return BitConverter.GetBytes( (Char)oValue );
            case TypeCode.Double :
                return BitConverter.GetBytes( (Double)oValue );
            case TypeCode.Int16 :
                return BitConverter.GetBytes( (Int16)oValue );
            case TypeCode.Int32 :
                return BitConverter.GetBytes( (Int32)oValue );
            case TypeCode.Int64 :
                return BitConverter.GetBytes( (Int64)oValue );
            case TypeCode.SByte :
                return new byte[] { (byte)(sbyte)oValue };
            case TypeCode.Single :
                return BitConverter.GetBytes( (Single)oValue );
            case TypeCode.UInt16 :
                return BitConverter.GetBytes( (UInt16)oValue );
            case TypeCode.UInt32 :
                return BitConverter.GetBytes( (UInt32)oValue );
            case TypeCode.UInt64 :
                return BitConverter.GetBytes( (UInt64)oValue );
            default :
                return null;
        }
    }

    /// <summary>
    /// Reads one record written by Marshall into obj. Returns false on an output stream, a short
    /// read, a signature mismatch or any failed value read. Bytes consumed before a failure are not
    /// given back, and fields set before it keep their new values.
    /// </summary>
    public bool Unmarshall( System.Object obj, bool statics = true, string[] excludeFields = null )
    {
        if( m_eStreamType == StreamType.STREAM_OUT )
            return false;

        byte[] oStatusByte = Read( 1 );
        if( oStatusByte == null )
            return false;

        // Any status byte other than 1 counts as a record with no data.
        bool bShouldUnmarshall = (oStatusByte[0] == 1);

        // With a null object the result says only whether the record was empty: true for status 0,
        // false for status 1, whose hash and values stay unread.
        if( obj == null )
        {
            return !bShouldUnmarshall;
        }

        System.Type type = obj.GetType();

        BindingFlags allBindings = BindingFlags.FlattenHierarchy | BindingFlags.Public | BindingFlags.NonPublic |
                                    BindingFlags.Instance | BindingFlags.Static;
        List<FieldInfo> oMarshallableFields = new List<FieldInfo>();
        string sTypeSignature = type.Name + ":";
        string sTypeIdentifier = string.Empty;
        foreach( FieldInfo field in type.GetFields( allBindings ) )
        {
            if( field.IsLiteral || (field.IsStatic && !statics) )
                continue;

            char c = this.GetTypeSignature( field.FieldType );
            if( c != '0' )
            {
                if( (excludeFields != null) && excludeFields.Contains(field.Name) )
                    continue;

                sTypeSignature += c;
                sTypeIdentifier += field.Name;
                oMarshallableFields.Add( field );
            }
        }

        // As with a null object, true only for a status-0 record; for status 1 the hash and values
        // stay unread.
        if( oMarshallableFields.Count == 0 )
        {
            DebugPrint( "No fields to demarshall in class " + type.Name );
            return !bShouldUnmarshall;
        }

        sTypeSignature = sTypeSignature + ":" + sTypeIdentifier;

        byte[] oSignatureBytes = new byte[sTypeSignature.Length];
        for( int i=0; i<sTypeSignature.Length; ++i )
        {
            oSignatureBytes[i] = (byte)sTypeSignature[i];
        }

        oSignatureBytes = FNV_Hash( oSignatureBytes );

        // A mismatch means the type name, a field's type, name or order, or the statics and
        // excludeFields choice differ from when the record was written.
        byte[] oRetrievedHash = Read( 4 );
        if( oRetrievedHash == null )
            return false;
        for( int i=0; i<4; ++i )
        {
            if( oRetrievedHash[i] != oSignatureBytes[i] )
            {
                DebugPrint( "Signature Mismatch reading class: " + type.Name );
                return false;
            }
        }

        foreach( FieldInfo field in oMarshallableFields ) 
        {
            byte[] oValueByteArray = null;
            // Static fields are set through a null target, so a loaded static changes for every
            // instance.
            object oObj = field.IsStatic ? null : obj;

            switch( Type.GetTypeCode(field.FieldType) )
            {
                case TypeCode.Boolean :
                    // Each read uses the width Marshall wrote; a bool takes one byte, which
                    // BitConverter.ToBoolean decodes as false only for 0.
                    oValueByteArray = Read( 1 );
                    if( oValueByteArray == null )
                        return false;
                    field.SetValue( oObj, BitConverter.ToBoolean(oValueByteArray, 0) );
                    break;
                case TypeCode.Byte :
                    oValueByteArray = Read( 1 );
                    if( oValueByteArray == null )
                        return false;
                    field.SetValue( oObj, oValueByteArray[0] );
                    break;
                case TypeCode.Char :
                    oValueByteArray = Read( 2 );
                    if( oValueByteArray == null )
                        return false;
                    field.SetValue( oObj, BitConverter.ToChar(oValueByteArray, 0) );
                    break;
                case TypeCode.Double :
                    oValueByteArray = Read( 8 );
                    if( oValueByteArray == null )
                        return false;
                    field.SetValue( oObj, BitConverter.ToDouble(oValueByteArray, 0) );
                    break;
                case TypeCode.Int16 :
                    oValueByteArray = Read( 2 );
                    if( oValueByteArray == null )
                        return false;
                    field.SetValue( oObj, BitConverter.ToInt16(oValueByteArray, 0) );
                    break;
                case TypeCode.Int32 :
                    oValueByteArray = Read( 4 );
                    if( oValueByteArray == null )
                        return false;
                    field.SetValue( oObj, BitConverter.ToInt32(oValueByteArray, 0) );
                    break;
                case TypeCode.Int64 :
                    oValueByteArray = Read( 8 );
                    if( oValueByteArray == null )
                        return false;
                    field.SetValue( oObj, BitConverter.ToInt64(oValueByteArray, 0) );
                    break;
                case TypeCode.SByte :
                    oValueByteArray = Read( 1 );
                    if( oValueByteArray == null )
                        return false;
                    field.SetValue( oObj, (SByte)oValueByteArray[0] );
                    break;
                case TypeCode.Single :
                    oValueByteArray = Read( 4 );
                    if( oValueByteArray == null )
                        return false;
                    field.SetValue( oObj, BitConverter.ToSingle(oValueByteArray, 0) );
                    break;
                case TypeCode.UInt16 :
                    oValueByteArray = Read( 2 );
                    if( oValueByteArray == null )
                        return false;
                    field.SetValue( oObj, BitConverter.ToUInt16(oValueByteArray, 0) );
                    break;
                case TypeCode.UInt32 :
                    oValueByteArray = Read( 4 );
                    if( oValueByteArray == null )
                        return false;
                    field.SetValue( oObj, BitConverter.ToUInt32(oValueByteArray, 0) );
                    break;
                case TypeCode.UInt64 :
                    oValueByteArray = Read( 8 );
                    if( oValueByteArray == null )
                        return false;
                    field.SetValue( oObj, BitConverter.ToUInt64(oValueByteArray, 0) );
                    break;
                case TypeCode.String :

                    string sStr = ReadString();
                    if( sStr == null )
                    {
                        return false;
                    }
                    field.SetValue( oObj, sStr );
                    break;

                default :
                    if( field.FieldType == typeof( bool[] ) )
                    {
                        if( !bUnMarshallArray<bool>( field, oObj, 1 ) )
                            return false;
                    }
                    else if( field.FieldType == typeof( byte[] ) )
                    {
                        if( !bUnMarshallArray<byte>( field, oObj, 1 ) )
                            return false;
                    }
                    else if( field.FieldType == typeof( char[] ) )
                    {
                        if( !bUnMarshallArray<char>( field, oObj, 2 ) )
                            return false;
                    }
                    else if( field.FieldType == typeof( double[] ) )
                    {
                        if( !bUnMarshallArray<double>( field, oObj, 8 ) )
                            return false;
                    }
                    else if( field.FieldType == typeof( short[] ) )
                    {
                        if( !bUnMarshallArray<short>( field, oObj, 2 ) )
                            return false;
                    }
                    else if( field.FieldType == typeof( int[] ) )
                    {
                        if( !bUnMarshallArray<int>( field, oObj, 4 ) )
                            return false;
                    }
                    else if( field.FieldType == typeof( long[] ) )
                    {
                        if( !bUnMarshallArray<long>( field, oObj, 8 ) )
                            return false;
                    }
                    else if( field.FieldType == typeof( sbyte[] ) )
                    {
                        if( !bUnMarshallArray<sbyte>( field, oObj, 1 ) )
                            return false;
                    }
                    else if( field.FieldType == typeof( float[] ) )
                    {
                        if( !bUnMarshallArray<float>( field, oObj, 4 ) )
                            return false;
                    }
                    else if( field.FieldType == typeof( ushort[] ) )
                    {
                        if( !bUnMarshallArray<ushort>( field, oObj, 2 ) )
                            return false;
                    }
                    else if( field.FieldType == typeof( uint[] ) )
                    {
                        if( !bUnMarshallArray<uint>( field, oObj, 4 ) )
                            return false;
                    }
                    else if( field.FieldType == typeof( ulong[] ) )
                    {
                        if( !bUnMarshallArray<ulong>( field, oObj, 8 ) )
                            return false;
                    }
                    else if( field.FieldType == typeof( string[] ) )
                    {
                        // The size 0 is unused for strings, which bUnMarshallArray reads through
                        // ReadString.
                        if( !bUnMarshallArray<string>( field, oObj, 0 ) )
                            return false;
                    }

                    break;
            }
        }

        return true;
    }

    /// <summary>
    /// Reads a 4-byte count, then that many elements of nSizeOfType bytes each, or that many
    /// length-prefixed strings when T is string, and stores a new array in the field. Returns false
    /// on a short element read.
    /// </summary>
    public bool bUnMarshallArray<T>( FieldInfo oFieldInfo, object wObj, int nSizeOfType )
    {
        byte[] oNumElementBytes = Read(4);
        if( oNumElementBytes == null )
            return false;

        int nNumElementInArray = BitConverter.ToInt32( oNumElementBytes, 0 );

        Type type = typeof(T);
        if( type == typeof(string) )
        {
            string[] oActualArray = new string[nNumElementInArray];
            for( int i=0; i<nNumElementInArray; ++i )
            {
                oActualArray[i] = ReadString();
            }
            oFieldInfo.SetValue( wObj, oActualArray );

            return true;
        }

        // Only the one array matching T is created. Its length is the larger of the stored count
        // and the field's current length: a field holding int[5] loaded from a count of 3 becomes
        // a new int[5] with the three read values followed by two zeros, not the old values.
        object oLoadedValue = oFieldInfo.GetValue( wObj );
        bool[] oAsBoolArray = (type == typeof(bool)) ? new bool[Mathf.Max(nNumElementInArray, (oLoadedValue!=null)? ((bool[])oLoadedValue).Length : 0)] : null;
        byte[] oAsByteArray = (type == typeof(byte)) ? new byte[Mathf.Max(nNumElementInArray, (oLoadedValue!=null)? ((byte[])oLoadedValue).Length : 0)] : null;
        char[] oAsCharArray = (type == typeof(char)) ? new char[Mathf.Max(nNumElementInArray, (oLoadedValue!=null)? ((char[])oLoadedValue).Length : 0)] : null;
        double[] oAsDoubleArray = (type == typeof(double)) ? new double[Mathf.Max(nNumElementInArray, (oLoadedValue!=null)? ((double[])oLoadedValue).Length : 0)] : null;
        short[] oAsShortArray = (type == typeof(short)) ? new short[Mathf.Max(nNumElementInArray, (oLoadedValue!=null)? ((short[])oLoadedValue).Length : 0)] : null;
        int[] oAsIntArray = (type == typeof(int)) ? new int[Mathf.Max(nNumElementInArray, (oLoadedValue!=null)? ((int[])oLoadedValue).Length : 0)] : null;
        long[] oAsLongArray = (type == typeof(long)) ? new long[Mathf.Max(nNumElementInArray, (oLoadedValue!=null)? ((long[])oLoadedValue).Length : 0)] : null;
        sbyte[] oAsSByteArray = (type == typeof(sbyte)) ? new sbyte[Mathf.Max(nNumElementInArray, (oLoadedValue!=null)? ((sbyte[])oLoadedValue).Length : 0)] : null;
        float[] oAsFloatArray = (type == typeof(float)) ? new float[Mathf.Max(nNumElementInArray, (oLoadedValue!=null)? ((float[])oLoadedValue).Length : 0)] : null;
        ushort[] oAsUShortArray = (type == typeof(ushort)) ? new ushort[Mathf.Max(nNumElementInArray, (oLoadedValue!=null)? ((ushort[])oLoadedValue).Length : 0)] : null;
        uint[] oAsUIntArray = (type == typeof(uint)) ? new uint[Mathf.Max(nNumElementInArray, (oLoadedValue!=null)? ((uint[])oLoadedValue).Length : 0)] : null;
        ulong[] oAsULongArray = (type == typeof(ulong)) ? new ulong[Mathf.Max(nNumElementInArray, (oLoadedValue!=null)? ((ulong[])oLoadedValue).Length : 0)] : null;

        // A short read returns before SetValue, so the field keeps its previous array.
        for( int i=0; i<nNumElementInArray; ++i )
        {
            byte[] oValueByteArray = Read( nSizeOfType );
            if( oValueByteArray == null )
                return false;

            if( oAsBoolArray != null )
                oAsBoolArray[i] = BitConverter.ToBoolean(oValueByteArray, 0);
            else if( oAsByteArray != null )
                oAsByteArray[i] = oValueByteArray[0];
            else if( oAsCharArray != null )
                oAsCharArray[i] = BitConverter.ToChar(oValueByteArray, 0);
            else if( oAsDoubleArray != null )
                oAsDoubleArray[i] = BitConverter.ToDouble(oValueByteArray, 0);
            else if( oAsShortArray != null )
                oAsShortArray[i] = BitConverter.ToInt16(oValueByteArray, 0);
            else if( oAsIntArray != null )
                oAsIntArray[i] = BitConverter.ToInt32(oValueByteArray, 0);
            else if( oAsLongArray != null )
                oAsLongArray[i] = BitConverter.ToInt64(oValueByteArray, 0);
            else if( oAsSByteArray != null )
                oAsSByteArray[i] = (sbyte)oValueByteArray[0];
            else if( oAsFloatArray != null )
                oAsFloatArray[i] = BitConverter.ToSingle(oValueByteArray, 0);
            else if( oAsUShortArray != null )
                oAsUShortArray[i] = BitConverter.ToUInt16(oValueByteArray, 0);
            else if( oAsUIntArray != null )
                oAsUIntArray[i] = BitConverter.ToUInt32(oValueByteArray, 0);
            else if( oAsULongArray != null )
                oAsULongArray[i] = BitConverter.ToUInt64(oValueByteArray, 0);
        }

        // The field gets a new array reference; the previous array object is not filled in place.
        if( oAsBoolArray != null )
            oFieldInfo.SetValue( wObj, oAsBoolArray );
        else if( oAsByteArray != null )
            oFieldInfo.SetValue( wObj, oAsByteArray );
        else if( oAsCharArray != null )
            oFieldInfo.SetValue( wObj, oAsCharArray );
        else if( oAsDoubleArray != null )
            oFieldInfo.SetValue( wObj, oAsDoubleArray );
        else if( oAsShortArray != null )
            oFieldInfo.SetValue( wObj, oAsShortArray );
        else if( oAsIntArray != null )
            oFieldInfo.SetValue( wObj, oAsIntArray );
        else if( oAsLongArray != null )
            oFieldInfo.SetValue( wObj, oAsLongArray );
        else if( oAsSByteArray != null )
            oFieldInfo.SetValue( wObj, oAsSByteArray );
        else if( oAsFloatArray != null )
            oFieldInfo.SetValue( wObj, oAsFloatArray );
        else if( oAsUShortArray != null )
            oFieldInfo.SetValue( wObj, oAsUShortArray );
        else if( oAsUIntArray != null )
            oFieldInfo.SetValue( wObj, oAsUIntArray );
        else if( oAsULongArray != null )
            oFieldInfo.SetValue( wObj, oAsULongArray );

        return true;
    }

    /// <summary>
    /// Set only when the constructor completes all checks.
    /// </summary>
    private bool m_bValid = false;
    /// <summary>
    /// For writing, open from construction until Finish or Destroy; for reading, closed inside the
    /// constructor.
    /// </summary>
    private FileStream m_oFile = null;
    /// <summary>
    /// For writing, every record built so far; for reading, the whole decoded file including the
    /// 4-byte hash at the front.
    /// </summary>
    private List<byte> m_oData = new List<byte>();
    /// <summary>
    /// Stays at its default STREAM_IN if the constructor returns early.
    /// </summary>
    private StreamType m_eStreamType;
    /// <summary>
    /// Starts at 4 to skip the stored hash; the constructor also uses it as the hash length before
    /// any record is read.
    /// </summary>
    private int m_nReadOffset = 4;
    /// <summary>
    /// Null when no key was given; then data is written and read without an encode or decode step.
    /// </summary>
    private MarshallEncrypt m_oEncoder = null;
}
}
