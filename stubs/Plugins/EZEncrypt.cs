// Stand-in for the decryption library of the hint movies (EZEncrypt). It REFUSES to decode: the
// movies stay encrypted, no decoder is written here, and Decode throws for every input, so the
// caller writes and plays nothing.
using System;

public static class EZEncrypt
{
	public static byte[] Decode(byte[] data)
	{
		throw new NotSupportedException("EZEncrypt stand-in: hint movies are not decoded here.");
	}
}
