/*
 * Declares three enums; BinaryInfo's values are distinct bits, so Raw | Uncompressed combines to
 * 5.
 */
using System;

namespace TalreZa
{
    [Flags]
    public enum BinaryInfo
    {
        Raw = 1,
        Full = 2,
        Uncompressed = 4
    }

    public enum InfoType
    {
        NetworkRequestSetting,
        Metadata
    }

    public enum AssetIndexType
    {
        SpawnpointObject
    }
}
