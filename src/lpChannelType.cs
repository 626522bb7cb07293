/// <summary>
/// Kind of a profile channel; only dimmer channels are told apart.
/// </summary>
public enum lpChannelType
{
    LP_CH_OTHER,
    LP_CH_DIMMER
}
