/*
 * Empty DataContract types for switch, siren and reader data; each serializes with no values.
 */
using System.Runtime.Serialization;

namespace AssetInspector.DataType.Hardware
{
    [DataContract]
    public class SwitchData
    {
    }

    [DataContract]
    public class SirenData
    {
    }

    [DataContract]
    public class ActiveReaderData
    {
    }

    [DataContract]
    public class PassiveReaderData
    {
    }
}
