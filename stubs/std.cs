// Stand-in for the C++ standard strings that TMetadata.MarshalString fills: std.f is std::string,
// std.h is std::wstring, and Module1.el and Module1.ej are their assign(chars, length). Each string
// keeps its own null-terminated copy of the chars, since the caller frees its buffer right after.
using System;
using System.Runtime.InteropServices;
using std;

namespace std
{
    public unsafe struct f
    {
        public sbyte* chars;
        public uint length;
    }

    public unsafe struct h
    {
        public char* chars;
        public uint length;
    }
}

public static unsafe class Module1
{
    public static f* el(f* s, sbyte* chars, uint length)
    {
        Marshal.FreeHGlobal((IntPtr) s->chars);
        s->chars = (sbyte*) Marshal.AllocHGlobal((int) length + 1);
        Buffer.MemoryCopy(chars, s->chars, length, length);
        s->chars[length] = 0;
        s->length = length;
        return s;
    }

    public static h* ej(h* s, char* chars, uint length)
    {
        Marshal.FreeHGlobal((IntPtr) s->chars);
        s->chars = (char*) Marshal.AllocHGlobal(((int) length + 1) * sizeof(char));
        Buffer.MemoryCopy(chars, s->chars, length * sizeof(char), length * sizeof(char));
        s->chars[length] = '\0';
        s->length = length;
        return s;
    }
}
