using System.Text;

public class CRC32
{
	/// <summary>
	/// Standard CRC-32 (polynomial 0xEDB88320) of the string's ASCII bytes
	/// </summary>
	public uint GetCrc32( string text )
	{
		// Non-ASCII characters hash as '?'; all-ones start and final inversion give standard
		// CRC-32.
		uint crc = 0xFFFFFFFF;
		foreach ( byte b in Encoding.ASCII.GetBytes( text ) )
		{
			crc ^= b;
			for ( int i = 0; i < 8; i++ )
				crc = ( crc & 1 ) != 0 ? ( crc >> 1 ) ^ 0xEDB88320 : crc >> 1;
		}
		return ~crc;
	}
}
