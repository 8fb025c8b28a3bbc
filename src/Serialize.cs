/*
 * Writes and reads ints and length-prefixed strings on a stream. An int is its four BitConverter
 * bytes in machine byte order, and a string is its encoded byte count followed by its bytes in
 * Encoding.Default, so the reader must use the same order, endianness and encoding.
 */
using System;
using System.Text;
using System.IO;

public class Serialize
{
    public static void ToStream(Stream stream, int value)
    {
        byte[] bytes = BitConverter.GetBytes(value);
        stream.Write(bytes, 0, bytes.Length);
    }
    public static void ToStream(Stream stream, string value)
    {
        byte[] bytes = Encoding.Default.GetBytes(value);
        // The prefix is the encoded byte count, not the character count, which is what FromStream
        // reads back as the length.
        ToStream(stream, bytes.Length);
        stream.Write(bytes, 0, bytes.Length);
    }

    public static void FromStream(Stream stream, out int value)
    {
        // At end of stream ReadBytes returns fewer than four bytes, and ToInt32 then throws.
        byte[] bytes = new BinaryReader(stream).ReadBytes(4);
        value = BitConverter.ToInt32(bytes, 0);
    }
    public static void FromStream(Stream stream, out string value)
    {
        int length;
        FromStream(stream, out length);

        byte[] bytes = new BinaryReader(stream).ReadBytes(length);
        value = Encoding.Default.GetString(bytes, 0, length);
    }

    public Serialize() { }
}
