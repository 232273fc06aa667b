// Stand-in for Il2CppDummyDll, the attribute assembly that Il2CppDumper emits for Unity models.
// The attributes only carry metadata; nothing reads them.
using System;

namespace Il2CppDummyDll
{
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class TokenAttribute : Attribute
    {
        public string? Token { get; set; }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class AddressAttribute : Attribute
    {
        public string? RVA { get; set; }
        public string? Offset { get; set; }
        public string? VA { get; set; }
        public string? Slot { get; set; }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class FieldOffsetAttribute : Attribute
    {
        public string? Offset { get; set; }
    }
}
