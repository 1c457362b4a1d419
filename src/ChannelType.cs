/// <summary>
/// Integer code of the store channel, where -1 means none.
/// </summary>
public enum ChannelType
{
    ChannelType_Nothing = -1,
    ChannelType_Oppo = 1,
    ChannelType_Vivo = 2,
    ChannelType_Mi = 3,
}
