/// <summary>
/// Kind of a channel preset; LP_PR_OTHER is a plain range that the effect reads as a value.
/// </summary>
public enum lpPresetType
{
    LP_PR_OTHER,
    LP_PR_DIMMER,
    LP_PR_DIMMER_PULSE,
    LP_PR_FROST,
    LP_PR_FROST_PULSE,
    LP_PR_GOBO_SHAKE,
    LP_PR_IRIS,
    LP_PR_IRIS_PULSE,
    LP_PR_COLOR,
    LP_PR_HALFCOLOR,
    LP_PR_ZOOM,
    LP_PR_ZOOM_PULSE,
    LP_PR_PAN_INF,
    LP_PR_TILT_INF,
    LP_PR_PATTERN,
    LP_PR_X_ROLLING,
    LP_PR_X_INDEX,
    LP_PR_Y_ROLLING,
    LP_PR_Y_INDEX,
    LP_PR_Z_ROLLING,
    LP_PR_Z_INDEX
}
