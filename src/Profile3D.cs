/// <summary>
/// The 3D settings of a fixture: lamp power, beam opening, pan/tilt travel and timing.
/// </summary>
public class Profile3D
{
    public int puissanceLampe;
    public int BeamOpening;
    /// <summary>
    /// Milliseconds for a full sweep.
    /// </summary>
    public int TimePan, TimeTilt;
    /// <summary>
    /// Degrees of travel and the rotation direction (+1 or -1).
    /// </summary>
    public int AmpliPan, AmpliTilt;
    public int SensRotation = 1;

    public int GetAmpliPan()
    {
        return AmpliPan;
    }

    public int GetAmpliTilt()
    {
        return AmpliTilt;
    }

    public void SetAmpliPan(int a)
    {
        AmpliPan = a;
    }

    public void SetAmpliTilt(int a)
    {
        AmpliTilt = a;
    }

    public int GetSensRotation()
    {
        return SensRotation;
    }
}
