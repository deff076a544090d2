using UnityEngine;
using System;

namespace TelreDor
{
	/// <summary>
	/// Key and counter change after every chunk and carry over between calls, so decoding must
	/// replay the same calls in order on a fresh instance with the same key.
	/// </summary>
	class MarshallEncrypt
	{
		int m_nCurrentChunk;
		byte[] m_oKeyBytes = new byte[16];
		
		public MarshallEncrypt(byte[] oKeyBytes)
		{
			// The key may be at most 16 bytes or CopyTo throws; a shorter key leaves the rest
			// zero.
			oKeyBytes.CopyTo(m_oKeyBytes, 0);
		}
		
		byte[] FNV_Hash(byte[] oChunk)
		{
			// FNV-1a 32-bit prime and offset basis; multiplication wraps modulo 2^32.
			const uint FNV_PRIME = 16777619;
			const uint OFFSET_BASIS = 2166136261;
			
			// hash it
			uint HashValue = OFFSET_BASIS;
			for( int i = 0; i < oChunk.Length; ++i )
			{
				HashValue = ( HashValue ^ oChunk[i] );
				HashValue = ( HashValue * FNV_PRIME );
			}
			// BitConverter uses the machine's byte order, so both ends must share it.
			return BitConverter.GetBytes(HashValue);
		}
		
		int FNV_Hash(int nChunk)
		{
			const uint FNV_PRIME = 16777619;
			const uint OFFSET_BASIS = 2166136261;
			
			// hash it
			uint HashValue = OFFSET_BASIS;
			Byte[] oAsBytes = System.BitConverter.GetBytes(nChunk);
			for( int i = 0; i < oAsBytes.Length; ++i )
			{
				HashValue = ( HashValue ^ oAsBytes[i] );
				HashValue = ( HashValue * FNV_PRIME );
			}
			return (int)HashValue;
		}
		// this produces a pseudo hash, that is,
		// it recodes key by xoring the existing key and the hashed chunk
		// xor with the hash cycling through the hash. This method mixes the 
		// encoding just a little to be unpredictable.
		// this isn't true hashing, just a means of encoding and mutating the key
		void RecodeKey(byte[] oChunk)
		{
			// hash the chunk to generate a 4 byte hash value
			oChunk = FNV_Hash(oChunk);
			int j = 0;
			for( int i = 0; i < 16; ++i )
			{
				// The 4-byte hash cycles over the 16 key bytes: key byte i takes hash byte i % 4.
				m_oKeyBytes[i] ^= oChunk[j++ % oChunk.Length];
			}
		}
		
		void EncodeChunk(byte[] oChunk)
		{
			byte[] oChunkHash = FNV_Hash(oChunk);
			// The counter advances by the hash of the plain chunk; decoding hashes after decoding
			// to match.
			int nHashSizeOfChunk = System.BitConverter.ToInt32(oChunkHash, 0);
			
			// pseudorandom key xor'ing for every 4 bytes
			byte[] key = FNV_Hash(m_oKeyBytes);
			
			// randomize the number base by this first number
			int iFirstByteValue = FNV_Hash(m_nCurrentChunk); 
			
			for( int i = 0; i < 4; ++i )
			{
				// The cast keeps only the low byte of the counter hash. The chunk is always 4
				// bytes, zero-padded.
				oChunk[i] ^= (byte)(key[i] ^ iFirstByteValue);
			}
			
			// increment for the next pass, to increase our uniqueness!
			m_nCurrentChunk += nHashSizeOfChunk;
		}
		
		void DecodeChunk(byte[] oChunk)
		{
			byte[] key = FNV_Hash(m_oKeyBytes); //stretch the key really fast
			
			int iFirstByteValue = FNV_Hash(m_nCurrentChunk); 
			
			for( int i = 0; i < 4; ++i )
			{
				oChunk[i] ^= (byte)(key[i] ^ iFirstByteValue);
			}
			
			byte[] oChunkHash = FNV_Hash(oChunk);
			
			int nHashSizeOfChunk = BitConverter.ToInt32(oChunkHash, 0);
			// Int addition wraps on overflow under C#'s default unchecked context.
			m_nCurrentChunk += nHashSizeOfChunk;
		}
		
		public void EncodeBytes(byte[] oInStream)
		{
			for (int i = 0; i < oInStream.Length; i += 4)
			{
				// grab a 4 byte chunk at a time (the last may be shorter)
				int nCount = Math.Min(4, oInStream.Length - i);
				// A fresh 4-byte buffer zero-pads a short final chunk; only nCount bytes are
				// written back.
				Byte[] oChunk = new Byte[4];
				System.Buffer.BlockCopy(oInStream, i, oChunk, 0, nCount);
				
				EncodeChunk( oChunk );
				
				// stuff encoded chunk back into serialized class bytes
				System.Buffer.BlockCopy(oChunk, 0, oInStream, i, nCount);
				
				// The key is recoded from the encoded bytes, which the decoder also holds.
				RecodeKey(oChunk);
			}
		}
		
		public void DecodeBytes(byte[] oInStream)
		{
			for (int i = 0; i < oInStream.Length; i += 4)
			{
				// grab a 4 byte chunk at a time (the last may be shorter)
				int nCount = Math.Min(4, oInStream.Length - i);
				Byte[] oChunk = new Byte[4];
				System.Buffer.BlockCopy(oInStream, i, oChunk, 0, nCount);
				
				Byte[] oChunk2 = new Byte[4];
				// The encoded bytes are saved before decoding so the key is recoded from the same
				// bytes the encoder used.
				oChunk.CopyTo(oChunk2,0);
				
				DecodeChunk( oChunk );
			
				// stuff decoded chunk back into serialized class bytes
				System.Buffer.BlockCopy(oChunk, 0, oInStream, i, nCount);
				
				RecodeKey(oChunk2);
			}
		}
		
	}
}
